// Stand-in for NGUI's UITweener (the duration and the elapsed share of it) and TweenAlpha: moves a panel's alpha to a target over a duration of game time.
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public float duration = 1f;
	protected float startTime;

	protected float Factor { get { return duration <= 0f ? 1f : Mathf.Clamp01((Time.time - startTime) / duration); } }
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float alpha
	{
		get { UIPanel panel = GetComponent<UIPanel>(); return panel != null ? panel.alpha : 1f; }
		set { UIPanel panel = GetComponent<UIPanel>(); if (panel != null) panel.alpha = value; }
	}

	void Update()
	{
		float factor = Factor;
		alpha = Mathf.Lerp(from, to, factor);
		if (factor >= 1f) enabled = false;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = go.GetComponent<TweenAlpha>();
		if (comp == null) comp = go.AddComponent<TweenAlpha>();
		comp.from = comp.alpha;
		comp.to = alpha;
		comp.duration = duration;
		comp.startTime = Time.time;
		comp.enabled = true;
		if (duration <= 0f) { comp.alpha = alpha; comp.enabled = false; }
		return comp;
	}
}
