/*
 * Runs a car colour picker whose child 0 closes the menu and whose children 1 and up are colours.
 * Start gives each child without a UIEventTrigger a press handler that calls OnColor with the
 * child index. onInit caches each colour's highlight object and sets the selection. The open and
 * close coroutines show or hide the buttons. Picking a different colour while the menu is open
 * calls changeCarColor.
 */
using UnityEngine;
using System.Collections;

public class goldcarColorCtrl : MonoBehaviour
{
	public GameObject[] btns;
	/// <summary>
	/// Indexed by child index; entry 0 stays null, so every loop over it starts at 1.
	/// </summary>
	GameObject[] btnsSelect;

	Animation _anim;

	int selectIdx = 0;
	bool bOpen = false;

	void Awake()
	{
		_anim = transform.GetComponent< Animation>();
	}
	private void OnDisable()
	{
	}

	void Start()
	{
		for( int i = 0, count = transform.childCount; i < count; ++i)
		{
			Transform tr = transform.GetChild( i);
			UIEventTrigger eventComponent = tr.GetComponent<UIEventTrigger>();
			if( eventComponent == null)
			{
				// The parameter is the child index, so child order must match the btns and
				// btnsSelect order.
				EventDelegate ed = new EventDelegate( this, "OnColor");
				ed.parameters[ 0] = new EventDelegate.Parameter( i);
				tr.gameObject.AddComponent< UIEventTrigger>().onPress.Add( ed);
			}
		}
	}

	public void onInit( int idx)
	{
		// Filled once, from child 2 of each colour child; later changes to the hierarchy are not
		// picked up.
		if( btnsSelect == null)
		{
			int count = transform.childCount;
			btnsSelect = new GameObject[ count];
			for( int i = 1; i < count; ++i)
			{
				Transform tr = transform.GetChild( i);
				btnsSelect[ i] = tr.GetChild( 2).gameObject;
			}
		}


		selectIdx = idx;
		// If the menu is open, onInit only closes it, and the close coroutine shows the new
		// selection.
		if( bOpen == true)
		{
			StartCoroutine( "Color_Close");
			bOpen = false;
			return;
		}

		for( int i = 1; i < btns.Length; ++i)
		{
			if( i == idx)
			{
				if( btns[ i].activeSelf == false)
				btns[ i].SetActive( true);
				if( btnsSelect[ i].activeSelf == false)
					btnsSelect[ i].SetActive( true);
			}
			else
			{
				if( btns[ i].activeSelf == true)
				btns[ i].SetActive( false);
				if( btnsSelect[ i].activeSelf == true)
					btnsSelect[ i].SetActive( false);
			}
		}
	}

	public void OnColor_Open()
	{
		StartCoroutine( "Color_Open");
	}

	IEnumerator Color_Open()
	{
		float time = _anim[ "Car_Color_Open"].length;
		// 애니 실행
		_anim.Play( "Car_Color_Open");
		// 버튼 활성화
		for( int i = 0; i < btns.Length; ++i)
		{
			btns[ i].SetActive( true);
		}
		// 선택 버튼만 활성화
		for( int i = 1; i < btnsSelect.Length; ++i)
		{
			if( i == selectIdx)
			{
				if( btnsSelect[ i].activeSelf == false)
					btnsSelect[ i].SetActive( true);
			}
			else 
			{
				if( btnsSelect[ i].activeSelf == true)
					btnsSelect[ i].SetActive( false);
			}
		}
		yield return new WaitForSeconds( time);
		// The coroutine ends after the clip length and does no work after the wait.
		yield return null;
	}
	IEnumerator Color_Close()
	{
		float time = _anim[ "Car_Color_Close"].length;
		_anim.Play( "Car_Color_Close");
		// 버튼 비활성화
		for( int i = 0; i < btns.Length; ++i)
		{
			btns[ i].SetActive( false);
		}
		// 선택 버튼만 활성화
		for( int i = 1; i < btnsSelect.Length; ++i)
		{
			btnsSelect[ i].SetActive( false);
		}
		// When closed, only the selected button and its highlight stay visible.
		btns[ selectIdx].SetActive( true);
		btnsSelect[ selectIdx].SetActive( true);
		yield return new WaitForSeconds( time);
		yield return null;
	}

	void OnColor( int idx)
	{
		if( idx == 0)
		{
			StartCoroutine( "Color_Close");
			bOpen = false;
		}
		else
		{
			// A hidden btns[0] means the menu is closed, so any colour press first opens it
			// instead of selecting.
			if( btns[ 0].activeSelf == false)
			{
				StartCoroutine( "Color_Open");
				bOpen = true;
				return;
			}
			if( idx != selectIdx)
			{
				selectIdx = idx;
				GameManager.instance.gameUi.getPVPMgr.changeCarColor( idx);
				for( int i = 1; i < btns.Length; ++i)
				{
					if( i == selectIdx)
					{
						if( btnsSelect[ i].activeSelf == false)
							btnsSelect[ i].SetActive( true);
					}
					else 
					{
						if( btnsSelect[ i].activeSelf == true)
							btnsSelect[ i].SetActive( false);
					}
				}
			}
		}
	}
}
