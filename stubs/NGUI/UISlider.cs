// Stand-in for NGUI's UISlider: its value, and the change sent to a receiver's method.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName;

	float mValue = 1f;

	/// <summary>Kept between 0 and 1; setting it sends the value to functionName on eventReceiver, when there is one.</summary>
	public float sliderValue
	{
		get { return mValue; }
		set
		{
			mValue = Mathf.Clamp01(value);
			if (eventReceiver != null) eventReceiver.SendMessage(functionName, mValue, SendMessageOptions.DontRequireReceiver);
		}
	}
}
