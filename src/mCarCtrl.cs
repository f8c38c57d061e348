/*
 * Drives the player's car through a drag or city race by playing its Animation clips at a speed
 * that a coroutine raises every 0.1 s. citySetting or dragSetting must run first to cache the
 * Animation and cameras. A city race also needs setPitCrewAnimation. RaceStartCar then runs a
 * tire-spin delay before clip R1 plays. aniClipName is the shared switch that AnimationUpdate
 * reads each frame: in a city race the end of R1 leads to PitIn, then a pit-crew sequence timed by
 * crew levels, then R2. RaceEndCar stops the race coroutines by name and drops the cached
 * references.
 */
using UnityEngine;
using System.Collections;

public class mCarCtrl : CarControl
{
    /// <summary>
    /// Camera controller given by the setting call; every camera switch and the R2 camera setup go
    /// through it.
    /// </summary>
    private cameraCtrl _cam;
    /// <summary>
    /// Camera whose field of view setBoost and Update tween; PitOutAnimation replaces it with
    /// race2Cam for the second leg.
    /// </summary>
    private Camera race1Cam;
    private Camera race2Cam;
    /// <summary>
    /// R1 playback time and speed saved by dragStop and restored by dragResume.
    /// </summary>
    private float tempLength;
    private float tempSpeed;
    /// <summary>
    /// Minimap marker that displayMiniMap moves along its local Y axis.
    /// </summary>
    private Transform mIcon;
    /// <summary>
    /// Cleared by each SkidDisable when it starts, and set again when the tire delay ends; once it
    /// is true, the skid particles fade out.
    /// </summary>
    private bool isSkid;
    /// <summary>
    /// Boost length in seconds and the time elapsed in the current FOV phase, both used by Update.
    /// </summary>
    private float boostTime;
    private float _totalDelta;
    /// <summary>
    /// FOV phase: 0 idle, 1 boost running with the FOV raised, 2 easing back to 60 over 0.5 s.
    /// </summary>
    private int _direction;
    private float maxFOV;
    /// <summary>
    /// Race clock in seconds, counted by RaceTimeCheck while bpvpTime is set.
    /// </summary>
    private float xTime;
    private float gBoost;
    /// <summary>
    /// Speed cap and per-step increase for aniSpeed, read from the UI after the tire delay;
    /// aniSpeed is the speed that AnimationUpdate copies onto the active clip.
    /// </summary>
    private float maxAni;
    private float deltaAni;
    private float aniSpeed;
    /// <summary>
    /// When true, AniSpeedUpdate ends after its current step, so it must be cleared before that
    /// coroutine is started again.
    /// </summary>
    private bool bSpeed;
    private float totalLeng;
    /// <summary>
    /// Selects the branch of AnimationUpdate; an empty string makes it do nothing.
    /// </summary>
    private string aniClipName;
    private bool bPressBoost;
    /// <summary>
    /// True while GasAction waits out the gas time; crewPitAniStart holds the chief step until it
    /// turns false.
    /// </summary>
    private bool bGas;
    /// <summary>
    /// Pit-crew UI panel; its children "Spin", "Gas", "Jack", "Driver", "Tire" and "Chief" are
    /// found by name to run progress bars.
    /// </summary>
    private GameObject pitInfo;

    #region INIT

    /// <summary>
    /// Caches the car's Animation and sets up its wheels. It takes cameras 9 and 10 of the city set
    /// for the two race legs, and it resets the FOV phase.
    /// </summary>
    public override void citySetting(GameObject obj, cameraCtrl cam)
    {
        mAni = this.transform.GetComponent<Animation>();
        _cam = cam;          
        mCarObj = obj;
        setWheel();
        race1Cam = _cam.cityCamera[9];
        race2Cam = _cam.cityCamera[10];
        _direction = 0;
    }

    /// <summary>
    /// Drag setup caches only race1Cam; race2Cam is read only in PitOutAnimation, which runs only
    /// in a city race.
    /// </summary>
    public override void dragSetting(GameObject obj, cameraCtrl cam)
    {
        mAni = this.transform.GetComponent<Animation>();
        mCarObj = obj;
        _cam = cam;
        setWheel();
        race1Cam = _cam.dragCamera[5];
        _direction = 0;
    }

    public override void citySetting(GameObject obj)
    {
    }

    public override void dragSetting(GameObject obj)
    {
    }

    /// <summary>
    /// Crew animations are indexed by the pit code: 0 tire, 1 chief, 2 jack, 3 gas. RaceEndCar and
    /// the pit coroutines therefore need at least four entries.
    /// </summary>
    public override void setPitCrewAnimation(Animation[] m)
    {
        pitmCrewAni = new Animation[m.Length];
        pitmCrewAni = m;
    }

    /// <summary>
    /// Setting aniSpeed to 0 freezes R1, because AnimationUpdate copies aniSpeed onto the clip
    /// every frame. The clip speed and time are saved first so that dragResume can continue from
    /// the same point.
    /// </summary>
    public void dragStop()
    {
        StopCoroutine("AniSpeedUpdate");
        aniSpeed = 0;
        tempSpeed = mAni["R1"].speed;
        tempLength = mAni["R1"].time;
        bWheel = false;
    }

