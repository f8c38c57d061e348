/*
 * Checks lobby options, cheats and the back key through GameUI and its popup controllers. Restart
 * quits the engine and loads the scene roots again, so any value that survives it was kept by the
 * quit and reload. CloudSave and CloudLoad confirm their popup and then run three seconds of
 * engine time. PressEscape holds Escape for exactly one frame. Most tests start from
 * TestGame.Lobby and end by checking that Engine.errors stayed empty.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
using Xunit;

public class OptionTests
{
	/// <summary>
	/// Values checked after this come from what the quit and fresh load restored, not from the old
	/// scene's objects.
	/// </summary>
	static GameUI Restart()
	{
		Engine.Quit();
		GameScene.Load(GameScene.roots);
		return GameScene.ToLobby();
	}

	static void PressEscape()
	{
		// The key is down for one Engine.Frame and up again, so it reads as pressed on that frame
		// only.
		Input.SetKey(KeyCode.Escape, true);
		Engine.Frame();
		Input.SetKey(KeyCode.Escape, false);
	}

	static void CloudSave(GameUI ui)
	{
		ui.OnCloudSave();
		// The save popup is confirmed with OnCoinOk, and three seconds of engine time pass before
		// any checks.
		ui.popWin.GetComponent<WindowCtrl>().OnCoinOk();
		Engine.Run(3f);
	}

	static void CloudLoad(GameUI ui)
	{
		ui.OnCloudLoad();
		ui.popWin.GetComponent<WindowCtrl>().OnLoadScript();
		Engine.Run(3f);
	}

	[Fact]
	public void CoinsAndPvpScoreAreThereAfterARestart()
	{
		GameUI ui = TestGame.Lobby();
		ui.OnCheat3();
		ui.OnCheat6();

		ui = Restart();
		// Cheat 3 gave 1000 coins and cheat 6 gave a score of 100 at race id 8001. Both are read
		// here after the restart.
		Assert.Equal(1000, myRes.instance.mRes.myCoin);
		Assert.Equal((1000).ToString("N0"), ui.lbCoin.text);
		Assert.Equal(100, PVPmgr.instance.pvp.pvpRaceScore);
		Assert.Equal(8001, PVPmgr.instance.pvp.pvpRaceId);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CloudSaveIsBroughtBackByCloudLoad()
	{
		GameUI ui = TestGame.Lobby();
		ui.OnCheat3();
		ui.OnCheat6();
		CloudSave(ui);
		Assert.False(ui.loadingWin.activeSelf);
		// After the save, the loading window is closed and no back handler is left set.
		Assert.Null(GameManager.instance.OnBack);

		// Coins rise to 2000 and cheat 5 drops the score. Opening the load popup and backing out
		// with OnBack then keeps the 2000.
		ui.OnCheat3();
		ui.OnCheat5();
		Assert.Equal((2000).ToString("N0"), ui.lbCoin.text);
		ui.OnCloudLoad();
		ui.popWin.GetComponent<WindowCtrl>().OnBack();
		Assert.Equal(2000, myRes.instance.mRes.myCoin);

		// A confirmed load brings back the saved 1000 coins and the score of 100.
		CloudLoad(ui);
		Assert.False(ui.loadingWin.activeSelf);
		Assert.Equal(1000, myRes.instance.mRes.myCoin);
		Assert.Equal((1000).ToString("N0"), ui.lbCoin.text);
		Assert.Equal(100, PVPmgr.instance.pvp.pvpRaceScore);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CloudLoadWithoutACloudSaveChangesNothing()
	{
		GameUI ui = TestGame.Lobby();
		ui.OnCheat3();
		// With no cloud save made in this test, the load leaves both windows closed and the 1000
		// coins as they were.
		CloudLoad(ui);
		Assert.False(ui.loadingWin.activeSelf);
		Assert.False(ui.popWin.activeSelf);
		Assert.Equal(1000, myRes.instance.mRes.myCoin);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ChatButtonOpensTheChatWithAnEmptyLineAndBackClosesIt()
	{
		GameUI ui = TestGame.Lobby();
		// The chat input sits beside chatWin under the same parent. It is given text before the
		// chat opens so that the clearing can be seen.
		UIInput line = ui.chatWin.transform.parent.Find("Input").GetComponent<UIInput>();
		line.value = "hello";
		NGUIHost.Click(ui.chatBtn);
		Engine.Run(0.5f);
		Assert.True(ui.chatWin.activeSelf);
		Assert.Equal("", line.value);

		// Escape is pressed, then two seconds pass for the chat window to close.
		PressEscape();
		Engine.Run(2f);
		Assert.False(ui.chatWin.activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void SoundAndGraphicsSettingsApplyAndStayAfterARestart()
	{
		GameUI ui = TestGame.Lobby();
		AudioSource bgm = AccountManager.instance._audio.bgmSource;
		Assert.True(bgm.isPlaying);
		Assert.False(bgm.mute);
		Assert.False(ui.mCurves.enabled);

		// Sound is switched off through the account option, with the stored mSound key removed
		// before OnSoundSetting applies it. Graphics level 1 is stored and read back by
		// setGraphicSetting, which turns the colour curves on.
		myAccount.instance.account.opt.bSound = false;
		EncryptedPlayerPrefs.DeleteKey("mSound");
		AccountManager.instance.OnSoundSetting();
		EncryptedPlayerPrefs.SetInt("graphsetting", 1);
		Assert.Equal(1, ui.setGraphicSetting());
		Assert.True(bgm.mute);
		Assert.True(ui.mCurves.enabled);

		// After the restart the music still plays but stays muted, and the curves stay on.
		ui = Restart();
		bgm = AccountManager.instance._audio.bgmSource;
		Assert.True(bgm.isPlaying);
		Assert.True(bgm.mute);
		Assert.True(ui.mCurves.enabled);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TutorialMarksTheDotOfThePageAtItsCentre()
	{
		TestGame.FreshSave();
		GameScene.Load(GameScene.roots);
		GameUI ui = GameManager.instance.gameUi;
		// A fresh save opens the tutorial, mainBTN[18], with the marker of the first dot on.
		Assert.True(Engine.RunUntil(() => ui.mainBTN[18].activeSelf, 30f));
		Transform dots = ui.mainBTN[18].transform.Find("Dots");
		Assert.True(dots.GetChild(0).GetChild(0).gameObject.activeSelf);

		// Sending OnTriggerEnter to the page's totoCollider with a collider named 1 moves the
		// marker from the first dot to the second.
		ui.mainBTN[18].GetComponentInChildren<totoCollider>().SendMessage("OnTriggerEnter", new GameObject("1").AddComponent<BoxCollider>());
		Assert.False(dots.GetChild(0).GetChild(0).gameObject.activeSelf);
		Assert.True(dots.GetChild(1).GetChild(0).gameObject.activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void BackKeyClosesTheOpenWindowAndInTheLobbyOffersToQuit()
	{
		GameUI ui = TestGame.Lobby();
		// Escape closes, in turn, the quest window mainBTN[17], the tutorial reopened by
		// reTutorial, and the class window (child 20 of popWin). Each close gets a second before
		// the next step.
		ui.OnQuest();
		Engine.Run(0.5f);
		Assert.True(ui.mainBTN[17].activeSelf);
		PressEscape();
		Engine.Run(1f);
		Assert.False(ui.mainBTN[17].activeSelf);

		ui.reTutorial();
		Assert.True(ui.mainBTN[18].activeSelf);
		PressEscape();
		Assert.False(ui.mainBTN[18].activeSelf);
		Engine.Run(1f);

		ui.OnClassWindow();
		Assert.True(ui.popWin.transform.GetChild(20).gameObject.activeSelf);
		PressEscape();
		Assert.False(ui.popWin.activeSelf);
		Engine.Run(1f);

		// With nothing open, Escape shows the quit popup (child 1) and sets timeScale to 0.
		// Holding Escape for half a second closes it again and restores a timeScale of 1.
		PressEscape();
		Assert.True(ui.popWin.transform.GetChild(1).gameObject.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Input.SetKey(KeyCode.Escape, true);
		Engine.Run(0.5f);
		Input.SetKey(KeyCode.Escape, false);
		Assert.False(ui.popWin.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Engine.Run(1f);

		PressEscape();
		Assert.True(ui.popWin.activeSelf);
		Assert.True(ui.popWin.transform.GetChild(1).gameObject.activeSelf);
		// Engine.log is swapped for a list while OnExit runs and restored afterwards, so the
		// Application.Quit line can be found in it.
		List<string> log = new List<string>();
		Action<string> keep = Engine.log;
		Engine.log = log.Add;
		ui.popWin.GetComponent<WindowCtrl>().OnExit();
		Engine.log = keep;
		Assert.Contains("Application.Quit", log);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CheatButtonsGiveExpDollarsCoinsAndCubes()
	{
		GameUI ui = TestGame.Lobby();
		// The steps are 10^34 for EXP and 10^25 for dollars. Half a second of held cheats must
		// give at least 4 of each.
		BigInteger expStep = BigInteger.Parse("10000000000000000000000000000000000");
		BigInteger dollarStep = BigInteger.Parse("10000000000000000000000000");
		ui.OnCheat1();
		ui.OnCheat2();
		Engine.Run(0.5f);
		ui.OnCheat1Release();
		ui.OnCheat2Release();
		BigInteger exp = GV.bigExp / expStep;
		BigInteger dollar = GV.bigDollar / dollarStep;
		Assert.True(exp >= 4);
		Assert.True(dollar >= 4);
		// A further second after both releases leaves the counts unchanged, which shows that
		// releasing stops the gain. The labels show the full amounts through ChangeMoney.
		Engine.Run(1f);
		Assert.Equal(exp, GV.bigExp / expStep);
		Assert.Equal(dollar, GV.bigDollar / dollarStep);
		Assert.Equal(Utility.ChangeMoney(GV.bigExp.ToString()), ui.lbExp.text);
		Assert.Equal(Utility.ChangeMoney(GV.bigDollar.ToString()), ui.lbDollar.text);

		ui.OnCheat3();
		Assert.Equal((1000).ToString("N0"), ui.lbCoin.text);
		// Cheat 7 sets cubes to 10000 and the default class to 3105.
		ui.OnCheat7();
		Assert.Equal(10000, GV.bigCube);
		Assert.Equal(3105, GV.gDefaultCalss);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void RankCheatsMoveThePvpScoreAndRankWithinTheirLimits()
	{
		TestGame.Lobby();
		pvpAccount pvp = PVPmgr.instance.pvp;
		// Cheat 5 leaves score 0 and race id 8000 even at that floor. Cheat 6 raises them to 100
		// and 8001, and cheat 5 brings both back.
		GameManager.instance.gameUi.OnCheat5();
		Assert.Equal(0, pvp.pvpRaceScore);
		Assert.Equal(8000, pvp.pvpRaceId);

		GameManager.instance.gameUi.OnCheat6();
		Assert.Equal(100, pvp.pvpRaceScore);
		Assert.Equal(8001, pvp.pvpRaceId);
		GameManager.instance.gameUi.OnCheat5();
		Assert.Equal(0, pvp.pvpRaceScore);
		Assert.Equal(8000, pvp.pvpRaceId);
		Assert.Empty(Engine.errors);
	}
}
