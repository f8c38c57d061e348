/*
 * Starts from a fresh save twice. The first run waits for the tutorial window, mainBTN[18], then
 * goes to the lobby with track 1000, car 3000 and zero EXP and dollars. It then lets training run
 * until two sessions have earned EXP. After Engine.Quit and with bigExp zeroed in memory, the
 * second load must skip the tutorial and bring the same EXP back from the save.
 */
using UnityEngine;
using Xunit;

public class LobbyTests
{
	[Fact]
	public void FirstStartShowsTheTutorialThenTheLobbyAndASecondStartContinues()
	{
		TestGame.FreshSave();
		GameScene.Load(GameScene.roots);
		GameUI ui = GameManager.instance.gameUi;
		Assert.True(Engine.RunUntil(() => ui.mainBTN[18].activeSelf, 30f));
		GameScene.ToLobby();
		Assert.False(ui.loadingWin.activeSelf);
		Assert.Equal(1000, myAccount.instance.account.mInfo.currentTrack);
		Assert.Equal(3000, myAccount.instance.account.mInfo.currentCarId);
		Assert.Equal(1000, GameManager.instance.gameUi.getTrackStorage.Track_ID);
		Assert.Equal("0", ui.lbExp.text);
		Assert.Equal("0", ui.lbDollar.text);

		Assert.True(Engine.RunUntil(() => myAccount.instance.account.mInfo.TrainingCount >= 2, 60f));
		Assert.True(GV.bigExp > 0);
		Assert.Equal(Utility.ChangeMoney(GV.bigExp.ToString()), ui.lbExp.text);
		System.Numerics.BigInteger exp = GV.bigExp;
		Engine.Quit();
		GV.bigExp = 0;

		GameScene.Load(GameScene.roots);
		ui = GameScene.ToLobby();
		Assert.False(ui.mainBTN[18].activeSelf);
		Assert.Equal(exp, GV.bigExp);
		Assert.Equal(Utility.ChangeMoney(exp.ToString()), ui.lbExp.text);
		Assert.Empty(Engine.errors);
	}
}
