/*
 * Lets the player pick a flag from child objects named "Flag_<code>", each of whose first child is
 * the selection marker. Start marks the child matching the saved PVP flag and wires a click on
 * each child to OnUpPartPress with its index. OnChangeFlag then saves the chosen code.
 */
using UnityEngine;

public class flagCtrl : MonoBehaviour
{
    public pvpPopCtrl _ppCtrl;

    private int mSelect;

    void Start()
    {
        int count = this.transform.childCount;
        string strName = "Flag_" + PVPmgr.instance.pvp.userFlag;


        for (int i = 0; i < count; i++)
        {
            Transform ut = this.transform.GetChild(i);
            if (string.Equals(strName, ut.gameObject.name))
            {
                ut.GetChild(0).gameObject.SetActive(true);
                mSelect = i;
            }
            else
            {
                if (ut.GetChild(0).gameObject.activeSelf)
                {
                    ut.GetChild(0).gameObject.SetActive(false);
                }
            }
            // Children that already carry a UIEventTrigger are left as they are and get no handler
            // from here.
            UIEventTrigger myListener = ut.GetComponent<UIEventTrigger>();
            if (myListener == null)
            {

                EventDelegate d = new EventDelegate(this, "OnUpPartPress");
                d.parameters[0] = new EventDelegate.Parameter(i);
                ut.gameObject.AddComponent<UIEventTrigger>().onClick.Add(d);
            }
        }
    }

    public void OnInit()
    {

    }

    void OnUpPartPress(int idx)
    {
        int count = this.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform ut = this.transform.GetChild(i);
            if (idx == i)
            {
                ut.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                if (ut.GetChild(0).gameObject.activeSelf)
                {
                    ut.GetChild(0).gameObject.SetActive(false);
                }
            }

        }

        mSelect = idx;
    }





    public void OnChangeFlag()
    {
        // mSelect stays 0 when no child matched the saved flag and none was clicked, so the first
        // child is used.
        string strName = this.transform.GetChild(mSelect).gameObject.name;

        string[] strArray;

        // The code is the part after the first underscore: "Flag_KR" gives "KR", and "Flag_A_B"
        // would give only "A".
        strArray = strName.Split('_');

        PVPmgr.instance.pvp.userFlag = strArray[1];
        _ppCtrl.OnOk();

        MonoSingleton<AccountManager>.instance.setPlayerFlag(strArray[1]);
    }
}
