/*
 * Publishes the scene's three drag objects and city object through the GameManager singleton for
 * other code to use.
 */
using UnityEngine;

public class EventMgr : MonoBehaviour {
    /// <summary>
    /// Awake precedes Start, so the references are ready early.
    /// </summary>
    private void Awake()
    {
        MonoSingleton<GameManager>.instance.drag1Obj = drag1;
        MonoSingleton<GameManager>.instance.drag2Obj = drag2;
        MonoSingleton<GameManager>.instance.drag3Obj = drag3;

        MonoSingleton<GameManager>.instance.cityObj = city;
    }
    public GameObject drag3;
    public GameObject drag1;
    public GameObject drag2;
    public GameObject city;
    // Use this for initialization
    void Start () {
		
	}
}