    public void dragResume()
    {
        // aniSpeed must be restored along with the clip speed, or the next AnimationUpdate would
        // write 0 back and the ramp would restart from zero.
        mAni["R1"].speed = tempSpeed;
        aniSpeed = tempSpeed;
        mAni["R1"].time = tempLength;
        StartCoroutine("AniSpeedUpdate");
        bWheel = true;
    }

    /// <summary>
    /// StopCoroutine with a string only stops coroutines started with that string, which is why
    /// every coroutine here is started by name. AniSpeedUpdate is not in the list; it ends on its
    /// next step because bSpeed is set below.
    /// </summary>
    public override void RaceEndCar()
    {
        StopCoroutine("StartRaceDelay");
        StopCoroutine("StartRaceCityDelay");
        StopCoroutine("PitAnimationPlay");
        StopCoroutine("crewPitAniStart");
        StopCoroutine("GasAction");
        StopCoroutine("PitOutAnimation");

        mAni["R1"].speed = 0f;

        if (GV.mRaceType == raceType.CityRace)
        {
            // Only a city race plays R2, so only then is its speed zeroed.
            mAni["R2"].speed = 0f;
        }

        bSpeed = true;
        aniClipName = string.Empty;
        bWheel = false;
        GV.gEvtBoost = 0f;

        if (pitmCrewAni != null)
        {
            // Exactly four crew animations are stopped, matching the indexes used by the pit
            // coroutines.
            for (int i = 0; i < 4; i++)
            {
                pitmCrewAni[i].Stop();
            }
            pitmCrewAni = null;
        }

        if (mCarAni != null)
        {
            mCarAni.Stop();
        }
        mCarAni = null;

        if (mAni != null)
        {
            mAni.Stop();
        }
        // mAni and mCarObj are cleared, so citySetting or dragSetting has to run again before the
        // next RaceStartCar.
        mAni = null;
        mCarObj = null;
    }

    /// <summary>
    /// Every race type other than CityRace takes the drag start path.
    /// </summary>
    public override void RaceStartCar()
    {
        if (GV.mRaceType == raceType.CityRace)
        {
            StartCoroutine("StartRaceCityDelay");
        }
        else
        {
            StartCoroutine("StartRaceDelay");
        }
    }
    #endregion

    #region START_RACE_DELAY

    /// <summary>
    /// The race clock starts right away, so the tire-spin delay counts toward the time. After the
    /// delay the speed ramp resets to 1 with limits from the UI, R1 plays, and the minimap span is
    /// R1's length alone.
    /// </summary>
    private IEnumerator StartRaceDelay()
    {
        bWheel = true;
        xTime = 0;
        MonoSingleton<GameManager>.instance.gameUi.evtLabel.transform.gameObject.SetActive(true);
        // Turns on the clock that RaceTimeCheck advances in each LateUpdate.
        MonoSingleton<GameManager>.instance.bpvpTime = true;
        float delay = MonoSingleton<GameManager>.instance.gameUi.getTireDelay();
        _cam.ChangeDragCamera(2);
        MonoSingleton<AccountManager>.instance._audio.playTireSpin();
        makeSkidMark();
        // The delay comes from the UI's tire value; skid particles and the spin sound run during
        // it.
        yield return new WaitForSeconds(delay);
        MonoSingleton<GameManager>.instance.gameUi.mainBTN[2].SetActive(true);
        gBoost = 0;
        aniSpeed = 1;
        GV.totalEvtAni = 1;
        maxAni = MonoSingleton<GameManager>.instance.gameUi.getMaxAnimation();
        deltaAni = MonoSingleton<GameManager>.instance.gameUi.getMaxDeltaAnimation();
        // Lets the SkidDisable coroutines started by makeSkidMark fade the skid particles out.
        isSkid = true;
        // Must be false before AniSpeedUpdate starts, or the coroutine would stop after one step.
        bSpeed = false;
        MonoSingleton<GameManager>.instance.mAniTime = 0;
        mIcon = MonoSingleton<GameManager>.instance.gameUi.dargM.transform;
        totalLeng = mAni["R1"].length;
        StartCoroutine("AniSpeedUpdate");
        MonoSingleton<GameManager>.instance.gameUi.mainBTN[6].SetActive(true);
        mAni.Play("R1");
        aniClipName = "R1";
        MonoSingleton<AccountManager>.instance._audio.playmyCarPitOut();
        _cam.ChangeDragCamera(5);
        MonoSingleton<GameManager>.instance.gameUi.EvtRaceExitButton(true);
        MonoSingleton<GameManager>.instance.pitSoundStop();
        MonoSingleton<GameManager>.instance.gameUi.mainBTN[3].GetComponent<boostCtrl>().setInit();
        // Assigns an empty event list to R1's clip, removing any animation events it carried.
        System.Collections.Generic.List<AnimationEvent> mLit = new System.Collections.Generic.List<AnimationEvent>();
        mAni["R1"].clip.events = mLit.ToArray();
    }

    #endregion

    #region START_RACE_DELAY

