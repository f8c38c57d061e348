/*
 * Keeps a screen marker over a target. Each physics step projects the target through the track
 * manager's current camera into viewport space, maps that point into the GUI camera's world space,
 * and puts the first child there at a fixed z. SetInfoCam supplies the target and camera and turns
 * tracking on; ViewSlow and HiddenSlow switch tracking and the object's active state together.
 */
using UnityEngine;

public class trackAICarSlow : MonoBehaviour {

    public bool isMoving;
    public Vector3 _pos;
    public Camera guiCamera;//레이어가 다를텐데 2dlayer에 넣어두자. 한번만 넣으면 되겠지
    public int minDist; // 최소거리 위험거리1~2
    public int maxDist = 40; // 최대거리가 상대가 보여야 할 거리 30~100

    public Transform target;
    /// <summary>
    /// Fixed z for the marker; it replaces the depth produced by the projection.
    /// </summary>
    public float PosZ = -1f;

    GameObject mObj;
    public void SetInfoCam(Transform target, Camera cam)
    {
        this.target = target;
        isMoving = true;

        // A camera already assigned is kept; the passed one is used only when none is set.
        if (guiCamera == null)
        {
            guiCamera = cam;
        }

        if (mObj == null)
        {
            mObj = transform.GetChild(0).gameObject;
        }

        if (!mObj.activeSelf)
        {
            mObj.SetActive(true);
        }
    }

    public void ViewSlow()
    {
        isMoving = true;
        transform.gameObject.SetActive(true);
    }

    public void HiddenSlow()
    {
        isMoving = false;
        transform.gameObject.SetActive(false);
    }


    void SlotSetInit()
    {
        isMoving = true;
    }


    public void SlotActive(bool b)
    {
        isMoving = b;
    }

    void Awake()
    {
    }

    void OnDisable()
    {
    }

    void OnEnable()
    {
    }

    void FixedUpdate()
    {
        // Without a target and camera, tracking must stay off, because both are dereferenced
        // below.
        if (!isMoving) return;

        _pos = MonoSingleton<GameManager>.instance.mTrackMgr.getCurrentCamera.WorldToViewportPoint(target.position);
        _pos = guiCamera.ViewportToWorldPoint(_pos);

        _pos.z = PosZ;
        transform.GetChild(0).position = _pos;

    }
}
