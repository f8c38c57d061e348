// Stand-in for NGUI's NGUITools: the helpers the game calls.
using UnityEngine;

public static class NGUITools
{
	public static T FindInParents<T> (GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
			foreach (Component comp in t.gameObject.components)
				if (comp is T)
					return (T)comp;
		return go.GetComponent<T>();
	}

	public static Camera FindCameraForLayer (int layer)
	{
		int layerMask = 1 << layer;
		foreach (Camera cam in Camera.allCameras)
			if ((cam.cullingMask & layerMask) != 0)
				return cam;
		return null;
	}

	public static GameObject AddChild (GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		// A null parent throws here; NGUI's AddChild checks it and leaves the copy unparented.
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}
}
