/*
 * Shows one judgement text at a time: showText hides the first four entries, then a coroutine
 * shows the chosen entry for one play of a clip.
 */
using UnityEngine;
using System.Collections;

public class judgeTextCtrl : MonoBehaviour
{
  
	public GameObject[] mText;

	Animation _Anim;

	private void Awake()
	{
		_Anim = GetComponent<Animation> ();
	}

	public void showText( int idx )
	{
		for( int i = 0; i < 4; ++i )
		{
			if( mText[i].activeSelf == true )
				mText[i].SetActive( false );
		}

		StartCoroutine ("AnimationPlay", idx);
	}

	IEnumerator AnimationPlay( int idx  )
	{
		mText [idx].SetActive (true);

		// The wait equals the clip length, so the text hides when the animation ends.
		float tmp = _Anim ["judgmentText_1"].length;

		_Anim ["judgmentText_1"].time = 0f;
		_Anim.Play ("judgmentText_1");

		yield return new WaitForSeconds (tmp);

		mText [idx].SetActive (false);
	}
}
