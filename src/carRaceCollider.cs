/*
 * When something leaves this trigger, reports the leaving car's rank to the track manager. Objects
 * named "boss" are skipped, and so are objects named "bike" while a track manager exists.
 */
using UnityEngine;

public class carRaceCollider : MonoBehaviour {

    void OnTriggerEnter(Collider col)
    {
     
    }    

    void OnTriggerExit(Collider col)
    {
        
        checkMyRank(col.transform, transform);
    }

    void checkMyRank(Transform mTr, Transform pTr)
    {
        if (MonoSingleton<GameManager>.instance.mTrackMgr != null)
        {
            if (mTr.name.Equals("bike"))
            {
                return;
            }
        }

        if (mTr.name.Equals("boss")) {
            return;
        }

        // FindInParents starts at the leaving collider's object and walks upward, so a collider on
        // a child still finds its car's trackcarCtrl.
        MonoSingleton<GameManager>.instance.mTrackMgr.raceMyRankCheckTest(
            NGUITools.FindInParents<trackcarCtrl>(mTr.gameObject).mRank); 
    }
}