    /// <summary>
    /// Same start as the drag path, but the minimap spans R1 plus R2, and PitIn is queued to follow
    /// R1.
    /// </summary>
    private IEnumerator StartRaceCityDelay()
    {
        bWheel = true;
        xTime = 0;
        MonoSingleton<GameManager>.instance.gameUi.evtLabel.transform.gameObject.SetActive(true);
        MonoSingleton<GameManager>.instance.bpvpTime = true;
        float delay = MonoSingleton<GameManager>.instance.gameUi.getTireDelay();
        _cam.ChangeCityCamera(2);
        MonoSingleton<AccountManager>.instance._audio.playTireSpin();
        makeSkidMark();
        yield return new WaitForSeconds(delay);
        MonoSingleton<GameManager>.instance.gameUi.mainBTN[2].SetActive(true);
        gBoost = 0;
        GV.gEvtBoost = 0;
        aniSpeed = 1;
        GV.totalEvtAni = 1;
        maxAni = MonoSingleton<GameManager>.instance.gameUi.getMaxAnimation();
        deltaAni = MonoSingleton<GameManager>.instance.gameUi.getMaxDeltaAnimation();
        isSkid = true;
        bSpeed = false;
        MonoSingleton<GameManager>.instance.mAniTime = 0;
        mIcon = MonoSingleton<GameManager>.instance.gameUi.cityM.transform;
        // The minimap and mAniTime measure the whole city race, so its length is both legs
        // together.
        totalLeng = mAni["R2"].length + mAni["R1"].length;
        StartCoroutine("AniSpeedUpdate");
        MonoSingleton<GameManager>.instance.gameUi.mainBTN[6].SetActive(true);
        mAni.Play("R1");
        aniClipName = "R1";
        MonoSingleton<AccountManager>.instance._audio.playmyCarPitOut();
        _cam.ChangeCityCamera(9);            
        // CompleteOthers holds PitIn until R1 ends. AnimationUpdate then sees R1 stopped and
        // switches to the PitIn branch.
        mAni.PlayQueued("PitIn", QueueMode.CompleteOthers, PlayMode.StopAll);
        MonoSingleton<GameManager>.instance.gameUi.EvtRaceExitButton(true);
        MonoSingleton<GameManager>.instance.pitSoundStop();
        MonoSingleton<GameManager>.instance.gameUi.mainBTN[3].GetComponent<boostCtrl>().setInit();
        System.Collections.Generic.List<AnimationEvent> mLit = new System.Collections.Generic.List<AnimationEvent>();
        mAni["R2"].clip.events = mLit.ToArray();
    }

    /// <summary>
    /// Reuses the first child under each skid anchor if one exists; otherwise it loads the skid
    /// prefab from Resources and parents it with a zeroed local transform so it sits on the anchor.
    /// Each emitter then gets its own SkidDisable coroutine.
    /// </summary>
    public void makeSkidMark()
    {
        GameObject par = mCarObj.GetComponent<CarType>().Skid_L;
        GameObject obj1;
        GameObject obj2;
        if (par.transform.childCount != 0)
        {
            obj1 = par.transform.GetChild(0).gameObject;
            obj1.SetActive(true);
        }
        else
        {
            GameObject go = Resources.Load("Prefabs/Effect/skidL", typeof(GameObject)) as GameObject;
            obj1 = Instantiate(go) as GameObject;
            obj1.transform.parent = par.transform;
            obj1.transform.localPosition = Vector3.zero;
            obj1.transform.localScale = Vector3.one;
            obj1.transform.localEulerAngles = Vector3.zero;
        }

        par = mCarObj.GetComponent<CarType>().Skid_R;

        if (par.transform.childCount != 0)
        {
            obj2 = par.transform.GetChild(0).gameObject;
            obj2.SetActive(true);
        }
        else
        {
            GameObject go = Resources.Load("Prefabs/Effect/skidR", typeof(GameObject)) as GameObject;
            obj2 = Instantiate(go) as GameObject;
            obj2.transform.parent = par.transform;
            obj2.transform.localPosition = Vector3.zero;
            obj2.transform.localScale = Vector3.one;
            obj2.transform.localEulerAngles = Vector3.zero;
        }

        StartCoroutine("SkidDisable", obj1);
        StartCoroutine("SkidDisable", obj2);
    }

    /// <summary>
    /// StartCoroutine runs this body up to its first yield at once, so isSkid is already false
    /// before the race coroutine begins its tire delay.
    /// </summary>
    private IEnumerator SkidDisable(GameObject obj)
    {
        ParticleSystem _p = obj.GetComponent<ParticleSystem>();

        float _emission = 0f;
        isSkid = false;
        while (true)
        {
            // Emission rises 4, 8, 12, 16, then the fifth step sets 20 and leaves the loop, about
            // 0.4 s in.
            _emission += 4;

            if (_emission >= 20f)
            {
                _p.emissionRate = 20f;
                break;
            }
            _p.emissionRate = _emission;                
            yield return new WaitForSeconds(0.1f);
        }

        // Holds full emission until the race coroutine sets isSkid after its delay; if that
        // already happened, this exits at once.
        while (true)
        {
            if (isSkid) break;
            yield return null;
        }

        _emission = 20f;
        while (true)
        {
            // Fading goes 18, 16, down to 0 at 0.1 s steps; the step after 0 reaches -2 and
            // deactivates the emitter, about 1 s after the fade begins.
            _emission -= 2;

            if (_emission < 0f)
            {
                obj.SetActive(false);
                break;
            }
            _p.emissionRate = _emission;
            yield return new WaitForSeconds(0.1f);
        }
    }
    #endregion

