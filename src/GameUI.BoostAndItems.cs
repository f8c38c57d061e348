/*
 * Runs the in-race side of the game UI: the start countdown, boost timing, paid boost items, timed
 * item badges, opening the event-race window, debug cheats and sponsor expiry. StartSignal steps
 * the countdown lamps and, at stage 4, counts the finished start toward the race type's event
 * cooldown in myRes. Boost durations are built from car part levels capped at the car item's
 * limits and scaled by classAttribute(), then handed to a boostProgress component that is created
 * on first use. The multipliers plusTime, plusBoost and plusAuto are set by the item purchase
 * popups, read when a boost fires, and put back to 1 by checkBoostItem. Item badges count down
 * through InvokeRepeating once per second and each timer cancels itself when its stored expiry has
 * passed or lies more than an hour ahead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameUI : MonoBehaviour {
	/// <summary>
	/// Advances the start countdown by stage: 0 hides skip, shows the race map and the signal; 1 to
	/// 3 light signal child 1 to 3 with a horn sound; 4 hides every lamp and records the play; 5
	/// only hides. Any other index does nothing.
	/// </summary>
	public void StartSignal(int index)
	{
		if (index == 0)
		{
			onSkipBtn(false);

			eventRaceMap(true);

			Signal.SetActive(true);
		}
		else if (index == 1)
		{
			Signal.transform.GetChild(1).gameObject.SetActive(true);
			MonoSingleton<AccountManager>.instance._audio.playHornready();
		}
		else if (index == 2)
		{
			Signal.transform.GetChild(2).gameObject.SetActive(true);
			MonoSingleton<AccountManager>.instance._audio.playHornready();
		}
		else if (index == 3)
		{
			Signal.transform.GetChild(3).gameObject.SetActive(true);
			MonoSingleton<AccountManager>.instance._audio.playHornready();
		}
		else if (index == 4)
		{
			Signal.SetActive(false);
			Signal.transform.GetChild(1).gameObject.SetActive(false);
			Signal.transform.GetChild(2).gameObject.SetActive(false);
			Signal.transform.GetChild(3).gameObject.SetActive(false);

			// Each race type has its own play counter and a threshold of itemUp + 1 from one
			// listCoinItem entry; when the counter reaches it, the next allowed play time is
			// pushed forward and the counter restarts at zero.
			if (GV.mRaceType == raceType.CityRace)
			{
                    myRes.instance.mRes.mPlayCity++;
                    myRes.instance.mRes.mTotalCity++;

                    // Example: itemUp 2 gives a threshold of 3, so the third counted city race
                    // sets the cooldown and mPlayCity goes back to 0.
                    int num = myRes.instance.mRes.listCoinItem[6].itemUp + 1;             // 이벤트 보상 횟수
                    int num2 = num - myRes.instance.mRes.mPlayCity;
					// Fires only on exact equality, so a counter that is already above the
					// threshold keeps rising without setting a cooldown.
					if (num2 == 0) 
					{
						// The cooldown is eventTimeInterval less the listCoinItem[3] upgrade, in
						// seconds; for example 600 - 120 gives 480. It is clamped at zero so the
						// stored time is never earlier than now.
						float num3 = eventTimeInterval - myRes.instance.mRes.listCoinItem[3].itemUp;

						if (num3 < 0)
						{
							num3 = 0;
						}

						// Stored as DateTime.ToBinary and taken from UnbiasedTime instead of the
						// device clock.
						myRes.instance.mRes.lastPlayTimeCity = UnbiasedTime.Instance.Now().AddSeconds(num3).ToBinary();
						myRes.instance.mRes.mPlayCity = 0;
					}
				}
				else if (GV.mRaceType == raceType.DragRace)
				{
					myRes.instance.mRes.mPlayDrag1++;
					myRes.instance.mRes.mTotalDrag1++;

                    int num = myRes.instance.mRes.listCoinItem[4].itemUp + 1;
					int num2 = num - myRes.instance.mRes.mPlayDrag1;
					if (num2 == 0) 
					{
						float num3 = eventTimeInterval - myRes.instance.mRes.listCoinItem[3].itemUp;
						if (num3 < 0)
						{
							num3 = 0;
						}

						myRes.instance.mRes.lastPlayTimeDrag1 = UnbiasedTime.Instance.Now().AddSeconds(num3).ToBinary();
						myRes.instance.mRes.mPlayDrag1 = 0;
					}
				}
				else if (GV.mRaceType == raceType.DragRace2)
				{
					myRes.instance.mRes.mPlayDrag2++;
					myRes.instance.mRes.mTotalDrag2++;

                    int num = myRes.instance.mRes.listCoinItem[5].itemUp + 1;
					int num2 = num - myRes.instance.mRes.mPlayDrag2;
					if (num2 == 0) 
					{
						float num3 = eventTimeInterval - myRes.instance.mRes.listCoinItem[3].itemUp;
						if (num3 < 0)
						{
							num3 = 0;
						}
						myRes.instance.mRes.lastPlayTimeDrag2 = UnbiasedTime.Instance.Now().AddSeconds(num3).ToBinary();
						myRes.instance.mRes.mPlayDrag2 = 0;
					}
				}
				else if (GV.mRaceType == raceType.DragRace3)
				{
					// DragRace3 uses the city counters, the city threshold and lastPlayTimeCity,
					// the same as CityRace.
					myRes.instance.mRes.mPlayCity++;
					myRes.instance.mRes.mTotalCity++;

					int num = myRes.instance.mRes.listCoinItem[6].itemUp + 1;
					int num2 = num - myRes.instance.mRes.mPlayCity;
					if (num2 == 0) 
					{
						float num3 = eventTimeInterval - myRes.instance.mRes.listCoinItem[3].itemUp;

						if (num3 < 0)
						{
							num3 = 0;
						}

						myRes.instance.mRes.lastPlayTimeCity = UnbiasedTime.Instance.Now().AddSeconds(num3).ToBinary();
						myRes.instance.mRes.mPlayCity = 0;
					}
				}
			}
			else if (index == 5)
			{
				Signal.SetActive(false);
				Signal.transform.GetChild(1).gameObject.SetActive(false);
				Signal.transform.GetChild(2).gameObject.SetActive(false);
				Signal.transform.GetChild(3).gameObject.SetActive(false);
			}
	}

    /// <summary>
    /// Fires the player's boost once. GV.boostPress blocks repeat presses; this method sets it and
    /// does not clear it.
    /// </summary>
    public void OnBoost()
    {
        if (GV.boostPress)
        {
            return;
        }

        GV.boostPress = true;

        // Reuses the boostProgress on this GameObject or adds one, so later calls share the same
        // component.
        boostProgress boostPro = GetComponent<boostProgress>();
        if (boostPro == null)
        {
            boostPro = gameObject.AddComponent<boostProgress>();
        }

        float spoilerTime = 0;

        float defaultClass = classAttribute();

        // A level above Spoiler_Up_Limit counts as the limit, so time = Default*0.001 + min(level,
        // limit)*Plus*0.001*class. Example: Default 1000, Plus 50, level 4, class 1 gives 1 + 0.2
        // = 1.2; an ability factor of 0.1 from getEpicSet1Ability raises it to 1.32.
        if (myAccount.instance.account.mInfo.mCarInfo.SpoilerLv > _carItem.Spoiler_Up_Limit)
        {
            spoilerTime = _carItem.Spoiler_Stat_Default * 0.001f + _carItem.Spoiler_Up_Limit * _carItem.Spoiler_Stat_Plus * 0.001f * defaultClass;

            // 스페셜어빌리티
            spoilerTime += (spoilerTime * MonoSingleton<GameManager>.instance.getEpicSet1Ability(4002, true));
        }
        else
        {
            spoilerTime = _carItem.Spoiler_Stat_Default * 0.001f + myAccount.instance.account.mInfo.mCarInfo.SpoilerLv * _carItem.Spoiler_Stat_Plus * 0.001f * defaultClass;

            // 스페셜어빌리티
            spoilerTime += (spoilerTime * MonoSingleton<GameManager>.instance.getEpicSet1Ability(4002, true));
        }

        // 시간 부스터
        spoilerTime *= plusTime;

        // By this point spoilerTime has also been multiplied by plusTime, which is 2 after the
        // time item is bought and 1 otherwise. The boost duration follows the same capped formula
        // with no ability bonus.
        float boostTime = 0;
        if (myAccount.instance.account.mInfo.mCarInfo.BoostLv > _carItem.Boost_Up_Limit)
        {
            boostTime = _carItem.Boost_Stat_Default * 0.001f + _carItem.Boost_Up_Limit * _carItem.Boost_Stat_Plus * 0.001f * defaultClass;
        }
        else
        {
            boostTime = _carItem.Boost_Stat_Default * 0.001f + myAccount.instance.account.mInfo.mCarInfo.BoostLv * _carItem.Boost_Stat_Plus * 0.001f * defaultClass;
        }

        // 부스터 증폭제
        boostTime *= plusBoost;

        // boostTime has been multiplied by plusBoost, which is 2 after the power item is bought.
        // The gear duration uses the same capped formula with no item multiplier.
        float gearTime = 0;
        if (myAccount.instance.account.mInfo.mCarInfo.GearLv > _carItem.Gear_Up_Limit)
        {
            gearTime = _carItem.Gear_Stat_Default * 0.001f + _carItem.Gear_Up_Limit * _carItem.Gear_Stat_Plus * 0.001f * defaultClass;
        }
        else
        {
            gearTime = _carItem.Gear_Stat_Default * 0.001f + myAccount.instance.account.mInfo.mCarInfo.GearLv * _carItem.Gear_Stat_Plus * 0.001f * defaultClass;
        }

        // Hands all three durations and the boost button to boostProgress, which runs the boost
        // from here.
        boostPro.pressBoostTime(spoilerTime, boostTime, gearTime, boostBtn);
    }

	/// <summary>
	/// Training variant: shows the boost button and starts only the gear wait, with no spoiler or
	/// boost duration.
	/// </summary>
	void BoostTraining()
	{
		boostBtn.SetActive(true);
		boostProgress boostPro = GetComponent<boostProgress>();

		if (boostPro == null)
		{
			boostPro = gameObject.AddComponent<boostProgress>();
		}

		float defaultClass = classAttribute();
		float gearTime = 0;
		
		if (myAccount.instance.account.mInfo.mCarInfo.GearLv > _carItem.Gear_Up_Limit)
		{
			gearTime = _carItem.Gear_Stat_Default * 0.001f + _carItem.Gear_Up_Limit * _carItem.Gear_Stat_Plus * 0.001f * defaultClass;
		}
		else
		{
			gearTime = _carItem.Gear_Stat_Default * 0.001f + myAccount.instance.account.mInfo.mCarInfo.GearLv * _carItem.Gear_Stat_Plus * 0.001f * defaultClass;
		}

		boostPro.waitBoostTime(gearTime, boostBtn);
	}

    /// <summary>
    /// Prepares the boost button at race start. Training hides the controls, resets bought items
    /// and returns before any wait starts. PVP hides the boost and item buttons but still starts
    /// the gear wait. Other modes show the controls and unlock item buttons by prestigeCount.
    /// </summary>
    public void OnBoostStart()
    {
        if (GV.mRaceMode == raceMode.trainingRace)
        {
            mainBTN[10].SetActive(false);
            // Returns all three item multipliers to 1 and hides their "On" markers.
            checkBoostItem();

            if (mainBTN[25].activeSelf == true)
            {
                mainBTN[25].SetActive(false);
            }
            if (mainBTN[26].activeSelf == true)
            {
                mainBTN[26].SetActive(false);
            }
            if (mainBTN[27].activeSelf == true)
            {
                mainBTN[27].SetActive(false);
            }

            return;
        }

        if (GV.mRaceMode == raceMode.PVPRace)
        {
            if (mainBTN[25].activeSelf == true)
            {
                mainBTN[25].SetActive(false);
            }
            if (mainBTN[26].activeSelf == true)
            {
                mainBTN[26].SetActive(false);
            }
            if (mainBTN[27].activeSelf == true)
            {
                mainBTN[27].SetActive(false);
            }

            boostBtn.SetActive(false);
            mainBTN[10].SetActive(false);
        }
        else
        {
            boostBtn.SetActive(true);
            mainBTN[6].SetActive(true);
            mainBTN[10].SetActive(true);
            mainBTN[5].SetActive(true);

            // 버튼 아이콘 보기
            rightBtn.SetActive(true);
            mainBTN[1].SetActive(true);
            checkBoostItem();

            // prestigeCount 1 shows the time item, 2 adds the power item, and 3 or more adds the
            // auto item as well; 0 or lower shows none of them.
            if (myRes.instance.mRes.prestigeCount == 1)
            {
                mainBTN[25].SetActive(true);
            }
            else if (myRes.instance.mRes.prestigeCount == 2)
            {
                mainBTN[25].SetActive(true);
                mainBTN[26].SetActive(true);
            }
            else if (myRes.instance.mRes.prestigeCount >= 3)
            {
                mainBTN[25].SetActive(true);
                mainBTN[26].SetActive(true);
                mainBTN[27].SetActive(true);
            }

            topRightSetting(true);
        }

        // Every mode except training reaches this point and starts the gear wait.
        boostProgress boostPro = GetComponent<boostProgress>();
        if (boostPro == null)
        {
            boostPro = gameObject.AddComponent<boostProgress>();
        }

        float defaultClass = classAttribute();
        float gearTime = 0;

        if (myAccount.instance.account.mInfo.mCarInfo.GearLv > _carItem.Gear_Up_Limit)
        {
            gearTime = _carItem.Gear_Stat_Default * 0.001f + _carItem.Gear_Up_Limit * _carItem.Gear_Stat_Plus * 0.001f * defaultClass;
        }
        else
        {
            gearTime = _carItem.Gear_Stat_Default * 0.001f + myAccount.instance.account.mInfo.mCarInfo.GearLv * _carItem.Gear_Stat_Plus * 0.001f * defaultClass;
        }

        boostPro.waitBoostTime(gearTime, boostBtn);
    }

    public void OnBoostEnd()
	{
	}

	/// <summary>
	/// Resets boostProgress when one exists, then hides the boost button, mainBTN[10] and all three
	/// item buttons.
	/// </summary>
	public void boostReset()
	{
		boostProgress boostPro = GetComponent<boostProgress>();

		if (boostPro != null)
		{
			GetComponent<boostProgress>().reset();
		}

		boostBtn.SetActive(false);
		mainBTN[10].SetActive(false);

		if (mainBTN[25].activeSelf == true)
		{
			mainBTN[25].SetActive(false);
		}
		if (mainBTN[26].activeSelf == true)
		{
			mainBTN[26].SetActive(false);
		}
		if (mainBTN[27].activeSelf == true)
		{
			mainBTN[27].SetActive(false);
		}
	}

	private void boostLoop()
	{
	}

	private void BoostCheck(bool b)
	{
	}

	/// <summary>
	/// Opens the coin popup with an amount of 0.0; the success branch of its callback is empty.
	/// </summary>
	public void OnBuyBoost()
	{
		MonoSingleton<GameManager>.instance.gameUi.OnUseCoin(delegate(bool b)
		{
			if (b)
			{
			}
		}, 0.0);
	}

	/// <summary>
	/// Shows popWin and registers the callback with the item index; the popup decides the bool the
	/// callback receives.
	/// </summary>
	public void OnUseItemCoin(Action<bool> coinUseCallback, int idx)
	{
		popWin.SetActive(true);
		popWin.GetComponent<WindowCtrl>().registerCallbackBuyItem(coinUseCallback, idx);
	}

	/// <summary>
	/// Power item. An active "On" child means it has already been bought, so a second purchase is
	/// refused. On confirm it takes 50 coins and sets plusBoost to 2, which doubles boostTime in
	/// OnBoost.
	/// </summary>
	public void OnBuyBoostPower()
	{
		var btnPower = mainBTN[26].transform.Find("On").gameObject;
		if (btnPower.activeSelf == true)
		{
			return;
		}

		MonoSingleton<GameManager>.instance.gameUi.OnUseItemCoin(delegate (bool b)
		{
			if (b)
			{
				MonoSingleton<GameManager>.instance.gameUi.minusCoinNoCounting(50);
				plusBoost = 2f;
				btnPower.SetActive(true);
			}
		}, 1);
	}

	/// <summary>
	/// Time item: same flow as the power item, but sets plusTime to 2, which doubles spoilerTime in
	/// OnBoost.
	/// </summary>
	public void OnBuyBoostTime()
	{
		var btnTime = mainBTN[25].transform.Find("On").gameObject;
		if (btnTime.activeSelf == true)
		{
			return;
		}

		MonoSingleton<GameManager>.instance.gameUi.OnUseItemCoin(delegate (bool b)
		{
			if (b)
			{
				MonoSingleton<GameManager>.instance.gameUi.minusCoinNoCounting(50);
				plusTime = 2f;
				btnTime.SetActive(true);
			}
		}, 0);
	}

	/// <summary>
	/// Auto item: same purchase flow, but sets plusAuto to 2 and fires a boost at once.
	/// </summary>
	public void OnBuyBoostAuto()
    {
        var btnAuto = mainBTN[27].transform.Find("On").gameObject;
        if (btnAuto.activeSelf == true)
        {
            return;
        }

        MonoSingleton<GameManager>.instance.gameUi.OnUseItemCoin(delegate (bool b)
        {
            if (b)
            {
                MonoSingleton<GameManager>.instance.gameUi.minusCoinNoCounting(50);
                plusAuto = 2f;
                btnAuto.SetActive(true);
                OnBoost();
            }
        }, 2);
    }

    /// <summary>
    /// Returns true and fires a boost only while plusAuto is exactly 2, so callers know the boost
    /// was taken automatically.
    /// </summary>
    public bool autoBoostCheck()
	{
		if (plusAuto == 2f)
		{
			OnBoost();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Toggles auto boost around pit stops: 2 becomes 3, which pauses it, and 3 goes back to 2 and
	/// boosts again. A value of 1 is left alone. Example: pit in turns 2 into 3, pit out turns 3
	/// into 2 and calls OnBoost.
	/// </summary>
	public void autoPitCheck()
	{
		if (plusAuto == 2f)
		{
			plusAuto = 3f;
		}
		else if (plusAuto == 3f)
		{
			plusAuto = 2f;
			OnBoost();
		}
	}

	/// <summary>
	/// Any plusAuto other than 1 is reset, so a paused value of 3 is cleared too. plusBoost and
	/// plusTime are reset only when they are exactly 2.
	/// </summary>
	private void checkBoostItem()
	{
		if (plusAuto != 1f)
		{
			plusAuto = 1f;
			GameObject gameObject = mainBTN[27].transform.Find("On").gameObject;
			gameObject.SetActive(false);
		}
		if (plusBoost == 2f)
		{
			plusBoost = 1f;
			GameObject gameObject2 = mainBTN[26].transform.Find("On").gameObject;
			gameObject2.SetActive(false);
		}
		if (plusTime == 2f)
		{
			plusTime = 1f;
			GameObject gameObject3 = mainBTN[25].transform.Find("On").gameObject;
			gameObject3.SetActive(false);
		}
	}

	/// <summary>
	/// Event-race boost setup. It keeps its boostProgress on mainBTN[3], not on this object, so its
	/// timing state is separate from the normal boost.
	/// </summary>
	public void OnEvtBoostInit()
	{
		boostProgress boostPro = mainBTN[3].GetComponent<boostProgress>();
		if (boostPro == null)
		{
			boostPro = mainBTN[3].AddComponent<boostProgress>();
		}

		topRightSetting(true);

		float defaultClass = classAttribute();
		float gearTime = 0;

		if (myAccount.instance.account.mInfo.mCarInfo.GearLv > _carItem.Gear_Up_Limit)
		{
			gearTime = _carItem.Gear_Stat_Default * 0.001f + _carItem.Gear_Up_Limit * _carItem.Gear_Stat_Plus * 0.001f * defaultClass;
		}
		else
		{
			gearTime = _carItem.Gear_Stat_Default * 0.001f + myAccount.instance.account.mInfo.mCarInfo.GearLv * _carItem.Gear_Stat_Plus * 0.001f * defaultClass;
		}

		// 부스팅 램프
		boostPro.waitEvtBoostTime(gearTime, mainBTN[3]);
	}

	/// <summary>
	/// Event-race boost. It uses the same capped formulas as OnBoost, including the ability bonus
	/// on spoiler time, but plusTime and plusBoost are not applied. It shares the GV.boostPress
	/// guard with OnBoost.
	/// </summary>
	public void OnEvtBoost()
	{
		if (GV.boostPress)
		{
			return;
		}

		GV.boostPress = true;

		boostProgress boostPro = mainBTN[3].GetComponent<boostProgress>();
		if (boostPro == null)
		{
			boostPro = mainBTN[3].AddComponent<boostProgress>();
		}

		float spoilerTime = 0;

		float defaultClass = classAttribute();

		if (myAccount.instance.account.mInfo.mCarInfo.SpoilerLv > _carItem.Spoiler_Up_Limit)
		{
			spoilerTime = _carItem.Spoiler_Stat_Default * 0.001f + _carItem.Spoiler_Up_Limit * _carItem.Spoiler_Stat_Plus * 0.001f * defaultClass;

			// 스페셜어빌리티 증폭 옵션 2 적용중이면
			spoilerTime += (spoilerTime * MonoSingleton<GameManager>.instance.getEpicSet1Ability(4002, true));
		}
		else
		{
			spoilerTime = _carItem.Spoiler_Stat_Default * 0.001f + myAccount.instance.account.mInfo.mCarInfo.SpoilerLv * _carItem.Spoiler_Stat_Plus * 0.001f * defaultClass;

			// 스페셜어빌리티 증폭 옵션 2 적용중이면
			spoilerTime += (spoilerTime * MonoSingleton<GameManager>.instance.getEpicSet1Ability(4002, true));
		}

		float boostTime = 0;
		if (myAccount.instance.account.mInfo.mCarInfo.BoostLv > _carItem.Boost_Up_Limit)
		{
			boostTime = _carItem.Boost_Stat_Default * 0.001f + _carItem.Boost_Up_Limit * _carItem.Boost_Stat_Plus * 0.001f * defaultClass;
		}
		else
		{
			boostTime = _carItem.Boost_Stat_Default * 0.001f + myAccount.instance.account.mInfo.mCarInfo.BoostLv * _carItem.Boost_Stat_Plus * 0.001f * defaultClass;
		}

		float gearTime = 0;
		if (myAccount.instance.account.mInfo.mCarInfo.GearLv > _carItem.Gear_Up_Limit)
		{
			gearTime = _carItem.Gear_Stat_Default * 0.001f + _carItem.Gear_Up_Limit * _carItem.Gear_Stat_Plus * 0.001f * defaultClass;
		}
		else
		{
			gearTime = _carItem.Gear_Stat_Default * 0.001f + myAccount.instance.account.mInfo.mCarInfo.GearLv * _carItem.Gear_Stat_Plus * 0.001f * defaultClass;
		}

		boostPro.pressBoostTimeEvt(spoilerTime, boostTime, gearTime, mainBTN[3]);
	}

	public void OnPVPEvent()
	{
	}

	/// <summary>
	/// Plays the event help animation once from the start, shows mainBTN[15] for the clip's length
	/// and then hides it. It exits at once if the help is already visible, so overlapping starts
	/// cannot restart it.
	/// </summary>
	IEnumerator eventBtnAnimaition()
	{
		if (mainBTN[15].activeSelf == true)
		{
			yield break;
		}

		var an = mainBTN[15].GetComponent<Animation>();
		var len = an["Help_EventRace_1"].length;

		an["Help_EventRace_1"].speed = 1.0f;
		an["Help_EventRace_1"].time = 0;
		an.Play("Help_EventRace_1");
		mainBTN[15].SetActive(true);
		yield return new WaitForSeconds(len);
		mainBTN[15].SetActive(false);
	}

	/// <summary>
	/// While mainBTN[14] is active, only the help animation plays. Otherwise it closes the current
	/// panel and opens the track window in event mode, disabling the camera button and pit buttons.
	/// </summary>
	public void OnEvent()
	{
		if (mainBTN[14].activeSelf == true)
		{
			StartCoroutine("eventBtnAnimaition");
			return;
		}

		if (trackWin.activeSelf == true)
		{
			trackWin.SetActive(false);
		}

		OnBackClick();
		MonoSingleton<GameManager>.instance.OnBack = null;
		GV.openSub = true;

		// The back handler undoes what this method sets up: it clears itself, closes the window,
		// restores the pit buttons and camera button, and clears GV.openSub.
		MonoSingleton<GameManager>.instance.OnBack = delegate
		{
			MonoSingleton<GameManager>.instance.OnBack = null;
			trackWin.SetActive(false);

			rightBTNPitCheck(true);

			mainWin.SetActive(false);
			camBtn.isEnabled = true;
			GV.openSub = false;
		};

		trackWin.SetActive(true);
		trackWin.GetComponent<trackraceCtrl>().setEventWin();

		rightBTNPitCheck(false);

		camBtn.isEnabled = false;
	}

	/// <summary>
	/// Starts a badge countdown for an item. Labels from the four children of mainBTN[8] are cached
	/// on first use. Indexes 0 to 3 count down from mInfo.lastItemTime; 10 and 12 are ad-based
	/// variants that share badges 0 and 2. Case 11 starts no timer.
	/// </summary>
	public void setItemClear(int idx)
	{
		if (lbItems == null)
		{
			lbItems = new UILabel[4];

			lbItems[0] = mainBTN[8].transform.GetChild(0).GetComponentInChildren<UILabel>();
			lbItems[1] = mainBTN[8].transform.GetChild(1).GetComponentInChildren<UILabel>();
			lbItems[2] = mainBTN[8].transform.GetChild(2).GetComponentInChildren<UILabel>();
			lbItems[3] = mainBTN[8].transform.GetChild(3).GetComponentInChildren<UILabel>();
		}

		switch (idx)
		{
			case 0:
				// Slot 0 and its ad variant share one badge, so starting one cancels the other and
				// zeros that one's timestamp and GV.buyedItem flag.
				if (IsInvoking("setItem10Time"))
				{
					CancelInvoke("setItem10Time");
					myAccount.instance.account.lastViewAd1ItemTime = 0L;
					GV.buyedItem[4] = 0;
				}

				// Zero delay updates the label immediately, then once per second.
				InvokeRepeating("setItem00Time", 0f, 1f);
				break;
			case 1:
				InvokeRepeating("setItem01Time", 0f, 1f);
				break;
			case 2:
				if (IsInvoking("setItem12Time"))
				{
					CancelInvoke("setItem12Time");
					myAccount.instance.account.lastViewAd2ItemTime = 0L;
					GV.buyedItem[5] = 0;
				}

				// Refreshes the mainBTN[6] touchCollider when the slot-2 item starts; the slot-2
				// timers call it again when they expire.
				mainBTN[6].GetComponent<touchCollider>().buyCoinItem();
				InvokeRepeating("setItem02Time", 0f, 1f);
				break;
			case 3:
				InvokeRepeating("setItem03Time", 0f, 1f);
				break;
			case 10:
				if (IsInvoking("setItem00Time"))
				{
					CancelInvoke("setItem00Time");
					myAccount.instance.account.mInfo.lastItemTime[0] = 0L;
					GV.buyedItem[0] = 0;
				}

				InvokeRepeating("setItem10Time", 0f, 1f);
				// Remapped so the badge shown below is child 0, not child 10.
				idx = 0;
				break;
			case 12:
				if (IsInvoking("setItem02Time"))
				{
					CancelInvoke("setItem02Time");
					myAccount.instance.account.mInfo.lastItemTime[2] = 0L;
					GV.buyedItem[2] = 0;
				}

				mainBTN[6].GetComponent<touchCollider>().buyCoinItem();
				InvokeRepeating("setItem12Time", 0f, 1f);
				idx = 2;
				break;
			case 11:
				break;
		}
		// Shows the badge for the slot; for 10 and 12 this is the remapped index.
		mainBTN[8].transform.GetChild(idx).gameObject.SetActive(true);
	}

	/// <summary>
	/// Remaining = stored expiry minus unbiased now. Outside (0, 3600] seconds it clears the
	/// timestamp and flag, cancels its own repeat and hides the badge. Otherwise it prints minutes
	/// and seconds, so 125 seconds shows "02:05".
	/// </summary>
	private void setItem00Time()
	{
		int cIdx = 0;

		cTime = MonoSingleton<AccountManager>.instance.converterTimeStamp(myAccount.instance.account.mInfo.lastItemTime[cIdx]) - UnbiasedTime.Instance.Now();
        if (cTime.TotalSeconds <= 0 || cTime.TotalSeconds > 3600)
        {
            myAccount.instance.account.mInfo.lastItemTime[cIdx] = 0L;
            GV.buyedItem[cIdx] = 0;

            CancelInvoke("setItem00Time");
            mainBTN[8].transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {

            lbItems[0].text = string.Format("{0:00}:{1:00}", cTime.Minutes, cTime.Seconds);
        }
    }

	/// <summary>
	/// Ad variant of slot 0. It reads account.lastViewAd1ItemTime, clears GV.buyedItem[4] and
	/// shares badge 0.
	/// </summary>
	private void setItem10Time()
	{
		cTime = MonoSingleton<AccountManager>.instance.converterTimeStamp(myAccount.instance.account.lastViewAd1ItemTime) - UnbiasedTime.Instance.Now();
        if (cTime.TotalSeconds <= 0 || cTime.TotalSeconds > 3600)
        {
            myAccount.instance.account.lastViewAd1ItemTime = 0L;
            GV.buyedItem[4] = 0;

            CancelInvoke("setItem10Time");
            mainBTN[8].transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {

            lbItems[0].text = string.Format("{0:00}:{1:00}", cTime.Minutes, cTime.Seconds);
        }
    }

	private void setItem01Time()
	{
		int cIdx = 1;

		cTime = MonoSingleton<AccountManager>.instance.converterTimeStamp(myAccount.instance.account.mInfo.lastItemTime[cIdx]) - UnbiasedTime.Instance.Now();
        if (cTime.TotalSeconds <= 0 || cTime.TotalSeconds > 3600)
        {
            myAccount.instance.account.mInfo.lastItemTime[cIdx] = 0L;
            GV.buyedItem[cIdx] = 0;

            CancelInvoke("setItem01Time");
            mainBTN[8].transform.GetChild(1).gameObject.SetActive(false);
        }
        else
        {

            lbItems[1].text = string.Format("{0:00}:{1:00}", cTime.Minutes, cTime.Seconds);
        }
    }

	/// <summary>
	/// On expiry it also clears GV.buyedItem[5], the ad-variant flag of this slot, and refreshes
	/// the mainBTN[6] collider.
	/// </summary>
	private void setItem02Time()
	{
		int cIdx = 2;

		cTime = MonoSingleton<AccountManager>.instance.converterTimeStamp(myAccount.instance.account.mInfo.lastItemTime[cIdx]) - UnbiasedTime.Instance.Now();
        if (cTime.TotalSeconds <= 0 || cTime.TotalSeconds > 3600)
        {
            myAccount.instance.account.mInfo.lastItemTime[cIdx] = 0L;
            GV.buyedItem[cIdx] = 0;
            GV.buyedItem[5] = 0;

            CancelInvoke("setItem02Time");
            mainBTN[8].transform.GetChild(2).gameObject.SetActive(false);
            mainBTN[6].GetComponent<touchCollider>().buyCoinItem();
        }
        else
        {

            lbItems[2].text = string.Format("{0:00}:{1:00}", cTime.Minutes, cTime.Seconds);
        }
    }

	/// <summary>
	/// Ad variant of slot 2. On expiry it clears both the ad flag and the slot-2 flag, then
	/// refreshes the mainBTN[6] collider.
	/// </summary>
	private void setItem12Time()
	{
		cTime = MonoSingleton<AccountManager>.instance.converterTimeStamp(myAccount.instance.account.lastViewAd2ItemTime) - UnbiasedTime.Instance.Now();
        if (cTime.TotalSeconds <= 0 || cTime.TotalSeconds > 3600)
        {
            myAccount.instance.account.lastViewAd2ItemTime = 0L;
            GV.buyedItem[5] = 0;
            GV.buyedItem[2] = 0;

            CancelInvoke("setItem12Time");
            mainBTN[8].transform.GetChild(2).gameObject.SetActive(false);
            mainBTN[6].GetComponent<touchCollider>().buyCoinItem();
        }
        else
        {

            lbItems[2].text = string.Format("{0:00}:{1:00}", cTime.Minutes, cTime.Seconds);
        }
    }

	/// <summary>
	/// Same countdown as slot 0, for slot 3 and badge child 3.
	/// </summary>
	private void setItem03Time()
	{
		int cIdx = 3;

		cTime = MonoSingleton<AccountManager>.instance.converterTimeStamp(myAccount.instance.account.mInfo.lastItemTime[cIdx]) - UnbiasedTime.Instance.Now();
        if (cTime.TotalSeconds <= 0 || cTime.TotalSeconds > 3600)
        {
            myAccount.instance.account.mInfo.lastItemTime[cIdx] = 0L;
            GV.buyedItem[cIdx] = 0;

            CancelInvoke("setItem03Time");
            mainBTN[8].transform.GetChild(3).gameObject.SetActive(false);
        }
        else
        {
            lbItems[3].text = string.Format("{0:00}:{1:00}", cTime.Minutes, cTime.Seconds);
        }
    }

	/// <summary>
	/// Looks up GameUIOther by its type name on this GameObject and asks it to schedule the local
	/// push.
	/// </summary>
	public void setLocalAlram()
	{
		(gameObject.GetComponent("GameUIOther") as GameUIOther).setLocalPushUnBiasTime();
	}

	public void OnCheat()
	{
		OnUseCheat(delegate(bool b)
		{
		});
	}

	/// <summary>
	/// Opens popWin initialised with 15 and registers the callback.
	/// </summary>
	public void OnUseCheat(Action<bool> coinUseCallback, double buyCoin = 0.0)
	{
		popWin.SetActive(true);
		popWin.GetComponent<WindowCtrl>().setInitailze(15);
		popWin.GetComponent<WindowCtrl>().registerCallback(coinUseCallback);
	}

	/// <summary>
	/// Adds a fixed large BigInteger to experience every 0.1 seconds until OnCheat1Release stops
	/// it.
	/// </summary>
	private IEnumerator increaseExpResource()
	{
		System.Numerics.BigInteger inDelta = System.Numerics.BigInteger.Parse("10000000000000000000000000000000000");

		var wa = new WaitForSeconds(0.1f);

		while (true)
		{
			plusBigExpCount(inDelta);

			yield return wa;
		}
	}

	/// <summary>
	/// Same loop as the experience cheat, adding to the dollar total.
	/// </summary>
	private IEnumerator increaseDollarResource()
	{
		System.Numerics.BigInteger inDelta = System.Numerics.BigInteger.Parse("10000000000000000000000000");

		var wa = new WaitForSeconds(0.1f);

		while (true)
		{
			plusBigDollarCount(inDelta);

			yield return wa;
		}
	}

	private IEnumerator increaseDollarResource1()
	{		
		var d = 1.0;
		var wa = new WaitForSeconds(0.1f);

		while (true)
		{
			d *= 10.0f;


			yield return wa;
		}
	}

	/// <summary>
	/// Increments mPos every 0.1 seconds while running.
	/// </summary>
	private IEnumerator increaseMposResource()
	{
		var wa = new WaitForSeconds(0.1f);

		while (true)
		{
			mPos++;
			yield return wa;
		}
	}

	/// <summary>
	/// Started by name, so the StopCoroutine call with the same string in the release handler can
	/// stop it.
	/// </summary>
	public void OnCheat1()
	{
		StartCoroutine("increaseExpResource");
	}

	public void OnCheat1Release()
	{
		StopCoroutine("increaseExpResource");
	}

	public void OnCheat2()
	{
		StartCoroutine("increaseDollarResource");
	}

	public void OnCheat2Release()
	{
		StopCoroutine("increaseDollarResource");
	}

	/// <summary>
	/// Adds 1000 coins through plusCoinNoCounting.
	/// </summary>
	public void OnCheat3()
	{
		plusCoinNoCounting(1000.0);
	}

	public void OnCheat4()
	{
	}

	/// <summary>
	/// Lowers the PVP score by 100, floored at 0. Unless the race id is 8000, it steps the id down
	/// once if the score is below the Rank_Point of the previous id. Example: id 8005, score 950
	/// becomes 850; if Get(8004).Rank_Point is 900, the id becomes 8004. Only one step happens per
	/// call.
	/// </summary>
	public void OnCheat5()
	{
		PVPmgr.instance.pvp.pvpRaceScore -= 100;
		Debug.LogWarning(PVPmgr.instance.pvp.pvpRaceScore);
		if (PVPmgr.instance.pvp.pvpRaceScore < 0)
		{
			PVPmgr.instance.pvp.pvpRaceScore = 0;
		}

		int pvpRaceId = PVPmgr.instance.pvp.pvpRaceId;
		if (pvpRaceId == 8000)
		{
			return;
		}

		int rank_Point = pvpraceStatus.Get(pvpRaceId - 1).Rank_Point;
		Debug.LogWarning(rank_Point);
		if (PVPmgr.instance.pvp.pvpRaceScore < rank_Point)
		{
			PVPmgr.instance.pvp.pvpRaceId--;
		}
	}

	/// <summary>
	/// Raises the PVP score by 100, capped at the Rank_Point of id 8017. It steps the id up once
	/// when the score reaches the current id's Rank_Point, and the id is capped at 8017.
	/// </summary>
	public void OnCheat6()
	{
		PVPmgr.instance.pvp.pvpRaceScore += 100;
		// Fetched before the id changes, so the check below compares against the current rank.
		pvpraceStatus.Item item = pvpraceStatus.Get(PVPmgr.instance.pvp.pvpRaceId);
		int rank_Point = pvpraceStatus.Get(8017).Rank_Point;
		if (PVPmgr.instance.pvp.pvpRaceScore > rank_Point)
		{
			PVPmgr.instance.pvp.pvpRaceScore = rank_Point;
		}

		if (PVPmgr.instance.pvp.pvpRaceScore >= item.Rank_Point)
		{
			PVPmgr.instance.pvp.pvpRaceId++;
			if (PVPmgr.instance.pvp.pvpRaceId > 8017)
			{
				PVPmgr.instance.pvp.pvpRaceId = 8017;
			}
		}
	}

	/// <summary>
	/// Adds 10000 to GV.bigCube and recomputes the default class from the new total.
	/// </summary>
	public void OnCheat7()
	{
        GV.bigCube += (System.Numerics.BigInteger)10000;
		GV.gDefaultCalss = carStorage.checkCubeClass(GV.bigCube);
	}

	/// <summary>
	/// Returns the active sponsor id. For id 5000 it returns mForeverSpon, setting it to 5000 when
	/// it is 0. With no contract time it returns 5000. Otherwise a contract that has expired, or
	/// ends more than 3 hours ahead, is cleared: the sponsor reverts to 5000, the sponsor sprite is
	/// hidden, sponTimeCheck is cancelled and both the UI and the track manager are updated.
	/// </summary>
	public int checkSponID()
	{
		if (myAccount.instance.account.mInfo.currentSponId == 5000)
		{
			if (OtherManger.instance.other.mForeverSpon == 5000)
			{
				return 5000;
			}

			if (OtherManger.instance.other.mForeverSpon == 0)
			{
				OtherManger.instance.other.mForeverSpon = 5000;
			}
			return OtherManger.instance.other.mForeverSpon;
		}

		if (myAccount.instance.account.mInfo.lastContractTime == 0L)
		{
			return 5000;
		}

		DateTime dateTime = MonoSingleton<AccountManager>.instance.converterTimeStamp(myAccount.instance.account.mInfo.lastContractTime);
		TimeSpan timeSpan = dateTime - UnbiasedTime.Instance.Now();

        if (timeSpan.TotalSeconds <= 0 || timeSpan.TotalHours > 3)
        {
			myAccount.instance.account.mInfo.currentSponId = 5000;
			sponSp.transform.gameObject.SetActive(false);
			myAccount.instance.account.mInfo.lastContractTime = 0L;
            if (IsInvoking("sponTimeCheck"))
            {
                CancelInvoke("sponTimeCheck");
            }
			changeSpon();

            MonoSingleton<GameManager>.instance.mTrackMgr.changSpon();

            return 5000;
		}

		return myAccount.instance.account.mInfo.currentSponId;
	}

	/// <summary>
	/// Starts the pit reward window coroutine by name.
	/// </summary>
	public void pitOutExp()
	{
		StartCoroutine("displayPitRewardWin");
	}
}
