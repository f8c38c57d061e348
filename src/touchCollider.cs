/*
 * Runs a tap-to-charge multiplier: while a press is held, xDel grows by plusDelta per step up to
 * GV.gTapEpic1, and after release it shrinks by minusDelta per frame to zero. Each change is
 * copied to GV.xDel, drawn as spSpeed's fill and printed as "X" plus xDel+1. Hitting the cap turns
 * the labels red and, if GV.gTapEpic2 is nonzero, starts a boost of that many seconds that swaps
 * Gg1 for Gg and drains spBar. Update drives this from bOper, bTimeChk and bDura; the coroutines
 * repeat the same step on their own timing, and buyCoinItem replaces presses with an automatic
 * ramp.
 */
using UnityEngine;
using System.Collections;


public class touchCollider : MonoBehaviour {

    public UILabel lbtime;
    public UISprite lbtra1;
    public UISprite lbtra2;

    /// <summary>
    /// Added to xDel per step: per frame in Update, per wait in the coroutines, and once per press
    /// in OnPress1 and OnPress3.
    /// </summary>
    public float plusDelta = 0.03f;
    /// <summary>
    /// Subtracted once per frame while decaying, so xDel falls from 1.0 to 0 in 500 frames, about 8
    /// s at 60 fps.
    /// </summary>
    public float minusDelta = 0.002f;
    /// <summary>
    /// Wait between steps of onPressTap, which uses scaled time, and of onPressTap1, which uses
    /// real time.
    /// </summary>
    public float timeDelta = 0.03f;
	
    public UISprite spBar;
    public UISprite spSpeed;

    public GameObject Gg;
    public GameObject Gg1;

    public bool otherWay = false;

    /// <summary>
    /// Set while a bought coin item drives the ramp; OnPress and reset both return early while it
    /// holds.
    /// </summary>
    bool bCoinItem = false;

    /// <summary>
    /// Disabling the object returns the meter to its idle state unless coin-item mode is on.
    /// </summary>
    void OnDisable() {
        reset();
    }
    public void refreshLabel() {

        string uiText = lbtime.text;
        lbtime.text = uiText;   

        
    }
    public void reset() {
        // Coin-item mode keeps its ramp and boost through this call.
        if ( bCoinItem)  return;

        // Stopping by name only reaches coroutines started with the string overload, as these are;
        // onPressTap1 is not stopped here.
        StopCoroutine("onPressTap");
        StopCoroutine("onPressTap2");
        
        // bOper is left as it is: if it is still true, the next Update decays xDel to -0.002,
        // clamps it to 0 and clears bOper.
        xDel = 0.0f;

        GV.xDel = 0f;
        lbtime.color = Color.white;
        lbtra1.color = Color.white;
        lbtra2.color = Color.white;        
        bDura = false;
        Gg.SetActive(false);
        // Formats 1 as "X1.00", the display for a zero bonus, matching the xDel+1 shown elsewhere.
        lbtime.text = string.Format("X{0:F2}",1);
        Gg1.SetActive(true);

        delayDelta = 0.0f;
        bTimeChk = false;
    }

    void OnRelease()
    {
    }


    public void buyCoinItem()
    {
        // A nonzero buyedItem[2] or buyedItem[5] turns on the automatic ramp; otherwise the
        // press-driven state is restored.
        if (GV.buyedItem[2] != 0f || GV.buyedItem[5] != 0f)
        {

            bCoinItem = true;
            StartCoroutine("onPressTap1");
        }

        else
        {
            // With bOper and bTimeChk both true, Update starts ramping at once as if a press were
            // held, until a release or a boost clears bTimeChk.
            bCoinItem = false;
            bDura = false;
            StopCoroutine("onPressTap1");            
            bOper = true;
            bTimeChk = true;
        }
    }
    void OnPress1( bool press )
    {

        // In the editor the cap is forced to 0.2, so with plusDelta at 0.03 the seventh press
        // (0.21) is the first to pass it.
        if (Application.isEditor) GV.gTapEpic1 = 0.2f;

        if (press)
        {            
            // Each press event adds a single step; holding does not repeat it.
            xDel += plusDelta;

            if (xDel > GV.gTapEpic1) //최대 스피드
            {
                xDel = GV.gTapEpic1;  //최대 스피드 고정
                spSpeed.fillAmount = 1f;

                // Editor-only override after capping: xDel jumps to 3 and the boost length becomes
                // 10 seconds.
                if ( Application.isEditor)
                {
                    xDel = 3f;
                    GV.gTapEpic2 = 10f;
                }
                if (!bDura)  // 아직 캔슬제가 동작시작 중일때
                {
                    spBar.fillAmount = 1f; // 캔슬바  게이지 고정
                    xyz = 0f;  // 동작 변수 클리어
                    lbtime.color = Color.red;   //숫자 빨간색
                    lbtra1.color = Color.red;
                    lbtra2.color = Color.red;

                    if (GV.gTapEpic2 != 0f)  // 캔슬제 정해진 숫자는 아직도 작동중
                    {
                        bDura = true;
                        Gg1.SetActive(false);
                        Gg.SetActive(true);
                    }

                    else   // 캔슬제 리미트 숫자가 0 으로 오면.
                        bDura = false;
                       
                   
                }

                // The label uses the cap rather than xDel, so it reads the maximum even when xDel
                // was overridden above.
                lbtime.text = string.Format("X{0:F2}",GV.gTapEpic1+1);
                GV.xDel = xDel;
            }
            
            else   // 아직 스피드 도달 못함.
                {
                lbtime.text = string.Format("X{0:F2}",(xDel+1));

                GV.xDel = xDel;

                // Fill is the fraction of the cap reached; for example, xDel 0.12 with a cap of
                // 0.2 gives 0.6.
                spSpeed.fillAmount = ((float)xDel / GV.gTapEpic1);
            } //else : speed change.

        } //if.
    }