    #region ANIMATION UPDATE

    /// <summary>
    /// Runs after the frame's animation update, so clip times read here are current; the clip speed
    /// written here applies from the next frame.
    /// </summary>
    void LateUpdate()
    {
        AnimationUpdate();
        rotateWheel();
        RaceTimeCheck();
    }

    /// <summary>
    /// xD is the boost length in seconds. A TweenFOV component on race1Cam raises the FOV from 60
    /// to 70 over that time. Phase 1 makes Update start the return tween once xD has passed, and a
    /// new call restarts that timer.
    /// </summary>
    public void setBoost(float xD)
    {
        _totalDelta = 0;
        boostTime = xD;

        TweenFOV twee = race1Cam.transform.gameObject.AddComponent<TweenFOV>();
        twee.to = 70f;
        twee.from = 60f;
        twee.duration = boostTime;
        twee.enabled = true;
        _direction = 1;
    }

    /// <summary>
    /// Example: after setBoost(2), phase 1 counts frame time until it exceeds 2 s. It then tweens
    /// from the current FOV back to 60 over 0.5 s. Phase 2 waits out those 0.5 s and goes idle.
    /// </summary>
    void Update()
    {
        if (_direction == 0) return;

        if (_direction == 1)
        {
            _totalDelta += Time.deltaTime;

            if (_totalDelta > boostTime)
            {
                _totalDelta = 0f;
                _direction = 2;
                TweenFOV twee = race1Cam.transform.gameObject.AddComponent<TweenFOV>();
                twee.to = 60f;
                twee.from = race1Cam.fieldOfView;
                twee.duration = 0.5f;
                twee.enabled = true;
            }
        }
        else if (_direction == 2)
        {
            _totalDelta += Time.deltaTime;

            if (_totalDelta > 0.5f)
            {
                _direction = 0;
            }
        }
    }

    protected void RaceTimeCheck()
    {
        if (!MonoSingleton<GameManager>.instance.bpvpTime)
        {
            return;
        }
        xTime += Time.deltaTime;
        // Minutes, then seconds with milliseconds: xTime 75.25 shows as "01:15.250".
        MonoSingleton<GameManager>.instance.gameUi.evtLabel.text = string.Format("{0:00}:{1:00.000}", Mathf.Floor(xTime / 60), xTime % 60);
    }

    /// <summary>
    /// Every 0.1 s the speed gains deltaAni scaled by the event boost, plus xDel. It is capped at
    /// maxAni scaled the same way. Because the cap is recomputed each step, ending a boost pulls
    /// the speed down to the lower cap on the next step.
    /// </summary>
    private IEnumerator AniSpeedUpdate()
    {
        WaitForSeconds mWait = new WaitForSeconds(0.1f);

        while (true)
        {
            // Example with deltaAni 0.05, maxAni 2, no boost and xDel 0: speed goes 1, 1.05, 1.10,
            // and reaches the cap of 2 after 20 steps (2 s).
            aniSpeed += deltaAni + deltaAni * GV.gEvtBoost + GV.xDel;

            if (aniSpeed >= (maxAni + (maxAni * GV.gEvtBoost) + GV.xDel))
            {
                aniSpeed = (maxAni + (maxAni * GV.gEvtBoost) + GV.xDel);
            }

            // Engine pitch follows speed minus 1, held between 0.5 and 1: speed 1.05 gives 0.5,
            // 1.8 gives 0.8, and 2 or more gives 1.
            MonoSingleton<GameManager>.instance.getAudioSource.pitch = Mathf.Clamp(aniSpeed - 1f, 0.5f, 1f);

            GV.totalEvtAni = aniSpeed;
            // Checked after the update, so the step that sees bSpeed still publishes its speed
            // before the loop ends.
            if (bSpeed) break;
            yield return mWait;
        }
    }

    /// <summary>
    /// The marker's Y is 320 times the share of the race done, capped at 256 for a city race and
    /// 225 otherwise. Example: a 20 s city race at aTime 10 gives 160. A drag race at 7.5 of 10 s
    /// gives 240, capped to 225. A zero result leaves the marker where it is.
    /// </summary>
    private void displayMiniMap(float aTime)
    {
        if (GV.mRaceType == raceType.CityRace)
        {
            float per = aTime / totalLeng;
            float xD = 320 * per;
            if (xD == 0) return;
            if (xD > 256) xD = 256f;
            mIcon.localPosition = new Vector3(0, xD, 0);
        }
        else
        {
            float per = aTime / totalLeng;
            float xD = 320 * per;
            if (xD == 0) return;
            if (xD > 225) xD = 225;
            mIcon.localPosition = new Vector3(0, xD, 0);
        }
    }

