/*
 * When disabled, hides every child except the first. OnBack runs the GameManager's stored back
 * callback once and then clears it.
 */
using UnityEngine;

public class winMain : MonoBehaviour {
	
	void OnDisable(){
		int childCount = transform.childCount;
		for( int i = 1; i < childCount; ++i ){
            transform.GetChild(i).gameObject.SetActive( false );
        }
	}

    public void OnBack(){
        if( null != MonoSingleton<GameManager>.instance.OnBack )
        {
            MonoSingleton<GameManager>.instance.OnBack();
            MonoSingleton<GameManager>.instance.OnBack = null;
        }
    }
}
