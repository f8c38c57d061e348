/*
 * Forwards per-index calls to an array of trackAICarSlow markers. It looks up the GUI camera for
 * this object's layer once and hands it to each marker it sets up. Disabling this object
 * deactivates every child.
 */
using UnityEngine;

public class trackAIcarCtrl : MonoBehaviour {

    public trackAICarSlow [] _slow;

    Camera _gui;//레이어가 다를텐데 2dlayer에 넣어두자. 한번만 넣으면 되겠지
    public void SetInfo(Transform mTr, int index)
    {

        if (_gui == null)
        {
            _gui = NGUITools.FindCameraForLayer(gameObject.layer);
        }
        // The index must lie within _slow's bounds.
        _slow[index].SetInfoCam(mTr, _gui);
        

    }

    public void viewSlowly(int index)
    {
        _slow[index].ViewSlow();
    }

    public void hiddenSlowly(int index)
    {
        _slow[index].HiddenSlow();
    }

    void OnDisable()
    {

        for (int i = 0, q = transform.childCount; i < q; ++i)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }


    }
}