    /// <summary>
    /// Each frame this copies aniSpeed onto the active clip and reports elapsed race time to
    /// GameManager and the minimap. When the clip stops, it moves to the next stage. In a city
    /// race, R1 leads to PitIn and then R2; in a drag race, R1 ends the race.
    /// </summary>
    protected override void AnimationUpdate()
    {
        switch (aniClipName)
        {
            case "R1":
                mAni["R1"].speed = aniSpeed;
                if (!mAni.IsPlaying("R1"))
                {
                    if (GV.mRaceType == raceType.CityRace)
                    {
                        aniClipName = "PitIn";
                        StartCoroutine("PitAnimationPlay");                            
                        _cam.ChangeCityCamera(4);
                        // During the pit stop the reported time stays at the full length of R1, so
                        // the minimap holds at the end of the first leg.
                        MonoSingleton<GameManager>.instance.mAniTime = mAni["R1"].length;
                        displayMiniMap(mAni["R1"].length);
                    }
                    else
                    {
                        // The drag race ends here: the clock and wheels stop, any active boost is
                        // cancelled, and the result is checked with R1's full length as the finish
                        // time.
                        MonoSingleton<GameManager>.instance.bpvpTime = false;
                        aniClipName = string.Empty;
                        bWheel = false;
                        if (GV.boostPress)
                        {
                            GV.boostPress = false;
                            MonoSingleton<GameManager>.instance.EvtBoostEffect(false, 0f);
                            GV.gEvtBoost = 0;
                        }
                        MonoSingleton<GameManager>.instance.mAniTime = mAni["R1"].length;
                        displayMiniMap(mAni["R1"].length);
                        MonoSingleton<GameManager>.instance.gameUi.checkResult();
                    }
                    // Stops the speed ramp in either case; for a city race, PitOutAnimation clears
                    // this flag again before restarting it.
                    bSpeed = true;
                }
                else
                {
                    MonoSingleton<GameManager>.instance.mAniTime = mAni[aniClipName].time;
                    displayMiniMap(mAni[aniClipName].time);
                }
                break;
            case "R2":
                mAni["R2"].speed = aniSpeed;

                if (!mAni.IsPlaying("R2"))
                {
                    bSpeed = true;
                    MonoSingleton<GameManager>.instance.bpvpTime = false;
                    aniClipName = string.Empty;
                    bWheel = false;

                    if (GV.boostPress)
                    {
                        GV.boostPress = false;
                        MonoSingleton<GameManager>.instance.EvtBoostEffect(false, 0f);
                        GV.gEvtBoost = 0;
                    }

                    // The finish time of a city race is both clip lengths, the same span set as
                    // totalLeng, so the minimap reaches its end.
                    MonoSingleton<GameManager>.instance.mAniTime = mAni["R2"].length + mAni["R1"].length;
                    displayMiniMap(mAni["R2"].length + mAni["R1"].length);
                    MonoSingleton<GameManager>.instance.gameUi.checkResult();
                }
                else
                {
                    // Time during R2 is cumulative: R2's current time plus the whole of R1.
                    MonoSingleton<GameManager>.instance.mAniTime = mAni[aniClipName].time + mAni["R1"].length;
                    displayMiniMap(mAni[aniClipName].time + mAni["R1"].length);
                }

                break;
            case "PitIn":
                if (mAni.isPlaying)
                {
                    // PitIn is held at 1.5 speed on every frame that any clip is playing.
                    mAni["PitIn"].speed = 1.5f;
                }
                // When PitIn finishes, the clip name is cleared, so AnimationUpdate idles until
                // PitOutAnimation sets R2.
                if (!mAni.IsPlaying("PitIn"))
                {
                    aniClipName = string.Empty;
                    MonoSingleton<GameManager>.instance.pitSoundStart();
                    _cam.ChangeCityCamera(5);
                }
                break;
            case "End":

                break;
            default:

                break;
        }
    }
    #endregion
    #region PIT_IN_ANIMATION           

    /// <summary>
    /// Cancels any boost and hides the race buttons. It sets eventPitStop and swaps race audio for
    /// pit audio. It then opens the pit panel and hands control to crewPitAniStart, which ends the
    /// stop by starting PitOutAnimation.
    /// </summary>
    private IEnumerator PitAnimationPlay()
    {
        if (GV.boostPress)
        {
            GV.boostPress = false;
            MonoSingleton<GameManager>.instance.EvtBoostEffect(false, 0f);
            GV.gEvtBoost = 0;
        }

        if (MonoSingleton<GameManager>.instance.gameUi.mainBTN[3].activeSelf)
        {
            MonoSingleton<GameManager>.instance.gameUi.mainBTN[3].SetActive(false);
            MonoSingleton<GameManager>.instance.gameUi.mainBTN[9].SetActive(false);
        }
        MonoSingleton<GameManager>.instance.gameUi.eventPitStop = true;

        MonoSingleton<GameManager>.instance.raceSoundStop();
        MonoSingleton<AccountManager>.instance._audio.playmyCarPitin();
        MonoSingleton<GameManager>.instance.gameUi.mainBTN[6].SetActive(false);
        MonoSingleton<GameManager>.instance.gameUi.mainBTN[7].SetActive(false);
        MonoSingleton<GameManager>.instance.gameUi.mainBTN[2].SetActive(false);
        mCarAni = mCarObj.GetComponent<CarType>().CarAni;
        pitInfo = MonoSingleton<GameManager>.instance.gameUi.pitcrewBtn;
        pitInfo.SetActive(true);
        pitmCrewAni[1].Play("chief_idle_stand");
        // These three crew members loop until crewPitAniStart switches them to play once.
        pitmCrewAni[0].wrapMode = WrapMode.Loop;
        pitmCrewAni[2].wrapMode = WrapMode.Loop;
        pitmCrewAni[3].wrapMode = WrapMode.Loop;

        StartCoroutine("crewPitAniStart");
        yield return new WaitForSeconds(0.4f);
        yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(0.1f);
    }

