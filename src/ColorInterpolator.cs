/*
 * Runs a color fade in either direction and can reverse a fade that is still running.
 */
using System;
using UnityEngine;

public class ColorInterpolator : Interpolator<Color>
{
	public ColorInterpolator(Func<Color, Color, float, Color> interpolate) : base(interpolate) { }

	public ColorInterpolator(Color from, Color to, Func<Color, Color, float, Color> interpolate) : base(from, to, interpolate) { }

	public void FadeIn(Color from, Color to)
	{
		// A finished fade restarts from zero. A running one continues from the mirrored raw
		// progress, so a fade at 0.3 resumes at 0.7 without a jump.
		if (IsInterpolated)
		{
			Reuse(from, to, 0);
			return;
		}

		Reuse(from, to, 1 - percent);
	}

	public void FadeOut(Color from, Color to)
	{
		if (IsInterpolated)
		{
			// FadeOut swaps the endpoints so it blends from 'to' back to 'from'.
			Reuse(to, from, 0);
			return;
		}

		Reuse(to, from, 1 - percent);
	}
}
