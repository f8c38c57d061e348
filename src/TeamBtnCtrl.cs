/*
 * Wires three UI buttons to handler methods by name; the third one runs the game manager's pending
 * back callback and then clears it.
 */
using UnityEngine;

public class TeamBtnCtrl : MonoBehaviour {

	public GameObject[] btns;
	public MainWinCtrl _winCtrl;
	void Awake()
	{
		btns [0].transform.GetComponent<UIButton> ().onClick.Add (new EventDelegate (this, "OnBefore"));
		btns [1].transform.GetComponent<UIButton> ().onClick.Add (new EventDelegate (this, "OnNext"));
		btns [2].transform.GetComponent<UIButton> ().onClick.Add (new EventDelegate (this, "OnBack"));
	}

	public void OnBefore ()
	{

	}

	public void OnNext ()
	{
	
	}

	public void OnBack ()
    {
        if (MonoSingleton<GameManager>.instance.OnBack != null)
        {
			MonoSingleton<GameManager>.instance.OnBack();
			// Clearing the callback after calling it means each assigned callback runs at most
			// once.
			MonoSingleton<GameManager>.instance.OnBack = null;
			return;
        }
    }
}
