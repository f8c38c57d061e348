using UnityEngine;

/// <summary>
/// Trigger relay on the player car for PVP races: zone names select the finish cameras. The race
/// end itself comes from the FinishLine clip event.
/// </summary>
public class PVPCollider : MonoBehaviour {

	private cameraCtrl _cam;

	public void InitM_Status(cameraCtrl m)
	{
		this._cam = m;
	}

	void OnTriggerEnter(Collider col)
	{
		if( col.name.Equals( "Race1_FinishCam" ) )
		{
			if( GV.mRaceType == raceType.PVPCity )
				_cam.ChangeCityCamera( 3 );
			else
				_cam.ChangeDragCamera( 3 );
		}
		else if( col.name.Equals( "Race2_FinishCam" ) )
		{
			_cam.ChangeCityCamera( 7 );
		}
	}
}
