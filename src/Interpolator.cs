/*
 * A generic tween. The caller supplies the blend function, sets the endpoints and advances the raw
 * percent with Interpolate(step). Subclasses reshape progress by overriding Percent, and
 * IsInterpolated reads that shaped value. A raw percent of 2 marks the tween as finished until
 * Reuse or Reset starts it again.
 */
using System;
using UnityEngine;

[Serializable]
public class Interpolator<T> where T : new()
{
	protected T from;
	protected T to;
	/// <summary>
	/// 2 is past 1, so a new interpolator counts as finished.
	/// </summary>
	protected float percent = 2;
	protected Func<T, T, float, T> interpolate;

	public T From { get { return from; } }

	public T To { get { return to; } }

	public virtual float Percent { get { return percent; } }

	/// <summary>
	/// Uses the given percent directly and ignores both the stored progress and the shaping in
	/// Percent.
	/// </summary>
	public T GetValue(float percent)
	{
		return interpolate(from, to, percent);
	}

	public bool IsInterpolated
	{
		get { return Percent >= 1; }
		// Any assignment marks the tween finished, whatever value is given.
		set { percent = 2; }
	}

	public Interpolator(T from, T to, Func<T, T, float, T> interpolate)
	{
		this.from = from;
		this.to = to;
		this.interpolate = interpolate;
	}

	/// <summary>
	/// from and to keep their default values until Reuse supplies them.
	/// </summary>
	public Interpolator(Func<T, T, float, T> interpolate)
	{
		this.interpolate = interpolate;
	}

	public void Reuse(T from, T to, float percent = 0)
	{
		this.from = from;
		this.to = to;
		this.percent = percent;
	}

	public virtual T Interpolate(float step)
	{
		// The step is not clamped: four steps of 0.25 reach 1, and further steps push the raw
		// percent beyond it.
		percent += step;
		return interpolate(from, to, Percent);
	}

	public void Reset()
	{
		// Restarts from zero and keeps the endpoints.
		percent = 0;
	}
}

/// <summary>
/// SmoothStep clamps to 0–1 and eases both the start and the end.
/// </summary>
public class SmoothInterpolator<T> : Interpolator<T> where T : new()
{
	public SmoothInterpolator(Func<T, T, float, T> interpolate) : base(interpolate) { }

	public SmoothInterpolator(T from, T to, Func<T, T, float, T> interpolate) : base(from, to, interpolate) { }

	public override float Percent { get { return Mathf.SmoothStep(0, 1, percent); } }
}

/// <summary>
/// Uses the first half of the SmoothStep curve doubled. A raw 0.5 gives x 0.25, then 0.15625, then
/// 0.3125; a raw 1 gives 1. Progress starts slowly and ends at full speed.
/// </summary>
public class SmoothStartInterpolator<T> : SmoothInterpolator<T> where T : new()
{
	public SmoothStartInterpolator(Func<T, T, float, T> interpolate) : base(interpolate) { }

	public SmoothStartInterpolator(T from, T to, Func<T, T, float, T> interpolate) : base(from, to, interpolate) { }

	public override float Percent
	{
		get
		{
			var x = (percent * 0.5f);
			x = Mathf.SmoothStep(0, 1, x);
			x *= 2;
			return x;
		}
	}
}

/// <summary>
/// Uses the second half of the unclamped Smootherstep. A raw 0 gives 0 and a raw 1 gives 1, while a
/// raw 0.5 maps x 0.75 to about 0.896 and then about 0.793. Progress starts fast and eases out.
/// </summary>
public class SmoothFinishInterpolator<T> : SmoothInterpolator<T> where T : new()
{
	public SmoothFinishInterpolator(Func<T, T, float, T> interpolate) : base(interpolate) { }

	public SmoothFinishInterpolator(T from, T to, Func<T, T, float, T> interpolate) : base(from, to, interpolate) { }

	public override float Percent
	{
		get
		{
			var x = (percent * 0.5f) + 0.5f;
			x = Math.Smootherstep(0, 1, x);
			x = ((x - 0.5f) * 2);
			return x;
		}
	}
}
