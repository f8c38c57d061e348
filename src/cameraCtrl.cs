/*
 * Switches between two sets of race cameras, drag and city, keeping exactly one Camera and its
 * AudioListener on at a time and recording the active index in camCount. The ready coroutines play
 * the three "Cam_Ready" clips on camera 0's Animation and fire GameManager UI start signals on
 * fixed timers. They then switch to camera 1, zero the yaw of a chase-camera parent (drag index 5,
 * city index 9 or 10) and enable its LookatTarget. During the race, movingRaceCamera1 compares two
 * GameManager animation times and runs RotateCamera to swing that parent by -45, 45 or 0 degrees.
 * The cached parents dragRaceCam, cityRaceCam and cityRaceCam1 are only assigned inside the
 * Start…Ready coroutines, so one of those must run before camera switching or the PVP sequences
 * use them.
 */
using UnityEngine;
using System.Collections;

public class cameraCtrl : MonoBehaviour {

	public Camera[] dragCamera;
	public Camera[] cityCamera;
	/// <summary>
	/// Index into whichever array is currently live; ChangeDragCamera and ChangeCityCamera use it
	/// to find the camera to turn off.
	/// </summary>
	int camCount = 0;

	/// <summary>
	/// True while RotateCamera is running, so movingRaceCamera1 cannot start a second, overlapping
	/// rotation.
	/// </summary>
	private bool bMoving = false;
	/// <summary>
	/// Parent transform that gets rotated; set by the ready sequences or CityRaceCameraSetting, and
	/// must be set before movingRaceCamera1 or twRotation run.
	/// </summary>
	private Transform mTr;

	private float mT;
	private float aT;
	private float tT;
	/// <summary>
	/// Yaw offset last requested from RotateCamera: -45, 0 or 45. Compared against the new target
	/// so the same swing is not started twice.
	/// </summary>
	private float delta = 0;
	/// <summary>
	/// Lerp rate for RotateCamera; at 60 fps and 10 each frame closes about a sixth of the
	/// remaining angle.
	/// </summary>
	public float speed = 10.0F;
	private GameObject cityRaceCam;
	private GameObject cityRaceCam1;
	private GameObject dragRaceCam;

	private Quaternion startingRotation;

	public void movingRaceCamera(){

	}

	/// <summary>
	/// Replaces any TweenRotation already on mTr's object with a fresh one that turns the yaw from
	/// x to y over one second. When it finishes it calls checkRotation on this object, which clears
	/// bMoving.
	/// </summary>
	private void twRotation(float x, float y){
		TweenRotation twr = mTr.gameObject.GetComponent<TweenRotation>();
		if(twr!= null){
			Destroy(twr);
		}
		
		twr = mTr.gameObject.AddComponent<TweenRotation>();
		twr.to = new Vector3(0, y, 0);
		twr.from = new Vector3(0, x, 0);
		twr.duration = 1;
		twr.callWhenFinished = "checkRotation";
		twr.eventReceiver = this.gameObject;
		twr.enabled = true;
	}

	private void checkRotation(){
		bMoving = false;
	}

	/// <summary>
	/// Only acts while the chase view is active: camCount 9 or 10 in a city race, 5 in any other
	/// race type. The sign of mAniTime minus aAniTime picks the swing. For example, 2.5 - 2.3 = 0.2
	/// &gt; 0.1 gives -45, -0.2 gives 45, and anything within ±0.1 returns to 0.
	/// </summary>
	public void movingRaceCamera1(){
		if(bMoving){
			return;
		}
		int i = camCount;

		if( GV.mRaceType == raceType.CityRace)
		{
			if(i != 9 && i != 10){
				return;
			}
		}else{
			if(i != 5){
				return;
			}
		}

		mT = MonoSingleton<GameManager>.instance.mAniTime;
		aT = MonoSingleton<GameManager>.instance.aAniTime;
		tT = mT - aT;

		if(tT >0.1f){
			if(delta == -45){
				return;
			}
			delta = -45;
			StartCoroutine("RotateCamera", delta);
		}else if(tT < -0.1f){
			if(delta == 45){
				return;
			}
			delta = 45;
			StartCoroutine("RotateCamera", delta);
		}else{
			if(delta == 0){
				return;
			}
			delta = 0;
			StartCoroutine("RotateCamera", delta);
		}
	}

