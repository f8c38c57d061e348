/*
 * Fills one car slot from its list position. setCarSlot sets the id, icon, localized name and
 * stats, and setCarStatus chooses a selected, unlocked or locked look. It does so by comparing the
 * slot id with the current car and the final owned entry. setCarClass adds the class label from
 * the owned entry.
 */
using UnityEngine;

public class carSlot : MonoBehaviour {
    
    public carSlot()
    {
       
    }

    public void setCarSlot(int i)
    {
        // i 4 gives id 3004, sprite 3004 and localization key 11004; the object is renamed to the
        // id and the sprite name is read back from it.
        int idx = i + 3000;
        this.transform.name = idx.ToString();
        this.transform.Find("icon_1").GetComponent<UISprite>().spriteName = this.transform.name;
        MonoSingleton<GameManager>.instance.ChangeUILocalization(this.transform.Find("Label_Name"), idx+ 8000);
        this.transform.Find("Ability_Stat").Find("Label_Stat").GetComponent<UILabel>().text
            = string.Format("X{0}%", carStorage.Get(idx).Performance_1);
        this.transform.Find("Ability_Stat").Find("Label_Exp").GetComponent<UILabel>().text
            =  string.Format("+{0}%", Utility.ChangeMoney(carStorage.Get(idx).Performance_2.ToString()));
    }
    

    void setCarClass(int idx) {
        int carid = idx;
        var ctf = this.transform.Find("Class");
        // Only cars present in mCarList get a class label, taken from the first entry with a
        // matching carId.
        CarInfo carinfo = myAccount.instance.account.mInfo.mCarList.Find(obj => obj.carId == carid);
        if (carinfo == null) {
            ctf.gameObject.SetActive(false);
        } else {
            ctf.GetChild(0).GetComponent<UILabel>().text = carinfo.strClass;
            ctf.gameObject.SetActive(true);
        }
    }

    public void setCarStatus (int i)
    {

        int idx = i + 3000;
        // The selected car takes its class from the account-level strClass and skips setCarClass.
        if (myAccount.instance.account.mInfo.currentCarId == idx)
        {
            this.transform.Find("Info_Selected").gameObject.SetActive(true);
            this.transform.Find("Info_Locked").gameObject.SetActive(false);
            this.transform.Find("icon_1").GetComponent<UISprite>().color = Color.white;
            this.transform.Find("Main_BG").GetComponent<UISprite>().color = new Color32(20, 115, 129, 255);

			var ctf = this.transform.Find("Class");
			ctf.GetChild(0).GetComponent<UILabel>().text = myAccount.instance.account.mInfo.strClass;
			ctf.gameObject.SetActive(true);
        }
        else
        {
            // Compares against the final entry of mCarList, which must not be empty. With that
            // entry at 3004, slots 3005 and below look unlocked and slots 3006 and above are
            // greyed and locked.
            int last = myAccount.instance.account.mInfo.mCarList.Count;
            var lastinfo = myAccount.instance.account.mInfo.mCarList[last - 1];
            if (lastinfo.carId + 1 == idx)
            {
                this.transform.Find("Info_Selected").gameObject.SetActive(false);
                this.transform.Find("Info_Locked").gameObject.SetActive(false);
                this.transform.Find("icon_1").GetComponent<UISprite>().color = Color.white;
                this.transform.Find("Main_BG").GetComponent<UISprite>().color = new Color32(20, 115, 129, 255);
            }
            else if(lastinfo.carId + 1 > idx)
            {
                this.transform.Find("Info_Selected").gameObject.SetActive(false);
                this.transform.Find("Info_Locked").gameObject.SetActive(false);
                this.transform.Find("icon_1").GetComponent<UISprite>().color = Color.white;
                this.transform.Find("Main_BG").GetComponent<UISprite>().color = new Color32(20, 115, 129, 255);
            }
            else
            {
                this.transform.Find("Info_Selected").gameObject.SetActive(false);
                this.transform.Find("Info_Locked").gameObject.SetActive(true);
                this.transform.Find("icon_1").GetComponent<UISprite>().color = Color.gray;
                this.transform.Find("Main_BG").GetComponent<UISprite>().color = new Color(47f / 255f, 47f / 255f, 47f / 255f, 1f);
            }
            setCarClass(idx);
        }
    }
}
