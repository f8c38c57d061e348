using UnityEngine;

/// <summary>
/// Tutorial pages in a scroll view. totoCollider reports the page that reaches the centre by its
/// name (the page number), and that page's dot, child 0 of its slot under "Dots", is marked.
/// </summary>
public class TutorialCtrl : MonoBehaviour
{
	public void setInit(int idx)
	{
		changeValue(idx.ToString());
	}

	public void changeValue(string idx)
	{
		int iValue = 0;
		if(!int.TryParse(idx, out iValue)) return;

		Transform dots = transform.Find("Dots");
		for(int i = 0; i < dots.childCount; i++)
		{
			dots.GetChild(i).GetChild(0).gameObject.SetActive(false);
		}
		dots.GetChild(iValue).GetChild(0).gameObject.SetActive(true);
	}
}
