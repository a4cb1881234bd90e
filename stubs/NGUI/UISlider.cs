// Stand-in for NGUI's UISlider: its value, and the change sent to a receiver's method.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public delegate void OnValueChange(float val);

	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public OnValueChange onValueChange;

	float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mValue == val) return;
			mValue = val;
			if (onValueChange != null) onValueChange(val);
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, val, SendMessageOptions.DontRequireReceiver);
		}
	}
}