    IEnumerator onPressTap1()
    {

        // Realtime waits keep the automatic ramp stepping even when Time.timeScale is reduced or
        // zero.
        var wa1 = new WaitForSecondsRealtime(timeDelta);


        // Steps once per timeDelta; with 0.03 and a cap of 1.0, the cap is passed on step 34,
        // about one second in.
        while (true)
        {
            
            xDel += plusDelta;            

            if (xDel > GV.gTapEpic1) //최대 스피드
            {
                xDel = GV.gTapEpic1;  //최대 스피드 고정
                spSpeed.fillAmount = 1f;

                if (!bDura)  // 아직 캔슬제가 동작시작 중일때
                {
                    spBar.fillAmount = 1f; // 캔슬바  게이지 고정
                    xyz = 0f;  // 동작 변수 클리어
                    lbtime.color = Color.red;   //숫자 빨간색
                    lbtra1.color = Color.red;
                    lbtra2.color = Color.red;

                    if (GV.gTapEpic2 != 0f)  // 캔슬제 정해진 숫자는 아직도 작동중
                    {
                        bDura = true;
                        Gg1.SetActive(false);
                        Gg.SetActive(true);

                        lbtime.text = string.Format("X{0:F2}",GV.gTapEpic1+1);

                        // Leaves the label at the capped value. Update then runs the boost timer.
                        bTimeChk = false;
                        bOper = true;
                        yield break;
                    }
                    else   // 캔슬제 리미트 숫자가 0 으로 오면.
                        bDura = false;

                }

                // With GV.gTapEpic2 at 0 no boost starts, and the loop keeps running at the cap,
                // rewriting the red capped label on each step.
                lbtime.text = string.Format("X{0:F2}",GV.gTapEpic1 + 1);
                GV.xDel = xDel;
            }

            else   // 아직 스피드 도달 못함.
            {
                lbtime.text = string.Format("X{0:F2}",(xDel + 1));

                GV.xDel = xDel;

                spSpeed.fillAmount = ((float)xDel / GV.gTapEpic1);
            } //else : speed change.


            yield return wa1;
        }

    } //onpress1 occil.

    IEnumerator onPressTap()
    {

        // Same step as onPressTap1, but scaled-time waits make it pause while Time.timeScale is 0.
        var wa1 = new WaitForSeconds(timeDelta);


        while (true)
        {
            xDel += plusDelta;

            if (xDel > GV.gTapEpic1) //최대 스피드
            {
                xDel = GV.gTapEpic1;  //최대 스피드 고정

                spSpeed.fillAmount = 1.0f;

                if (!bDura)  // 아직 캔슬제가 동작시작 중일때
                {                    

                    spBar.fillAmount = 1f; // 캔슬바  게이지 고정
                    xyz = 0f;  // 동작 변수 클리어
                    lbtime.color = Color.red;   //숫자 빨간색
                    lbtra1.color = Color.red;
                    lbtra2.color = Color.red;

                    if (GV.gTapEpic2 != 0f)  // 캔슬제 정해진 숫자는 아직도 작동중
                    {
                        bDura = true;
                        Gg1.SetActive(false);
                        Gg.SetActive(true);

                        // Stopping itself by name does not leave this iteration, so the capped
                        // label and GV.xDel below are still written first.
                        StopCoroutine("onPressTap");
                    }
                    else   // 캔슬제 리미트 숫자가 0 으로 오면.
                        bDura = false;
                }

                lbtime.text = string.Format("X{0:F2}",GV.gTapEpic1+1);

                GV.xDel = xDel;

            }// if : speed limit

            else   // 아직 스피드 도달 못함.
            {
                lbtime.text = string.Format("X{0:F2}",(xDel+1));
                
                GV.xDel = xDel;

                spSpeed.fillAmount = ((float)xDel / GV.gTapEpic1);
            } // else : speed change.


            yield return wa1;
        } //while

    } // on press tap;


