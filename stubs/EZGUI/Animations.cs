// Stand-in for the EZ GUI kit's animations (not the real library): a small working replacement written from this project's callers.
using System.Collections.Generic;
using UnityEngine;

// Base of every running animation (and of the panels' transitions). Time is unscaled: realtimeSinceStartup, so a
// game paused with Time.timeScale = 0 still animates its menus.
public abstract class EZAnimation
{
	public enum ANIM_MODE { To, By, FromTo }

	public delegate float Interpolator(float time, float start, float delta, float duration);
	public delegate void CompletionDelegate(EZAnimation anim);

	public bool running;
	public bool paused;
	protected ANIM_MODE mode;
	protected Interpolator interpolator;
	protected float duration;
	protected float delay;
	CompletionDelegate startDelegate;
	CompletionDelegate completedDelegate;
	float startTime;
	float pausedAt;
	bool begun;

	public abstract object GetSubject();
	protected abstract bool SubjectGone { get; }
	protected abstract void Begin();
	protected abstract void Apply(float time);
	protected abstract void ApplyEnd();

	protected void Run(ANIM_MODE m, Interpolator interp, float dur, float delaySeconds, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		mode = m;
		interpolator = interp ?? linear;
		duration = dur;
		delay = delaySeconds;
		startDelegate = startDel;
		completedDelegate = endDel;
		startTime = Time.realtimeSinceStartup;
		running = true;
		EZAnimator.instance.Add(this);
	}

	internal bool Step(float now)
	{
		if (!running)
			return false;
		if (paused)
			return true;
		if (SubjectGone)
		{
			running = false;
			return false;
		}
		float t = now - startTime - delay;
		if (t < 0f)
			return true;
		if (!begun)
		{
			begun = true;
			Begin();
			Call(startDelegate);
			if (!running)
				return false;
		}
		if (t >= duration)
		{
			Finish();
			return false;
		}
		Apply(t);
		return true;
	}

	void Finish()
	{
		ApplyEnd();
		running = false;
		Call(completedDelegate);
	}

	void Call(CompletionDelegate del)
	{
		if (del == null)
			return;
		try { del(this); }
		catch (System.Exception e) { EZGUIUtil.Report(GetType().Name + " delegate", e); }
	}

	internal void Pause()
	{
		if (!running || paused)
			return;
		paused = true;
		pausedAt = Time.realtimeSinceStartup;
	}

	internal void Unpause()
	{
		if (!paused)
			return;
		paused = false;
		startTime += Time.realtimeSinceStartup - pausedAt;
	}

	// Stops where it is; the end delegate is not called.
	public void Stop()
	{
		running = false;
	}

	protected float Ease(float t, float start, float delta)
	{
		return interpolator(t, start, delta, duration);
	}

	protected Vector3 Ease(float t, Vector3 start, Vector3 end)
	{
		return new Vector3(Ease(t, start.x, end.x - start.x), Ease(t, start.y, end.y - start.y), Ease(t, start.z, end.z - start.z));
	}

	protected Color Ease(float t, Color start, Color end)
	{
		return new Color(Ease(t, start.r, end.r - start.r), Ease(t, start.g, end.g - start.g), Ease(t, start.b, end.b - start.b), Ease(t, start.a, end.a - start.a));
	}

	// Robert Penner's easing equations.
	public static float linear(float time, float start, float delta, float duration)
	{
		return delta * time / duration + start;
	}

	public static float expIn(float time, float start, float delta, float duration)
	{
		return time == 0f ? start : delta * Mathf.Pow(2f, 10f * (time / duration - 1f)) + start;
	}

	public static float expOut(float time, float start, float delta, float duration)
	{
		return time == duration ? start + delta : delta * (1f - Mathf.Pow(2f, -10f * time / duration)) + start;
	}

	public static float expInOut(float time, float start, float delta, float duration)
	{
		if (time == 0f)
			return start;
		if (time == duration)
			return start + delta;
		time /= duration / 2f;
		if (time < 1f)
			return delta / 2f * Mathf.Pow(2f, 10f * (time - 1f)) + start;
		return delta / 2f * (2f - Mathf.Pow(2f, -10f * (time - 1f))) + start;
	}

	public static float backIn(float time, float start, float delta, float duration)
	{
		const float s = 1.70158f;
		time /= duration;
		return delta * time * time * ((s + 1f) * time - s) + start;
	}

	public static float backOut(float time, float start, float delta, float duration)
	{
		const float s = 1.70158f;
		time = time / duration - 1f;
		return delta * (time * time * ((s + 1f) * time + s) + 1f) + start;
	}