    private IEnumerator PitOutAnimation()
    {
        // From here on setBoost tweens the second-leg camera.
        race1Cam = race2Cam;
        // Same tire-spin delay as the race start, shown on the panel's "Spin" progress bar.
        float delay = MonoSingleton<GameManager>.instance.gameUi.getTireDelay();
        Transform tr = pitInfo.transform.Find("Spin");
        tr.GetComponent<gasProgress>().StartProgress(delay);
        bWheel = true;
        _cam.ChangeCityCamera(6);
        MonoSingleton<AccountManager>.instance._audio.playTireSpin();
        makeSkidMark();
        yield return new WaitForSeconds(delay);
        MonoSingleton<GameManager>.instance.gameUi.mainBTN[6].SetActive(true);
        MonoSingleton<GameManager>.instance.gameUi.mainBTN[7].SetActive(true);
        // After the delay the car restarts from speed 1 with the limits kept from the race start,
        // and R2 plays. The boost and pit controls return, and eventPitStop is cleared.
        isSkid = true;
        gBoost = 0;
        GV.gEvtBoost = 0;
        aniSpeed = 1;
        GV.totalEvtAni = 1;
        _cam.aniCompareDelta = 0;
        // Cleared before AniSpeedUpdate restarts, since the end of R1 set it.
        bSpeed = false;
        mAni.Play("R2");
        aniClipName = "R2";
        _cam.CityRaceCameraSetting();
        MonoSingleton<AccountManager>.instance._audio.playmyCarPitOut();
        _cam.ChangeCityCamera(10);
        StartCoroutine("AniSpeedUpdate");
        MonoSingleton<GameManager>.instance.gameUi.mainBTN[3].SetActive(true);
        MonoSingleton<GameManager>.instance.gameUi.mainBTN[9].SetActive(true);
        MonoSingleton<GameManager>.instance.gameUi.mainBTN[2].SetActive(true);

        MonoSingleton<GameManager>.instance.gameUi.eventPitStop = false;
        MonoSingleton<GameManager>.instance.pitSoundStop();
        // The pit panel hides 0.2 s after R2 starts.
        yield return new WaitForSeconds(0.2f);
        pitInfo.SetActive(false);
    }

    /// <summary>
    /// Runs beside crewPitAniStart. The gas crew works for the gas ability time, shown on the "Gas"
    /// progress bar, and bGas stays true until that time ends.
    /// </summary>
    private IEnumerator GasAction()
    {
        pitmCrewAni[3].Play("gas_insert");
        bGas = true;
        float delay = getCrewAbility(5);
        Transform tr = pitInfo.transform.Find("Gas");
        tr.GetComponent<gasProgress>().StartProgress(delay);
        yield return new WaitForSeconds(delay);
        bGas = false;
        pitmCrewAni[3].Play("gas_exit");
        pitmCrewAni[3].PlayQueued("gas_exit_idle", QueueMode.CompleteOthers, PlayMode.StopAll);
    }

