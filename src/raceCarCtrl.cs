/*
 * Sways an object back and forth along local z between a front target and a back target, each leg
 * lasting three seconds. One of the setup methods must run first, because each one picks the
 * targets and caches the transform that FixedUpdate moves. forwardLerping and backLerping start a
 * leg from wherever the object is now. When a leg ends, FixedUpdate schedules the opposite leg
 * after a random pause of up to one second, so the cycle repeats until the flags are cleared.
 */
using UnityEngine;
using System.Collections;

public class raceCarCtrl : MonoBehaviour
{
    float _carSpeed;
    bool bFast;
    bool bMovingChk;
    bool _isBack;
    public float carAniSpeed
    {
        get { return _carSpeed; }
        set { _carSpeed = value; }
    }
    /// <summary>
    /// Setting restarts the leg clock but keeps the last captured _startPosition, so setting true
    /// moves from that point toward the front target.
    /// </summary>
    public bool setLerping
    {
        get { return _isLerping; }
        set
        {
            _timeStartedLerping = Time.time;
            _isLerping = value;
        }
    }
    public bool setFastFlag
    {
        get
        {
            return bFast;
        }
        set
        {
            bFast = value;
        }
    }
    /// <summary>
    /// Assigned only in the setup methods; FixedUpdate dereferences it as soon as either lerp flag
    /// is true.
    /// </summary>
    Transform mTr;
    Animation mAnim;

    Vector3 _orginPos;
    bool _isLerping;

    Vector3 _startPosition;
    Vector3 _startbackPosition;
    Vector3 _endPosition;
    Vector3 _endbackPosition;
    Vector3 _endFowardPosition;
    Vector3 _endBackPosition;

    float _timeStartedLerping;
    Vector3 velocity = Vector3.zero;
    /// <summary>
    /// Progress is elapsed time divided by this; for example, 1.5 s into a leg the object is
    /// halfway.
    /// </summary>
    float timeTakenDuringLerp = 3f;
    float distanceToMove = 1f;
    int Cnt;

    public void positionChange(bool b)
    {
    }

    /// <summary>
    /// Starts a forward leg after a random 0 to 1 s delay, so cars set up together begin moving at
    /// different moments.
    /// </summary>
    public void lerpingDelay()
    {

        float delay = Random.value;
        Invoke("setDelay", delay);
    }
    void setDelay()
    {
        startLerping();
    }
    public void setTraingPosition(int idx)
    {
        _startPosition = transform.localPosition;

        _endPosition = new Vector3(0, 0, 2f);      //최초 뒤로 물러날때
        _endFowardPosition = new Vector3(0, 0, 3f);  //대기 앞줄
        _endBackPosition = new Vector3(0,0,1.7f);        //대기 뒷줄
        Cnt = -1;

        _orginPos = transform.localPosition;
        mTr = transform;
    }

    /// <summary>
    /// Targets are absolute local positions, not offsets. An even idx waits behind (front -1.7,
    /// back -3.5) and an odd idx ahead (front 3, back 1.7); for example, idx 4 is even, so that car
    /// swings between z -1.7 and -3.5.
    /// </summary>
    public void setPosition(int idx)
    {
        float ff = transform.localPosition.z;
        if (idx % 2 == 0)
        {
            _startPosition = transform.localPosition;

            _endPosition = new Vector3(0, 0, -2f);      //최초 뒤로 물러날때

            _endBackPosition    = new Vector3(0, 0, -3.5f);    //대기 뒷줄
            _endFowardPosition   = new Vector3(0, 0, -1.7f);  //대기 앞줄
            Cnt = 1;
        }
        else
        {
            _startPosition = transform.localPosition;

            _endPosition = new Vector3(0, 0, 2f);      //최초 뒤로 물러날때
            _endFowardPosition = new Vector3(0, 0, 3f);  //대기 앞줄
            _endBackPosition = new Vector3(0, 0, 1.7f);        //대기 뒷줄
            Cnt = -1;
        }

        _orginPos = transform.localPosition;
        mTr = transform;
    }
    /// <summary>
    /// The shared fastFlag on GameManager picks the first leg: set means forward, clear means back.
    /// After that, FixedUpdate alternates on its own.
    /// </summary>
    public void ChangePosition()
    {
        if(MonoSingleton<GameManager>.instance.fastFlag)
        {
            forwardLerping();
        }
        else
        {
            backLerping();
        }
    }
    /// <summary>
    /// Clears both flags, so FixedUpdate leaves the object where it currently is.
    /// </summary>
    public void stoplerping()
    {
        _isLerping = false;
        _isBack = false;
    }
    /// <summary>
    /// Player layout: the front target is z -1 and the back target z 1.
    /// </summary>
    public void setMyPosition()
    {
        float ff = transform.localPosition.z;
              _startPosition = transform.localPosition;
              _endPosition = new Vector3(0, 0, -2f);      //최초 뒤로 물러날때
              _endFowardPosition = new Vector3(0, 0, -1f);  //대기 앞줄
              _endBackPosition = new Vector3(0, 0, 1f);        //대기 뒷줄
              Cnt = 1;

        _orginPos = transform.localPosition;
        mTr = transform;
    }
    /// <summary>
    /// Uses the same targets as an even slot in setPosition.
    /// </summary>
    public void setbikePosition()
    {
        _startPosition = transform.localPosition;


        _endPosition        = new Vector3(0, 0, -2f);      //최초 뒤로 물러날때
        _endBackPosition    = new Vector3(0, 0, -3.5f);    //대기 뒷줄
        _endFowardPosition  = new Vector3(0, 0, -1.7f);  //대기 앞줄
        Cnt = 1;


        _orginPos = transform.localPosition;
        mTr = transform;
    }

