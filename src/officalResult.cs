/*
 * Holds one public race-result method whose body contains no statements.
 */
using UnityEngine;

public class officalResult : MonoBehaviour
{
	public void OfficailRaceResult()
	{
	}
}