    /// <summary>
    /// Runs the pit stop in order. The tire and jack crews run in, then the car's PitIn finishes.
    /// The driver step and the right side follow while gas runs in parallel. The jack moves to the
    /// left side, the left tires follow, and the crew exits. After gas finishes, the chief step
    /// ends the stop.
    /// </summary>
    public IEnumerator crewPitAniStart()
    {
        pitmCrewAni[0].wrapMode = WrapMode.Once;
        pitmCrewAni[2].wrapMode = WrapMode.Once;
        pitmCrewAni[3].wrapMode = WrapMode.Once;
        float delay = getCrewAbility(3);

        // The ability value that serves as a wait in seconds elsewhere is used here as the clip's
        // playback speed.
        pitmCrewAni[0]["City_tire_run_R"].speed = delay;
        pitmCrewAni[0].Play("City_tire_run_R");

        AnimationState _ani = pitmCrewAni[0].PlayQueued("tire_crew_idle_R", QueueMode.CompleteOthers, PlayMode.StopAll);
        _ani.wrapMode = WrapMode.Loop;
        pitmCrewAni[3].Play("City_gas_run");
        delay = getCrewAbility(2);
        pitmCrewAni[2]["City_jack_run_pushup_R"].speed = delay;
        pitmCrewAni[2].Play("City_jack_run_pushup_R");
        Transform tr = pitInfo.transform.Find("Jack");
        _ani = pitmCrewAni[2].PlayQueued("jack_pushup_idle_R", QueueMode.CompleteOthers, PlayMode.StopAll);
        _ani.wrapMode = WrapMode.Loop;

        // Waits for the car's PitIn to finish before the wheels stop turning.
        while (true)
        {
            if (!mAni.IsPlaying("PitIn")) break;
            yield return null;
        }
        bWheel = false;
        // The driver step starts only after the jack's run-in clip ends.
        while (true)
        {
            if (!pitmCrewAni[2].IsPlaying("City_jack_run_pushup_R")) break;
            yield return null;
        }

        delay = getCrewAbility(1);
        tr = pitInfo.transform.Find("Driver");
        tr.GetComponent<gasProgress>().StartProgress(delay);
        yield return new WaitForSeconds(delay);
        // The right side goes up, gas starts in parallel, and the right tires take the second tire
        // ability time.
        mCarAni.Play("Right_Up");
        StartCoroutine("GasAction");
        delay = getCrewAbility(4);
        tr = pitInfo.transform.Find("Tire");
        tr.GetComponent<gasProgress>().StartTireProgress(delay);
        yield return new WaitForSeconds(delay);
        delay = getCrewAbility(2);
        pitmCrewAni[2]["jack_run_pushup_L"].speed = delay;
        pitmCrewAni[2].Play("jack_run_pushup_L");
        tr = pitInfo.transform.Find("Jack");

        // The jack progress bar gets the clip length and the speed the clip plays at.
        tr.GetComponent<gasProgress>().StartJackProgress(pitmCrewAni[2]["jack_run_pushup_L"].length, delay);
        pitmCrewAni[2].PlayQueued("jack_run_pushup_L_Up", QueueMode.CompleteOthers, PlayMode.StopAll);
        delay = getCrewAbility(3);
        pitmCrewAni[0]["tire_run_L"].speed = delay;
        pitmCrewAni[0].Play("tire_run_L");
        mCarAni.Play("Right_Down");

        // The left side goes up only after the jack's move to the left ends.
        while (true)
        {
            if (!pitmCrewAni[2].IsPlaying("jack_run_pushup_L")) break;
            yield return null;
        }

        mCarAni.Play("Left_Up");
        delay = getCrewAbility(4);
        tr = pitInfo.transform.Find("Tire");
        tr.GetComponent<gasProgress>().StartTireProgress(delay);
        yield return new WaitForSeconds(delay);
        pitmCrewAni[0].Play("tire_exit");
        pitmCrewAni[0].PlayQueued("tire_exit_idle", QueueMode.CompleteOthers, PlayMode.StopAll);
        pitmCrewAni[2].Play("jack_exit");
        pitmCrewAni[2].PlayQueued("jack_exit_idle", QueueMode.CompleteOthers, PlayMode.StopAll);
        mCarAni.Play("Left_Down");

        // The chief step waits for GasAction, which may still be running after the tire work ends.
        while (true)
        {
            if (!bGas) break;
            yield return null;
        }

        delay = getCrewAbility(0);
        tr = pitInfo.transform.Find("Chief");
        tr.GetComponent<gasProgress>().StartProgress(delay);
        yield return new WaitForSeconds(delay);
        StartCoroutine("PitOutAnimation");
    }

    /// <summary>
    /// Index 0 is chief, 1 driver, 2 jack, 3 and 4 the two tire stats, and 5 gas; any other index
    /// returns 0. The player's crew level is capped at the storage limit. Example: default 2000,
    /// plus 100, level 12 with limit 10 gives 2.0 + 0.1 × 10 = 3.0.
    /// </summary>
    private float getCrewAbility(int index)
    {
        float delay = 0;
        float statDf = 0f;
        int level = 0;
        float statPlus = 0f;

        switch (index)
        {
            case 0:
                if (myAccount.instance.account.mInfo.mCrewInfo.chiefLv > MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Chief_Up_Limint)
                {
                    level = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Chief_Up_Limint;
                }
                else
                {
                    level = myAccount.instance.account.mInfo.mCrewInfo.chiefLv;
                }
                statDf = (float)MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Chief_Stat_Default * 0.001f;
                statPlus = (float)MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Chief_Stat_Plus * 0.001f;
                break;
            case 1:
                if (myAccount.instance.account.mInfo.mCrewInfo.driverLv > MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Driver_Up_Limint)
                {
                    level = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Driver_Up_Limint;
                }
                else
                {
                    level = myAccount.instance.account.mInfo.mCrewInfo.driverLv;
                }
                statDf = (float)MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Driver_Stat_Default * 0.001f;
                statPlus = (float)MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Driver_Stat_Plus * 0.001f;
                break;
            case 2:
                if (myAccount.instance.account.mInfo.mCrewInfo.jackLv > MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Jack_Up_Limint)
                {
                    level = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Jack_Up_Limint;
                }
                else
                {
                    level = myAccount.instance.account.mInfo.mCrewInfo.jackLv;
                }
                statDf = (float)MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Jack_Stat_Default * 0.001f;
                statPlus = (float)MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Jack_Stat_Plus * 0.001f;
                break;
            case 3:
                if (myAccount.instance.account.mInfo.mCrewInfo.tireLv > MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Up_Limint)
                {
                    level = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Up_Limint;
                }
                else
                {
                    level = myAccount.instance.account.mInfo.mCrewInfo.tireLv;
                }
                statDf = (float)MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Stat_Default_1 * 0.001f;
                statPlus = (float)MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Stat_Plus_1 * 0.001f;
                break;
            case 4:
                if (myAccount.instance.account.mInfo.mCrewInfo.tireLv > MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Up_Limint)
                {
                    level = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Up_Limint;
                }
                else
                {
                    level = myAccount.instance.account.mInfo.mCrewInfo.tireLv;
                }
                statDf = (float)MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Stat_Default_2 * 0.001f;
                statPlus = (float)MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Stat_Plus_2 * 0.001f;
                break;
            case 5:
                if (myAccount.instance.account.mInfo.mCrewInfo.gasLv > MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Gas_Up_Limint)
                {
                    level = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Gas_Up_Limint;
                }
                else
                {
                    level = myAccount.instance.account.mInfo.mCrewInfo.gasLv;
                }
                statDf = (float)MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Gas_Stat_Default * 0.001f;
                statPlus = (float)MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Gas_Stat_Plus * 0.001f;
                break;
        }

        // Stats are stored in thousandths and scaled by 0.001 before use.
        delay = statDf + statPlus * level;

        return delay;
    }

