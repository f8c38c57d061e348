/*
 * Gives each sponsor grid child a sponteamSlot at start. On reset it shows the selected marker
 * only on the current sponsor's child, then springs the panel back to a fixed position.
 */
using UnityEngine;

public class sponTeamCtrl : MonoBehaviour {

	public GameObject btn,mGrid,bgG;
	public GameObject sTimeObj;
	public UILabel lbTime;
	void Start () {

		int ccount = mGrid.transform.childCount;
		for (int i = 0; i < ccount; i++) 
		{
			sponteamSlot mScroll = mGrid.transform.GetChild(i).gameObject.AddComponent<sponteamSlot>();
			mScroll.setSponSlot(i);
		}
	}

    public void reSetStatus()
    {
        checkSponStatus();
        SpringPanel.Begin(mGrid.transform.parent.gameObject, new Vector3(0f, 59.7f, 0f), 16f);
    }

    public void checkSponStatus()
    {
        int ccount = mGrid.transform.childCount;
        // Child i stands for sponsor id 5001 + i, so id 5003 marks the child at index 2.
        int mstId = 5001;

        int curId = MonoSingleton<GameManager>.instance.gameUi.checkSponID();
        for (int i = 0; i < ccount; i++)
        {
            Transform mtp = mGrid.transform.GetChild(i).transform.Find("Info_Selected");
            if (curId == (mstId+i))
            {
                mtp.gameObject.SetActive(true);
            }
            else
            {
                // A marker is only switched off when it is currently active.
                if (mtp.gameObject.activeSelf)
                {
                    mtp.gameObject.SetActive(false);
                }
            }
        }
    }

}
