/*
 * Runs a bike or boss that appears during a track race. The setup methods cache its animations and
 * attach a raceCarCtrl with bike targets. The start methods activate the track object, wait a
 * random 3 to 6 s, then play the run animation, set the track clip speed and start the raceCarCtrl
 * sway. finishEvent counts calls and hides the vehicle after a set number unless a touch already
 * ended the run; the touch methods slow the clip and hide it 3 s later.
 */
using UnityEngine;
using System.Collections;

public class trackBikeCtrl : MonoBehaviour {
    Animation anim;
    Animation animTrack;
    /// <summary>
    /// Name of the animTrack clip whose speed the run coroutines change.
    /// </summary>
    string strClipName;

    float aniSpeed;
    Transform fwheel;
    Transform rwheel;

    GameObject mBike;
    GameObject mBoost;

    /// <summary>
    /// Set only by setBossAnimation; it chooses the stop count and stop method in finishEvent.
    /// </summary>
    bool bBoss;

    /// <summary>
    /// Counts finishEvent calls since the last start; reset when the run begins.
    /// </summary>
    int mBikeCount;
    /// <summary>
    /// Set by a touch so finishEvent no longer stops the run; the touch's own 3 s timer hides it
    /// instead.
    /// </summary>
    bool bCntCount;
    bool bWheel;

    public void setAnimation(int idx,GameObject obj, Animation animtrack, string strClip)
    {
        anim        = obj.GetComponent<Animation>();
        animTrack   = animtrack;
        aniSpeed    = 1f;
        strClipName = strClip;


        // Wheels are looked up under the first child. The boss path never sets them, and startBoss
        // keeps bWheel false, so rotateWheel never touches them for a boss.
        fwheel      = obj.transform.GetChild(0).Find("Wheel_F");
        rwheel      = obj.transform.GetChild(0).Find("Wheel_R");

        mBike = obj;

        raceCarCtrl ctrl;
        ctrl = mBike.GetComponent<raceCarCtrl>();
        // An existing raceCarCtrl is reused, so repeated setup does not add a second component.
        if (ctrl == null)
        {
            ctrl = mBike.AddComponent<raceCarCtrl>();
        }
        ctrl.setbikePosition();
    }

    public void setBossAnimation(int idx, GameObject obj, Animation animtrack, string strClip)
    {
        bBoss = true;

        // The boss's animation sits on its first child rather than on the object itself.
        anim        = obj.transform.GetChild(0).GetComponent<Animation>();
        animTrack   = animtrack;
        aniSpeed    = 1f;
        strClipName = strClip;

        mBike = obj;
        raceCarCtrl ctrl;
        ctrl = mBike.GetComponent<raceCarCtrl>();
        if (ctrl == null)
        {
            ctrl = mBike.AddComponent<raceCarCtrl>();
        }
        ctrl.setbikePosition();
    }

    ///<summary>
    ///트랙보스에서 나타나는 일반차량의 동작을 제어합니다.
    ///</summary>
    IEnumerator startBike()
    {
        // Random.value lies between 0 and 1, so the wait is 3 to 6 s; for example, 0.5 gives 4.5
        // s.
        float delay = (Random.value + 1) * 3;
        yield return new WaitForSeconds(delay);

        mBikeCount = 0;
        bCntCount = false;
        mBike.transform.GetChild(0).Find("Boost_Pos").gameObject.SetActive(true);
        mBike.gameObject.SetActive(true);
        // StartRunAnimation runs up to its first yield as soon as it is started, so it replaces
        // this speed straight away.
        animTrack[strClipName].speed = aniSpeed;
        animTrack.Play();
        anim.Play("TriCycle_Run");
        StartCoroutine("StartRunAnimation");

        bWheel = true;
    }
    ///<summary>
    ///트랙보스에서 나타나는 일반차량의 동작을 제어합니다.
    ///</summary>
    IEnumerator startBoss()
    {
        float delay = (Random.value + 1) * 3;
        yield return new WaitForSeconds(delay);

        mBikeCount = 0;
        bCntCount = false;
        mBike.gameObject.SetActive(true);
        animTrack.Play();
        anim.Play("run");
        // The boss's run clip plays at a fixed 2.5 times normal speed.
        anim["run"].speed = 2.5f;
        
        StartCoroutine("StartBossRunAnimation");
        bWheel = false;
    }

    public void startAnimation()
    {


        animTrack.transform.gameObject.SetActive(true);
        StartCoroutine("startBike");

    }

    ///<summary>
    ///트랙보스에서 나타나는 일반차량의 애니메이션을 시작합니다.
    ///</summary>
    public void startBossAnimation()
    {
        animTrack.transform.gameObject.SetActive(true);
        StartCoroutine("startBoss");
    }

