/*
 * Plays races through the lobby in engine time and checks rewards, track progress, coin skips,
 * event races, prestige and the offline-earnings popup. RaceOnCurrentTrack opens the track window,
 * presses Next and waits up to 120 seconds of engine time for the win screen. GarageTests also
 * uses it for its sponsor check. PrestigedLobby and SkipWindow prepare the skip and event tests,
 * and Restarted moves UnbiasedTime.offset forward across two quits to mimic time passing between
 * sessions.
 */
using System.Numerics;
using UnityEngine;
using Xunit;

public class RaceTests
{
	// An account that has prestiged once, at track 1016.
	static GameUI PrestigedLobby()
	{
		GameUI ui = TestGame.Lobby();
		TestGame.Prestige(ui, 1016);
		return ui;
	}

	// A start, a session of 2 hours, a quit, and a start again after the time away.
	static GameUI Restarted(System.TimeSpan away)
	{
		TestGame.Lobby();
		Engine.Quit();
		GameScene.Load(GameScene.roots);
		GameScene.ToLobby();
		UnbiasedTime.offset = System.TimeSpan.FromHours(2);
		Engine.Run(1f);
		Engine.Quit();
		// The offset adds up, so the second start sees the 2-hour session plus the time away.
		UnbiasedTime.offset += away;
		GameScene.Load(GameScene.roots);
		return GameScene.ToLobby();
	}

	internal static Transform RaceOnCurrentTrack(GameUI ui)
	{
		ui.OnTrack();
		Engine.Run(1f);
		NGUIHost.Click(ui.trackWin.transform.GetChild(5).Find("BTN_Next").gameObject);
		// RunUntil returns false if the result screen does not appear within 120 seconds, and the
		// assert then fails.
		Assert.True(Engine.RunUntil(() => ui.RaceResultSucc.activeSelf, 120f));
		// The first child of the result screen holds its Result and Reward parts.
		return ui.RaceResultSucc.transform.GetChild(0);
	}

