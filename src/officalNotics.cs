/*
 * Shows or hides the notice button: setSubBtns follows its flag, OnClose only hides it, and
 * SetActive is called only when the state must change.
 */
using UnityEngine;

public class officalNotics : MonoBehaviour {

    public GameObject noticsBtn;

    public void OnClose()
    {
        if (noticsBtn.activeSelf)
        {
            noticsBtn.SetActive(false);
        }


    }

    public void setSubBtns(bool b)
    {



        if (b)
        {

            if (noticsBtn.activeSelf == false)
            {
                noticsBtn.SetActive(true);
            }
        }
        else
        {
            if (noticsBtn.activeSelf == true)
            {
                noticsBtn.SetActive(false);
            }
        }

    }
} // class;