    /// <summary>
    /// Clears bWheel before hiding anything, so rotateWheel stops with the animations.
    /// </summary>
    public void stopAnimation()
    {
        bWheel = false;

        animTrack.Stop();
        anim.Stop();
        mBike.gameObject.SetActive(false);

        
        animTrack.transform.gameObject.SetActive(false);
        mBike.transform.GetChild(0).Find("Boost_Pos").gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlike stopAnimation, leaves the boost object and bWheel as they are.
    /// </summary>
    public void stopBossAnimation()
    {


        animTrack.Stop();
        anim.Stop();
        mBike.gameObject.SetActive(false);

        animTrack.transform.gameObject.SetActive(false);
    }

    ///<summary>
    ///트랙보스에서 특정 조건에서 날라가는 일반차량의 동작입니다.
    ///</summary>
    public void stopTouchAnimation()
    {
        MonoSingleton<AccountManager>.instance._audio.play_PCycleTire();
        bCntCount = true;
        mBike.transform.GetChild(0).Find("Boost_Pos").gameObject.SetActive(false);
        anim.Play("TriCycle_Tap");
        StartCoroutine("StopRunAnimation");
        MonoSingleton<GameManager>.instance.gameUi.touchBikeSpread(mBike.transform);

        Invoke("disAppearBike", 3f);
    }
    ///<summary>
    ///트랙보스에서 특정 조건에서 날라가는 일반차량의 동작입니다.
    ///</summary>
    public void stopBossTouchAnimation()
    {
        bCntCount = true;
        StartCoroutine("StopBossRunAnimation");

        Invoke("disAppearBoss", 3f);
    }


    void disAppearBike()
    {
        stopAnimation();
    }
    void disAppearBoss()
    {
        stopBossAnimation();
    }
    /// <summary>
    /// Runs the track clip at 1.25 times the gameUi maximum animation speed; for example, a maximum
    /// of 2 gives 2.5.
    /// </summary>
    IEnumerator StartRunAnimation()
    {
        mBike.GetComponent<raceCarCtrl>().ChangePosition();
        float maxAni = MonoSingleton<GameManager>.instance.gameUi.getMaxAnimation() * 1.25f;
        animTrack[strClipName].speed = maxAni;
        yield return null;
    }
    /// <summary>
    /// Halves the clip speed relative to the maximum and stops the sway.
    /// </summary>
    IEnumerator StopRunAnimation()
    {
        mBike.GetComponent<raceCarCtrl>().stoplerping();
        float maxAni = MonoSingleton<GameManager>.instance.gameUi.getMaxAnimation() * 0.5f;
        animTrack[strClipName].speed = maxAni;
        yield return null;
    }
    /// <summary>
    /// The boss runs at 1.2 times the maximum, slightly slower than a bike.
    /// </summary>
    IEnumerator StartBossRunAnimation()
    {
        mBike.GetComponent<raceCarCtrl>().ChangePosition();
        float maxAni = MonoSingleton<GameManager>.instance.gameUi.getMaxAnimation() * 1.2f;
        animTrack[strClipName].speed = maxAni;
        yield return null;
    }
    IEnumerator StopBossRunAnimation()
    {
        mBike.GetComponent<raceCarCtrl>().stoplerping();
        float maxAni = MonoSingleton<GameManager>.instance.gameUi.getMaxAnimation() * 0.5f;
        animTrack[strClipName].speed = maxAni;
        yield return null;
    }

    /// <summary>
    /// A boss stops on exactly the 4th call and a bike from the 5th call on. A touched vehicle
    /// returns early, because its own timer hides it.
    /// </summary>
    public void finishEvent()
    {
        if (bBoss)
        {
            mBikeCount++;
            if (mBikeCount == 4)
            {
                if (bCntCount) return;
                stopBossAnimation();
            }
        }
        else
        {
            mBikeCount++;
            if (mBikeCount >= 5)
            {
                if (bCntCount) return;
                stopAnimation();
            }
        }
    }
    public void finishCamEvent()
    {

    }

    void accelSection(int x)
    {
    }
    void brakeSection(int x)
    {

    }
    void startSection()
    {

    }

    void FixedUpdate()
    {
        rotateWheel();
    }
    /// <summary>
    /// Inside FixedUpdate Time.deltaTime equals the fixed step, so a 0.02 s step turns each wheel
    /// 60 degrees, which is 3000 degrees per second about local x.
    /// </summary>
    protected void rotateWheel()
    {
        if (!bWheel) return;

        float whvel = Time.deltaTime * 100 * 30;
        fwheel.Rotate(whvel, 0, 0);
        rwheel.Rotate(whvel, 0, 0);
    }
}