    /// <summary>
    /// A city race uses the city id, a drag race the first drag id, and any other race type the
    /// second drag id.
    /// </summary>
    private AIStorage.Item getAIItems()
    {
        AIStorage.Item aiItem = null;

        if (GV.mRaceType == raceType.CityRace)
        {
            aiItem = AIStorage.Get(myRes.instance.mRes.currentCity_id);
        }
        else if (GV.mRaceType == raceType.DragRace)
        {
            aiItem = AIStorage.Get(myRes.instance.mRes.currentDrag_id1);
        }
        else
        {
            aiItem = AIStorage.Get(myRes.instance.mRes.currentDrag_id2);
        }

        return aiItem;
    }

    /// <summary>
    /// Same formula as getCrewAbility, but it takes levels from the AI entry with no level cap and
    /// stats from the AI crew.
    /// </summary>
    private float getAICrewAbility(int index)
    {
        float delay = 0;
        float statDf = 0f;
        int level = 0;
        float statPlus = 0f;
        crewStorage.Item crewItem = crewStorage.Get(GV.AiCrewId);
        AIStorage.Item aiItem = getAIItems();

        switch (index)
        {
            case 0:
                level = aiItem.Chief_LV;
                statDf = (float)crewItem.Chief_Stat_Default * 0.001f;
                statPlus = (float)crewItem.Chief_Stat_Plus * 0.001f;
                break;
            case 1:
                level = aiItem.Driver_LV;
                statDf = (float)crewItem.Driver_Stat_Default * 0.001f;
                statPlus = (float)crewItem.Driver_Stat_Plus * 0.001f;
                break;
            case 2:
                level = aiItem.Jack_LV;
                statDf = (float)crewItem.Jack_Stat_Default * 0.001f;
                statPlus = (float)crewItem.Jack_Stat_Plus * 0.001f;
                break;
            case 3:
                level = aiItem.Tire__LV1;
                statDf = (float)crewItem.Tire_Stat_Default_1 * 0.001f;
                statPlus = (float)crewItem.Tire_Stat_Plus_1 * 0.001f;
                break;
            case 4:
                level = aiItem.Tire_LV2;
                statDf = (float)crewItem.Tire_Stat_Default_2 * 0.001f;
                statPlus = (float)crewItem.Tire_Stat_Plus_2 * 0.001f;
                break;
            case 5:
                level = aiItem.Gas_LV;
                statDf = (float)crewItem.Gas_Stat_Default * 0.001f;
                statPlus = (float)crewItem.Gas_Stat_Plus * 0.001f;
                break;
        }

        delay = statDf + statPlus * level;

        return delay;
    }

    /// <summary>
    /// Car stats follow the same thousandths formula, with the level taken from the AI entry:
    /// default 1500, plus 50, level 4 gives 1.5 + 0.2 = 1.7.
    /// </summary>
    private float getAITireDelay()
    {
        float delay = 0;

        carStorage.Item carItem = carStorage.Get(GV.AiCarId);
        delay = (float)carItem.Tire_Stat_Default * 0.001f + (float)getAIItems().Tire_LV * (float)carItem.Tire_Stat_Plus * 0.001f;

        return delay;
    }

    private float getAIMaxAnimation()
    {
        float delay = 0;
        carStorage.Item carItem = carStorage.Get(GV.AiCarId);
        delay = (float)carItem.Roof_Stat_Default * 0.001f + (float)getAIItems().Roof_LV * (float)carItem.Roof_Stat_Plus * 0.001f;
        return delay;
    }

    private float getAIMaxDeltaAnimation()
    {
        float delay = 0;
        carStorage.Item carItem = carStorage.Get(GV.AiCarId);
        delay = (float)carItem.R_Intake_Stat_Default * 0.001f + (float)getAIItems().R_Intake_LV * (float)carItem.R_Intake_Stat_Plus * 0.001f;

        return delay;
    }

    #endregion
}
