/*
 * Runs the race HUD: counting laps, marking ranks, cueing the final lap, closing out the race and
 * paying the reward, plus a lap counter for training runs that starts a bike every few laps. The
 * player's lap events enter through displayloopCount, which hands off to LoopCountAI once the
 * count passes the track's Rotation_Num. LoopCountAI then takes one of three paths: the player
 * finished, a finish reached past the lap total, or an ordinary or final lap. A finish hides the
 * controls, fills the result panel, computes dollars and stages the victory stand through
 * ChangeCar. It then chains raceResultCoroutin, setOfficialResult, setOfficailResultDelay and
 * stopCarAnim by coroutine waits and Invoke timers. The flags bFinish, bAIFinish and bLastLap, the
 * shared lap counter GV.gTrackCount and timeLab keep these re-entrant paths from running twice.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Numerics;
using Vector3 = UnityEngine.Vector3;

public partial class GameUI : MonoBehaviour
{
    /// <summary>
    /// 트랙 주행 횟수를 세고, 일정 횟수마다 바이크를 등장시킨다.
    /// </summary>
    public void trackTrainingCount()
    {
        // Counts one training lap in the shared GV.gTrackCount, the same counter displayloopCount
        // uses in races. When the counter equals mBikeCount, the track manager starts a bike and
        // the counter goes back to zero.
        GV.gTrackCount++;

        // The editor branch and the device branch run the same steps.
        if (Application.isEditor)
        {
            if (GV.gTrackCount == mBikeCount)
            {
                MonoSingleton<GameManager>.instance.mTrackMgr.bikeStart();
                // Random.Range on ints leaves out its upper bound, so this yields 3..8, and the
                // next bike comes after 8 to 13 laps.
                mBikeCount = UnityEngine.Random.Range(3, 9) + 5;
                GV.gTrackCount = 0;
            }
        }
        else
        {
            if (GV.gTrackCount == mBikeCount)
            {
                MonoSingleton<GameManager>.instance.mTrackMgr.bikeStart();
                mBikeCount = UnityEngine.Random.Range(3, 9) + 5;
                GV.gTrackCount = 0;
            }
        }
        
        // After the lap: apply car durability, add the lap time to the total exercise time, and
        // reset timeLab so the next lap starts timing from zero.
        carDurability(false);
        myRes.instance.mRes.TotalExciseTime += timeLab;
        timeLab = 0;
        // The coroutine is started by name, so StopCoroutine with the same string can cancel it.
        StartCoroutine("displayLabRewardWin");

        CheckEventMode();

        // Each call counts as one training run on the account.
        myAccount.instance.account.mInfo.TrainingCount++;

        lbExp.text = string.Empty;
        lbDollar.text = string.Empty;
        lbCoin.text = string.Empty;
        lbBadge.text = string.Empty;
        lbEvo.text = string.Empty;
                
        lbBadge.text = string.Format("{0}", PVPmgr.instance.pvp.mBadgeCount);
        lbEvo.text = string.Format("{0}", PVPmgr.instance.pvp.mEvoCubeCount);
                
        // Exp and dollars are BigInteger values, so they are formatted from their string form by
        // Utility.ChangeMoney. Coins are an ordinary number printed with N0 group separators, so
        // 12345 shows as "12,345" under a comma-grouping culture.
        lbExp.text = Utility.ChangeMoney(GV.bigExp.ToString());
        lbDollar.text = Utility.ChangeMoney(GV.bigDollar.ToString());
        lbCoin.text = myRes.instance.mRes.myCoin.ToString("N0");
        lbBadge.text = string.Empty;
        lbEvo.text = string.Empty;

        lbBadge.text = string.Format("{0}", PVPmgr.instance.pvp.mBadgeCount);
        lbEvo.text = string.Format("{0}", PVPmgr.instance.pvp.mEvoCubeCount);
    }

    /// <summary>
    /// 랩 횟수 증가 관련 메소드.
    /// </summary>
    public void displayloopCount(double x = 100)
    {
        // Refreshes the resource labels and the rank label, then counts the player's lap and
        // decides whether to show the lap popup or end the race.
        lbExp.text = string.Empty;
        lbDollar.text = string.Empty;
        lbCoin.text = string.Empty;

        lbExp.text = Utility.ChangeMoney(GV.bigExp.ToString());
        lbDollar.text = Utility.ChangeMoney(GV.bigDollar.ToString());
        lbCoin.text = myRes.instance.mRes.myCoin.ToString("N0");
        lbRank.text = string.Empty;
        // raceRank is zero-based and AiCarRaceCount leaves out the player, so both get +1. With
        // rank 0 and 3 AI cars the label reads "1/4".
        lbRank.text = string.Format("{0}/{1}", myAccount.instance.account.mInfo.raceRank + 1, GV.AiCarRaceCount + 1);

        GV.gTrackCount++;

        // The lap count has passed the total, so the race ends. Example: with Rotation_Num 3, the
        // fourth increment reaches 4 > 3 and takes this path.
        if (GV.gTrackCount > _trackItem.Rotation_Num)
        {
            Utility.LogError("Stop displayloopCount");

            // officalLap is turned off before LoopCountAI is called. LoopCountAI calls back into
            // this method, and that nested call then finds the panel inactive and returns here, so
            // the recursion stops after one level.
            if (officalLap.activeSelf)
                officalLap.SetActive(false);
            else
                return;

            // Clears bFinish so that the finish branch of LoopCountAI, which bFinish guards, can
            // run for this call.
            bFinish = false;

            //랩을 다 돌았음에도 아직 안들어온 녀석들이 있을 수 있으므로 검사.
            if (bAIFinish && RaceResultSucc.activeSelf == false && VictoryStand.activeSelf == false)
            {
                bAIFinish = false;
            }

            // Passing Rotation_Num + 1 gives m1 == Rotation_Num inside LoopCountAI, which selects
            // its player-finish branch.
            LoopCountAI(_trackItem.Rotation_Num + 1, true);

            return;
        }

        // Shows laps done over the total, for example "2/3".
        lbTrackCount.text = string.Format("{0}/{1}", GV.gTrackCount, _trackItem.Rotation_Num);
        timeLab = 0;

        // The rank marker is refreshed only when the track manager reports the rank is valid.
        if (MonoSingleton<GameManager>.instance.mTrackMgr.raceRankValidate())
        {
            mainBTN[13].GetComponent<rankPoint>().checkMyRank();
        }

        // On the next-to-last lap the lap popup and durability update are skipped, because
        // LoopCountAI shows the final-lap cue for that lap. For example, with Rotation_Num 5 this
        // happens at count 4.
        if (GV.gTrackCount == _trackItem.Rotation_Num - 1)
            return;

        if (RaceResultSucc.activeSelf == true)
        {
            return;
        }

        if (finalLap.activeSelf == true)
        {
            return;
        }

        // The lap popup is skipped while the result panel or the final-lap cue is on screen, so
        // the two never overlap.
        StartCoroutine("displayLapCountWin");
        carDurability(false);
    }

    #region "Test, rank"
    /// <summary>
    /// Positions 0 to 2 go to the rankPoint marker as they are. Any position from 3 up shares
    /// marker slot 4.
    /// </summary>
    public void checkRankMyPoint(int r, int t)
    {
        if (r < 3)
        {
            mainBTN[13].GetComponent<rankPoint>().checkMyPos(r, t);
        }
        else
        {
            //Ai1, Ai2, Ai3
            mainBTN[13].GetComponent<rankPoint>().checkMyPos(4, t);
        }
    }

    /// <summary>
    /// Refreshes the player's marker only for positions 0 to 3. Higher positions do nothing.
    /// </summary>
    public void checkRankMyPointTest(int r)
    {
        if (r < 4)
        {
            mainBTN[13].GetComponent<rankPoint>().checkMyRank();
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Maps a racer to one of four marker slots: positions 0, 1 and 2 use their own slot, and the
    /// racer whose r equals GV.AiCarRaceCount uses slot 3. Any other r is ignored.
    /// </summary>
    public void saveCheckRankPoint(int r, int t)
    {
        rankPoint mRP = mainBTN[13].GetComponent<rankPoint>();

        // Each branch records lap t for its slot. When t is Rotation_Num - 1, it also flags that
        // slot's last lap.
        if (r == 0)
        {
            mRP.checkLapCountTest(0, t);

            if (t == _trackItem.Rotation_Num - 1)
            {
                mRP.checkLastLapTest(0);
            }
        }
        else if (r == 1)
        {

            mRP.checkLapCountTest(1, t);

            if (t == _trackItem.Rotation_Num - 1)
            {
                mRP.checkLastLapTest(1);
            }
        }
        else if (r == 2)
        {
            mRP.checkLapCountTest(2, t);

            if (t == _trackItem.Rotation_Num - 1)
            {
                mRP.checkLastLapTest(2);
            }
        }
        else if (r == GV.AiCarRaceCount)
        {
            // This slot is chosen by equality with the AI car count, not by a position range, so
            // exactly one r value reaches it.
            mRP.checkLapCountTest(3, t);

            if (t == _trackItem.Rotation_Num - 1)
            {
                mRP.checkLastLapTest(3);
            }
        }
    }

    /// <summary>
    /// Forwards the pit state b for racer r to the rank marker so it can show that racer slowing.
    /// The lap t is not passed on.
    /// </summary>
    public void checkAiPitStop(bool b, int r, int t)
    {
        //b는 현재 상황, r은 AI 주몽, t는  lap track
        mainBTN[13].GetComponent<rankPoint>().checkSlowPoint(b, r);
    }

    /// <summary>
    /// Forwards the player's pit-in state to the rank marker.
    /// </summary>
    public void checkMCarPitStop(bool b)
    {
        mainBTN[13].GetComponent<rankPoint>().checkMyPitInfo(b);
    }

    /// <summary>
    /// Entry point for rank-point updates. It delegates to saveCheckRankPoint.
    /// </summary>
    public void checkRankPoint(int r, int t)
    {
        saveCheckRankPoint(r, t);
    }

    #endregion

    /// <summary>
    /// 순위 상승 시 파티클 처리
    /// </summary>
    public void rewardRankUp()
    {
        // Reuses a pooled rank-up particle if one is inactive; otherwise it creates a new one. It
        // then awards and displays the rank-up exp.
        GameObject temp = null;
        bool bKey = false;

        int i, j;

        // The list count is read once into i. The loop stops at the first inactive entry and
        // leaves it in temp.
        for (i = mListPartcle.Count, j = 0 ; j < i ; j++)
        {
            temp = mListPartcle[j];

            if( !temp.activeSelf)
            {
                bKey = true;
                break;
            }
        }

        // A pooled particle is reactivated and told to re-enable itself with
        // SendMessage("SetEnable"). A new one gets its rankEffectDisable component, which is
        // enabled directly.
        if ( bKey )
        {
            temp.SetActive(true);
            temp.SendMessage("SetEnable");
        }
        else
        {
        
            // No inactive particle was found, so a new one is cloned from mainBTN[16] and put
            // under upRank with a fixed local offset.
            temp = Instantiate(mainBTN[16]);
        
            temp.transform.parent = upRank.transform;
            temp.transform.localScale = Vector3.one;
            temp.transform.localPosition = new Vector3(2.5f, -17.1f, -25.4f);
            temp.transform.localEulerAngles = Vector3.zero;

            temp.SetActive(true);

            rankEffectDisable dis = temp.AddComponent<rankEffectDisable>();
            dis.SetEnable();

            // Adding the new clone to mListPartcle lets later rank-ups reuse it once it has
            // deactivated.
            mListPartcle.Add(temp);
        }

        // Rank-up exp is one fifth of the lap bonus. The Reward_EXP ability is turned into a whole
        // percent, with the fraction cut off. For example, a lap bonus of 2500 gives bigR 500; an
        // ability of 0.2 gives bonus 20, so 100 more, and 600 is shown and added.
        BigInteger bigR = raceLapBonusBig() / 5;

        //장비 ability reward_exp 반영
        int bonus = (int)(MonoSingleton<GameManager>.instance.getMaterialAbility((int)mySkill.CDefine.AbilityID.Reward_EXP) * 100 );
        BigInteger bigBonus = bigR * (BigInteger)bonus / 100;
            
        BigInteger temp2 = bigR + bigBonus;

        temp.transform.Find("Label_exp").GetComponent<UILabel>().text = Utility.ChangeMoney(temp2.ToString());
        plusBigExpCount(temp2);
    }

    /// <summary>
    /// Returns m times x, with x truncated to whole hundredths before the multiply. The BigInteger
    /// division then drops any remainder. For example, m 1000 and x 0.25 give a 25 and return 250;
    /// m 999 and x 0.5 give 499.
    /// </summary>
    public BigInteger getPercentage(BigInteger m, float x, bool b = true)
    {
        int a = (int)(x * 100f);
        BigInteger t = m * (BigInteger)a / 100;
        return t;
    }

    /// <summary>
    /// Applies only to non-player lap events. It clears bAIFinish when such a racer's lap count m1
    /// has passed the total by more than one, for example m1 7 with m2 5. It does this only while
    /// neither the result panel nor the victory stand is open, so a later finish can still enter
    /// LoopCountAI's AI branch.
    /// </summary>
    void checkLabCount(int m1, int m2, bool b)
    {
        if (b)
            return;

        if (m1 > m2 + 1)
        {
            if (bAIFinish)
            {

                if (RaceResultSucc.activeSelf == false && VictoryStand.activeSelf == false)
                {
                    bAIFinish = false;
                }
            }
        }
    }

    /// <summary>
    /// Asks the track manager to validate the player's rank, but only when the zero-based raceRank
    /// is in the top three.
    /// </summary>
    void checkRankedCount(bool bMy)
    {
        int _temp = myAccount.instance.account.mInfo.raceRank;

        if (_temp < 3)
        {
            MonoSingleton<GameManager>.instance.mTrackMgr.raceMyRankCheckValidate();
        }
    }
    

    /// <summary>
    /// 목표 랩 카운트 도달 시 호출됨
    /// </summary>
    public void LoopCountAI(int mCnt, bool bMy = false)
    {
        // m1 is the laps completed, one less than the count passed in; m2 is the track's total.
        // When m1 equals m2 the race finishes. When m1 is above m2 the racer is past the total.
        // When m1 is lower the race is still in progress.
        int m1 = mCnt - 1;
        int m2 = _trackItem.Rotation_Num;

        // checkLabCount returns at once for the player and acts only on AI reports.
        checkLabCount(m1, m2, bMy);

        if (bMy)
        {
            Utility.LogWarning(m1 + "  -- " + _trackItem.Rotation_Num);

            // For the player the HUD is refreshed through displayloopCount first. When the call
            // comes from displayloopCount's own finish path, that nested call returns early
            // because officalLap is already off.
            displayloopCount(100);
            checkRankedCount(bMy);
        }

        if (m1 == m2)
        {
            if (RaceResultSucc.activeSelf == true)
            {
                return;
            }

            //중복 진입을 막는다.
            if (bFinish)
            {
                return;
            }

            // Set before any UI work, so a second call during the same finish returns at the guard
            // above.
            bFinish = true;

            // The game state moves to OFFICERESULT, and the driving controls, boost and side
            // buttons are hidden before the result panel is filled.
            MonoSingleton<GameManager>.instance.mGameState = GameManager.GAMESTATE.OFFICERESULT;
            
            mainBTN[0].SetActive(false);

            boostBtn.SetActive(false);
            mainBTN[10].SetActive(false);


            if (mainBTN[25].activeSelf)
                mainBTN[25].SetActive(false);

            if (mainBTN[26].activeSelf)
                mainBTN[26].SetActive(false);

            if (mainBTN[27].activeSelf)
                mainBTN[27].SetActive(false);


            rightBtn.SetActive(false);
            raceCarInfo.SetActive(false);
            mainBTN[1].SetActive(false);
            mainBTN[5].SetActive(false);

            // These four children of the result panel are looked up by name. A missing child would
            // make the later Find or SetActive calls throw.
            Transform temp1 = RaceResultSucc.transform.GetChild(0).Find("Result");      //Clear, Retire
            Transform temp2 = RaceResultSucc.transform.GetChild(0).Find("Reward");      //보상
            Transform temp3 = RaceResultSucc.transform.GetChild(0).Find("Rank");
            Transform temp4 = RaceResultSucc.transform.GetChild(0).Find("Reward_Fail"); // 도달 x

            // raceRank + 1 <= 1 holds only for zero-based rank 0, so only a first place gets the
            // reward panel. Every other rank gets the retire view.
            if (myAccount.instance.account.mInfo.raceRank + 1 <= 1)
            {
                //보상 활성화 및 결과 UI 활성화
                temp2.gameObject.SetActive(true);
                temp4.gameObject.SetActive(false);

                temp1.Find("Sprite_Clear").gameObject.SetActive(true);
                temp1.Find("Sprite_Retire").gameObject.SetActive(false);
                
                // In the editor, a race on any track at or past the current one unlocks progress.
                // On device, the raced track must equal the current track exactly.
                if (Application.isEditor)
                {
                    if (GV.gRaceTrackID >= GV.gCurrentTrackId)
                    {
                        GV.gCurrentTrackId = GV.gRaceTrackID;

                        int curId = GV.gCurrentTrackId;
                        GV.gCurrentTrackId++;

                        // The current track ID moves up by one and is capped. Reaching 1105 leaves
                        // it at 1104 and sets bTrackClear, and the achievement is then credited to
                        // 1104.
                        if (GV.gCurrentTrackId >= 1105)
                        {
                            GV.gCurrentTrackId = 1104;
                            myAccount.instance.account.bTrackClear = true;
                            
                            curId = 1104;
                        }

                        MonoSingleton<GameManager>.instance.increaseOtherAchievement(1, curId);
                        myAccount.instance.account.mInfo.currentTrack = GV.gCurrentTrackId;

                        btrackWin = true;
                    }
                }
                else
                {
                    if (GV.gRaceTrackID == GV.gCurrentTrackId)
                    {
                        int curId = GV.gCurrentTrackId;
                        GV.gCurrentTrackId++;

                        if (GV.gCurrentTrackId >= 1105)
                        {
                            GV.gCurrentTrackId = 1104;
                            myAccount.instance.account.bTrackClear = true;
                            
                            curId = 1104;
                        }

                        MonoSingleton<GameManager>.instance.increaseOtherAchievement(1, curId);
                        myAccount.instance.account.mInfo.currentTrack = GV.gCurrentTrackId;

                        btrackWin = true;
                    }
                }

                // Audience dollars are Audience_Dollar scaled by (1 + matPlus) and rounded to a
                // whole number. Decimal Math.Round rounds halves to even. For example, 1000 with
                // matPlus 0.15 gives 1150.
                totalAudienceDollar = System.Convert.ToDecimal(_trackItem.Audience_Dollar) +
                                      System.Convert.ToDecimal(_trackItem.Audience_Dollar) * System.Convert.ToDecimal(matPlus);

                totalAudienceDollar = System.Math.Round(totalAudienceDollar, 0);

                // The value is parsed from text because there is no direct decimal-to-BigInteger
                // step here. After rounding to 0 places the string holds no fraction.
                BigInteger mBigDollar = BigInteger.Parse(totalAudienceDollar.ToString());

                // The base reward for the track, RewardD1Big, is shown before any bonus.
                BigInteger mTemp = _trackItem.RewardD1Big;
                temp2.Find("Label_Num").GetComponent<UILabel>().text = Utility.ChangeMoney(mTemp.ToString());

                BigInteger mPromo1 = new BigInteger(0);
                BigInteger mPromo2;

                int gTempSpId = checkSponID();

                // With a non-front sponsor, mPromo2 is the base reward times the sponsor's rate
                // (1.1 pays 110%), and the later percentage steps build on that. With the front
                // sponsor, mPromo1 stays 0 and those steps build on the base reward.
                if (gTempSpId != (int)ClientCommon.CommonCode.SponID.SPONSOR_ID_FRONT)
                {
                    float mSponPercent = (sponStorage.Get(gTempSpId)).C_Stat_Add_Dollar + MonoSingleton<GameManager>.instance.getMaterialAbility( (int) mySkill.CDefine.AbilityID.Add_Dollar );
                    mPromo1 = getPercentage(mTemp, mSponPercent);
                    mPromo2 = mPromo1;
                }
                else
                {
                    mPromo2 = mTemp;
                }

                temp2.Find("Label_Num_Sponsor").GetComponent<UILabel>().text = "+" + Utility.ChangeMoney(mPromo1.ToString());

                // Each following bonus is a percentage of the running total, so the bonuses
                // compound. For example, base 1000 with the front sponsor keeps mPromo2 at 1000.
                // Epic 0.1 adds 100, making 1100. Mat 0.05 then adds 55, making 1155.
                float mEpic = MonoSingleton<GameManager>.instance.getEpicSet1Ability( (int)mySkill.CDefine.AbilityID.Epic_Dollar );

                // The epic label shows only the added part. The running total is rebuilt by adding
                // mPromo2 after the label is set.
                BigInteger mPromo3 = getPercentage(mPromo2, mEpic);
                temp2.Find("Label_Num_Epic").GetComponent<UILabel>().text = "+" + Utility.ChangeMoney(mPromo3.ToString());

                mPromo3 += mPromo2;

                // The set-bonus percentage applies to the total after the epic bonus, not to the
                // base.
                float mMat = MonoSingleton<GameManager>.instance.getMaterialAbility((int)mySkill.CDefine.AbilityID.Add_Dollar_All_Set);
                BigInteger mPromo4 = getPercentage(mPromo3, mMat);
                temp2.Find("Label_Num_Mat").GetComponent<UILabel>().text = "+" + Utility.ChangeMoney(mPromo4.ToString());

                mPromo4 += mPromo3;

                temp3.GetChild(0).gameObject.SetActive(true);
                temp3.GetChild(1).gameObject.SetActive(false);
                temp3.GetChild(2).gameObject.SetActive(false);

                temp2.Find("Label_Num_User").GetComponent<UILabel>().text = "+" + Utility.ChangeMoney(mBigDollar.ToString());

                // The payout is the compounded reward plus the audience dollars. In the example
                // above, 1155 + 1150 = 2305, which goes to the dollar count, the running total and
                // the first-place counter.
                mTemp = mPromo4 + mBigDollar;

                // ChangeCar below then puts the player's own crew, sponsor, car and class on the
                // victory stand.
                plusBigDollarCount(mTemp);
                myRes.instance.mRes.TotalFirstCount++;
                GV.bigTotalDollar += mTemp;

                MonoSingleton<AccountManager>.instance._audio.playMusicWin();

                ChangeCar(myAccount.instance.account.mInfo.currentCrewId, checkSponID(), myAccount.instance.account.mInfo.currentCarId, myAccount.instance.account.mInfo.currentClassId);
            }
            else
            {
                //Retire 결과 UI 활성화

                temp1.Find("Sprite_Clear").gameObject.SetActive(false);
                temp1.Find("Sprite_Retire").gameObject.SetActive(true);

                temp3.GetChild(0).gameObject.SetActive(false);
                temp3.GetChild(1).gameObject.SetActive(false);
                temp3.GetChild(2).gameObject.SetActive(false);

                //보상 비활성화 및 실패보상 활성화

                temp2.gameObject.SetActive(false);
                temp4.gameObject.SetActive(true);

                // On a loss the victory stand shows a random crew, sponsor, car and class. Each ID
                // is drawn from a fixed int range whose upper bound is left out.
                int _crewId = UnityEngine.Random.Range(2000, 2007);
                ChangeCar(_crewId, UnityEngine.Random.Range(5001, 5005), UnityEngine.Random.Range(3000, 3023), UnityEngine.Random.Range(3100, 3105));
                MonoSingleton<AccountManager>.instance._audio.playMusicLose();
            }

            // OnBack is called at most once per finish. It is cleared right after the call.
            if (MonoSingleton<GameManager>.instance.OnBack != null)
            {
                MonoSingleton<GameManager>.instance.OnBack();
                MonoSingleton<GameManager>.instance.OnBack = null;
            }

            // The rank marker and the final-lap cue are hidden before the result sequence starts.
            mainBTN[13].SetActive(false);
            finalLap.SetActive(false);

            if (MonoSingleton<GameManager>.instance.mGameState == GameManager.GAMESTATE.PITIN)
            {
                MonoSingleton<GameManager>.instance.mTrackMgr.PitOutCtrl(2);
                MonoSingleton<GameManager>.instance.mTrackMgr.PitOutCtrl(0);
                MonoSingleton<GameManager>.instance.mTrackMgr.PitOutCtrl(1);
            }

            mainBTN[7].SetActive(false);

            // raceResultCoroutin returns early if the result panel is already active, so repeated
            // finishes do not replay it.
            StartCoroutine("raceResultCoroutin");

            return;
        }
        else if (m1 > m2)
        {
            //중복 진입을 막는다.
            if (bAIFinish)
                return;

            // bAIFinish guards this branch the way bFinish guards the branch above.
            // displayloopCount and checkLabCount clear it again when results are not yet shown.
            bAIFinish = true;

            MonoSingleton<GameManager>.instance.mGameState = GameManager.GAMESTATE.OFFICERESULT;

            mainBTN[0].SetActive(false);

            boostBtn.SetActive(false);
            mainBTN[10].SetActive(false);

            if (mainBTN[25].activeSelf)
                mainBTN[25].SetActive(false);

            if (mainBTN[26].activeSelf)
                mainBTN[26].SetActive(false);

            if (mainBTN[27].activeSelf)
                mainBTN[27].SetActive(false);


            rightBtn.SetActive(false);
            raceCarInfo.SetActive(false);
            mainBTN[1].SetActive(false);
            mainBTN[5].SetActive(false);

            Transform temp1 = RaceResultSucc.transform.GetChild(0).Find("Result");      //Clear, Retire
            Transform temp2 = RaceResultSucc.transform.GetChild(0).Find("Reward");      //보상
            Transform temp3 = RaceResultSucc.transform.GetChild(0).Find("Rank");
            Transform temp4 = RaceResultSucc.transform.GetChild(0).Find("Reward_Fail"); // 도달 x

            if (Application.isEditor)
            {
                // In the editor the rank is forced to first here, so this branch always takes the
                // reward path when run there.
                myAccount.instance.account.mInfo.raceRank = 0;
            }

            // From here on the steps mirror the player-finish branch. The only difference is that
            // track progress needs the raced track to equal the current track exactly.
            if (myAccount.instance.account.mInfo.raceRank + 1 <= 1)
            {
                //보상 활성화 및 결과 UI 활성화
                temp2.gameObject.SetActive(true);
                temp4.gameObject.SetActive(false);

                temp1.Find("Sprite_Clear").gameObject.SetActive(true);
                temp1.Find("Sprite_Retire").gameObject.SetActive(false);

                if (GV.gRaceTrackID == GV.gCurrentTrackId)
                {

                    int curId = GV.gCurrentTrackId;
                    GV.gCurrentTrackId++;

                    if (GV.gCurrentTrackId >= 1105)
                    {
                        GV.gCurrentTrackId = 1104;
                        myAccount.instance.account.bTrackClear = true;
                        
                        curId = 1104;
                    }
                    MonoSingleton<GameManager>.instance.increaseOtherAchievement(1, curId);
                    myAccount.instance.account.mInfo.currentTrack = GV.gCurrentTrackId;

                    btrackWin = true;
                }

                totalAudienceDollar = System.Convert.ToDecimal(_trackItem.Audience_Dollar) +
                                  System.Convert.ToDecimal(_trackItem.Audience_Dollar) * System.Convert.ToDecimal(matPlus);

                totalAudienceDollar = System.Math.Round(totalAudienceDollar, 0);

                // The compounded reward steps below work the same way as in the player-finish
                // branch and give the same numbers for the same inputs.
                BigInteger mBigDollar = BigInteger.Parse(totalAudienceDollar.ToString());

                BigInteger mTemp = _trackItem.RewardD1Big;
                temp2.Find("Label_Num").GetComponent<UILabel>().text = Utility.ChangeMoney(mTemp.ToString());

                BigInteger mPromo1 = new BigInteger(0);
                BigInteger mPromo2;

                int gTempSpId = checkSponID();

                if (gTempSpId != (int)ClientCommon.CommonCode.SponID.SPONSOR_ID_FRONT)
                {
                    float mSponPercent = (sponStorage.Get(gTempSpId)).C_Stat_Add_Dollar + MonoSingleton<GameManager>.instance.getMaterialAbility( (int) mySkill.CDefine.AbilityID.Add_Dollar );
                    mPromo1 = getPercentage(mTemp, mSponPercent);
                    mPromo2 = mPromo1;
                }
                else
                {
                    mPromo2 = mTemp;
                }

                temp2.Find("Label_Num_Sponsor").GetComponent<UILabel>().text = "+" + Utility.ChangeMoney(mPromo1.ToString());

                float mEpic = MonoSingleton<GameManager>.instance.getEpicSet1Ability((int)mySkill.CDefine.AbilityID.Epic_Dollar);

                BigInteger mPromo3 = getPercentage(mPromo2, mEpic);
                temp2.Find("Label_Num_Epic").GetComponent<UILabel>().text = "+" + Utility.ChangeMoney(mPromo3.ToString());

                mPromo3 += mPromo2;

                float mMat = MonoSingleton<GameManager>.instance.getMaterialAbility((int)mySkill.CDefine.AbilityID.Add_Dollar_All_Set);
                BigInteger mPromo4 = getPercentage(mPromo3, mMat);
                temp2.Find("Label_Num_Mat").GetComponent<UILabel>().text = "+" + Utility.ChangeMoney(mPromo4.ToString());

                mPromo4 += mPromo3;

                temp3.GetChild(0).gameObject.SetActive(true);
                temp3.GetChild(1).gameObject.SetActive(false);
                temp3.GetChild(2).gameObject.SetActive(false);

                temp2.Find("Label_Num_User").GetComponent<UILabel>().text = "+" + Utility.ChangeMoney(mBigDollar.ToString());

                mTemp = mPromo4 + mBigDollar;

                plusBigDollarCount(mTemp);
                myRes.instance.mRes.TotalFirstCount++;
                GV.bigTotalDollar += mTemp;

                MonoSingleton<AccountManager>.instance._audio.playMusicWin();

                ChangeCar(myAccount.instance.account.mInfo.currentCrewId, checkSponID(), myAccount.instance.account.mInfo.currentCarId, myAccount.instance.account.mInfo.currentClassId);
            }
            else
            {
                //Retire 결과 UI 활성화

                temp1.Find("Sprite_Clear").gameObject.SetActive(false);
                temp1.Find("Sprite_Retire").gameObject.SetActive(true);

                temp3.GetChild(0).gameObject.SetActive(false);
                temp3.GetChild(1).gameObject.SetActive(false);
                temp3.GetChild(2).gameObject.SetActive(false);

                //보상 비활성화 및 실패보상 활성화

                temp2.gameObject.SetActive(false);
                temp4.gameObject.SetActive(true);

                int _crewId = UnityEngine.Random.Range(2000, 2007);
                ChangeCar(_crewId, UnityEngine.Random.Range(5001, 5005), UnityEngine.Random.Range(3000, 3023), UnityEngine.Random.Range(3100, 3105));
                MonoSingleton<AccountManager>.instance._audio.playMusicLose();
            }

            if (MonoSingleton<GameManager>.instance.OnBack != null)
            {
                MonoSingleton<GameManager>.instance.OnBack();
                MonoSingleton<GameManager>.instance.OnBack = null;
            }

            mainBTN[13].SetActive(false);
            finalLap.SetActive(false);

            if (MonoSingleton<GameManager>.instance.mGameState == GameManager.GAMESTATE.PITIN)
            {
                MonoSingleton<GameManager>.instance.mTrackMgr.PitOutCtrl(2);
                MonoSingleton<GameManager>.instance.mTrackMgr.PitOutCtrl(0);
                MonoSingleton<GameManager>.instance.mTrackMgr.PitOutCtrl(1);
            }



            mainBTN[7].SetActive(false);

            StartCoroutine("raceResultCoroutin");
        }
        else
        {
            // Lap events from AI cars that have not finished stop here. Only the player's laps
            // drive the final-lap cue and lap dollars.
            if (bMy == false)
                return;

            // The next-to-last completed lap starts the final lap. For example, with Rotation_Num
            // 3, m1 2 shows the cue.
            if (m1 == m2 - 1)
            {
                if (officalLap.activeSelf == true)
                    officalLap.SetActive(false);

                // bLastLap keeps the final-lap cue from replaying. It is cleared only in
                // stopCarAnim, after the victory stand.
                if (bLastLap)
                    return;

                bLastLap = true;

                // The final-lap cue replaces the bonus button, and any pending bonusButtonBTN
                // invoke is cancelled so the button does not come back during the last lap.
                finalLap.SetActive(true);
                if(mainBTN[19].activeSelf)
                    mainBTN[19].SetActive(false);
                if (IsInvoking("bonusButtonBTN"))
                    CancelInvoke("bonusButtonBTN");                

                // The second child of FlagGreen is shown with its two flag parts turned to +45 and
                // -45 degrees before the flag animation starts.
                FlagGreen.transform.GetChild(1).gameObject.SetActive(true);
                FlagGreen.transform.GetChild(1).GetChild(1).localEulerAngles = new Vector3(0f, 0f, 45f);
                FlagGreen.transform.GetChild(1).GetChild(0).localEulerAngles = new Vector3(0f, 0f, -45f);

                StartFlag1();

                Animation _ani = finalLap.GetComponent<Animation>();
                // Resetting speed and time makes FinalLap play forward from the start, even after
                // an earlier reversed playback.
                _ani["FinalLap"].speed = 1;
                _ani["FinalLap"].time = 0;
                _ani.Play("FinalLap");
            }

            // Each player lap below the finish pays the per-lap dollar bonus, including the lap
            // that shows the final-lap cue.
            StartCoroutine("displayLabDollarWin");

            if(bMy)
                Utility.LogWarning("Last Cnt : " + m1);
        }
    }

    /// <summary>
    /// Shows the result panel and plays its animation at once, without the half-length wait used in
    /// raceResultCoroutin.
    /// </summary>
    void raceResultDelay()
    {
        RaceResultSucc.SetActive(true);
        RaceResultSucc.GetComponent<Animation>().Play("Officail_Result");
    }

    /// <summary>
    /// Runs once per result: shows the panel, waits half the length of its animation, then starts
    /// the official result steps.
    /// </summary>
    IEnumerator raceResultCoroutin()
    {
        Utility.LogWarning("raceResultCoroutin");

        //여러번 호출되는 것을 방지한다.
        if (RaceResultSucc.activeSelf == true)
            yield break;

        // Turning the panel on before the wait makes any later call stop at the activeSelf check.
        RaceResultSucc.SetActive(true);

        Animation ani = RaceResultSucc.GetComponent<Animation>();
        float ii = ani["Officail_Result"].length;
        ani.Play("Officail_Result");
        // Only half of the animation's length is waited. For example, a 4-second clip hands over
        // to setOfficialResult after 2 seconds.
        ii *= 0.50f;

        yield return new WaitForSeconds(ii);

        setOfficialResult();
    }

    /// <summary>
    /// Shows the victory stand camera animation, then stops the car and crew animations 2.5 seconds
    /// later through stopCarAnim.
    /// </summary>
    public void setOfficailResultDelay()
    {
        VictoryStand.SetActive(true);
        VictoryStand.GetComponent<Animation>().Play("Cam_VictoryStand");
        Invoke("stopCarAnim", 2.5f);
    }

    /// <summary>
    /// Stops boost, pit and race audio and the bonus button, then opens the victory stand after 2
    /// seconds. From the result panel to stopCarAnim is therefore half the result clip plus 4.5
    /// seconds.
    /// </summary>
    public void setOfficialResult()
    {

        if (GV.boostPress == true)
        {
            // If auto boost was at 2 when the boost is released, plusAuto moves to 3. Other values
            // are left as they are.
            if (plusAuto == 2f)
                plusAuto = 3f;
            GV.boostPress = false;
            MonoSingleton<AccountManager>.instance._audio.playBoostAutoStop();
        }

        if (pitcrewBtn.activeSelf == true)
        {
            pitcrewBtn.SetActive(false);
        }

        MonoSingleton<GameManager>.instance.raceSoundStop();
        MonoSingleton<AccountManager>.instance._audio.playRaceBGMAutoStop();

        if(mainBTN[19].activeSelf)
            mainBTN[19].SetActive(false);

        if (IsInvoking("bonusButtonBTN"))
            CancelInvoke("bonusButtonBTN");

        Invoke("setOfficailResultDelay", 2.0f);
    }

    /// <summary>
    /// Puts a car and five pit crew on the victory stand, reusing pooled objects when it can. It
    /// looks up VictoryStand by name if the field is empty.
    /// </summary>
    void ChangeCar(int mCrewId, int spId, int carId, int classid)
    {
        int mCarId = carId;
        if (VictoryStand == null)
            VictoryStand = GameObject.Find("VictoryStand");

        Transform temp = VictoryStand.transform.Find("Pos").Find("Car");

        // A car already on the stand is deactivated, added back to pollCar and reparented under
        // the game manager's transform, so the stand's Car slot is freed before the new car is
        // placed.
        if (temp.childCount != 0)
        {
            temp.GetChild(0).gameObject.SetActive(false);
            MonoSingleton<GameManager>.instance.pollCar.Add(temp.GetChild(0).gameObject);
            temp.GetChild(0).parent = MonoSingleton<GameManager>.instance.selfmTr;
        }

        // Pooled cars are matched by name, so every car made here is renamed to its ID string to
        // stay findable.
        GameObject Myself = MonoSingleton<GameManager>.instance.findPollCar(mCarId.ToString());

        if (Myself == null)
        {
            Myself = MonoSingleton<GameManager>.instance.mTrackMgr.makeRaceCar(temp, "MyCar/" + mCarId.ToString(), 0);
            Myself.name = mCarId.ToString();
        }
        else
        {
            Myself.transform.parent = temp;
            Myself.transform.localScale = Vector3.one;
            Myself.transform.localPosition = Vector3.zero;
            Myself.transform.localEulerAngles = Vector3.zero;
            Myself.SetActive(true);
        }

        // The sponsor texture and the class setup are applied to both reused and new cars, so a
        // pooled car takes on the new sponsor.
        Myself.GetComponent<CarType>().CarSponTextureInitialize(mCarId.ToString(), spId.ToString());

        MonoSingleton<GameManager>.instance.mTrackMgr.CreateClassForCar(Myself, Myself.name, classid);

        string gObjectName = string.Empty;
        string gReName = string.Empty;

        // GV.bDriverAni is raised before the crew are built and animated.
        GV.bDriverAni = true;

        // Crew slots are named Crew_01 to Crew_05, from the D2 format of i + 1. Each slot's first
        // child is a holder, and its name is part of the crew prefab name.
        for (int i = 0; i < 5; i++)
        {
            gReName = "Crew_" + (i + 1).ToString("D2");

            temp = VictoryStand.transform.Find("Pos").Find(gReName);

            // The pooled crew name is the crew ID, an underscore and the holder name. A crew
            // already in the holder is returned to pollCrew first.
            int childCnt = temp.transform.GetChild(0).childCount;
            gObjectName = mCrewId.ToString() + "_" + temp.transform.GetChild(0).name;

            if (childCnt != 0)
            {

                Transform temp2 = temp.transform.GetChild(0).GetChild(0);
                temp2.parent = MonoSingleton<GameManager>.instance.selfmTr;
                temp2.gameObject.SetActive(false);
                MonoSingleton<GameManager>.instance.pollCrew.Add(temp2.gameObject);
            }

            GameObject MyCrew = MonoSingleton<GameManager>.instance.findPollCrew(gObjectName);

            if (MyCrew != null)
            {
                MyCrew.transform.parent = temp.transform.GetChild(0);
                MyCrew.transform.localScale = Vector3.one;
                MyCrew.transform.localEulerAngles = Vector3.zero;
                MyCrew.transform.localPosition = Vector3.zero;
            }
            else
            {
                // When no pooled crew matches, one is built from the PitCrew/ resource path and
                // named so that a later findPollCrew can match it.
                MyCrew = MonoSingleton<GameManager>.instance.mTrackMgr.makeRaceCar(temp.transform.GetChild(0), "PitCrew/" + gObjectName, 0);
                MyCrew.name = gObjectName;
                MyCrew.transform.localPosition = Vector3.zero;
            }

            MyCrew.SetActive(true);

            // textureaction is added if missing. The head texture uses the sponsor and holder
            // name; the body uses the crew and sponsor IDs.
            textureaction _texture = MyCrew.GetComponent<textureaction>();

            if (_texture == null)
            {
                _texture = MyCrew.AddComponent<textureaction>();
            }

            _texture.CrewHeadTextureInit(spId.ToString(), temp.transform.GetChild(0).name, true);
            _texture.CrewBodyTextureInit(mCrewId.ToString(), spId.ToString(), true);
            _texture.setAnimation();
        }
    }

    /// <summary>
    /// Last step of the result chain: stops all track animations and clears bLastLap so the next
    /// race can show its final-lap cue.
    /// </summary>
    void stopCarAnim()
    {
        MonoSingleton<GameManager>.instance.mTrackMgr.stopAllAnimation();
        bLastLap = false;
    }

    IEnumerator displayLapCountWin()
    {
        // Shows laps remaining, for example Rotation_Num 5 with count 2 shows 3.
        officalLap.transform.Find("Info").Find("Label_D").GetComponent<UILabel>().text = string.Format("{0}", (_trackItem.Rotation_Num - GV.gTrackCount));
        Animation _ani = officalLap.GetComponent<Animation>();
        officalLap.SetActive(true);
        _ani["LapCount"].speed = 1;
        _ani["LapCount"].time = 0;
        _ani.Play("LapCount");

        // After 3 seconds, if the panel is still on and the clip has ended, the clip is played
        // backward from its end and the panel is then hidden. If the clip is still playing, the
        // panel is left as it is.
        yield return new WaitForSeconds(3f);

        if (officalLap.activeSelf == true)
        {
            if (_ani.isPlaying == true)
                yield break;

            // Negative speed with time set to the clip length plays LapCount in reverse as the
            // panel's exit.
            _ani["LapCount"].speed = -1;
            _ani["LapCount"].time = _ani["LapCount"].length;
            _ani.Play("LapCount");

            yield return new WaitForSeconds(_ani["LapCount"].length);
            officalLap.SetActive(false);
            officalLap.transform.Find("Bonus_Gift").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Pays an equal share of the track reward for each lap. The share is added at once, and then
    /// the LapBonus panel shows and plays in reverse after 3 seconds.
    /// </summary>
    IEnumerator displayLabDollarWin()
    {
        BigInteger mTemp = _trackItem.RewardD1Big;
        // The BigInteger division drops the remainder, so 1000 over 3 laps pays 333 per lap.
        // Rotation_Num must not be zero, since BigInteger division by zero throws.
        mTemp = mTemp / _trackItem.Rotation_Num;

        dollarLap.transform.Find("Info").Find("Label_D").GetComponent<UILabel>().text = String.Format("{0}", Utility.ChangeMoney(mTemp.ToString()));

        plusBigDollarCount(mTemp);

        dollarLap.SetActive(true);
        Animation _ani = dollarLap.GetComponent<Animation>();
        _ani["LapBonus"].speed = 1;
        _ani["LapBonus"].time = 0;
        _ani.Play("LapBonus");

        yield return new WaitForSeconds(3f);

        if (dollarLap.activeSelf == true)
        {
            // As with the lap popup, the reverse exit runs only if the forward clip has ended
            // within the 3 seconds.
            if (_ani.isPlaying == true)
                yield break;

            _ani["LapBonus"].speed = -1;
            _ani["LapBonus"].time = _ani["LapBonus"].length;
            _ani.Play("LapBonus");

            yield return new WaitForSeconds(_ani["LapBonus"].length);
            dollarLap.SetActive(false);
        }
    }

    /// <summary>
    /// Shows a pit-out reward of 200 times totalPitStopBig() and adds it through plusBigExpCount.
    /// It does nothing while labLabel is showing.
    /// </summary>
    IEnumerator displayPitRewardWin()
    {
        if (labLabel.activeSelf == true)
            yield break;

        bigTempDollar = totalPitStopBig() * 200;

        pitOutLabel.SetActive(true); 
        pitOutLabel.transform.Find("Info").Find("Label_D").GetComponent<UILabel>().text = Utility.ChangeMoney(bigTempDollar.ToString());
        // The value is added as soon as the label is set. The coroutine ends after one frame and
        // never hides pitOutLabel.
        plusBigExpCount(bigTempDollar);

        yield return null;
    }
}
