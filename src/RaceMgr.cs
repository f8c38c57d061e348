/*
 * Wires the victory stand, balloon and cutscene into the GameManager's UI on Awake, then activates
 * the cutscene.
 */
using UnityEngine;

public class RaceMgr : MonoBehaviour {
    public GameObject victory;
    public GameObject ballon;
    public GameObject cutscene;
    private void Awake()
    {
        MonoSingleton<GameManager>.instance.gameUi.VictoryStand = victory;
        // mainBTN must already hold at least twelve slots.
        MonoSingleton<GameManager>.instance.gameUi.mainBTN[11] = ballon;
        MonoSingleton<GameManager>.instance.gameUi.cutScene = cutscene;
        cutscene.SetActive(true);
    }
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
