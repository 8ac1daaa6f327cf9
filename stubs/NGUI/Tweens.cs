// Stand-in for the NGUI toolkit's tweens: UITweener with TweenScale, TweenColor and
// TweenTransform, and UIButtonTween, which plays its target's tweens (on a click too, while
// enabled; backwards when its playDirection is Reverse) and, when they have all ended, sends
// callWhenFinished to eventReceiver.
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Forward = 1 }
}

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }

	public Method method = Method.Linear;
	public float duration = 0.5f;

	float _factor;
	bool _forward = true;
	internal UIButtonTween owner;

	/// <summary>Plays towards the end (forward) or back to the start; from the far end it starts over.</summary>
	public void Play(bool forward)
	{
		if (forward != _forward || _factor == (forward ? 1f : 0f)) _factor = forward ? 0f : 1f;
		_forward = forward;
		enabled = true;
	}

	public void Reset()
	{
		_factor = _forward ? 0f : 1f;
		Sample(_factor);
	}

	void Update()
	{
		_factor = Mathf.Clamp01(_factor + (_forward ? 1 : -1) * Time.deltaTime / Mathf.Max(duration, 0.0001f));
		Sample(_factor);
		if (_factor != (_forward ? 1f : 0f)) return;
		enabled = false;
		if (owner != null) owner.TweenFinished();
	}

	protected abstract void Sample(float t);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample(float t) { transform.localScale = Vector3.Lerp(from, to, t); }
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	protected override void Sample(float t)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, t);
	}
}

public class TweenTransform : UITweener
{
	public Transform from, to;
	protected override void Sample(float t)
	{
		if (from == null || to == null) return;
		transform.position = Vector3.Lerp(from.position, to.position, t);
		transform.rotation = Quaternion.Slerp(from.rotation, to.rotation, t);
	}
}

public class UIButtonTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;
	public GameObject eventReceiver;
	public string callWhenFinished;

	readonly List<UITweener> _playing = new List<UITweener>();

	void OnClick()
	{
		if (enabled) Play(true);
	}

	public void Play(bool forward)
	{
		GameObject target = tweenTarget == null ? gameObject : tweenTarget;
		_playing.Clear();
		foreach (UITweener tw in target.GetComponents<UITweener>())
		{
			tw.owner = this;
			tw.Play(forward == (playDirection == AnimationOrTween.Direction.Forward));
			_playing.Add(tw);
		}
	}

	internal void TweenFinished()
	{
		if (_playing.Count == 0 || _playing.Exists(tw => tw.enabled)) return;
		_playing.Clear();
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished, this);
	}
}
