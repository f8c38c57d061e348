/*
 * Fills one crew slot from its list position. setCrewSlot sets the id, icon, localized name, stats
 * and speech text, and calls setCrewStatus first. setCrewStatus chooses a selected, unlocked or
 * locked look from the current crew and the final owned entry. setCrewSlotStatus only moves the
 * selected marker.
 */
using UnityEngine;

public class crewteamSlot : MonoBehaviour {
    
    public crewteamSlot ()
    {

    }
    void Start () {
		
	}

    public void setCrewSlot(int idx)
    {
        int testnumber = idx + 2000;
        this.transform.name = testnumber.ToString();
        // idx 3 gives id 2003, sprite 2003A and name key 12003.
        this.transform.Find("icon_1").GetComponent<UISprite>().spriteName = testnumber.ToString() + "A";
        MonoSingleton<GameManager>.instance.ChangeUILocalization(this.transform.Find("Label_Name"), testnumber+ 10000);
        // Status is drawn before the stats, so mCrewList must already be filled.
        setCrewStatus(idx);

        crewStorage.Item ctm = crewStorage.Get(testnumber);
        // Performance_1 is shown as given, while Performance_2 passes through Utility.ChangeMoney
        // as a string.
        this.transform.Find("Ability_Dollar").Find("Label_Stat").GetComponent<UILabel>().text
            = string.Format("x{0}%", ctm.Performance_1);
        this.transform.Find("Ability_Dollar").Find("Label_Exp").GetComponent<UILabel>().text
            =  string.Format("+{0}%", Utility.ChangeMoney(ctm.Performance_2.ToString()));
        // The speech bubble text comes from the crew row's Speech_ID key.
        MonoSingleton<GameManager>.instance.ChangeUILocalization(this.transform.Find("icon_speech").Find("Label_Text"), ctm.Speech_ID);
    }
    /// <summary>
    /// Lighter refresh: toggles only the selected marker and leaves the lock state and colours as
    /// they were.
    /// </summary>
    public void setCrewSlotStatus(int idx)
    {
        int testnumber = idx + 2000;
        if (testnumber == myAccount.instance.account.mInfo.currentCrewId)
        {
            this.transform.Find("Info_Selected").gameObject.SetActive(true);
        }
        else
        {
            this.transform.Find("Info_Selected").gameObject.SetActive(false);
        }
    }
    public void setCrewStatus (int i) {

        int idx = i + 2000;
        if (myAccount.instance.account.mInfo.currentCrewId == idx)
        {
            this.transform.Find("Info_Selected").gameObject.SetActive(true);
            this.transform.Find("Info_Locked").gameObject.SetActive(false);
            this.transform.Find("icon_1").GetComponent<UISprite>().color = Color.white;
            this.transform.Find("Main_BG").GetComponent<UISprite>().color = new Color32(112, 37, 37, 255);
        }
        else
        {
            // Same three-way test as the car slots, against the final mCrewList entry, which must
            // not be empty. With crewID 2003 last, slots 2004 and lower look unlocked and 2005
            // upward are grey and locked. This path uses its own background colour and shows no
            // class label.
            int last = myAccount.instance.account.mInfo.mCrewList.Count;
            var lastinfo = myAccount.instance.account.mInfo.mCrewList[last - 1];
            if (lastinfo.crewID + 1 == idx)
            {
                this.transform.Find("Info_Selected").gameObject.SetActive(false);
                this.transform.Find("Info_Locked").gameObject.SetActive(false);
                this.transform.Find("icon_1").GetComponent<UISprite>().color = Color.white;
                this.transform.Find("Main_BG").GetComponent<UISprite>().color = new Color32(112, 37, 37, 255);
            }
            else if (lastinfo.crewID + 1 > idx)
            {
                this.transform.Find("Info_Selected").gameObject.SetActive(false);
                this.transform.Find("Info_Locked").gameObject.SetActive(false);
                this.transform.Find("icon_1").GetComponent<UISprite>().color = Color.white;
                this.transform.Find("Main_BG").GetComponent<UISprite>().color = new Color32(112, 37, 37, 255);
            }
            else
            {
                this.transform.Find("Info_Selected").gameObject.SetActive(false);
                this.transform.Find("Info_Locked").gameObject.SetActive(true);
                this.transform.Find("icon_1").GetComponent<UISprite>().color = Color.gray;
                this.transform.Find("Main_BG").GetComponent<UISprite>().color = new Color(47f / 255f, 47f / 255f, 47f / 255f, 1f);
            }
        }
    }
}
