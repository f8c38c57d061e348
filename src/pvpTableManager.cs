/*
 * Loads three JSON tables from TextAssets into their status components and marks the data ready.
 * The static Initialize starts a coroutine on the live instance. It calls SetDataFile on the car,
 * class and PVP reward components in that order and waits one frame. It then forces a garbage
 * collection and sets initialized to true.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class pvpTableManager : MonoBehaviour {

    public static pvpTableManager instance;
    public static bool initialized { get; set; }

    public TextAsset CarTable;
    public carStatus carLink;

    public TextAsset CarClassTable;
    public classStatus classLink;

    public TextAsset pvpRewardTable;
    public pvpraceStatus raceLink;

  	void Awake () {
        initialized = false;
        instance = this;

		if (initialized)
			return;
	}
	
	void Start () {
		// Keeps this object across scene loads so the instance and its loaded tables stay
		// available.
		DontDestroyOnLoad( this.gameObject );
	}

    void OnDestroy()
    {
        instance = null;
    }

    public static void Initialize()
    {
        // Before Awake has run, or after this object is destroyed, Initialize does nothing and
        // initialized stays false.
        if (instance == null)
            return;
        instance.StartCoroutine(instance.InitializeByUsingCoroutine1());
    }

    private IEnumerator InitializeByUsingCoroutine1()
    {
        yield return StartCoroutine(InitializeStorageSetFile());
		
		ClearTable();
        // 끝
        initialized = true;
    }

    private IEnumerator InitializeStorageSetFile()
    {
        InitializeStorageLink();

        yield return null;
    }
    /// <summary>
    /// pamram data load to Dictionary
    /// </summary>
    /// <returns></returns>
    void InitializeStorageLink()
    {
		carLink.SetDataFile( CarTable.text );

		classLink.SetDataFile( CarClassTable.text );

		raceLink.SetDataFile( pvpRewardTable.text );


    }

    /// <summary>
    /// remove File
    /// </summary>
    void ClearTable()
    {
        System.GC.Collect();
    }


}
