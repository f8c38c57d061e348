/*
 * Global game state held in static fields and shared by every screen. It covers race mode and
 * type, currencies kept as BigInteger, the current track, the AI opponent's ids, bonuses from
 * bought items, boost and animation totals, and load and window flags. GVInitialize resets only
 * the per-race values (boost, animation totals, xDel, track count, rank-up, PVP state) and leaves
 * currencies and ids alone.
 */
using System.Numerics;

public static class GV
{
	public static raceMode mRaceMode = raceMode.trainingRace;
	public static raceType mRaceType = raceType.Normal;
	public static PVPRACESTATE mPVPState = PVPRACESTATE.READY;

	public static BigInteger bigExp = 0;
	public static BigInteger bigDollar = 0;
	public static BigInteger bigTotalExp = 0;
	public static BigInteger bigTotalDollar = 0;
	public static BigInteger bigCube = 0;
	public static BigInteger GNuts = 0;
	public static BigInteger SNuts = 0;
	public static BigInteger BNuts = 0;

	public static int gCurrentTrackId = 1000;
	public static int gRaceTrackID = 0;
	public static int gPlayRaceId = 0;
	public static int gDefaultCalss = 0;
	public static int gTrackCount = 0;
	public static int gPitCount = 0;
	public static int gRankUp = 0;

	public static int AiCarRaceCount = 3;
	public static int AiCarId = 0;
	public static int AiCrewId = 0;
	public static int AiSponId = 0;
	public static int AiClassId = 0;

	public static int minCarId = 3024;
	public static int maxCarId = 3033;

	/// <summary>
	/// One bonus per timed shop item, rows 6000 to 6005, stored as a fraction by
	/// GameManager.checkItemTime; 0 means not active.
	/// </summary>
	public static float[] buyedItem = new float[6];

	public static bool boostPress = false;
	public static float gBoost = 0f;
	public static float gEvtBoost = 0f;
	public static float totalAni = 0f;
	public static float totalEvtAni = 0f;
	public static float xDel = 0f;
	public static float gTapEpic1 = 1f;
	public static float gTapEpic2 = 0f;
	public static float gDuraMinus = 1f;
	public static float screwTime = 0f;

	/// <summary>
	/// False while an AccountManager scene-load callback is pending and true after it.
	/// </summary>
	public static bool gEntireLoad = false;
	public static bool runMyCar = false;
	public static bool openSub = false;
	public static bool gHome = false;
	public static bool gWindow = false;
	public static bool bDriverAni = false;
	public static bool changeUserFlag = true;

	public static string gCloudCode;

	public static void GVInitialize()
	{
		boostPress = false;
		gBoost = 0f;
		gEvtBoost = 0f;
		totalAni = 0f;
		totalEvtAni = 0f;
		xDel = 0f;
		gTrackCount = 0;
		gRankUp = 0;
		mPVPState = PVPRACESTATE.READY;
	}
}
