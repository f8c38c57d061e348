/*
 * Checks that account and PvP records survive a save and reload in a fresh save folder. Each test
 * resets the engine and loads defaults through a new singleton instance, changes values, saves,
 * then resets and builds another instance to read them back. Replacing the singleton before each
 * load makes the asserts read what came back from the save, not the object that wrote it.
 */
using System.Numerics;
using UnityEngine;
using Xunit;

public class SaveTests
{
	[Fact]
	public void NewAccountStartsAtTheFirstTrackAndKeepsWhatIsSaved()
	{
		TestGame.FreshSave();
		Engine.Reset();
		myAccount.instance = new myAccount();
		myAccount.instance.GetAccountInfo();
		myInfo info = myAccount.instance.account.mInfo;
		Assert.Equal(1000, info.currentTrack);
		Assert.Equal(3000, info.currentCarId);
		Assert.Equal(2000, info.currentCrewId);
		Assert.Equal(3100, info.currentClassId);
		// The current car must be the very object in the first list entry, not an equal copy, both
		// here and after the reload.
		Assert.Same(info.mCarList[0], info.mCarInfo);
		Assert.Equal(BigInteger.Zero, GV.bigExp);

		// A 30-digit value is far past the range of long, so this checks that experience is saved
		// as a big integer without loss.
		GV.bigExp = BigInteger.Parse("123456789012345678901234567890");
		// The track is set through the global, and the reload expects it back in
		// mInfo.currentTrack.
		GV.gCurrentTrackId = 1003;
		myAccount.instance.SaveAccountInfo();
		// Clearing the global before reloading makes the later assert prove the value came from
		// the save.
		GV.bigExp = 0;

		Engine.Reset();
		myAccount.instance = new myAccount();
		myAccount.instance.GetAccountInfo();
		Assert.Equal(BigInteger.Parse("123456789012345678901234567890"), GV.bigExp);
		Assert.Equal(1003, myAccount.instance.account.mInfo.currentTrack);
		Assert.Same(myAccount.instance.account.mInfo.mCarList[0], myAccount.instance.account.mInfo.mCarInfo);
	}

	[Fact]
	public void PvpAccountStartsEmptyAndKeepsWhatIsSaved()
	{
		TestGame.FreshSave();
		Engine.Reset();
		PVPmgr.instance = new PVPmgr();
		PVPmgr.instance.GetPVPInfo();
		Assert.Equal(8000, PVPmgr.instance.pvp.pvpRaceId);
		Assert.Empty(PVPmgr.instance.pvp.mListPVP);

		PVPmgr.instance.pvp.mBadgeCount = 100;
		PVPmgr.instance.pvp.mListPVP.Add(new PVPCarInfo());
		// saveOtherInfo is expected to persist both the badge count and the PvP car list.
		PVPmgr.instance.saveOtherInfo();

		Engine.Reset();
		PVPmgr.instance = new PVPmgr();
		PVPmgr.instance.GetPVPInfo();
		Assert.Equal(100, PVPmgr.instance.pvp.mBadgeCount);
		Assert.Single(PVPmgr.instance.pvp.mListPVP);
	}
}
