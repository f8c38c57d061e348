/*
 * Runs a ranking window with a local tab and a global tab. Each tab asks AccountManager for a list
 * through getRankSetting and then getRankList. The reply's JSON is parsed into rankUserInfo rows,
 * the rows go into a grid of slots that is built new or reused, and the player's own position is
 * shown. A list is fetched again only after its 10-minute cache time has passed, and a fill-sprite
 * spinner runs while a request is pending. OnReSet forces both caches to expire, and OnInit syncs
 * the flag and fetches the global list once after each reset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class rankWinCtrl : MonoBehaviour
{
	public GameObject localBtn;
	public GameObject globalBtn;
	public GameObject localObj;
	public GameObject globalObj;
	public GameObject mySlot;

	public GameObject localView;
	public GameObject allView;

	public GameObject localPrefabs;
	public GameObject allPrefabs;
	public GameObject rSlotPre;
	public GameObject waitObj;
	private UISprite spWait;
	private UISprite spFlag;

	private UILabel lbRank;

	/// <summary>
	/// The player's own position from the last reply for each tab; 0 is shown as No Rank.
	/// </summary>
	int allRankPos;
	int localRankPos;

	Transform allGrid;
	Transform localGrid;

	List<rankUserInfo> mLocalRank = new List<rankUserInfo>();
	List<rankUserInfo> mAllRank = new List<rankUserInfo>();

	/// <summary>
	/// Expiry times for the cached lists. Both start at DateTime's default minimum, so the first
	/// check on each tab always leads to a fetch.
	/// </summary>
	System.DateTime localGetTime;
	System.DateTime allGetTime;

	/// <summary>
	/// Starts true so that the first OnInit fetches the global list; OnReSet sets it to true again.
	/// </summary>
	bool bReset = true;

	void Awake()
	{
		localBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this,"OnLocal"));
		globalBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this,"OnGlobal"));

		spWait = waitObj.transform.GetChild(0).GetComponent<UISprite>();

		spFlag = localBtn.transform.Find("icon_1").GetComponent<UISprite>();
		spFlag.spriteName = PVPmgr.instance.pvp.userFlag;

		lbRank = mySlot.transform.Find("Label_Rank").GetComponent<UILabel>();
		lbRank.text = string.Empty;

		// With both views cleared, the first successful fetch on each tab always creates a new
		// list view.
		localView = null;
		allView = null;
	}

	/// <summary>
	/// Parses a reply whose rank_display object holds entries keyed "1" to "N". Each row's rank is
	/// taken from its key number, not from the data.
	/// </summary>
	void setRankListGlobal(string str)
	{
		var json = JSON.Parse(str);

		string rankstr = json["rank_display"].ToString();
		var rankJson = JSON.Parse(rankstr);

		allRankPos = json["rank_myself_position"].AsInt;
		// The list is cleared before it is refilled, so a reply with no entries leaves it empty.
		mAllRank.Clear();

		int tMaxCnt = rankJson.Count;

		for(int i=1;i<=tMaxCnt;++i)
		{
			rankUserInfo mItem = new rankUserInfo();

			string tKeyVal = i.ToString();

			mItem.rank = i;

			mItem.score = rankJson[tKeyVal]["score"].AsInt;

			// Owner text shorter than 10 characters is taken as having no user record. Such a row
			// gets fixed car, class, flag and race values and a nickname numbered by its rank.
			string tUserInfo = rankJson[tKeyVal]["owner"].ToString();

			if(tUserInfo.Length < 10)
			{
				mItem.carID = 3000;
				mItem.strClass = "S";
				mItem.carClass = 3104;
				mItem.userFlag = "kr";
				mItem.userNick = "adminTest-"+i.ToString();
				mItem.pvpRaceId = 8000;
				mItem.pvpRaceScore = 0;
			}else{
				var mInfo = JSON.Parse(tUserInfo);

				mItem.carID = mInfo["carID"].AsInt;
				mItem.strClass = mInfo["strClass"].Value;
				mItem.carClass = mInfo["carClass"].AsInt;
				mItem.userFlag = mInfo["userFlag"].Value;
				mItem.userNick = mInfo["userNick"].Value;
				mItem.pvpRaceId = mInfo["pvpRaceId"].AsInt;
				mItem.pvpRaceScore = mInfo["pvpRaceScore"].AsInt;
			}

			mAllRank.Add(mItem);
		}
	}
	
	void setRankListLocal(string str)
	{
		var json = JSON.Parse(str);

		string rankstr = json["rank_display"].ToString();
		var rankJson = JSON.Parse(rankstr);
		
		localRankPos = json["rank_myself_position"].AsInt;

		int tMaxCnt = rankJson.Count;
		
		mLocalRank.Clear();
		
		for(int i=1;i<=tMaxCnt;++i)
		{
			rankUserInfo mItem = new rankUserInfo();
			
			string tKeyVal = i.ToString();
			
			mItem.rank = i;
			
			mItem.score = rankJson[tKeyVal]["score"].AsInt;
			
			string tUserInfo = rankJson[tKeyVal]["owner"].ToString();
			
			if(tUserInfo.Length < 10)
			{
				mItem.carID = 3000;
				mItem.strClass = "S";
				mItem.carClass = 3104;
				mItem.userFlag = "kr";
				mItem.userNick = "adminTest-"+i.ToString();
				mItem.pvpRaceId = 8000;
				mItem.pvpRaceScore = 0;
			}else{
				var mInfo = JSON.Parse(tUserInfo);
				
				mItem.carID = mInfo["carID"].AsInt;
				mItem.strClass = mInfo["strClass"].Value;
				mItem.carClass = mInfo["carClass"].AsInt;
				mItem.userFlag = mInfo["userFlag"].Value;
				mItem.userNick = mInfo["userNick"].Value;
				mItem.pvpRaceId = mInfo["pvpRaceId"].AsInt;
				mItem.pvpRaceScore = mInfo["pvpRaceScore"].AsInt;
			}
			
			mLocalRank.Add(mItem);			
		}
	}

	void Start()
	{
		OnGlobal();
	}

	void OnLocal()
	{	
		globalBtn.GetComponent<UIButton>().isEnabled = true;
		localBtn.GetComponent<UIButton>().isEnabled = false;

		localObj.SetActive(true);
		globalObj.SetActive(false);

		// Inside the 10-minute window the cached list is kept and only the rank label is refreshed
		// from the stored position.
		if(!OnRefreshTimeCheck(0))
		{
			if(localRankPos == 0)
				lbRank.text = "No Rank";
			else
				lbRank.text = localRankPos.ToString();

			return;		
		}

		// Starts the spinner before the request; the callback stops it whether or not the request
		// succeeded.
		StartCoroutine("waitforSeconds",0);

		// 0 selects the local list here and 1 the global list in OnGlobal; the setting call comes
		// before getRankList.
		MonoSingleton<AccountManager>.instance.getRankSetting(0);
		MonoSingleton<AccountManager>.instance.getRankList((b,repText) => {
			if(b)
			{
				setRankListLocal(repText);

				int tlocalCnt = mLocalRank.Count;
				int curTotal = 0;

				if(localGrid != null)
					curTotal = localGrid.childCount;

				// Existing slots are reused only when the grid already holds exactly as many as
				// the new list. Otherwise the old view is deactivated and dropped, and a new one
				// is built below.
				if(curTotal == tlocalCnt)
				{
				}else{
					if(localView != null)
					{
						localView.SetActive(false);
						localView = null;
					}
				}

				// Only a successful reply sets the next expiry 10 minutes ahead. After a failure
				// the time stays expired, so the next tab click tries again.
				localGetTime = System.DateTime.Now.AddMinutes(10);

				if(localView == null)
				{
					localView = NGUITools.AddChild(localObj,localPrefabs);
					localView.transform.localPosition = new Vector3(-2f,384f,0f);
					localGrid = localView.transform.GetChild(0);
					localView.SetActive(true);
					curTotal = 0;
				}

				if(curTotal == 0)
				{
					for(int i=0;i<tlocalCnt;++i)
					{
						GameObject mObj = NGUITools.AddChild(localGrid.gameObject,rSlotPre);
						// Slots are named by their index padded to two digits, so 3 becomes 03.
						mObj.name = i.ToString("D2");
						pvpRankUserSlot _pvpRank = mObj.GetComponent<pvpRankUserSlot>();
						
						if(_pvpRank == null)
							_pvpRank = mObj.AddComponent<pvpRankUserSlot>();

						_pvpRank.LocalRankSetUp(mLocalRank[i]);
					}
				}else{
					for(int i=0;i<tlocalCnt;++i)
					{
						// Reuse depends on the grid's children being the slots created earlier, in
						// the same order as the list.
						Transform tf = localGrid.GetChild(i);
						pvpRankUserSlot _pvpRank = tf.GetComponent<pvpRankUserSlot>();
						
						_pvpRank.LocalRankSetUp(mLocalRank[i]);					
					}
				}

				if(localRankPos == 0)
					lbRank.text = "No Rank";
				else
					lbRank.text = localRankPos.ToString();

			}
			StopCoroutine("waitforSeconds");
			
			waitObj.SetActive(false);
		});
	}

	IEnumerator waitforSeconds(int idx)
	{
		// The spinner fill grows by 0.01 each frame and wraps to 0 after passing 1, so one cycle
		// takes about 101 frames. It keeps running until it is stopped by name.
		if(!waitObj.activeSelf)
			waitObj.SetActive(true);
		
		waitObj.SetActive(true);
		
		float val = 0f;

		while(true)
		{							
			val += 0.01f;
			if(val > 1f)
			{
				val = 0f;
			}

			spWait.fillAmount = val;
			yield return null;
		}
	}

	public void OnReSet()
	{
		// Setting both expiries one minute in the past makes the next check on either tab fetch
		// again.
		allGetTime = System.DateTime.Now.AddMinutes(-1);
		localGetTime = System.DateTime.Now.AddMinutes(-1);

		bReset = true;
	}

	void OnGlobal()
	{
		globalBtn.GetComponent<UIButton>().isEnabled = false;
		localBtn.GetComponent<UIButton>().isEnabled = true;
		
		localObj.SetActive(false);
		globalObj.SetActive(true);

		if(!OnRefreshTimeCheck(1))
		{
			if(allRankPos == 0)
				lbRank.text = "No Rank";
			else
				lbRank.text = allRankPos.ToString();

			return;		
		}

		// Unity cannot start a coroutine on an inactive GameObject, so the object is activated
		// first.
		if(!gameObject.activeSelf)
			gameObject.SetActive(true);

		StartCoroutine("waitforSeconds",1);

		MonoSingleton<AccountManager>.instance.getRankSetting(1);
		MonoSingleton<AccountManager>.instance.getRankList((b,repText) => {
			if(b)
			{
				setRankListGlobal(repText);

				int tAllCnt = 0;

				if(allGrid != null)
					tAllCnt = allGrid.childCount;

				int mCnt = mAllRank.Count;

				if(tAllCnt == mCnt)
				{
				}else{
					if(allView != null)
					{
						allView.SetActive(false);
						allView = null;
					}
				}

				allGetTime = System.DateTime.Now.AddMinutes(10);

				if(allView == null)
				{
					allView = NGUITools.AddChild(globalObj,localPrefabs);
					allView.transform.localPosition = new Vector3(-2f,384f,0f);
					allGrid = allView.transform.GetChild(0);
					allView.SetActive(true);
					tAllCnt = 0;
				}

				if(tAllCnt == 0)
				{
					for(int i=0;i<mCnt;++i)
					{
						GameObject mObj = NGUITools.AddChild(allGrid.gameObject,rSlotPre);
						mObj.name = i.ToString("D2");
						pvpRankUserSlot _pvpRank = mObj.GetComponent<pvpRankUserSlot>();
						
						if(_pvpRank == null)
							_pvpRank = mObj.AddComponent<pvpRankUserSlot>();

						_pvpRank.alllRankSetUp(mAllRank[i]);
					}
				}else{
					for(int i=0;i<mCnt;++i)
					{
						Transform tf = allGrid.GetChild(i);
						pvpRankUserSlot _pvpRank = tf.GetComponent<pvpRankUserSlot>();

						_pvpRank.alllRankSetUp(mAllRank[i]);
					}
				}

				if(allRankPos == 0)
					lbRank.text = "No Rank";
				else
					lbRank.text = allRankPos.ToString();
			}
			StopCoroutine("waitforSeconds");
			waitObj.SetActive(false);
		});
	}

	/// <summary>
	/// Syncs the flag icon with the player's current flag and hides any leftover spinner. Once
	/// after each reset, it also fetches the global list.
	/// </summary>
	public void OnInit()
	{
		if(spFlag == null)
			return;

		string tName = spFlag.spriteName;

		if(string.Equals(tName,PVPmgr.instance.pvp.userFlag))
		{
		}else{
			spFlag.spriteName = PVPmgr.instance.pvp.userFlag;
		}

		if(waitObj.activeSelf)
		{
			waitObj.SetActive(false);
		}

		if(bReset)
		{
			bReset = false;

			OnGlobal();
		}
	}

	/// <summary>
	/// m is 0 for the local list and 1 for the global list, and true means the cache has expired;
	/// any other m returns false.
	/// </summary>
	public bool OnRefreshTimeCheck(int m)
	{
		bool tRet = false;

		if(m == 0)
		{
			System.TimeSpan time = localGetTime - System.DateTime.Now;
			if(time.TotalSeconds <= 0)
				tRet = true;
		}else
		if(m == 1)
		{
			System.TimeSpan time = allGetTime - System.DateTime.Now;
			if(time.TotalSeconds <= 0)
				tRet = true;
		}

		return tRet;
	}
}
