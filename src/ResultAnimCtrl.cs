/*
 * Exposes restartAnim, which has an empty body and does nothing.
 */
using UnityEngine;

public class resultAnimCtrl : MonoBehaviour
{
	public void restartAnim()
	{
	}
}