	/// <summary>
	/// The amount is applied about the world Y axis on top of whatever rotation mTr has when the
	/// coroutine starts, not as an absolute heading.
	/// </summary>
	private IEnumerator RotateCamera(float rotationAmount){
		bMoving = true;
		
		startingRotation = mTr.rotation;
		Quaternion finalRotation = Quaternion.Euler(0, rotationAmount, 0) * startingRotation;
		
		// Unity's quaternion equality is approximate, so the loop ends once Lerp gets close
		// enough, and bMoving is then released.
		while(mTr.rotation != finalRotation){
			mTr.rotation = Quaternion.Lerp(mTr.rotation, finalRotation, Time.deltaTime * speed);
			yield return 0;
		}		
		bMoving = false;
		yield break;
	}

	/// <summary>
	/// Expects every camera in both arrays to carry an AudioListener. Resetting camCount, delta and
	/// bMoving lets the next ready sequence start from camera 0 with no rotation pending.
	/// </summary>
	void OnDisable()
	{
		if(dragCamera.Length != 0){
			for(int i=0; i<dragCamera.Length; i++ ){
				dragCamera[i].enabled = false;
				dragCamera[i].GetComponent<AudioListener>().enabled = false;
			}
		}

		if(cityCamera.Length != 0){
			for(int i=0; i<cityCamera.Length; i++ ){
				cityCamera[i].enabled = false;
				cityCamera[i].GetComponent<AudioListener>().enabled = false;
			}
		}

		camCount = 0;
		delta = 0;
		bMoving = false;
	}

	/// <summary>
	/// Setting this changes what movingRaceCamera1 treats as the current offset, so it can suppress
	/// or force the next swing.
	/// </summary>
	public float aniCompareDelta{
		set{ delta = value;}
		get{ return delta;}
	}

