// Stand-in for NGUI's NGUITools: activating and deactivating GUI objects.
using UnityEngine;

public static class NGUITools
{
	/// <summary>The same as the object's own SetActive.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}
}
