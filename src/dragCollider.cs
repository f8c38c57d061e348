/*
 * Switches drag cameras through the _cam set by InitM_Status when entering named trigger zones;
 * the finish-check zone calls Race2_FinishRace.
 */
using UnityEngine;

public class dragCollider : MonoBehaviour {

	private bool mMy = false, mAi = false;
	private cameraCtrl _cam;
	
	public void InitM_Status(cameraCtrl m)
	{
		this._cam = m;
	}
	
	// Android 시작 방식
	public void InitA_Status(GameObject m)
	{
		
	}

	void OnTriggerEnter(Collider col)
	{

		if( col.name.Equals( "Race1_FinishCam" ) )
		{
			
			_cam.ChangeDragCamera( 3 );
			
		}
		else if( col.name.Equals( "Race1_ResultCam" ) )
		{
			_cam.ChangeDragCamera( 4 );
		}
		else if( col.name.Equals( "Race1_FinishRace_Check" ) )
		{
			// A running boost is stopped first so its effect and sound do not continue.
			if( GV.boostPress == true )
			{
				GV.boostPress = false;
				MonoSingleton<GameManager>.instance.EvtBoostEffect(false, 0.0f);
				MonoSingleton<AccountManager>.instance._audio.playStopBoost();
				GV.gEvtBoost = 0f;
			}
			MonoSingleton<GameManager>.instance.Race2_FinishRace();
		}
		
	}
}
