/*
 * Plays the evolution-failure animation and updates its level label through the OnLevel handlers,
 * which run +1 to +4 and back down to 0.
 */
using UnityEngine;

public class evoFail : MonoBehaviour {

	public UILabel lbLevel;

	/// <summary>
	/// The object is activated before the animation is rewound and played.
	/// </summary>
	public void OnInit() {
		lbLevel.text = string.Format ("{0} LEVEL ", 0  );
		Animation mAni = transform.GetComponent<Animation>();
		transform.gameObject.SetActive (true);
		mAni["Revolution_Fail"].time = 0f;
		mAni.Play("Revolution_Fail");
	}

	public void OnLevel01() {
		lbLevel.text = string.Format ("+{0} LEVEL ", 1  );
		AccountManager.instance._audio.OnEvo();
	}

	public void OnLevel02() {
		lbLevel.text = string.Format ("+{0} LEVEL ", 2  );
		AccountManager.instance._audio.OnEvo();
	}

	public void OnLevel03() {
		lbLevel.text = string.Format ("+{0} LEVEL ", 3  );
		AccountManager.instance._audio.OnEvo();
	}

	public void OnLevel04() {
		lbLevel.text = string.Format ("+{0} LEVEL ", 4  );
		AccountManager.instance._audio.OnEvo();
	}
	public void OnLevel05() {
		// OnLevel05 to OnLevel08 count the label back down.
		lbLevel.text = string.Format ("+{0} LEVEL ", 3  );
		AccountManager.instance._audio.OnEvo();
	}
	public void OnLevel06() {
		lbLevel.text = string.Format ("+{0} LEVEL ", 2  );
		AccountManager.instance._audio.OnEvo();
	}
	public void OnLevel07() {
		lbLevel.text = string.Format ("+{0} LEVEL ", 1  );
		AccountManager.instance._audio.OnEvo();
	}
	public void OnLevel08() {
		lbLevel.text = string.Format ("{0} LEVEL ", 0  );
		AccountManager.instance._audio.OnEvo();
	}
}
