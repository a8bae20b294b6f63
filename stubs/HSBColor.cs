// Stand-in for the community script HSBColor: a colour as hue, saturation, brightness and alpha,
// each 0..1, converted to and from UnityEngine.Color. Written from the game's calls.
using System;
using UnityEngine;

public struct HSBColor
{
	public float h;
	public float s;
	public float b;
	public float a;

	public HSBColor(float h, float s, float b, float a)
	{
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = a;
	}

	public static Color ConvertToColor(float h, float s, float b)
	{
		return ConvertToColor(h, s, b, 1f);
	}

	public static Color ConvertToColor(float h, float s, float b, float a)
	{
		return new HSBColor(h, s, b, a).ToColor();
	}

	public Color ToColor()
	{
		float hue = (h - (float)Math.Floor(h)) * 6f;
		int sector = (int)hue % 6;
		float f = hue - (int)hue;
		float p = b * (1f - s);
		float q = b * (1f - s * f);
		float t = b * (1f - s * (1f - f));
		switch (sector)
		{
			case 0: return new Color(b, t, p, a);
			case 1: return new Color(q, b, p, a);
			case 2: return new Color(p, b, t, a);
			case 3: return new Color(p, q, b, a);
			case 4: return new Color(t, p, b, a);
			default: return new Color(b, p, q, a);
		}
	}

	public static HSBColor FromColor(Color c)
	{
		float max = Math.Max(c.r, Math.Max(c.g, c.b));
		float min = Math.Min(c.r, Math.Min(c.g, c.b));
		float d = max - min;
		float hue = 0f;
		if (d > 0f)
		{
			if (max == c.r)
			{
				hue = (c.g - c.b) / d;
			}
			else if (max == c.g)
			{
				hue = 2f + (c.b - c.r) / d;
			}
			else
			{
				hue = 4f + (c.r - c.g) / d;
			}
			hue /= 6f;
			if (hue < 0f)
			{
				hue += 1f;
			}
		}
		return new HSBColor(hue, max > 0f ? d / max : 0f, max, c.a);
	}
}
