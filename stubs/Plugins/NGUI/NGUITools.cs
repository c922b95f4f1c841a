// Stand-in for the NGUI plug-in (3.x): NGUITools and NGUIText, the helpers the game calls.
using UnityEngine;

public static class NGUITools
{
	/// <summary>The T on this object or the nearest of its parents; null if none has one.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		return FindInParents<T>(go.transform);
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>
	/// An enabled camera, on an active object (cameras render every layer); one whose own object is
	/// on that layer first. Null if none.
	/// </summary>
	public static Camera FindCameraForLayer(int layer)
	{
		Camera found = null;
		foreach (Camera cam in Object.FindObjectsOfType<Camera>())
		{
			if (cam == null || !cam.enabled) continue;
			if (cam.gameObject.layer == layer) return cam;
			if (found == null) found = cam;
		}
		return found;
	}

	/// <summary>Puts every object below t (not t itself) on the layer.</summary>
	public static void SetChildLayer(Transform t, int layer)
	{
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			child.gameObject.layer = layer;
			SetChildLayer(child, layer);
		}
	}
}

public static class NGUIText
{
	/// <summary>The colour as the hex digits "RRGGBB" of an NGUI colour tag ([RRGGBB]text[-]).</summary>
	public static string EncodeColor(Color c)
	{
		return Channel(c.r).ToString("X2") + Channel(c.g).ToString("X2") + Channel(c.b).ToString("X2");
	}

	static int Channel(float v)
	{
		return Mathf.Clamp(Mathf.RoundToInt(v * 255f), 0, 255);
	}
}