	/// <summary>
	/// A no-op when index is already active. Index 5 shows the drag chase rig; any other index
	/// hides it, and dragRaceCam must have been cached by StartDragReady or StartDragPVPReady.
	/// </summary>
	public void ChangeDragCamera( int index ){
		if(camCount == index){
			return;
		}
		dragCamera[camCount].enabled = false;
		dragCamera[camCount].GetComponent<AudioListener>().enabled = false;
		dragCamera[index].enabled = true;
		dragCamera[index].GetComponent<AudioListener>().enabled = true;
		camCount = index;

		if(camCount == 5){
			dragRaceCam.SetActive(true);
		}else{
			if(dragRaceCam.activeSelf){
				dragRaceCam.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Index 9 shows cityRaceCam and hides cityRaceCam1, 10 does the reverse, and any other index
	/// hides both, so at most one city chase rig is active.
	/// </summary>
	public void ChangeCityCamera( int index ){
		if(camCount == index){
			return;
		}
		cityCamera[camCount].enabled = false;
		cityCamera[camCount].GetComponent<AudioListener>().enabled = false;
		cityCamera[index].enabled = true;
		cityCamera[index].GetComponent<AudioListener>().enabled = true;
		camCount = index;

		if(camCount == 9){
			if(cityRaceCam1.activeSelf){
				cityRaceCam1.SetActive(false);
			}
			cityRaceCam.SetActive(true);
		}else if(camCount == 10){
			if(cityRaceCam.activeSelf){
				cityRaceCam.SetActive(false);
			}
			cityRaceCam1.SetActive(true);
		}else{
			if(cityRaceCam1.activeSelf){
				cityRaceCam1.SetActive(false);
			}
			if(cityRaceCam.activeSelf){
				cityRaceCam.SetActive(false);
			}
		}
	}

	bool bAni = false;
	/// <summary>
	/// Set to true once a ready sequence has finished positioning the chase rig; this class only
	/// writes it.
	/// </summary>
	public bool isAnimation{
		set{ bAni = value;}
		get{ return bAni;}
	}

	/// <summary>
	/// The delay is the remaining part of the countdown before signal 1. StartDragReady passes half
	/// of Cam_Ready_3's length, and skipReady passes 0 to jump straight to the countdown.
	/// </summary>
	private IEnumerator StartAniReset( float delay ){
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(0);
		yield return new WaitForSeconds(delay);
		ChangeDragCamera(1);
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(1);
		yield return new WaitForSeconds(1);
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(2);
		yield return new WaitForSeconds(1);
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(3);
		mTr = dragCamera[5].transform.parent;
		mTr.rotation = Quaternion.Euler(0, 0, 0);
		bAni = true;

		yield return new WaitForSeconds(0.2f);
		// Enabled 0.2 seconds after the rotation reset, then signal 4 closes the non-PVP drag
		// sequence.
		dragRaceCam.GetComponent<UnityStandardAssets.Cameras.LookatTarget>().enabled = true;

		MonoSingleton<GameManager>.instance.gameUi.StartSignal(4);
	}

	/// <summary>
	/// Sets camCount and camera 0 directly because ChangeDragCamera(0) would return early while
	/// camCount is already 0.
	/// </summary>
	private IEnumerator StartDragReady(){
		dragRaceCam = dragCamera[5].transform.parent.gameObject;

		MonoSingleton<GameManager>.instance.pitSoundStart();
		bAni = false;
		Animation camAni = dragCamera[0].transform.GetComponent<Animation>();
		camCount = 0;
		dragCamera[camCount].enabled = true;
		dragCamera[camCount].GetComponent<AudioListener>().enabled = true;
		camAni.Play("Cam_Ready_1");
		yield return new WaitForSeconds(camAni["Cam_Ready_1"].length);
		camAni.Play("Cam_Ready_2");
		yield return new WaitForSeconds(camAni["Cam_Ready_2"].length);
		camAni.Play("Cam_Ready_3");
		// Waits only half of the third clip; the other half is spent inside StartAniReset as its
		// delay.
		yield return new WaitForSeconds(camAni["Cam_Ready_3"].length * 0.5f);
		StartCoroutine("StartAniReset", camAni["Cam_Ready_3"].length * 0.5f);
	}

	/// <summary>
	/// StopCoroutine by name only stops StartDragReady if it was started with its string name. The
	/// countdown then begins at once with no delay.
	/// </summary>
	public void skipReady(){
		StopCoroutine("StartDragReady");
		StartCoroutine("StartAniReset", 0);
	}

	/// <summary>
	/// Points mTr at the parent of city camera 10 rather than 9, which the ready sequences use, and
	/// zeroes its rotation.
	/// </summary>
	public void CityRaceCameraSetting(){

		mTr = cityCamera[10].transform.parent;
		mTr.rotation = Quaternion.Euler(0, 0, 0);
	}

	/// <summary>
	/// Turns on drag camera 0 and its listener without playing the ready clips.
	/// </summary>
	private IEnumerator PVPCameraInit(){
		camCount = 0;
		dragCamera[camCount].enabled = true;
		dragCamera[camCount].GetComponent<AudioListener>().enabled = true;
		yield return null;
	}

	private IEnumerator PVPDragCameraInit(){
		camCount = 0;
		dragCamera[camCount].enabled = true;
		dragCamera[camCount].GetComponent<AudioListener>().enabled = true;
		yield return null;
	}

	/// <summary>
	/// Unlike startPVPReady, the LookatTargets are enabled with no 0.2-second pause, and the
	/// sequence ends with signal 5 rather than 4. The city rigs must already be cached.
	/// </summary>
	private IEnumerator startPVPCityReady(){
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(0);
		yield return new WaitForSeconds(0.5f);
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(1);
		yield return new WaitForSeconds(1);
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(2);
		yield return new WaitForSeconds(1);
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(3);
		mTr = cityCamera[9].transform.parent;
		mTr.rotation = Quaternion.Euler(0, 0, 0);
		bAni = true;
		cityRaceCam.GetComponent<UnityStandardAssets.Cameras.LookatTarget>().enabled = true;
		cityRaceCam1.GetComponent<UnityStandardAssets.Cameras.LookatTarget>().enabled = true;

		MonoSingleton<GameManager>.instance.gameUi.StartSignal(5);
	}

	/// <summary>
	/// Uses dragRaceCam without caching it, so StartDragReady or StartDragPVPReady must have run
	/// first.
	/// </summary>
	private IEnumerator startPVPDragReady(){
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(0);
		yield return new WaitForSeconds(0.5f);
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(1);
		yield return new WaitForSeconds(1);
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(2);
		yield return new WaitForSeconds(1);
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(3);
		mTr = dragCamera[5].transform.parent;
		mTr.rotation = Quaternion.Euler(0, 0, 0);
		yield return new WaitForSeconds(0.2f);
		bAni = true;
		dragRaceCam.GetComponent<UnityStandardAssets.Cameras.LookatTarget>().enabled = true;

		MonoSingleton<GameManager>.instance.gameUi.StartSignal(5);
	}

	private IEnumerator startPVPReady(){
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(0);
		yield return new WaitForSeconds(0.5f);
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(1);
		yield return new WaitForSeconds(1);
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(2);
		yield return new WaitForSeconds(1);
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(3);
		mTr = cityCamera[9].transform.parent;
		mTr.rotation = Quaternion.Euler(0, 0, 0);
		yield return new WaitForSeconds(0.2f);
		bAni = true;
		cityRaceCam.GetComponent<UnityStandardAssets.Cameras.LookatTarget>().enabled = true;
		cityRaceCam1.GetComponent<UnityStandardAssets.Cameras.LookatTarget>().enabled = true;
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(5);
	}

	/// <summary>
	/// Caches both city chase rigs, plays the ready clips and issues signal 0 halfway through
	/// Cam_Ready_3. It then runs the same countdown as the drag version with camera 1, mTr on city
	/// camera 9's parent, and final signal 4.
	/// </summary>
	private IEnumerator StartCityReady(){
		cityRaceCam = cityCamera[9].transform.parent.gameObject;
		cityRaceCam1 = cityCamera[10].transform.parent.gameObject;


		MonoSingleton<GameManager>.instance.pitSoundStart();
		bAni = false;
		Animation camAni = cityCamera[0].transform.GetComponent<Animation>();
		camCount = 0;
		cityCamera[camCount].enabled = true;
		cityCamera[camCount].GetComponent<AudioListener>().enabled = true;
		camAni.Play("Cam_Ready_1");
		yield return new WaitForSeconds(camAni["Cam_Ready_1"].length);
		camAni.Play("Cam_Ready_2");
		yield return new WaitForSeconds(camAni["Cam_Ready_2"].length);
		camAni.Play("Cam_Ready_3");
		yield return new WaitForSeconds(camAni["Cam_Ready_3"].length * 0.5f);
		
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(0);
		yield return new WaitForSeconds(camAni["Cam_Ready_3"].length * 0.5f);
		
		
		ChangeCityCamera(1);
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(1);
		yield return new WaitForSeconds(1);
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(2);
		yield return new WaitForSeconds(1);
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(3);
		mTr = cityCamera[9].transform.parent;
		mTr.rotation = Quaternion.Euler(0, 0, 0);
		bAni = true;

		yield return new WaitForSeconds(0.2f);
		cityRaceCam.GetComponent<UnityStandardAssets.Cameras.LookatTarget>().enabled = true;
		cityRaceCam1.GetComponent<UnityStandardAssets.Cameras.LookatTarget>().enabled = true;
		
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(4);
	}

	/// <summary>
	/// Same steps as StartCityReady but ends with signal 5.
	/// </summary>
	private IEnumerator StartCityPVPReady(){
		cityRaceCam = cityCamera[9].transform.parent.gameObject;
		cityRaceCam1 = cityCamera[10].transform.parent.gameObject;
		
		
		MonoSingleton<GameManager>.instance.pitSoundStart();
		bAni = false;
		Animation camAni = cityCamera[0].transform.GetComponent<Animation>();
		camCount = 0;
		cityCamera[camCount].enabled = true;
		cityCamera[camCount].GetComponent<AudioListener>().enabled = true;
		camAni.Play("Cam_Ready_1");
		yield return new WaitForSeconds(camAni["Cam_Ready_1"].length);
		camAni.Play("Cam_Ready_2");
		yield return new WaitForSeconds(camAni["Cam_Ready_2"].length);
		camAni.Play("Cam_Ready_3");
		yield return new WaitForSeconds(camAni["Cam_Ready_3"].length * 0.5f);
		
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(0);
		yield return new WaitForSeconds(camAni["Cam_Ready_3"].length * 0.5f);
		
		
		ChangeCityCamera(1);
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(1);
		yield return new WaitForSeconds(1);
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(2);
		yield return new WaitForSeconds(1);
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(3);
		mTr = cityCamera[9].transform.parent;
		mTr.rotation = Quaternion.Euler(0, 0, 0);
		bAni = true;
		
		yield return new WaitForSeconds(0.2f);
		cityRaceCam.GetComponent<UnityStandardAssets.Cameras.LookatTarget>().enabled = true;
		cityRaceCam1.GetComponent<UnityStandardAssets.Cameras.LookatTarget>().enabled = true;
		
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(5);
	}

	/// <summary>
	/// Same steps as the drag ready path with StartAniReset inlined, ending with signal 5 instead
	/// of 4.
	/// </summary>
	private IEnumerator StartDragPVPReady(){
		dragRaceCam = dragCamera[5].transform.parent.gameObject;
		
		MonoSingleton<GameManager>.instance.pitSoundStart();
		bAni = false;
		Animation camAni = dragCamera[0].transform.GetComponent<Animation>();
		camCount = 0;
		dragCamera[camCount].enabled = true;
		dragCamera[camCount].GetComponent<AudioListener>().enabled = true;
		camAni.Play("Cam_Ready_1");
		yield return new WaitForSeconds(camAni["Cam_Ready_1"].length);
		camAni.Play("Cam_Ready_2");
		yield return new WaitForSeconds(camAni["Cam_Ready_2"].length);
		camAni.Play("Cam_Ready_3");
		yield return new WaitForSeconds(camAni["Cam_Ready_3"].length * 0.5f);
		
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(0);
		yield return new WaitForSeconds(camAni["Cam_Ready_3"].length * 0.5f);
		
		ChangeDragCamera(1);
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(1);
		yield return new WaitForSeconds(1);
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(2);
		yield return new WaitForSeconds(1);
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(3);
		mTr = dragCamera[5].transform.parent;
		mTr.rotation = Quaternion.Euler(0, 0, 0);
		bAni = true;

		yield return new WaitForSeconds(0.2f);
		dragRaceCam.GetComponent<UnityStandardAssets.Cameras.LookatTarget>().enabled = true;
		MonoSingleton<GameManager>.instance.gameUi.StartSignal(5);
	}

	/// <summary>
	/// The parameter shadows the mTr field and only sets the look-at target. CityRace aims both
	/// city rigs; every other race type aims the drag rig.
	/// </summary>
	public void setTargetCamera(Transform mTr){
		if(GV.mRaceType == raceType.CityRace)
		{

			cityCamera[9].transform.parent.GetComponent<UnityStandardAssets.Cameras.LookatTarget>().SetTarget( mTr );
			cityCamera[10].transform.parent.GetComponent<UnityStandardAssets.Cameras.LookatTarget>().SetTarget( mTr );
		}else{

			dragCamera[5].transform.parent.GetComponent<UnityStandardAssets.Cameras.LookatTarget>().SetTarget( mTr );
		}
	}

	/// <summary>
	/// PVPCity aims both city rigs and passes cameras 9 and 10 to the PVP FOV setup. PVPDrag aims
	/// the drag rig and passes null as the second camera, and any other race type changes nothing.
	/// </summary>
	public void setTargetPVPCamera(Transform mTr){

		if(GV.mRaceType == raceType.PVPCity)
		{
			cityCamera[9].transform.parent.GetComponent<UnityStandardAssets.Cameras.LookatTarget>().SetTarget( mTr );
			cityCamera[10].transform.parent.GetComponent<UnityStandardAssets.Cameras.LookatTarget>().SetTarget( mTr );

            MonoSingleton<GameManager>.instance.gameUi.getPVPMgr.CameraFOVSetUp(cityCamera[9], cityCamera[10]);
		}else if (GV.mRaceType == raceType.PVPDrag)
		{
			dragCamera[5].transform.parent.GetComponent<UnityStandardAssets.Cameras.LookatTarget>().SetTarget( mTr );
            
            MonoSingleton<GameManager>.instance.gameUi.getPVPMgr.CameraFOVSetUp(dragCamera[5], null);
		}
	}
}
