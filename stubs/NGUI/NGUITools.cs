// Stand-in for NGUI's NGUITools: activating and deactivating GUI objects.
using UnityEngine;

public static class NGUITools
{
	/// <summary>GameObject.SetActive on the object; a missing one is skipped.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}
}
