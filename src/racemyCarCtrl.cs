/*
 * Sways the player's car back and forth along local z over a narrow band. setMyPosition must run
 * first, since it sets the targets and caches the transform that FixedUpdate moves. Setting
 * setLerping to true starts a forward leg. From then on, each 3-second leg ends with a fixed 1.5 s
 * pause, after which Invoke starts the opposite leg.
 */
using UnityEngine;
using System.Collections;
public class racemyCarCtrl : MonoBehaviour
{
    float _carSpeed;
    bool bMovingChk;
    bool _isBack;

    public float carAniSpeed
    {
        get { return _carSpeed; }
        set { _carSpeed = value; }
    }
    /// <summary>
    /// Setting true starts a forward leg from the last captured _startPosition, which setMyPosition
    /// sets to the car's position at setup.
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
    float timeTakenDuringLerp = 3f;
    float distanceToMove = 1f;
    int Cnt;

    /// <summary>
    /// Targets are absolute local positions: front -0.2 and back 0.2, a band 0.4 units wide.
    /// </summary>
    public void setMyPosition()
    {
        float ff = transform.localPosition.z;
        _startPosition = transform.localPosition;
        _endPosition = new Vector3(0, 0, -2f);      //최초 뒤로 물러날때
        _endFowardPosition = new Vector3(0, 0, -0.2f);  //대기 앞줄
        _endBackPosition = new Vector3(0, 0, 0.2f);        //대기 뒷줄
        Cnt = 1;

        _orginPos = transform.localPosition;
        mTr = transform;
    }


    /// <summary>
    /// Each leg starts from the current position, so a restarted leg does not jump.
    /// </summary>
    void forwardLerping()
    {
        _startPosition = transform.localPosition; //현재 포지션 기준으로 이동함 
        _timeStartedLerping = Time.time;
        _isLerping = true;
        _isBack = false;
        Cnt = 1;
    }
    void backLerping()
    {

        _startPosition = transform.localPosition;
        _timeStartedLerping = Time.time;
        _isBack = true;
        _isLerping = false;
        Cnt = -1;
    }

    /// <summary>
    /// After 5 s, clears the moving mark and calls backToMove, which restarts the back branch's
    /// clock.
    /// </summary>
    IEnumerator waitingMoving()
    {
        bMovingChk = true;
        yield return new WaitForSeconds(5f);
        bMovingChk = false;
        backToMove();
    }

    void backToMove()
    {
        _startbackPosition = transform.localPosition; //현재 포지션 기준으로 이동함 
        _endbackPosition = _orginPos;
        _timeStartedLerping = Time.time;
        _isBack = true;
    }

    /// <summary>
    /// Example: 1.5 s into a forward leg that starts at z 0.2, the car is at z 0.0. One full cycle
    /// takes 9 s: 3 s forward, a 1.5 s pause, 3 s back and another 1.5 s pause.
    /// </summary>
    void FixedUpdate()
    {

        if (_isLerping)
        {
            float timeSinceStared = Time.time - _timeStartedLerping;
            float percentageComlete = timeSinceStared / timeTakenDuringLerp;
            mTr.localPosition = Vector3.Lerp(_startPosition, _endFowardPosition, percentageComlete);
            if (percentageComlete >= 1)
            {
                _isLerping = false;
                Invoke("backLerping", 1.5f);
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
                Invoke("forwardLerping", 1.5f);
            }
        }
    }
}
