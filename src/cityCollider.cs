/*
 * Switches the camera controller stored by InitM_Status to numbered city cameras when entering
 * named trigger zones, so InitM_Status must run before any trigger fires, or _cam is null.
 */
using UnityEngine;

public class cityCollider : MonoBehaviour {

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
			_cam.ChangeCityCamera( 3 );
		}
		else if( col.name.Equals( "Race1_PitCamChange" ) )
		{
		}
		else if( col.name.Equals( "Race2_FinishCam" ) )
		{
			_cam.ChangeCityCamera( 7 );
		}
		else if( col.name.Equals( "Race2_ResultCam" ) )
		{
			_cam.ChangeCityCamera( 8 );
		}
		else if( col.name.Equals( "Race2_FinishRace_Check" ) )
		{
			// An active boost is cleared, including its effect, sound and GV value, before race 2
			// finishes.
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
