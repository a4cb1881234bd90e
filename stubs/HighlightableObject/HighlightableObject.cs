// Stand-in for the Highlighting System's HighlightableObject: it keeps the flashing state and draws nothing.
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
	/// <summary>True while the object flashes.</summary>
	public bool Flashing { get; private set; }

	public void FlashingOn(float freq)
	{
		Flashing = true;
	}

	public void FlashingOff()
	{
		Flashing = false;
	}

	public void ReinitMaterials()
	{
	}
}
