// Stand-in for HSBColor, the community script (Unify wiki) holding a colour as hue, saturation, brightness
// (and alpha), each 0..1, convertible to a UnityEngine.Color.
using System;
using UnityEngine;

public struct HSBColor
{
	public float h;
	public float s;
	public float b;
	public float a;

	public HSBColor(float h, float s, float b)
	{
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = 1f;
	}

	/// <summary>The RGB colour: the hue picks the sector of the colour wheel (hue 1 wraps to red).</summary>
	public Color ToColor()
	{
		float sat = Math.Clamp(s, 0f, 1f);
		float v = Math.Clamp(b, 0f, 1f);
		if (sat == 0f)
			return new Color(v, v, v, a);

		float hue = (h - (float)Math.Floor(h)) * 6f;
		int sector = (int)Math.Floor(hue) % 6;
		float f = hue - (float)Math.Floor(hue);
		float p = v * (1f - sat);
		float q = v * (1f - sat * f);
		float t = v * (1f - sat * (1f - f));
		switch (sector)
		{
			case 0: return new Color(v, t, p, a);
			case 1: return new Color(q, v, p, a);
			case 2: return new Color(p, v, t, a);
			case 3: return new Color(p, q, v, a);
			case 4: return new Color(t, p, v, a);
			default: return new Color(v, p, q, a);
		}
	}
}
