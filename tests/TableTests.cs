/*
 * Loads the table scene into a fresh save, starts both table managers and waits up to five seconds
 * for both to report initialized. It then checks lookups in the track, car and crew storages and
 * in the achievement list. Initialization runs over frames, so lookups are only valid after
 * RunUntil returns true.
 */
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
using Xunit;

public class TableTests
{
	[Fact]
	public void TablesLoadFromTheSceneAndAnswerLookups()
	{
		TestGame.FreshSave();
		GameScene.Load(GameScene.tables);
		// The resource record is loaded before the tables, and the first achievement's target is
		// checked after initialization.
		myRes.instance = new myRes();
		myRes.instance.GetMyResource();
		TableManager.Initialize();
		pvpTableManager.Initialize();
		Assert.True(Engine.RunUntil(() => TableManager.initialized && pvpTableManager.initialized, 5f));
		Assert.Empty(Engine.errors);

		Assert.Equal(1000, trackStorage.Get(1000).Track_ID);
		Assert.Equal("3000", carStorage.Get(3000).ID);
		Assert.Equal("2000", crewStorage.Get(2000).ID);
		Assert.Equal(7000, myRes.instance.mRes.mAchieve.listSub[0].currentid);
		Assert.NotEqual(-1.0, myRes.instance.mRes.mAchieve.listSub[0].mTarget);
		// CarTable stays null after initialization, while carStorage still answers lookups.
		Assert.Null(TableManager.instance.CarTable);

		// checkCubeClass maps a cube count to a class id with inclusive upper bounds: 0 and 100
		// give 3100, 101 gives 3101, 1500 gives 3104 and 1501 gives 3105.
		Assert.Equal(3100, carStorage.checkCubeClass(BigInteger.Zero));
		Assert.Equal(3100, carStorage.checkCubeClass(new BigInteger(100)));
		Assert.Equal(3101, carStorage.checkCubeClass(new BigInteger(101)));
		Assert.Equal(3104, carStorage.checkCubeClass(new BigInteger(1500)));
		Assert.Equal(3105, carStorage.checkCubeClass(new BigInteger(1501)));
		// An id missing from the table throws instead of returning null.
		Assert.Throws<KeyNotFoundException>(() => carStorage.Get(2999));
	}
}
