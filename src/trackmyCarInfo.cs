using UnityEngine;

/// <summary>
/// Pins child 0, the player's car panel, over the car's target point, mapped from the track
/// camera's viewport into the GUI camera's world.
/// </summary>
public class trackmyCarInfo : MonoBehaviour
{
	Transform target;
	Camera guiCamera;

	public void SetInfo(Transform mTr)
	{
		target = mTr;
		if (guiCamera == null)
		{
			guiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}
	}

	void FixedUpdate()
	{
		// The target goes with the track; the track camera is unset until a rig is switched on.
		if (target == null)
			return;
		Camera cam = MonoSingleton<GameManager>.instance.mTrackMgr.getCurrentCamera;
		if (cam == null)
			return;

		Vector3 pos = cam.WorldToViewportPoint(target.position);
		pos = guiCamera.ViewportToWorldPoint(pos);
		pos.z = 0f;
		transform.GetChild(0).position = pos;
	}
}