	public static float elasticOut(float time, float start, float delta, float duration)
	{
		if (time == 0f)
			return start;
		time /= duration;
		if (time == 1f)
			return start + delta;
		float p = duration * 0.3f;
		float s = p / 4f;
		return delta * Mathf.Pow(2f, -10f * time) * Mathf.Sin((time * duration - s) * (2f * Mathf.PI) / p) + delta + start;
	}

	public static float elasticInOut(float time, float start, float delta, float duration)
	{
		if (time == 0f)
			return start;
		time /= duration / 2f;
		if (time == 2f)
			return start + delta;
		float p = duration * (0.3f * 1.5f);
		float s = p / 4f;
		time -= 1f;
		if (time < 0f)
			return -0.5f * (delta * Mathf.Pow(2f, 10f * time) * Mathf.Sin((time * duration - s) * (2f * Mathf.PI) / p)) + start;
		return delta * Mathf.Pow(2f, -10f * time) * Mathf.Sin((time * duration - s) * (2f * Mathf.PI) / p) * 0.5f + delta + start;
	}
}

// Shared by the transform animations: To goes from the current value to dest, By from the current value to current + dest,
// FromTo (or any mode given an explicit start) from start to dest (By: to start + dest).
public abstract class EZTransformAnimation : EZAnimation
{
	protected GameObject subject;
	Vector3 start;
	Vector3 dest;
	bool hasStart;
	Vector3 from;
	Vector3 to;

	protected abstract Vector3 Value { get; set; }

	public override object GetSubject()
	{
		return subject;
	}

	protected override bool SubjectGone
	{
		get { return subject == null; }
	}

	protected void Run(GameObject sub, ANIM_MODE m, bool withStart, Vector3 s, Vector3 d, Interpolator interp, float dur, float del, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		subject = sub;
		hasStart = withStart;
		start = s;
		dest = d;
		Run(m, interp, dur, del, startDel, endDel);
	}

	protected override void Begin()
	{
		from = hasStart ? start : Value;
		to = mode == ANIM_MODE.By ? from + dest : dest;
		Value = from;
	}

	protected override void Apply(float time)
	{
		Value = Ease(time, from, to);
	}

	protected override void ApplyEnd()
	{
		Value = to;
	}
}

public class AnimatePosition : EZTransformAnimation
{
	protected override Vector3 Value
	{
		get { return subject.transform.localPosition; }
		set { subject.transform.localPosition = value; }
	}

	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimatePosition a = new AnimatePosition();
		a.Run(sub, mode, mode == ANIM_MODE.FromTo, sub.transform.localPosition, dest, interp, dur, delay, startDel, del);
		return a;
	}

	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimatePosition a = new AnimatePosition();
		a.Run(sub, mode, true, start, dest, interp, dur, delay, startDel, del);
		return a;
	}
}

public class AnimateScale : EZTransformAnimation
{
	protected override Vector3 Value
	{
		get { return subject.transform.localScale; }
		set { subject.transform.localScale = value; }
	}

	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimateScale a = new AnimateScale();
		a.Run(sub, mode, mode == ANIM_MODE.FromTo, sub.transform.localScale, dest, interp, dur, delay, startDel, del);
		return a;
	}

	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimateScale a = new AnimateScale();
		a.Run(sub, mode, true, start, dest, interp, dur, delay, startDel, del);
		return a;
	}
}

public class AnimateRotation : EZTransformAnimation
{
	protected override Vector3 Value
	{
		get { return subject.transform.localEulerAngles; }
		set { subject.transform.localEulerAngles = value; }
	}

	public static AnimateRotation Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimateRotation a = new AnimateRotation();
		a.Run(sub, mode, mode == ANIM_MODE.FromTo, sub.transform.localEulerAngles, dest, interp, dur, delay, startDel, del);
		return a;
	}

	public static AnimateRotation Do(GameObject sub, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimateRotation a = new AnimateRotation();
		a.Run(sub, mode, true, start, dest, interp, dur, delay, startDel, del);
		return a;
	}
}

// Scales up by the magnitude and back: localScale = start + magnitude * sin(pi * t / duration), ending at start.
public class PunchScale : EZAnimation
{
	GameObject subject;
	Vector3 magnitude;
	Vector3 start;

	public override object GetSubject()
	{
		return subject;
	}

	protected override bool SubjectGone
	{
		get { return subject == null; }
	}

