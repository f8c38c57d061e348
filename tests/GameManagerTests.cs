/*
 * Checks two lobby rules through the game's shared singletons. The first is the car price that
 * changecarbuyDollar stores in the private carbuyDollar field, read by reflection before and after
 * epic 4006 reaches level 5. The second is the breward flag of the first achievement track as
 * increaseOtherAchievement reports progress.
 */
using System.Numerics;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GameManagerTests
{
	[Fact]
	public void AnEpicLevelLowersTheNextCarsPrice()
	{
		GameUI ui = TestGame.Lobby();
		FieldInfo price = typeof(GameUI).GetField("carbuyDollar", BindingFlags.NonPublic | BindingFlags.Instance);
		ui.changecarbuyDollar();
		BigInteger full = (BigInteger)price.GetValue(ui);
		Assert.True(full > 0);

		myRes.instance.mRes.listEpicSet1.Find(e => e.epicId == 4006).epiclv = 5;
		ui.changecarbuyDollar();
		int percent = (int)(AmountStorage.Get(5).D_4006 * 100);
		Assert.True(percent > 0);
		// D_4006 is treated as a percentage scaled by 100 and then divided by 10000, with
		// BigInteger division truncating. For example, D_4006 of 5 gives 500, so a price of 10000
		// drops by 500 to 9500.
		Assert.Equal(full - full * percent / 10000, (BigInteger)price.GetValue(ui));
	}

	[Fact]
	public void ReachingAnAchievementGoalMakesItClaimable()
	{
		GameUI ui = TestGame.Lobby();
		subAchieveInfo track = myRes.instance.mRes.mAchieve.listSub[0];
		GameManager.instance.increaseOtherAchievement(1, 1004);
		Assert.False(track.breward);
		GameManager.instance.increaseOtherAchievement(1, 1005);
		Assert.True(track.breward);
		Assert.False(myRes.instance.mRes.mAchieve.listSub[1].breward);
		Assert.Empty(Engine.errors);
	}
}
