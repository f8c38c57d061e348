/*
 * Drives the drag race picker and pays with GV.bigCube. OnInit sets up a pvpTrackSlot on each grid
 * child, changeDragValue sets the fee and next button for a chosen slot, and OnDragNext spends the
 * fee and enters the race. OnRestartInfo clears the cached score and fee so the next OnInit
 * rebuilds.
 */
using UnityEngine;

public class mRaceWinCtrl : MonoBehaviour
{
	
	public GameObject DNextBtn;
    public GameObject helpIcon;
    public GameObject mScroll;

	Transform mGrid;

	int mEntryFee = 0;

	int mScore = -1;
	void Awake()
	{
        DNextBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnDragNext"));
    }

	public void OnRestartInfo()
	{
		mScore = -1;
		mEntryFee = 0;
	}

	public void OnInit()
	{
		if( mScore == PVPmgr.instance.pvp.pvpRaceScore )
			return;

		mScore = PVPmgr.instance.pvp.pvpRaceScore;

		mGrid = mScroll.transform.GetChild (0);
		int maxLength = mGrid.childCount;

		for( int i = 0; i < maxLength; ++i )
		{
			pvpTrackSlot dragPof = mGrid.GetChild (i).GetComponent<pvpTrackSlot>();

			if (dragPof == null) {
				// Drag slots are named from 0, matching child indexes, so changeDragValue uses the
				// parsed name directly.
				mGrid.GetChild (i).name = i.ToString ();
				dragPof = mGrid.GetChild (i).gameObject.AddComponent<pvpTrackSlot> ();
				dragPof.InitSlotStatus_Drag (i);
			}
			else
				dragPof.InitSlotStatusDrag (i);
		}
	}

	void OnDragNext()
	{
		if (PVPmgr.instance.pvp.mListPVP.Count == 0)
			return;

		if (OnThrophyCheck (mEntryFee)) {
			return;
		}

		OnThrophyMinius (mEntryFee);
        MonoSingleton<GameManager>.instance.gameUi.InitEnterPVPRace(0, mEntryFee);
	}

	bool OnThrophyCheck(int x)
	{
		// Blocks when the remainder would be zero or less, so a balance of 5 with a fee of 5 is
		// refused.
		if (GV.bigCube - x <= 0) {
			return true;
		}
		return false;
	}

	void OnThrophyMinius(int x)
	{
		if (GV.bigCube - x <= 0) {
			GV.bigCube = 0;
		}
		else
			GV.bigCube -= x;
	}

	public void changeDragValue( string str )
	{
		int slotIdx = 0;

		if (!int.TryParse (str, out slotIdx)) {
			return;
		}

		if (mGrid.GetChild (slotIdx).GetComponent<pvpTrackSlot> ().CheckDragLockStatus ()) {
			if (DNextBtn.activeSelf == true)
				DNextBtn.SetActive (false);
			mEntryFee = 0;
			return;
		}

		int idx = mGrid.GetChild(slotIdx).GetComponent<pvpTrackSlot>().getDragEntryFee();

		// The button shows only when the id the slot returns matches the player's current race id.
		if (idx == PVPmgr.instance.pvp.pvpRaceId) {
			mEntryFee = pvpraceStatus.Get (idx).EntryFee_Drag;

			DNextBtn.GetComponent<UIButton>().isEnabled = !OnThrophyCheck(mEntryFee);

			DNextBtn.transform.Find ("Normal").Find ("Label_Num").GetComponent<UILabel> ().text = mEntryFee.ToString ();

			GV.gPlayRaceId = idx;

			if (DNextBtn.activeSelf == false)
				DNextBtn.SetActive (true);
		} else {
			if (DNextBtn.activeSelf == true)
				DNextBtn.SetActive (false);
		}
	}
}
