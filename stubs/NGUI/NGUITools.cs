// Stand-in for NGUI's NGUITools: activating and deactivating GUI objects.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// Activating an object whose direct children are all inactive activates the whole subtree;
	/// deactivating clears only the object's own flag.
	/// </summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (!go) return;
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		foreach (Transform child in t)
		{
			if (child.gameObject.activeSelf) return;
		}
		foreach (Transform child in t) Activate(child);
	}
}
