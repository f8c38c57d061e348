using UnityEngine;

/// <summary>
/// The chat window opens with an empty input line.
/// </summary>
public class chatScript : MonoBehaviour
{
	public void OnInit()
	{
		transform.Find("Input").GetComponent<UIInput>().value = string.Empty;
	}
}
