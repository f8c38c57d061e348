/*
 * Drives the crew selection grid. setInitStatus gives every grid child a crewteamSlot numbered by
 * its index, then after 0.3 s scrolls the grid's parent panel to the current crew's slot. The
 * other methods find a child whose name equals an id and toggle its selected marker or background
 * color.
 */
using UnityEngine;

public class crewTeamCtrl : MonoBehaviour {

	public GameObject btn,mGrid,bgG;
	GameObject sp;

	void Start () {

	}

	public void OnTeamChange ()
	{

	}

	public void setInitStatus()
	{
		int ccount = mGrid.transform.childCount;
		for (int i = 0; i < ccount; i++) 
		{
			crewteamSlot mScroll = mGrid.transform.GetChild(i).gameObject.GetComponent<crewteamSlot>();
			if(mScroll == null)
			{
				// A slot component is added only when missing, so repeated calls reuse the
				// existing one.
				mGrid.transform.GetChild(i).gameObject.AddComponent<crewteamSlot>().setCrewSlot(i);
			}
			else
			{
				mScroll.setCrewSlot(i);
			}
		}
		setPosition ();
    }

    public void resetInitStatus() {
        Invoke("resetPos", 0.15f);
    }

    public void resetPos() {
        
        
    }



    public void set2InitStatus()
	{
        for (int i = 0, icount = mGrid.transform.childCount;i < icount; i++)
        {
            crewteamSlot mScroll = mGrid.transform.GetChild(i).gameObject.GetComponent<crewteamSlot>();
            // There is no null check, so setInitStatus must run first to give every child a
            // crewteamSlot.
            mScroll.setCrewStatus(i);
        }
	}

	public void setPosition()
	{
		if (sp == null)
		{
			// This caches the parent panel that centerOnSlot reads, so setPosition must run before
			// the delayed call fires.
			sp = mGrid.transform.parent.gameObject;
		}

		Invoke ("centerOnSlot", 0.3f);
        
    }

    private void centerOnSlot() {

        int mSlot = myAccount.instance.account.mInfo.currentCrewId;
        
        // Crew ids start at 2000, so id 2003 becomes slot 3.
        mSlot = mSlot - 2000;

        Vector3 mPos = sp.GetComponent<SpringPanel>().target;
        float tX = 0f;
        // The panel shifts left 255.3 units per slot, so slot 3 gives a target x of -765.9.
        float tX2 = -255.3f * mSlot;
        float tD = mPos.x - tX2;
        // The spring target keeps its current y and z and uses a strength of 16.
        SpringPanel.Begin(mGrid.transform.parent.gameObject, new Vector3(tX2, mPos.y, mPos.z), 16f);
    }


	public void setSelectStatus(int mC,bool b)
	{
		int icount = mGrid.transform.childCount;
		for(int i = 0;i < icount;i++)
		{
			GameObject go = mGrid.transform.GetChild(i).gameObject;
			// Only the first child whose name is the decimal id is changed.
			if(go.name.Equals(mC.ToString()))
			{
				go.transform.Find("Info_Selected").gameObject.SetActive(b);
				break;
			}
		}
	}

	public void setColorStatus(int mC,bool b)
	{
		int icount = mGrid.transform.childCount;
		for(int i = 0;i < icount;i++)
		{
			Transform t = mGrid.transform.GetChild(i);
			if(t.name.Equals(mC.ToString()))
			{
				if(b == true)
				{
					// A true flag gives a dark red tint, and false restores dark gray.
					t.Find("Main_BG").GetComponent<UISprite>().color = new Color32(0x70,0x25,0x25,0xff);
				}
				else
				{
					t.Find("Main_BG").GetComponent<UISprite>().color = new Color(0x2f/255f,0x2f/255f,0x2f/255f,0xff/255f);
				}
				break;
			}
		}
	}
}