    IEnumerator onPressTap2()
    {

        var wa1 = new WaitForSeconds(timeDelta);

        Utility.LogWarning("OnPressTop " + GV.gTapEpic2);

        while (true)
        {

            xDel += plusDelta;
            Utility.LogWarning("OnPressTop " + xDel + "  "+ plusDelta);

            if (xDel > GV.gTapEpic1) //최대 스피드
            {
                xDel = GV.gTapEpic1;  //최대 스피드 고정

                spSpeed.fillAmount = 1;

                if (!bDura)  // 아직 캔슬제가 동작시작 중일때
                {
                    
                    spBar.fillAmount = 1f; // 캔슬바  게이지 고정
                    xyz = 0f;  // 동작 변수 클리어
                    lbtime.color = Color.red;   //숫자 빨간색
                    lbtra1.color = Color.red;
                    lbtra2.color = Color.red;

                    if (GV.gTapEpic2 != 0f)  // 캔슬제 정해진 숫자는 아직도 작동중
                    {
                        bDura = true;
                        Gg1.SetActive(false);
                        Gg.SetActive(true);

                        // Ends at once when the boost starts, so the capped label below is not
                        // written on this pass.
                        StopCoroutine("onPressTap2");
                        yield break;                        
                    }
                    else   // 캔슬제 리미트 숫자가 0 으로 오면.
                        bDura = false;
                }

                lbtime.text = string.Format("X{0:F2}",GV.gTapEpic1+1);

                GV.xDel = xDel;

            }// if : speed limit

            else   // 아직 스피드 도달 못함.
            {
                lbtime.text = string.Format("X{0:F2}",(xDel + 1));

                GV.xDel = xDel;

                spSpeed.fillAmount = ((float)xDel / GV.gTapEpic1);
            } // else : speed change.

            // Two null yields make it step every second frame, so its ramp speed follows the frame
            // rate.
            yield return null;
            yield return null;
        } //while

    } // on press tap;

    void OnPress3( bool press ) {
		
        if (press) {
            pTime = 0f;
            // bTimeChk also lets Update keep ramping while the press is held if bOper is already
            // true, on top of the single step added here.
            bTimeChk = true;

            xDel += plusDelta;

            if( xDel > GV.gTapEpic1 ) //최대 스피드
            {
                xDel = GV.gTapEpic1;  //최대 스피드 고정

                spSpeed.fillAmount = 1f;

                if (Application.isEditor) {
                    xDel = 3f;
                    GV.gTapEpic2 = 10f;
                }

                if( !bDura )  // 아직 캔슬제가 동작시작 중일때
                {
                    spBar.fillAmount = 1f; // 캔슬바  게이지 고정
                    xyz = 0f;  // 동작 변수 클리어
                    lbtime.color = Color.red;   //숫자 빨간색
                    lbtra1.color = Color.red;
                    lbtra2.color = Color.red;

                    if( GV.gTapEpic2 != 0f )  // 캔슬제 정해진 숫자는 아직도 작동중
                    {
                        bDura = true;  
                        Gg1.SetActive(false);
                        Gg.SetActive(true);
                    }
                    else   // 캔슬제 리미트 숫자가 0 으로 오면.
                        bDura = false;
                }


                lbtime.text = string.Format("X{0:F2}",GV.gTapEpic1 + 1);

                GV.xDel = xDel;
            }
            
            else { // 아직 스피드 도달 못함.

                lbtime.text = string.Format("X{0:F2}",(xDel+1));

                GV.xDel = xDel;

                spSpeed.fillAmount =  ((float)xDel / GV.gTapEpic1);
            } // else : speed change.


        } // is pressed. 

        else {
            // Release lets Update decay xDel and stops any running onPressTap.
            bTimeChk = false;
            pTime = 0f;

            StopCoroutine("onPressTap");
        }
    } // Onpress3;

