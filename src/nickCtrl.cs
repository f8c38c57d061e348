/*
 * Edits the PVP nickname. SetLoad shows the current name and disables the button. onSubmit and
 * OnChange stage the typed text in strNick and enable the button only for 2 to 14 characters.
 * OnChangeNick writes strNick into the PVP data.
 */
using UnityEngine;

public class nickCtrl : MonoBehaviour
{
    public pvpPopCtrl _ppCtrl;
    public UILabel lbLoadCode;
    public UILabel lbNick;
    public UIInput lbCodeText;
    public UIButton loadbtn;

    private string strNick;
    void Start()
    {

    }



    public void SetLoad()
    {
        lbNick.text = PVPmgr.instance.pvp.userNick;
        loadbtn.isEnabled = false;
        strNick = PVPmgr.instance.pvp.userNick;
    }

    public void onSubmit()
    {
        string s = lbLoadCode.text;

        if (string.IsNullOrEmpty(s))
        {
            strNick = PVPmgr.instance.pvp.userNick;
            loadbtn.isEnabled = false;
            return;
        }
        // A length outside 2 to 14 restores the current nickname but leaves the button as it was.
        if (s.Length < 2 || s.Length > 14 )
        {
            strNick = PVPmgr.instance.pvp.userNick;
        }
        else
        {
            strNick = s;
            loadbtn.isEnabled = true;
            return;
        }
    }

    public void OnChange()
    {
        string s = lbLoadCode.text;
        strNick = s;
        if (s.Length >= 2 && s.Length <= 14)
        {
            loadbtn.isEnabled = true;
        }
        else
        {
            loadbtn.isEnabled = false;
        }
    }

    public void OnChangeNick()
    {
        PVPmgr.instance.pvp.userNick = strNick;
        _ppCtrl.OnOk();
    }
}
