/*
 * Spends experience and dollars on crew, car and two epic-set upgrades, derives the stat and
 * income values shown for them, and sets up the persistent UI object, chat window and PVP data at
 * startup. Each upgrade method checks affordability first, deducts the cost, raises the stored
 * level, and then recalculates dependent values such as track performance, durability or track
 * values. Level reads and displays clamp to the item's Up_Limit and scale table values by 0.001 or
 * 0.01. Awake caches components and fills the notice-badge array that CheckEventMode relies on,
 * then starts the table-loading coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Numerics;


public partial class GameUI : MonoBehaviour {

	/// <summary>
	/// Returns the pvpmgr component cached in Awake, so it is null if read before Awake has run.
	/// </summary>
	public pvpmgr getPVPMgr {
		get {
			return _pvpmgr;
		}
	}

	/// <summary>
	/// Crew index map used here and in crewPartLv and crewUpgradePercentage: 0 chief, 1 driver, 2
	/// tire, 3 jack, 4 gas. Returns false with nothing spent when crewUpgradCheck fails; otherwise
	/// the experience is deducted before the level rises, and the callback runs last so the UI sees
	/// the new level.
	/// </summary>
	public bool crewUpgradeDollarMinus(int idx, Action callback) {
		if (!crewUpgradCheck(idx)) {
			return false;
		}

		// The cost is read before the level changes, so it is the price of the current level; an
		// idx outside 0–4 raises no level.
		BigInteger cost = crewUpgradeExp(idx);
		minusBigExpCount(cost);

		switch (idx) {
		case 0:
			myAccount.instance.account.mInfo.mCrewInfo.chiefLv++;
			break;
		case 1:
			myAccount.instance.account.mInfo.mCrewInfo.driverLv++;
			break;
		case 2:
			myAccount.instance.account.mInfo.mCrewInfo.tireLv++;
			break;
		case 3:
			myAccount.instance.account.mInfo.mCrewInfo.jackLv++;
			break;
		case 4:
			myAccount.instance.account.mInfo.mCrewInfo.gasLv++;
			break;
		}

		// Performance depends on crew levels, so it is recalculated for the current track after
		// every increment.
		totalPerformacefill(myAccount.instance.account.mInfo.currentTrack);
		callback();
		return true;
	}

	/// <summary>
	/// Car index map shared with carPartLv, carUpgradePercentage and carUpgradeStat: 0 engine, 1
	/// R_Intake, 2 B_Intake, 3 body, 4 roll, 5 roof, 6 tire, 7 spoiler, 8 boost, 9 gear.
	/// </summary>
	public bool carUpgradeDollarMinus(int idx, Action callback) {
		if (!carUpgradeCheck(idx)) {
			return false;
		}

		BigInteger cost = carUpgradeExp(idx);
		minusBigExpCount(cost);

		switch (idx) {
		case 0:
			myAccount.instance.account.mInfo.mCarInfo.engineLv++;
			break;
		case 1:
			myAccount.instance.account.mInfo.mCarInfo.R_IntakeLv++;
			break;
		case 2:
			myAccount.instance.account.mInfo.mCarInfo.B_IntakeLv++;
			break;
		case 3:
			// Body level sets maximum durability, so current durability is raised by the same
			// amount as the maximum; e.g. Default 100, Plus 20, BodyLv 2→3 gives 140→160 and
			// mDurability += 20.
			int bodyBefore = _carItem.Body_Stat_Default + myAccount.instance.account.mInfo.mCarInfo.BodyLv * _carItem.Body_Stat_Plus;
			myAccount.instance.account.mInfo.mCarInfo.BodyLv++;
			int bodyAfter = _carItem.Body_Stat_Default + myAccount.instance.account.mInfo.mCarInfo.BodyLv * _carItem.Body_Stat_Plus;
			myAccount.instance.account.mInfo.mCarInfo.mDurability += bodyAfter - bodyBefore;
			// Runs after mDurability is adjusted so the durability state is rebuilt from the new
			// values.
			InitDurability();
			break;
		case 4:
			myAccount.instance.account.mInfo.mCarInfo.RollLv++;
			InitDurability();
			break;
		case 5:
			myAccount.instance.account.mInfo.mCarInfo.RoofLv++;
			break;
		case 6:
			myAccount.instance.account.mInfo.mCarInfo.TireLv++;
			break;
		case 7:
			myAccount.instance.account.mInfo.mCarInfo.SpoilerLv++;
			break;
		case 8:
			myAccount.instance.account.mInfo.mCarInfo.BoostLv++;
			break;
		case 9:
			myAccount.instance.account.mInfo.mCarInfo.GearLv++;
			break;
		}

		totalPerformacefill(myAccount.instance.account.mInfo.currentTrack);
		callback();
		return true;
	}

	/// <summary>
	/// Shows mainBTN[14] only when isOpen is true and prestigeCount is zero; while it is shown,
	/// CheckEventMode returns at once without touching the event notice.
	/// </summary>
	void checkEventRaceLock(bool isOpen) {
		if (isOpen && myRes.instance.mRes.prestigeCount == 0) {
			mainBTN[14].SetActive(true);
		} else {
			mainBTN[14].SetActive(false);
		}
	}

	/// <summary>
	/// Checks three cooldown timestamps in a fixed order (city, drag1, drag2) and shows
	/// noticsBTN[7] as soon as one mode is available. A timestamp of 0 counts as available;
	/// otherwise the remaining time is compared with the unbiased clock, and a finished cooldown (≤
	/// 0 s) or one over an hour away (&gt; 3600 s) is cleared to 0 and treated as available.
	/// </summary>
	public void CheckEventMode() {
		if (mainBTN[14].activeSelf) {
			return;
		}

		bool available = false;
		TimeSpan remain;

		if (myRes.instance.mRes.lastPlayTimeCity != 0L) {
			DateTime cityTime = MonoSingleton<AccountManager>.instance.converterTimeStamp(myRes.instance.mRes.lastPlayTimeCity);
			remain = cityTime - UnbiasedTime.Instance.Now();
			// Example: a city timestamp 20 minutes ahead gives remain = 1200 s, which is inside
			// (0, 3600], so the mode stays locked and the check moves on to drag1.
			if (remain.TotalSeconds <= 0d || remain.TotalSeconds > 3600d) {
				myRes.instance.mRes.lastPlayTimeCity = 0L;
				available = true;
			}
		} else {
			available = true;
		}

		if (available) {
			if (!noticsBTN[7].activeSelf) {
				noticsBTN[7].SetActive(true);
			}
			return;
		}

		// The badge is hidden only once city is known to be locked; the drag checks below can show
		// it again but never hide it.
		if (noticsBTN[7].activeSelf) {
			noticsBTN[7].SetActive(false);
		}

		available = false;
		if (myRes.instance.mRes.lastPlayTimeDrag1 != 0L) {
			DateTime drag1Time = MonoSingleton<AccountManager>.instance.converterTimeStamp(myRes.instance.mRes.lastPlayTimeDrag1);
			remain = drag1Time - UnbiasedTime.Instance.Now();
			if (remain.TotalSeconds <= 0d || remain.TotalSeconds > 3600d) {
				myRes.instance.mRes.lastPlayTimeDrag1 = 0L;
				available = true;
			}
		} else {
			available = true;
		}

		if (available) {
			if (!noticsBTN[7].activeSelf) {
				noticsBTN[7].SetActive(true);
			}
			return;
		}

		available = false;
		if (myRes.instance.mRes.lastPlayTimeDrag2 != 0L) {
			DateTime drag2Time = MonoSingleton<AccountManager>.instance.converterTimeStamp(myRes.instance.mRes.lastPlayTimeDrag2);
			remain = drag2Time - UnbiasedTime.Instance.Now();
			if (remain.TotalSeconds <= 0d || remain.TotalSeconds > 3600d) {
				myRes.instance.mRes.lastPlayTimeDrag2 = 0L;
				available = true;
			}
		} else {
			available = true;
		}

		// Reached only when city and drag1 are both locked; if drag2 is also locked the badge
		// stays hidden from the step above.
		if (available && !noticsBTN[7].activeSelf) {
			noticsBTN[7].SetActive(true);
		}
	}

	/// <summary>
	/// Returns the stored level for a car index, or 0 for an index outside 0–9.
	/// </summary>
	public int carPartLv(int idx) {
		int level = 0;
		switch (idx) {
		case 0:
			level = myAccount.instance.account.mInfo.mCarInfo.engineLv;
			break;
		case 1:
			level = myAccount.instance.account.mInfo.mCarInfo.R_IntakeLv;
			break;
		case 2:
			level = myAccount.instance.account.mInfo.mCarInfo.B_IntakeLv;
			break;
		case 3:
			level = myAccount.instance.account.mInfo.mCarInfo.BodyLv;
			break;
		case 4:
			level = myAccount.instance.account.mInfo.mCarInfo.RollLv;
			break;
		case 5:
			level = myAccount.instance.account.mInfo.mCarInfo.RoofLv;
			break;
		case 6:
			level = myAccount.instance.account.mInfo.mCarInfo.TireLv;
			break;
		case 7:
			level = myAccount.instance.account.mInfo.mCarInfo.SpoilerLv;
			break;
		case 8:
			level = myAccount.instance.account.mInfo.mCarInfo.BoostLv;
			break;
		case 9:
			level = myAccount.instance.account.mInfo.mCarInfo.GearLv;
			break;
		}
		return level;
	}

	/// <summary>
	/// Income is the table value times (level + 1), rounded to a whole number; e.g. income 12.5 at
	/// level 3 gives 12.5 + 37.5 = 50. Math.Round with no mode rounds midpoints to even, so 2.5
	/// becomes 2. An unknown idx yields 0.
	/// </summary>
	public decimal crewUpgradePercentage(int idx) {
		int level = 0;
		decimal income = 0m;
		switch (idx) {
		case 0:
			income = _crewItem.Chief_Income_Dollar;
			level = myAccount.instance.account.mInfo.mCrewInfo.chiefLv;
			break;
		case 1:
			income = _crewItem.Driver_Income_Dollar;
			level = myAccount.instance.account.mInfo.mCrewInfo.driverLv;
			break;
		case 2:
			income = _crewItem.Tire_Income_Dollar;
			level = myAccount.instance.account.mInfo.mCrewInfo.tireLv;
			break;
		case 3:
			income = _crewItem.Jack_Income_Dollar;
			level = myAccount.instance.account.mInfo.mCrewInfo.jackLv;
			break;
		case 4:
			income = _crewItem.Gas_Income_Dollar;
			level = myAccount.instance.account.mInfo.mCrewInfo.gasLv;
			break;
		}
		decimal result = income + income * level;
		return Math.Round(result, 0);
	}

	/// <summary>
	/// Same rule as crewUpgradePercentage using the car item's income columns and car levels:
	/// result = income × (level + 1), rounded to a whole number.
	/// </summary>
	public decimal carUpgradePercentage(int idx) {
		int level = 0;
		decimal income = 0m;
		switch (idx) {
		case 0:
			income = _carItem.Engine_Income_Dollar;
			level = myAccount.instance.account.mInfo.mCarInfo.engineLv;
			break;
		case 1:
			income = _carItem.R_Intake_Income_Dollar;
			level = myAccount.instance.account.mInfo.mCarInfo.R_IntakeLv;
			break;
		case 2:
			income = _carItem.B_Intake_Income_Dollar;
			level = myAccount.instance.account.mInfo.mCarInfo.B_IntakeLv;
			break;
		case 3:
			income = _carItem.Body_Income_Dollar;
			level = myAccount.instance.account.mInfo.mCarInfo.BodyLv;
			break;
		case 4:
			income = _carItem.Roll_Income_Dollar;
			level = myAccount.instance.account.mInfo.mCarInfo.RollLv;
			break;
		case 5:
			income = _carItem.Roof_Income_Dollar;
			level = myAccount.instance.account.mInfo.mCarInfo.RoofLv;
			break;
		case 6:
			income = _carItem.Tire_Income_Dollar;
			level = myAccount.instance.account.mInfo.mCarInfo.TireLv;
			break;
		case 7:
			income = _carItem.Spoiler_Income_Dollar;
			level = myAccount.instance.account.mInfo.mCarInfo.SpoilerLv;
			break;
		case 8:
			income = _carItem.Boost_Income_Dollar;
			level = myAccount.instance.account.mInfo.mCarInfo.BoostLv;
			break;
		case 9:
			income = _carItem.Gear_Income_Dollar;
			level = myAccount.instance.account.mInfo.mCarInfo.GearLv;
			break;
		}
		decimal result = income + income * level;
		return Math.Round(result, 0);
	}

	/// <summary>
	/// Returns the stored crew level for indices 0–4, or 0 for any other index.
	/// </summary>
	public int crewPartLv(int idx) {
		int level = 0;
		switch (idx) {
		case 0:
			level = myAccount.instance.account.mInfo.mCrewInfo.chiefLv;
			break;
		case 1:
			level = myAccount.instance.account.mInfo.mCrewInfo.driverLv;
			break;
		case 2:
			level = myAccount.instance.account.mInfo.mCrewInfo.tireLv;
			break;
		case 3:
			level = myAccount.instance.account.mInfo.mCrewInfo.jackLv;
			break;
		case 4:
			level = myAccount.instance.account.mInfo.mCrewInfo.gasLv;
			break;
		}
		return level;
	}

	/// <summary>
	/// Rounds the double price to a whole decimal and parses its text into a BigInteger so it can
	/// be compared with the BigInteger balance; the cast to decimal throws OverflowException if the
	/// price exceeds decimal's range.
	/// </summary>
	public bool set1UpgradeDollarCheck(int index) {
		decimal price = Math.Round((decimal)set1UpgradeDollarCount(index), 0);
		BigInteger cost = BigInteger.Parse(price.ToString());
		return GV.bigDollar - cost >= 0;
	}

	/// <summary>
	/// True while the entry's level is below the item's Up_Limit, so the last allowed purchase
	/// takes the level to exactly Up_Limit.
	/// </summary>
	public bool set1UpgradeLevelCheck(int index) {
		EpicInfo info = myRes.instance.mRes.listEpicSet1[index];
		epicStorage.Item item = epicStorage.Get(info.epicId);
		return info.epiclv < item.Up_Limit;
	}

	public bool set2UpgradeLevelCheck(int index) {
		EpicInfo info = myRes.instance.mRes.listEpicSet2[index];
		epicStorage.Item item = epicStorage.Get(info.epicId);
		return info.epiclv < item.Up_Limit;
	}

	public bool set2UpgradeDollarCheck(int index) {
		decimal price = Math.Round((decimal)set2UpgradeDollarCount(index), 0);
		BigInteger cost = BigInteger.Parse(price.ToString());
		return GV.bigDollar - cost >= 0;
	}

	/// <summary>
	/// Price = Up_Price × (1 + epiclv^Up_MultiNum × Up_Price_Ratio × 0.001). Example: Up_Price
	/// 1000, level 2, MultiNum 2, ratio 500 gives 4 × 500 × 0.001 = 2 and a price of 3000. At level
	/// 0 with a positive exponent the power term is 0, so the price is the bare Up_Price.
	/// </summary>
	public double set1UpgradeDollarCount(int idx) {
		EpicInfo info = myRes.instance.mRes.listEpicSet1[idx];
		epicStorage.Item item = epicStorage.Get(info.epicId);
		double basePrice = item.Up_Price;
		// Computed in float from Mathf.Pow, so large levels or exponents lose precision before
		// being added to the double base price.
		float ratio = Mathf.Pow(info.epiclv, (float)item.Up_MultiNum) * item.Up_Price_Ratio * 0.001f;
		return basePrice + ratio * basePrice;
	}

	public double set2UpgradeDollarCount(int idx) {
		EpicInfo info = myRes.instance.mRes.listEpicSet2[idx];
		epicStorage.Item item = epicStorage.Get(info.epicId);
		double basePrice = item.Up_Price;
		float ratio = Mathf.Pow(info.epiclv, (float)item.Up_MultiNum) * item.Up_Price_Ratio * 0.001f;
		return basePrice + ratio * basePrice;
	}

	/// <summary>
	/// The price is recomputed with the same rounding as the check so the amount deducted equals
	/// the amount that was checked; the dollar check does not look at Up_Limit, that is
	/// set1UpgradeLevelCheck's job.
	/// </summary>
	public bool set1UpgradeDollarMinus(int idx) {
		if (!set1UpgradeDollarCheck(idx)) {
			return false;
		}

		decimal price = Math.Round((decimal)set1UpgradeDollarCount(idx), 0);
		minusBigDollarCount(BigInteger.Parse(price.ToString()));

		// The entry is read, incremented and stored back into the list so the new level is kept.
		EpicInfo info = myRes.instance.mRes.listEpicSet1[idx];
		info.epiclv++;
		myRes.instance.mRes.listEpicSet1[idx] = info;

		// Set-1 entry 4 affects track values, so the track controller resets them after that
		// upgrade only.
		if (idx == 4) {
			trackWin.GetComponent<trackraceCtrl>().resetTrackValue();
		}
		return true;
	}

	/// <summary>
	/// Same flow as set1UpgradeDollarMinus, incrementing the list entry in place and with no
	/// follow-up refresh.
	/// </summary>
	public bool set2UpgradeDollarMinus(int idx) {
		if (!set2UpgradeDollarCheck(idx)) {
			return false;
		}

		decimal price = Math.Round((decimal)set2UpgradeDollarCount(idx), 0);
		minusBigDollarCount(BigInteger.Parse(price.ToString()));

		myRes.instance.mRes.listEpicSet2[idx].epiclv++;
		return true;
	}

	/// <summary>
	/// Returns 0 at level 0, clamps the level to Up_Limit, and returns -1 for epic ids 4005, 4008,
	/// 4009 and 4010 instead of a computed value. Otherwise the stat is Stat_Default × (1 +
	/// level^Up_MultiNum × Up_Stat) scaled by 0.01; e.g. Default 10, level 2, MultiNum 1, Up_Stat
	/// 0.5 gives 20 and a result of 0.2.
	/// </summary>
	public float set1Stat(int idx) {
		EpicInfo info = myRes.instance.mRes.listEpicSet1[idx];
		epicStorage.Item item = epicStorage.Get(info.epicId);
		int level = info.epiclv;
		if (level == 0) {
			return 0f;
		}
		if (level > item.Up_Limit) {
			level = item.Up_Limit;
		}

		if (info.epicId == 4005 || info.epicId == 4008 || info.epicId == 4009 || info.epicId == 4010) {
			return -1f;
		}

		float stat = item.Stat_Default + item.Stat_Default * Mathf.Pow(level, (float)item.Up_MultiNum) * item.Up_Stat;
		return stat * 0.01f;
	}

	/// <summary>
	/// Builds the display text with a linear rule, Stat_Default + Up_Stat × (level − 1), unlike
	/// set1Stat's power rule. Id 4002 gets a "+" prefix, ids 4005–4007 a "-" prefix, and every
	/// other id a "+" prefix; level 0 shows the zero value with no sign. Example: Default 5,
	/// Up_Stat 2, level 3 gives 5 + 2 × 2 = 9.
	/// </summary>
	public string set1StatString(int idx) {
		EpicInfo info = myRes.instance.mRes.listEpicSet1[idx];
		epicStorage.Item item = epicStorage.Get(info.epicId);
		int level = info.epiclv;
		if (level > item.Up_Limit) {
			level = item.Up_Limit;
		}

		float stat = 0f;
		string text = string.Empty;

		if (info.epicId == 4002) {
			if (level == 0) {
				text = string.Format("{0:##}%", Utility.FormatPriceValuedouble(stat));
			} else {
				stat = item.Stat_Default + item.Up_Stat * (level - 1);
				text = string.Format("+{0:##}%", Utility.FormatPriceValuedouble(stat));
			}
		} else if (info.epicId == 4005 || info.epicId == 4006 || info.epicId == 4007) {
			if (level == 0) {
				text = string.Format("{0:##}%", Utility.FormatPriceValuedouble(stat));
			} else {
				stat = item.Stat_Default + item.Up_Stat * (level - 1);
				text = string.Format("-{0:##}%", Utility.FormatPriceValuedouble(stat));
			}
		} else if (level == 0) {
			text = string.Format("{0:##}%", Utility.FormatPriceValuedouble(stat * 100f));
		} else {
			stat = item.Stat_Default + item.Up_Stat * (level - 1);
			// The value is divided by 100 here and multiplied by 100 in the format call, so the
			// number passed to the formatter is the raw stat.
			stat *= 0.01f;
			text = string.Format("+{0:##}%", Utility.FormatPriceValuedouble(stat * 100f));
		}
		return text;
	}

	/// <summary>
	/// Linear rule for set 2: 0 at level 0, otherwise Stat_Default + Up_Stat × (clamped level − 1),
	/// scaled by 0.01.
	/// </summary>
	public float set2Stat(int idx) {
		EpicInfo info = myRes.instance.mRes.listEpicSet2[idx];
		epicStorage.Item item = epicStorage.Get(info.epicId);
		int level = info.epiclv;
		if (level == 0) {
			return 0f;
		}
		if (level > item.Up_Limit) {
			level = item.Up_Limit;
		}
		float stat = item.Stat_Default + item.Up_Stat * (level - 1);
		return stat * 0.01f;
	}

	/// <summary>
	/// Clamps the part level to its Up_Limit, then shows (Stat_Default + level × Stat_Plus) / 1000
	/// in a unit pattern chosen per part. Example: Default 1500, Plus 250, level 4 gives 1.5 + 1.0
	/// = 2.5, shown as "x2.50fps" for the engine.
	/// </summary>
	public string carUpgradeStat(int idx) {
		int level = 0;
		float statPlus = 0f;
		float statDefault = 0f;
		string format = string.Empty;

		switch (idx) {
		case 0:
			level = Mathf.Min(myAccount.instance.account.mInfo.mCarInfo.engineLv, _carItem.Engine_Up_Limit);
			statPlus = _carItem.Engine_Stat_Plus;
			statDefault = _carItem.Engine_Stat_Default;
			format = "x{0}fps";
			break;
		case 1:
			level = Mathf.Min(myAccount.instance.account.mInfo.mCarInfo.R_IntakeLv, _carItem.R_Intake_Up_Limit);
			statPlus = _carItem.R_Intake_Stat_Plus;
			statDefault = _carItem.R_Intake_Stat_Default;
			format = "x{0}fps";
			break;
		case 2:
			level = Mathf.Min(myAccount.instance.account.mInfo.mCarInfo.B_IntakeLv, _carItem.B_Intake_Up_Limit);
			statPlus = _carItem.B_Intake_Stat_Plus;
			statDefault = _carItem.B_Intake_Stat_Default;
			format = "x{0}fps";
			break;
		case 3:
			level = Mathf.Min(myAccount.instance.account.mInfo.mCarInfo.BodyLv, _carItem.Body_Up_Limit);
			statPlus = _carItem.Body_Stat_Plus;
			statDefault = _carItem.Body_Stat_Default;
			format = "x{0}%";
			break;
		case 4:
			level = Mathf.Min(myAccount.instance.account.mInfo.mCarInfo.RollLv, _carItem.Roll_Up_Limit);
			statPlus = _carItem.Roll_Stat_Plus;
			statDefault = _carItem.Roll_Stat_Default;
			format = "x{0}";
			break;
		case 5:
			level = Mathf.Min(myAccount.instance.account.mInfo.mCarInfo.RoofLv, _carItem.Roof_Up_Limit);
			statPlus = _carItem.Roof_Stat_Plus;
			statDefault = _carItem.Roof_Stat_Default;
			format = "x{0}fps";
			break;
		case 6:
			level = Mathf.Min(myAccount.instance.account.mInfo.mCarInfo.TireLv, _carItem.Tire_Up_Limit);
			statPlus = _carItem.Tire_Stat_Plus;
			statDefault = _carItem.Tire_Stat_Default;
			format = "x{0}s";
			break;
		case 7:
			level = Mathf.Min(myAccount.instance.account.mInfo.mCarInfo.SpoilerLv, _carItem.Spoiler_Up_Limit);
			statPlus = _carItem.Spoiler_Stat_Plus;
			statDefault = _carItem.Spoiler_Stat_Default;
			format = "x{0}s";
			break;
		case 8:
			level = Mathf.Min(myAccount.instance.account.mInfo.mCarInfo.BoostLv, _carItem.Boost_Up_Limit);
			statPlus = _carItem.Boost_Stat_Plus;
			statDefault = _carItem.Boost_Stat_Default;
			format = "x{0}s";
			break;
		case 9:
			level = Mathf.Min(myAccount.instance.account.mInfo.mCarInfo.GearLv, _carItem.Gear_Up_Limit);
			statPlus = _carItem.Gear_Stat_Plus;
			statDefault = _carItem.Gear_Stat_Default;
			format = "x{0}s";
			break;
		}

		float value = statDefault * 0.001f + level * statPlus * 0.001f;
		// "N" formats with two decimals and group separators in the current culture; an unknown
		// idx leaves an empty format and therefore an empty string.
		return string.Format(format, value.ToString("N"));
	}

	/// <summary>
	/// Reads the crew table through the GameManager singleton's gameUi rather than this instance.
	/// Indices 2 and 5 both use the tire level, with the _1 and _2 stat columns respectively.
	/// Levels are clamped to the *_Up_Limint values and the result is Default/1000 + (Plus/1000) ×
	/// level.
	/// </summary>
	public float crewUpgradStat(int idx) {
		float statDefault = 0f;
		int level = 0;
		float statPlus = 0f;

		switch (idx) {
		case 0:
			if (myAccount.instance.account.mInfo.mCrewInfo.chiefLv > MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Chief_Up_Limint) {
				level = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Chief_Up_Limint;
			} else {
				level = myAccount.instance.account.mInfo.mCrewInfo.chiefLv;
			}
			statDefault = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Chief_Stat_Default * 0.001f;
			statPlus = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Chief_Stat_Plus * 0.001f;
			break;
		case 1:
			if (myAccount.instance.account.mInfo.mCrewInfo.driverLv > MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Driver_Up_Limint) {
				level = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Driver_Up_Limint;
			} else {
				level = myAccount.instance.account.mInfo.mCrewInfo.driverLv;
			}
			statDefault = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Driver_Stat_Default * 0.001f;
			statPlus = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Driver_Stat_Plus * 0.001f;
			break;
		case 2:
			if (myAccount.instance.account.mInfo.mCrewInfo.tireLv > MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Up_Limint) {
				level = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Up_Limint;
			} else {
				level = myAccount.instance.account.mInfo.mCrewInfo.tireLv;
			}
			statDefault = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Stat_Default_1 * 0.001f;
			statPlus = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Stat_Plus_1 * 0.001f;
			break;
		case 3:
			if (myAccount.instance.account.mInfo.mCrewInfo.jackLv > MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Jack_Up_Limint) {
				level = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Jack_Up_Limint;
			} else {
				level = myAccount.instance.account.mInfo.mCrewInfo.jackLv;
			}
			statDefault = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Jack_Stat_Default * 0.001f;
			statPlus = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Jack_Stat_Plus * 0.001f;
			break;
		case 4:
			if (myAccount.instance.account.mInfo.mCrewInfo.gasLv > MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Gas_Up_Limint) {
				level = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Gas_Up_Limint;
			} else {
				level = myAccount.instance.account.mInfo.mCrewInfo.gasLv;
			}
			statDefault = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Gas_Stat_Default * 0.001f;
			statPlus = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Gas_Stat_Plus * 0.001f;
			break;
		case 5:
			if (myAccount.instance.account.mInfo.mCrewInfo.tireLv > MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Up_Limint) {
				level = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Up_Limint;
			} else {
				level = myAccount.instance.account.mInfo.mCrewInfo.tireLv;
			}
			statDefault = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Stat_Default_2 * 0.001f;
			statPlus = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Stat_Plus_2 * 0.001f;
			break;
		}

		return statDefault + statPlus * level;
	}

	/// <summary>
	/// Does nothing if chat is already open. Otherwise it runs OnBackClick, shows the window, and
	/// installs an OnBack handler that plays the close animation and, in a PVP race, gives the RTS
	/// camera back; opening turns that camera off for the same mode.
	/// </summary>
	public void OnChat() {
		if (chatWin.activeSelf) {
			return;
		}

		OnBackClick();

		if (!chatWin.activeSelf) {
			chatWin.SetActive(true);
		}

		MonoSingleton<GameManager>.instance.OnBack = () => {
			StartCoroutine("ChatAni", false);
			if (GV.mRaceMode == raceMode.PVPRace) {
				_pvpmgr.setRtsCam(true);
			}
		};

		StartCoroutine("ChatAni", true);
		if (GV.mRaceMode == raceMode.PVPRace) {
			_pvpmgr.setRtsCam(false);
		}
	}

	/// <summary>
	/// Started by name, so the string "ChatAni" must match this method. Opening plays the clip
	/// forward from time 0; closing plays it backward from its end and waits the full clip length
	/// before deactivating, so the window is not hidden mid-animation.
	/// </summary>
	IEnumerator ChatAni(bool show) {
		Animation anim = chatWin.GetComponent<Animation>();
		float length = anim["ChatWindow"].length;

		if (show) {
			chatWin.SetActive(true);
			// The chat script on the window's parent is initialised each time the window opens.
			chatWin.transform.parent.GetComponent<chatScript>().OnInit();
			anim["ChatWindow"].speed = 1f;
			anim["ChatWindow"].time = 0f;
			anim.Play("ChatWindow");
			yield return new WaitForSeconds(0.1f);
		} else {
			anim["ChatWindow"].speed = -1f;
			anim["ChatWindow"].time = length;
			anim.Play("ChatWindow");
			yield return new WaitForSeconds(length);
			chatWin.SetActive(false);
		}
	}

	/// <summary>
	/// The tapjoy button always follows active. When the region code equals "cn" the method returns
	/// before touching chat; otherwise any open chat window is closed and the chat button follows
	/// active.
	/// </summary>
	public void OnChatActivate(bool active) {
		if (tapjoyBtn.activeSelf != active) {
			tapjoyBtn.SetActive(active);
		}

		if (MonoSingleton<AccountManager>.instance.GetChinaCode == "cn") {
			return;
		}

		if (chatWin.activeSelf) {
			chatWin.SetActive(false);
		}

		if (chatBtn.activeSelf != active) {
			chatBtn.SetActive(active);
		}
	}

	/// <summary>
	/// Reads the stored graphics flag: 1 enables mCurves and returns 1, any other stored value
	/// disables it and returns 0. A missing key is written as 0, so later calls take the stored
	/// path.
	/// </summary>
	public int setGraphicSetting() {
		if (EncryptedPlayerPrefs.HasKey("graphsetting")) {
			if (EncryptedPlayerPrefs.GetInt("graphsetting") == 1) {
				mCurves.enabled = true;
				return 1;
			}
			mCurves.enabled = false;
			return 0;
		}

		EncryptedPlayerPrefs.SetInt("graphsetting", 0);
		mCurves.enabled = false;
		return 0;
	}

	/// <summary>
	/// On an iPhone player (not the editor) mainBTN[21] shows its second child instead of its
	/// first.
	/// </summary>
	void setPlatformRating() {
		if (!Application.isEditor && Application.platform == RuntimePlatform.IPhonePlayer) {
			mainBTN[21].transform.GetChild(0).gameObject.SetActive(false);
			mainBTN[21].transform.GetChild(1).gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Order matters: the pvpmgr is cached before anything can read getPVPMgr, and
	/// DontDestroyOnLoad keeps this object, with its UI references, across scene loads.
	/// </summary>
	void Awake() {
		_pvpmgr = pvpObj.GetComponent<pvpmgr>();
		MonoSingleton<AccountManager>.instance.startInit();
		setPlatformRating();

		DontDestroyOnLoad(this.gameObject);
		setGraphicSetting();

		// The int overload of Random.Range excludes the maximum, so mBikeCount is 3 to 8.
		mBikeCount = UnityEngine.Random.Range (3, 9);

		GV.mRaceMode = raceMode.trainingRace;
		mainWin = _mainWinCtrl.transform.gameObject;

		GV.mRaceType = raceType.Normal;
		
		// Notice badges are found by child path; a missing path makes Find return null and the
		// .gameObject access throw, stopping Awake. CheckEventMode uses entry 7, the event
		// button's badge.
		noticsBTN = new GameObject[10];
		noticsBTN   [0] = mainBTN[0].transform.Find("BTN_Menu").Find("Notice").gameObject;
		noticsBTN   [1] = mainBTN[0].transform.Find("BTN_Mission").Find("Notice").gameObject;
		noticsBTN   [2] = mainBTN[0].transform.Find("BTN_TeamUpgrade").Find("Notice").gameObject;
		noticsBTN   [3] = mainBTN[0].transform.Find("BTN_Epic").Find("Notice").gameObject;
		noticsBTN   [4] = mainBTN[0].transform.Find("BTN_Shop").Find("Notice").gameObject;
		noticsBTN   [5] = leftBtn.transform.Find("BTN_CarChange").Find("Notice").gameObject;
		noticsBTN   [6] = rightBtn.transform.Find("BTN_TeamChange").Find("Notice").gameObject;
		noticsBTN   [7] = eventBtn.transform.Find("Notice").gameObject;
		noticsBTN   [8] = mainBTN [4].transform.Find("Notice").gameObject;
		noticsBTN   [9] = mainBTN[0].transform.Find("BTN_Epic").Find("Notice_Mat").gameObject;

		// Each coroutine runs synchronously until its first yield, so PVPTableInitialize's setup
		// before its wait loop happens inside this call.
		StartCoroutine("TableInitialize1");
		StartCoroutine("PVPTableInitialize");

		// The NGUI EventDelegate names OnChat by string, so the method must keep that name and
		// stay public.
		chatBtn.AddComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (this, "OnChat"));


		setTrackSkip = 0;
	}

	/// <summary>
	/// In the editor, a GameManager bClear flag wipes the stored PVP account and player id. It then
	/// drops any stored "pvpAccount" key, creates and loads PVPmgr, gives the player a generated
	/// nick if it has none, and starts login. After setting the profile texture, it polls every
	/// 0.01 s until pvpTableManager exists before initialising the tables.
	/// </summary>
	IEnumerator PVPTableInitialize()
	{
		{
			if (MonoSingleton<GameManager>.instance.bClear)
			{
				
				if (Application.isEditor) {
					EncryptedPlayerPrefs.DeleteKey ("mpvpAccount");
	                PlayerPrefs.DeleteKey("client_player_id");
				}	
			}
		}

		if (EncryptedPlayerPrefs.HasKey ("pvpAccount")) {
			EncryptedPlayerPrefs.DeleteKey ("pvpAccount");
		}

		PVPmgr.instance = new PVPmgr();
		PVPmgr.instance.GetPVPInfo();

		if (string.IsNullOrEmpty(PVPmgr.instance.pvp.userNick)) {
			PVPmgr.instance.pvp.userNick = PVPmgr.instance.pvp.generateNick();
		}
        // Login starts only after the nick is guaranteed to be non-empty.
        MonoSingleton<AccountManager>.instance.StartLogin();

		if (string.IsNullOrEmpty (PVPmgr.instance.pvp.userImageName)) {
			// With no stored image name, the profile texture falls back to aiProfile entry 8.
			MonoSingleton<AccountManager>.instance.getMyTexture	= MonoSingleton<GameManager>.instance.aiProfile [8];
		} else {
			MonoSingleton<AccountManager>.instance.getMyTexture	= MonoSingleton<AccountManager>.instance.loadUserImage (PVPmgr.instance.pvp.userImageName);
		}

		

		while (true) {
			if (pvpTableManager.instance == null) {
				yield return new WaitForSeconds (0.01f);

			} else {
				break;
			}
		}

		pvpTableManager.Initialize();

		// Gives otherIntValue01 the value 5 when it is still 0, and leaves any other value as it
		// is.
		if (OtherManger.instance.other.otherIntValue01 == 0) {
			OtherManger.instance.other.otherIntValue01 = 5;
		}
	}

	/// <summary>
	/// Plays the loading window's second child animation through loadingAnimation with the false
	/// flag and an empty completion callback.
	/// </summary>
	public void CutScencAnimation()
	{

		Animation anim = loadingWin.transform.GetChild(1).GetComponent<Animation>();
		StartCoroutine(loadingAnimation (anim, false, delegate() {
		
		}));

	}
}
