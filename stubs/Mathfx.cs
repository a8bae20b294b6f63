// Stand-in for the community script Mathfx: easing curves between two values for t in 0..1.
// Written from the game's calls (UI fades, story pages, camera keyframes).
using System;

public static class Mathfx
{
	// smooth start and end
	public static float Hermite(float start, float end, float t)
	{
		t = Clamp01(t);
		return Lerp(start, end, t * t * (3f - 2f * t));
	}

	// fast start, eases out
	public static float Sinerp(float start, float end, float t)
	{
		t = Clamp01(t);
		return Lerp(start, end, (float)Math.Sin(t * Math.PI * 0.5));
	}

	// eases in, fast end
	public static float Coserp(float start, float end, float t)
	{
		t = Clamp01(t);
		return Lerp(start, end, 1f - (float)Math.Cos(t * Math.PI * 0.5));
	}

	// overshoots the end and settles back on it
	public static float Berp(float start, float end, float t)
	{
		t = Clamp01(t);
		float f = ((float)Math.Sin(t * Math.PI * (0.2 + 2.5 * t * t * t)) * (float)Math.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
		return start + (end - start) * f;
	}

	// a softer overshoot than Berp
	public static float Berp2(float start, float end, float t)
	{
		t = Clamp01(t);
		float f = 1f - (float)Math.Pow(1f - t, 3f) + (float)Math.Sin(t * Math.PI) * 0.15f;
		return start + (end - start) * f;
	}

	public static float Lerp(float start, float end, float t)
	{
		t = Clamp01(t);
		return start + (end - start) * t;
	}

	// rounds value to the nearest multiple of snap
	public static float SnapTo(float value, float snap)
	{
		if (snap == 0f)
		{
			return value;
		}
		return (float)Math.Round(value / snap) * snap;
	}

	static float Clamp01(float t)
	{
		return t < 0f ? 0f : (t > 1f ? 1f : t);
	}
}