    /// <summary>
    /// Cancels any forward or back leg that FixedUpdate has scheduled with Invoke.
    /// </summary>
    void checkInvoke()
    {
        if(IsInvoking("forwardLerping"))
        {
            CancelInvoke("forwardLerping");
        }
        if (IsInvoking("backLerping"))
        {
            CancelInvoke("backLerping");
        }
    }

    /// <summary>
    /// The _isBack guard stops repeated calls during a back leg from restarting its clock and start
    /// point.
    /// </summary>
    public void moveToStop()
    {
        if (!_isBack)   //한번만 동작
        {
            backLerping();
        }

    }

    /// <summary>
    /// Starts a forward leg, toward the front target, only when no forward leg is already running.
    /// </summary>
    public void moveToBack()
    {
        if (!_isLerping)    //한번만 동작
        {
            forwardLerping();
        }
    }
    
        
    /// <summary>
    /// Same as forwardLerping except that _isBack is left as it was.
    /// </summary>
    void startLerping()
    {
        _startPosition = transform.localPosition; //현재 포지션 기준으로 이동함 
        _timeStartedLerping = Time.time;
        _isLerping = true;
    }
    
    void checkLerping()
    {
        forwardLerping();
    }
    void forwardLerping()
    {
        // Starting from the current position lets an interrupted leg continue smoothly instead of
        // jumping.
        _startPosition = transform.localPosition; //현재 포지션 기준으로 이동함 
        _timeStartedLerping = Time.time;
        _isLerping = true;
        _isBack = false;
        Cnt = 1;
    }
    /// <summary>
    /// Clearing _isLerping leaves only the back branch of FixedUpdate moving the object.
    /// </summary>
    void backLerping()
    {

        _startPosition = transform.localPosition;
        _timeStartedLerping = Time.time;
        _isBack = true;
        _isLerping = false;
        Cnt = -1;
    }

    /// <summary>
    /// With true, marks the car as moving and starts a back leg after 5 s; with false, clears the
    /// mark after 5 s.
    /// </summary>
    IEnumerator waitingMoving(bool b)
    {

        if (b)
        {
            bMovingChk = true;
            yield return new WaitForSeconds(5f);
            backLerping();
            
        }
        else
        {
            yield return new WaitForSeconds(5f);
            bMovingChk = false;
        }
    }

    /// <summary>
    /// Stores the current position and the setup position in the back-return fields and restarts
    /// the shared clock.
    /// </summary>
    void backToMove()
    {
        _startbackPosition = transform.localPosition; //현재 포지션 기준으로 이동함 
        _endbackPosition = _orginPos;
        _timeStartedLerping = Time.time;
        _isBack = true;
    }

    void moveToCarPos(bool b)
     {


     }
    /// <summary>
    /// Both branches read the one shared start time. Vector3.Lerp clamps t at 1, so the object
    /// settles exactly on its target. The targets have x and y of zero, so any local x or y offset
    /// also eases to zero. Example: a forward leg from z 0 toward z 3 reaches z 0.3 after 0.3 s (t
    /// = 0.1).
    /// </summary>
    void FixedUpdate()
    {

        if (_isLerping)
        {
            float timeSinceStared = Time.time - _timeStartedLerping;
            float percentageComlete = timeSinceStared / timeTakenDuringLerp;
            mTr.localPosition = Vector3.Lerp(_startPosition, _endFowardPosition, percentageComlete);
            // On arrival the opposite leg is queued after a random 0 to 1 s pause, which keeps the
            // cycle going.
            if (percentageComlete >= 1)
            {
                _isLerping = false;
                float delay = Random.value;
                Invoke("backLerping", delay);
            }
        }
        if (_isBack)
        {
            float timeSinceStared = Time.time - _timeStartedLerping;
            float percentageComlete = timeSinceStared / timeTakenDuringLerp;
            mTr.localPosition = Vector3.Lerp(_startPosition, _endBackPosition, percentageComlete);
            if (percentageComlete >= 1)
            {
                _isBack = false;
                float delay = Random.value;
                Invoke("forwardLerping", delay);
            }
        }
    }
}