    void OnPress2( bool press ) {
        
        // The ramp runs only while the press lasts; both calls use the same name so the stop
        // matches the start.
        if (press) {
            StartCoroutine("onPressTap2");
        }
        else {
            StopCoroutine("onPressTap2");
        }
    } // Onpress2;


    void OnPress( bool press ) {
        // While the coin item drives the ramp, touches are ignored.
        if (bCoinItem) return;

        OnPress4(press);

    }

    void OnPress4( bool press ) {

        if (press) {           
            {
                // A press during a boost is ignored, so it cannot restart the ramp before the
                // countdown ends.
                if (bDura) {
                    return;
                }
                // bOper wakes Update; bTimeChk selects its ramp branch over decay.
                bOper = true;
                bTimeChk = true;
            }
        }
        else {
            // bOper stays set, so Update moves on to decay, or keeps counting down a running
            // boost.
            bTimeChk = false;
        }
    } // Onpress4;


    void Update( ) {
        // Idle until a press or buyCoinItem sets bOper; decay clears it again once xDel reaches
        // zero.
        if( bOper == false )
            return;

        if (bTimeChk) {
            // Frame-based ramp: at 60 fps, 0.03 per frame adds 1.8 per second.
            xDel += plusDelta;

            if( xDel > GV.gTapEpic1 ) //최대 스피드
            {
                xDel = GV.gTapEpic1;  //최대 스피드 고정
                spSpeed.fillAmount = 1;

                if ( !bDura )              
                {
                    spBar.fillAmount = 1f; // 캔슬바  게이지 고정
                    lbtime.color = Color.red;   //숫자 빨간색
                    lbtra1.color = Color.red;
                    lbtra2.color = Color.red;                    

                    // Only a nonzero boost length starts the boost and ends the ramp; with 0, xDel
                    // stays at the cap in red until release.
                    if (GV.gTapEpic2 != 0f) {
                        xyz = 0f;
                        bDura = true;
                        bTimeChk = false;
                        Gg1.SetActive(false);
                        Gg.SetActive(true);
                    }
                }

                lbtime.text = string.Format("X{0:F2}",GV.gTapEpic1+1);
                
                GV.xDel = xDel;
            }
            else {
                lbtime.text = string.Format("X{0:F2}",(xDel+1));


                GV.xDel = xDel;
                spSpeed.fillAmount = ((float) xDel / GV.gTapEpic1);
            }
            // Returning here keeps the boost timer and decay below from running in the same frame
            // as the ramp.
            return;
        }


        if( bDura )
        {
            // xyz counts the boost's elapsed seconds from the 0 set when the boost started.
            xyz += Time.deltaTime;

            if( xyz >= GV.gTapEpic2 )  // 캔슬제 리밋 숫자 도달후 gv의 이 리밋에서 값을 얻어 온다.
            {
                // When the boost was started by Update or onPressTap1, bTimeChk is already false,
                // so the following frames decay xDel from the cap.
                bDura = false;
                Gg.SetActive(false);
                Gg1.SetActive(true);
            }
            else {
                // The bar drains linearly: with GV.gTapEpic2 at 10, the fill is 0.75 after 2.5 s.
                spBar.fillAmount = 1f - xyz / GV.gTapEpic2;
                
            }
            return;
        }

            xDel -= minusDelta;
            // Dropping below zero clamps xDel to 0 and clears bOper, so Update does nothing until
            // the next press.
            if( xDel < 0.0f ) {
                xDel = 0.0f;
                spSpeed.fillAmount = 0f;
                bOper = false;
            } else
                spSpeed.fillAmount = ((float) xDel / GV.gTapEpic1);

            GV.xDel = xDel;
            // Decay frames set the colors back to white, undoing the red set at the cap.
            lbtime.color = Color.white;
            lbtra1.color = Color.white;
            lbtra2.color = Color.white;
            
            lbtime.text = string.Format("X{0:F2}",(xDel+1));

    } //Update

    /// <summary>
    /// Seconds elapsed in the current boost, compared with GV.gTapEpic2.
    /// </summary>
    float xyz;
    float pTime;
    /// <summary>
    /// True while Update should run its ramp branch.
    /// </summary>
    bool bTimeChk;
    /// <summary>
    /// Gates all of Update's work.
    /// </summary>
    bool bOper;   
    /// <summary>
    /// Current bonus, normally from 0 up to GV.gTapEpic1; the displayed multiplier is this value
    /// plus 1.
    /// </summary>
    float xDel;
    /// <summary>
    /// True while the boost countdown runs.
    /// </summary>
    bool bDura;
    float xyzSp;

    float delayDelta;
}
