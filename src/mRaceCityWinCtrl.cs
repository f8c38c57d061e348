/*
 * Drives the city race picker. OnInit sets up a pvpTrackSlot on each grid child. changeCityValue
 * reacts to a chosen slot name by setting the entry fee and the next button, and OnCityNext spends
 * badges and enters the race. The fee and the cached score are shared state, and OnRestartInfo
 * clears both so the next OnInit rebuilds.
 */
using UnityEngine;

public class mRaceCityWinCtrl : MonoBehaviour
{

	public GameObject CNextBtn;
    public GameObject helpIcon;
    public GameObject mScroll;

	Transform mGrid;

	int mEntryFee = 0;

	int mScore = -1;
	void Awake()
	{
        CNextBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnCityNext"));
    }

	public void OnRestartInfo()
	{
		mScore = -1;
		mEntryFee = 0;
	}

	public void OnInit()
	{
		// Skips the rebuild while the race score is unchanged since the last run; the -1 start
		// value forces the first one.
		if( mScore == PVPmgr.instance.pvp.pvpRaceScore )
			return;

		mScore = PVPmgr.instance.pvp.pvpRaceScore;

		mGrid = mScroll.transform.GetChild (0);
		int maxLength = mGrid.childCount;

		for( int i = 0; i < maxLength; ++i )
		{
			pvpTrackSlot dragPof = mGrid.GetChild (i).GetComponent<pvpTrackSlot>();

			if (dragPof == null) {
				// Slots are named from 1, so child 0 is named "1"; changeCityValue subtracts one
				// to get back the child index.
				mGrid.GetChild (i).name = (i+1).ToString ();
				dragPof = mGrid.GetChild (i).gameObject.AddComponent<pvpTrackSlot> ();
				dragPof.InitSlotStatus_City (i);
			}
			else
				dragPof.InitSlotStatusCity (i);
		}
	}

	void OnCityNext()
	{
		if (PVPmgr.instance.pvp.mListPVP.Count == 0)
			return;

		if (CheckBadge (mEntryFee)) {
			return;
		}

        MonoSingleton<GameManager>.instance.gameUi.minusBagdeCount( mEntryFee );
		MonoSingleton<GameManager>.instance.gameUi.InitEnterPVPRace (1,mEntryFee);
	}

	bool CheckBadge(int fee)
	{
		// Blocks only when the fee exceeds the badge count; a fee equal to it is allowed, e.g. 5
		// badges and a fee of 5 leaves 0.
		if (PVPmgr.instance.pvp.mBadgeCount - fee < 0) {
			return true;
		}

		return false;
	}

	public void changeCityValue( string str )
	{
		
		int slotIdx = 0;

		if (!int.TryParse (str, out slotIdx)) {
			return;
		}

		--slotIdx;

		if (mGrid.GetChild (slotIdx).GetComponent<pvpTrackSlot> ().CheckCityLockStatus ()) {
			if (CNextBtn.activeSelf == true)
				CNextBtn.SetActive (false);
			mEntryFee = 0;
			return;
		}

		

		int idx = mGrid.GetChild(slotIdx).GetComponent<pvpTrackSlot>().getCityEntryFee();

		if (idx == PVPmgr.instance.pvp.pvpRaceId) {
			mEntryFee = pvpraceStatus.Get (idx).EntryFee_City;

			CNextBtn.GetComponent<UIButton>().isEnabled = !CheckBadge(mEntryFee);

			CNextBtn.transform.Find ("Normal").Find ("Label_Num").GetComponent<UILabel> ().text = mEntryFee.ToString ();

			GV.gPlayRaceId = idx;

			if (CNextBtn.activeSelf == false)
				CNextBtn.SetActive (true);
		} else {
			if (CNextBtn.activeSelf == true)
				CNextBtn.SetActive (false);
		}
	}
}
