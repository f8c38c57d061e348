/*
 * Handles the pit crew's animation events, and only finishCrewAni acts. It hides the pit-out
 * label, returns the game to its race state and shows two main buttons again.
 */
using UnityEngine;

public class PitAniCtrl : MonoBehaviour {

    void startCrewAni()
    {


    }

    void endCrewAni()
    {
        
    }

    void finishCrewAni()
    {
        MonoSingleton<GameManager>.instance.gameUi.pitOutLabel.SetActive(false);

        // Training races resume in TRAININGRACE; every other race mode resumes in RACE.
        if (GV.mRaceMode == raceMode.trainingRace)
        {
            MonoSingleton<GameManager>.instance.mGameState = GameManager.GAMESTATE.TRAININGRACE;
        }
        else
        {
            MonoSingleton<GameManager>.instance.mGameState = GameManager.GAMESTATE.RACE;
        }


        MonoSingleton<GameManager>.instance.gameUi.mainBTN[6].SetActive(true);
        MonoSingleton<GameManager>.instance.gameUi.mainBTN[7].SetActive(true);
    }
}
