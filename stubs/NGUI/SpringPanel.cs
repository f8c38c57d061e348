// Stand-in for NGUI's SpringPanel: springs its object's local position to the target.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update ()
	{
		Vector3 after = Vector3.Lerp(transform.localPosition, target, 1f - Mathf.Pow(1f - 0.001f * strength, Time.deltaTime * 1000f));
		if ((after - target).sqrMagnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}
		// Only the local position moves; NGUI's version also shifts the UIPanel's clip offset.
		transform.localPosition = after;
	}

	public static SpringPanel Begin (GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}
