/*
 * Puts the given text on the label and shows mTr only while GV.buyedItem[1] is nonzero, hiding it
 * otherwise.
 */
using UnityEngine;

public class LabBonusCtrl : MonoBehaviour {

    public UILabel label;
    public GameObject mTr;

    public void setInit(string str)
    {

        label.text = str;

        if (GV.buyedItem[1] != 0)
        {
            if(mTr.activeSelf == false)
                mTr.SetActive(true);
        }
        else
        {
            if (mTr.activeSelf == true)
                mTr.SetActive(false);
        }
    }

}