	public static PunchScale Do(GameObject sub, Vector3 mag, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		PunchScale a = new PunchScale();
		a.subject = sub;
		a.magnitude = mag;
		a.Run(ANIM_MODE.By, linear, dur, delay, startDel, del);
		return a;
	}

	protected override void Begin()
	{
		start = subject.transform.localScale;
	}

	protected override void Apply(float time)
	{
		subject.transform.localScale = start + magnitude * Mathf.Sin(Mathf.PI * time / duration);
	}

	protected override void ApplyEnd()
	{
		subject.transform.localScale = start;
	}
}

// Colour fades: To/By/FromTo as for the transform animations (By adds the colours).
public abstract class EZColorAnimation : EZAnimation
{
	Color start;
	Color dest;
	bool hasStart;
	Color from;
	Color to;

	protected abstract Color Value { get; set; }

	protected void Run(ANIM_MODE m, bool withStart, Color s, Color d, Interpolator interp, float dur, float del, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		hasStart = withStart;
		start = s;
		dest = d;
		Run(m, interp, dur, del, startDel, endDel);
	}

	protected override void Begin()
	{
		from = hasStart ? start : Value;
		to = mode == ANIM_MODE.By ? new Color(from.r + dest.r, from.g + dest.g, from.b + dest.b, from.a + dest.a) : dest;
		Value = from;
	}

	protected override void Apply(float time)
	{
		Value = Ease(time, from, to);
	}

	protected override void ApplyEnd()
	{
		Value = to;
	}
}

public class FadeSprite : EZColorAnimation
{
	SpriteRoot sprite;

	public override object GetSubject()
	{
		return sprite;
	}

	protected override bool SubjectGone
	{
		get { return sprite == null; }
	}

	protected override Color Value
	{
		get { return sprite.color; }
		set { sprite.SetColor(value); }
	}

	public static FadeSprite Do(SpriteRoot sprite, ANIM_MODE mode, Color dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeSprite a = new FadeSprite();
		a.sprite = sprite;
		a.Run(mode, mode == ANIM_MODE.FromTo, sprite.color, dest, interp, dur, delay, startDel, del);
		return a;
	}

	public static FadeSprite Do(SpriteRoot sprite, ANIM_MODE mode, Color start, Color dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeSprite a = new FadeSprite();
		a.sprite = sprite;
		a.Run(mode, true, start, dest, interp, dur, delay, startDel, del);
		return a;
	}
}

public class FadeText : EZColorAnimation
{
	SpriteText text;

	public override object GetSubject()
	{
		return text;
	}

	protected override bool SubjectGone
	{
		get { return text == null; }
	}

	protected override Color Value
	{
		get { return text.color; }
		set { text.SetColor(value); }
	}

	public static FadeText Do(SpriteText text, ANIM_MODE mode, Color dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeText a = new FadeText();
		a.text = text;
		a.Run(mode, mode == ANIM_MODE.FromTo, text.color, dest, interp, dur, delay, startDel, del);
		return a;
	}

	public static FadeText Do(SpriteText text, ANIM_MODE mode, Color start, Color dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeText a = new FadeText();
		a.text = text;
		a.Run(mode, true, start, dest, interp, dur, delay, startDel, del);
		return a;
	}
}

// The one clock of all animations and panel transitions: its Update advances them on unscaled time.
public class EZAnimator : MonoBehaviour
{
	static EZAnimator current;
	readonly List<EZAnimation> animations = new List<EZAnimation>();
	readonly List<EZAnimation> pausedByPauseAll = new List<EZAnimation>();

	public static EZAnimator instance
	{
		get
		{
			if (current == null)
			{
				GameObject go = new GameObject("EZAnimator");
				DontDestroyOnLoad(go);
				current = go.AddComponent<EZAnimator>();
			}
			return current;
		}
	}

	internal void Add(EZAnimation anim)
	{
		animations.Add(anim);
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		foreach (EZAnimation anim in animations.ToArray())
		{
			if (!anim.Step(now))
				animations.Remove(anim);
		}
	}

	// Pauses the animations running now; ones started afterwards run normally.
	public void PauseAll()
	{
		foreach (EZAnimation anim in animations)
		{
			if (anim.running && !anim.paused)
			{
				anim.Pause();
				pausedByPauseAll.Add(anim);
			}
		}
	}

	public void UnpauseAll()
	{
		foreach (EZAnimation anim in pausedByPauseAll)
			anim.Unpause();
		pausedByPauseAll.Clear();
	}
}
