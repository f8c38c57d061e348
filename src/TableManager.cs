/*
 * Runs the one-time loading of the game tables: it holds the JSON TextAssets and the storage
 * components they feed, survives scene loads, and exposes a static initialized flag. Initialize
 * starts a coroutine on the single instance. The coroutine passes each asset's text to its
 * storage, waits one frame, releases the asset references and then sets initialized to true.
 */
using System;
using System.Collections;
using UnityEngine;

public class TableManager : MonoBehaviour
{
	/// <summary>
	/// Awake sets this to false; it becomes true only when the load coroutine ends, which is at
	/// least one frame after Initialize.
	/// </summary>
	public static bool initialized { get; set; }

	private void Awake()
	{
		TableManager.initialized = false;
		TableManager.instance = this;
	}

	private void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	private void OnDestroy()
	{
		TableManager.instance = null;
	}

	public static void Initialize()
	{
		// If called before Awake or after OnDestroy, this does nothing and initialized stays
		// false.
		if (TableManager.instance == null)
		{
			return;
		}
		TableManager.instance.StartCoroutine(TableManager.instance.InitializeByUsingCoroutine1());
	}

	private IEnumerator InitializeByUsingCoroutine1()
	{
		// The tables must be parsed before ClearTable runs; clearing them first would make
		// InitializeStorageLink return early at the CarTable check.
		yield return base.StartCoroutine(this.InitializeStorageSetFile());
		this.ClearTable();
		TableManager.initialized = true;
		yield break;
	}

	private IEnumerator InitializeStorageSetFile()
	{
		this.InitializeStorageLink();
		yield return null;
		yield break;
	}

	private void InitializeStorageLink()
	{
		// CarTable is the only asset checked. After ClearTable has run, a repeat Initialize skips
		// all loading and only sets initialized again. The other assets and links must all be
		// assigned, or the calls below throw.
		if (this.CarTable == null)
		{
			return;
		}
		this.carLink.SetDataFile(this.CarTable.text);
		this.carLink.SetDataClassFile(this.CarClassTable.text);
		this.crewLink.SetDataFile(this.CrewTable.text);
		this.trackLink.SetDataFile(this.TrackTable.text);
		this.epicLink.SetDataFile(this.EpicTable.text);
		this.epicLink.setMatDataFile(this.matTable.text);
		this.shopLink.SetDataFile(this.shopTable.text);
		this.sponLink.SetDataFile(this.sponTable.text);
		this.aiLink.SetDataFile(this.aiTable.text);
		// achieveLink reads myRes.instance while loading, so that object must already exist at
		// this point.
		this.achieveLink.SetDataFile(this.achieveTable.text);
		this.amountLink.SetDataFile(this.amountTable.text);
	}

	private void ClearTable()
	{
		this.CarTable = null;
		this.CrewTable = null;
		this.TrackTable = null;
		this.EpicTable = null;
		this.shopTable = null;
		this.sponTable = null;
		this.CarClassTable = null;
		this.matTable = null;
		this.achieveTable = null;
		this.amountTable = null;
		this.aiTable = null;
		// Forces a collection after the assets are released, so the memory held by their text can
		// be reclaimed.
		GC.Collect();
	}

	public static TableManager instance;

	public TextAsset CarTable;

	public TextAsset CarClassTable;

	public carStorage carLink;

	public TextAsset CrewTable;

	public crewStorage crewLink;

	public TextAsset TrackTable;

	public trackStorage trackLink;

	public TextAsset LanuguageTables;

	public LangStorage LangLink;

	public TextAsset EpicTable;

	public TextAsset matTable;

	public epicStorage epicLink;

	public TextAsset shopTable;

	public shopStorage shopLink;

	public TextAsset sponTable;

	public sponStorage sponLink;

	public TextAsset aiTable;

	public AIStorage aiLink;

	public TextAsset achieveTable;

	public AchieveStorage achieveLink;

	public TextAsset amountTable;

	public AmountStorage amountLink;
}
