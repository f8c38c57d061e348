/*
 * When disabled, hides every child except the first. OnBack runs the GameManager's stored back
 * callback once and then clears it. OnExit quits through a platform-specific call.
 */
using UnityEngine;

public class popupMain : MonoBehaviour {


    void OnDisable(){
		int childCount = transform.childCount;
		// The index starts at 1, so child 0 stays active.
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

    public void OnExit(){

        if( Application.isEditor ) {
        }
        else if( Application.platform == RuntimePlatform.Android ) {
            androidClass.Quit();
        }
        else if( Application.platform == RuntimePlatform.IPhonePlayer ) {
            Application.Quit();
        }
    }
}