	[Fact]
	public void WinningAnOfficialRacePaysTheTrackRewardAndUnlocksTheNextTrack()
	{
		GameUI ui = TestGame.Lobby();
		trackStorage.Item track = trackStorage.Get(1000);
		Transform result = RaceOnCurrentTrack(ui);

		Assert.True(result.Find("Result").Find("Sprite_Clear").gameObject.activeSelf);
		Assert.Equal(Utility.ChangeMoney(track.RewardD1Big.ToString()), result.Find("Reward").Find("Label_Num").GetComponent<UILabel>().text);
		Assert.Equal("+" + track.Audience_Dollar, result.Find("Reward").Find("Label_Num_User").GetComponent<UILabel>().text);
		BigInteger laps = track.RewardD1Big / track.Rotation_Num * (track.Rotation_Num - 1);
		// A win pays the lap shares, then the full reward, then the audience dollars. A reward of
		// 1000 over 3 laps with 50 audience dollars gives 666 + 1000 + 50.
		Assert.Equal(laps + track.RewardD1Big + BigInteger.Parse(track.Audience_Dollar.ToString()), GV.bigDollar);
		Assert.Equal(Utility.ChangeMoney(GV.bigDollar.ToString()), ui.lbDollar.text);
		Assert.Equal(1001, myAccount.instance.account.mInfo.currentTrack);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void LosingAnOfficialRacePaysNoRewardAndKeepsTheTrack()
	{
		GameUI ui = TestGame.Lobby();
		// The account's track and GV.gCurrentTrackId are both set so the race is run on track
		// 1104.
		myAccount.instance.account.mInfo.currentTrack = GV.gCurrentTrackId = 1104;
		Transform result = RaceOnCurrentTrack(ui);

		Assert.True(result.Find("Result").Find("Sprite_Retire").gameObject.activeSelf);
		Assert.False(result.Find("Reward").gameObject.activeSelf);
		// Nothing is paid at track 1104, so dollars stay below its win reward.
		Assert.True(GV.bigDollar < trackStorage.Get(1104).RewardD1Big);
		Assert.Equal(1104, myAccount.instance.account.mInfo.currentTrack);
		Assert.False(myAccount.instance.account.bTrackClear);
		Assert.Empty(Engine.errors);
	}

	// After a prestige the current track can be skipped for coins, up to the track the prestige was made at.
	static WindowCtrl SkipWindow(GameUI ui, int coins)
	{
		myRes.instance.mRes.myCoin = coins;
		ui.OnTrack();
		Engine.Run(1f);
		// The sixth child of the track window holds the Next and Skip buttons.
		NGUIHost.Click(ui.trackWin.transform.GetChild(5).Find("BTN_Skip").gameObject);
		return ui.popWin.GetComponent<WindowCtrl>();
	}

	[Fact]
	public void SkippingATrackSpendsCoinsAndMovesToTheNext()
	{
		GameUI ui = PrestigedLobby();
		trackStorage.Item track = trackStorage.Get(1000);
		WindowCtrl popup = SkipWindow(ui, 10);
		Transform skip = ui.popWin.transform.GetChild(27).Find("BTN_Skip");
		// One skip costs 6 coins, so 10 leaves 4.
		Assert.Equal("6", skip.Find("Coin").Find("Coin_num").GetComponent<UILabel>().text);

		popup.OnSkip();
		Assert.True(Engine.RunUntil(() => !ui.loadingWin.activeSelf, 30f));
		Assert.Equal(4, myRes.instance.mRes.myCoin);
		Assert.Equal("4", ui.lbCoin.text);
		Assert.Equal(1001, myAccount.instance.account.mInfo.currentTrack);
		// A skip pays exactly the track reward, with no lap or audience dollars.
		Assert.Equal(track.RewardD1Big, GV.bigDollar);
		Assert.False(ui.trackWin.transform.GetChild(5).Find("BTN_Skip").gameObject.activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void SkippingTheRestOfACupMovesToTheNextCup()
	{
		GameUI ui = PrestigedLobby();
		WindowCtrl popup = SkipWindow(ui, 30);
		Assert.Equal("30", ui.popWin.transform.GetChild(27).Find("BTN_SkipAll").Find("Coin").Find("Coin_num").GetComponent<UILabel>().text);

		popup.OnTrackSkip();
		Assert.True(Engine.RunUntil(() => !ui.loadingWin.activeSelf, 30f));
		Assert.Equal(0, myRes.instance.mRes.myCoin);
		Assert.Equal(1005, myAccount.instance.account.mInfo.currentTrack);
		BigInteger dollars = 0;
		// Skipping all moves from 1000 to 1005, so the rewards of the five tracks from 1000 to
		// 1004 are paid. The 30 coins it costs leave 0.
		for (int id = 1000; id < 1005; id++)
			dollars += trackStorage.Get(id).RewardD1Big;
		Assert.Equal(dollars, GV.bigDollar);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void WithTooFewCoinsATrackCannotBeSkipped()
	{
		GameUI ui = PrestigedLobby();
		// 5 coins is one below the 6 a skip costs.
		SkipWindow(ui, 5);
		Assert.False(ui.trackWin.transform.GetChild(5).Find("BTN_Skip").GetComponent<UIButton>().isEnabled);
		Assert.False(ui.popWin.transform.GetChild(27).gameObject.activeInHierarchy);
		Assert.Equal(5, myRes.instance.mRes.myCoin);
		Assert.Equal(1000, myAccount.instance.account.mInfo.currentTrack);
	}

	static EventWinCtrl DragEvents(GameUI ui)
	{
		ui.OnEvent();
		EventWinCtrl events = ui.trackWin.transform.GetChild(4).GetComponent<EventWinCtrl>();
		// DisPlayDarg1 shows the event list held in the track window's fifth child. The list is
		// read after half a second.
		events.DisPlayDarg1();
		Engine.Run(0.5f);
		return events;
	}

	[Fact]
	public void WinningAnEventRacePaysItsNutsAndUnlocksTheNextEvent()
	{
		GameUI ui = PrestigedLobby();
		Transform first = DragEvents(ui).mGrid.transform.GetChild(0);
		Assert.Equal("+100", first.Find("Label_Num").GetComponent<UILabel>().text);

		NGUIHost.Click(first.Find("BTN_Start").gameObject);
		Assert.True(Engine.RunUntil(() => ui.raceResult.activeSelf, 60f));
		Transform result = ui.raceResult.transform.GetChild(0);
		Assert.True(result.Find("Result").Find("Sprite_Win").gameObject.activeSelf);
		Assert.Equal("100", result.Find("Reward").Find("Label_Num").GetComponent<UILabel>().text);
		// The win pays the nuts that AIStorage gives for event 9000, moves to event 9001 and
		// records a play time that starts the cooldown.
		Assert.Equal(new BigInteger(AIStorage.Get(9000).R_Nut_Num), GV.GNuts);
		Assert.Equal(9001, myRes.instance.mRes.currentDrag_id1);
		Assert.NotEqual(0, myRes.instance.mRes.lastPlayTimeDrag1);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AnEventRaceOnItsCooldownOffersNoStart()
	{
		GameUI ui = PrestigedLobby();
		// The last play time is set 5 minutes ahead, so the cooldown timer has to read 04 or 05
		// minutes whichever tick it shows.
		myRes.instance.mRes.lastPlayTimeDrag1 = UnbiasedTime.Instance.Now().AddMinutes(5).ToBinary();
		EventWinCtrl events = DragEvents(ui);
		Transform first = events.mGrid.transform.GetChild(0);
		Assert.False(first.Find("BTN_Start").gameObject.activeSelf);
		Assert.True(first.Find("Dontplay").gameObject.activeSelf);
		Assert.Matches("^0[45]:[0-5][0-9]$", events.RaceObj.transform.GetChild(0).Find("Label_Time").GetComponent<UILabel>().text);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void EventRacesStayLockedBeforeTheFirstPrestige()
	{
		GameUI ui = TestGame.Lobby();
		ui.OnEvent();
		// Before a prestige, OnEvent opens no track window. It shows mainBTN[15] instead, and
		// after 5 seconds the game is in training-race state.
		Assert.True(ui.mainBTN[15].activeSelf);
		Assert.False(ui.trackWin.activeSelf);
		Engine.Run(5f);
		Assert.Equal(GameManager.GAMESTATE.TRAININGRACE, GameManager.instance.mGameState);
	}

	[Fact]
	public void PrestigeRestartsTheAccountAndKeepsItsDollarsAndCoinsAndASecondOneOpensPvp()
	{
		GameUI ui = TestGame.Lobby();
		GV.bigDollar = 5000;
		myRes.instance.mRes.myCoin = 55;

		TestGame.Prestige(ui, 1016);
		Assert.Equal(1000, myAccount.instance.account.mInfo.currentTrack);
		Assert.Equal(1, myRes.instance.mRes.prestigeCount);
		// rewardAdDollar takes the track the prestige was made at, 1016 here.
		Assert.Equal(1016, myRes.instance.mRes.rewardAdDollar);
		Assert.Equal(new BigInteger(5000), GV.bigDollar);
		Assert.Equal(Utility.ChangeMoney("5000"), ui.lbDollar.text);
		Assert.Equal(55, myRes.instance.mRes.myCoin);
		Assert.Single(myAccount.instance.account.mInfo.mCarList);
		Assert.False(ui.getMainWindow.activeSelf);
		Assert.Equal(GameManager.GAMESTATE.TRAININGRACE, GameManager.instance.mGameState);
		// mainBTN[28] is disabled after the first prestige and enabled by the second.
		Assert.False(ui.mainBTN[28].GetComponent<UIButton>().isEnabled);

		TestGame.Prestige(ui, 1020);
		Assert.Equal(2, myRes.instance.mRes.prestigeCount);
		Assert.True(ui.mainBTN[28].GetComponent<UIButton>().isEnabled);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void BeforeTrack1015ThePrestigeButtonOpensNothing()
	{
		GameUI ui = TestGame.Lobby();
		// At track 1014 the prestige button opens no popup and the prestige count stays 0.
		myAccount.instance.account.mInfo.currentTrack = GV.gCurrentTrackId = 1014;
		ui.OnMain();
		NGUIHost.Click(ui._mainWinCtrl.menuWin.transform.Find("Btn_Prestige").gameObject);
		Assert.False(ui.popWin.activeSelf);
		Assert.Equal(0, myRes.instance.mRes.prestigeCount);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ComingBackAfterAnHourOffersTheOfflineEarningsAndTheAdMultipliesThem()
	{
		GameUI ui = Restarted(System.TimeSpan.FromMinutes(60));
		// Sixty minutes away shows a count of "12", and the expected earnings are 12 times
		// totalLabDollarBig.
		BigInteger earned = 12 * ui.totalLabDollarBig();
		Transform popup = ui.popWin.transform.GetChild(12);
		Assert.True(popup.gameObject.activeInHierarchy);
		Assert.Equal("12", popup.Find("Reward").Find("R_num").GetComponent<UILabel>().text);
		Assert.Equal(Utility.ChangeMoney(earned.ToString()), popup.Find("Reward").Find("R_Exp").GetComponent<UILabel>().text);

		BigInteger exp = GV.bigExp;
		ui.popWin.GetComponent<WindowCtrl>().OnReConAD();
		// Watching the ad through OnReConAD adds 20 times the offered earnings to the exp held
		// before it.
		Assert.Equal(exp + earned * 20, GV.bigExp);
		Assert.Equal(Utility.ChangeMoney(GV.bigExp.ToString()), ui.lbExp.text);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ComingBackWithinFiveMinutesOffersNothing()
	{
		GameUI ui = Restarted(System.TimeSpan.FromMinutes(4));
		// At 4 minutes away, the thirteenth child of the popup, the offline-earnings window, is
		// not shown.
		Assert.False(ui.popWin.transform.GetChild(12).gameObject.activeInHierarchy);
		Assert.Empty(Engine.errors);
	}
}
