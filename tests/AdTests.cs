using System;
using UnityEngine;
using Xunit;

public class AdTests
{
	[Fact]
	public void TheServedAdLandsOnEveryBillboardAndOnlyTheOneSeenAtTheServersLevelReportsImpressions()
	{
		TestGame.FreshSave();
		Engine.Reset();
		byte[] png = Billboard.Png(512, 150);
		AdServer server = new AdServer(png, "60", "4");
		Environment.SetEnvironmentVariable("GADGET_BASE_ADDRESS", server.address);
		new GameObject("Camera").AddComponent<Camera>();
		// far covers 0.09% of the screen: under level 4's 0.5%, though the client's own level 1 would pass it
		GameObject[] boards = {
			Billboard.Add(null, new Vector3(0f, 0f, 5f), Vector3.zero, "front"),
			Billboard.Add(null, new Vector3(0f, 0f, 60f), Vector3.zero, "far"),
			Billboard.Add(null, new Vector3(0f, 0f, 5f), new Vector3(0f, 180f, 0f), "turned"),
			Billboard.Add(null, new Vector3(0f, 0f, -5f), Vector3.zero, "behind")
		};
		Engine.Run(1f);
		server.Stop();
		foreach (GameObject board in boards)
			Assert.Equal(png, ((Texture2D)board.GetComponent<MeshRenderer>().material.mainTexture).bytes);
		Assert.Equal(new[] { "/imp_gadget?inv=front", "/imp?inv=front" }, server.impressions);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ViewCheckFailsABillboardTooTallTooThinOnScreenOrHalfOffScreen()
	{
		Engine.Reset();
		new GameObject("Camera").AddComponent<Camera>();
		// angle: sides 10.7 to 1, past level 2's ratio range
		Assert.False(Seen(2, new Vector3(0f, 0f, 5f), Vector3.zero, new Vector3(0.5f, 5.35f, 1f)));
		// edge: a square turned 80 degrees, a side 10 degrees off its diagonal on screen, under level 5's 11.5
		Assert.False(Seen(5, new Vector3(0f, 0f, 4f), new Vector3(0f, 80f, 0f), new Vector3(2f, 2f, 1f)));
		// cut: a big square with its pivot on screen but 43% of it past the right edge; level 8 keeps 80%
		Assert.False(Seen(8, new Vector3(4.8f, 0f, 5f), Vector3.zero, new Vector3(5f, 5f, 1f)));
	}

	[Fact]
	public void ABillboardRolledOnScreenIsStillSeenFromTheFront()
	{
		Engine.Reset();
		new GameObject("Camera").AddComponent<Camera>();
		Assert.True(Seen(1, new Vector3(0f, 0f, 5f), new Vector3(0f, 0f, 10f), Vector3.one));
	}

	static bool Seen(int level, Vector3 position, Vector3 eulerAngles, Vector3 scale)
	{
		GameObject board = new GameObject("Billboard");
		board.transform.position = position;
		board.transform.eulerAngles = eulerAngles;
		board.transform.localScale = scale;
		Viewavaility view = new Viewavaility();
		view.GetparamLevel(level);
		return view.ISViewCheck(board);
	}
}
