// Stand-in for the engine (UnityEngine.Gradient and its keys): colour and alpha keys, blended linearly.
using System;

namespace UnityEngine
{
	public struct GradientColorKey
	{
		public Color color;
		public float time;

		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}

	public struct GradientAlphaKey
	{
		public float alpha;
		public float time;

		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	/// <summary>
	/// Unity's Gradient also exposes colorKeys, alphaKeys and mode, including a fixed, stepped
	/// mode; this stub sets keys only through SetKeys and always blends linearly.
	/// </summary>
	[Serializable]
	public class Gradient
	{
		private GradientColorKey[] m_ColorKeys;
		private GradientAlphaKey[] m_AlphaKeys;

		// A new gradient is opaque white throughout, as in the engine.
		public Gradient()
		{
			m_ColorKeys = new[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
			m_AlphaKeys = new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
		}

		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
		{
			m_ColorKeys = Sorted(colorKeys, k => k.time);
			m_AlphaKeys = Sorted(alphaKeys, k => k.time);
		}

		private static T[] Sorted<T>(T[] keys, Func<T, float> time)
		{
			T[] copy = keys == null ? new T[0] : (T[])keys.Clone();
			Array.Sort(copy, (p, q) => time(p).CompareTo(time(q)));
			return copy;
		}

		public Color Evaluate(float time)
		{
			Color c = Color.white;
			int n = m_ColorKeys.Length;
			if (n > 0)
			{
				if (time <= m_ColorKeys[0].time) c = m_ColorKeys[0].color;
				else if (time >= m_ColorKeys[n - 1].time) c = m_ColorKeys[n - 1].color;
				else
				{
					int i = 1;
					while (m_ColorKeys[i].time < time) i++;
					GradientColorKey k0 = m_ColorKeys[i - 1], k1 = m_ColorKeys[i];
					c = Color.Lerp(k0.color, k1.color, (time - k0.time) / (k1.time - k0.time));
				}
			}
			float a = 1f;
			int m = m_AlphaKeys.Length;
			if (m > 0)
			{
				if (time <= m_AlphaKeys[0].time) a = m_AlphaKeys[0].alpha;
				else if (time >= m_AlphaKeys[m - 1].time) a = m_AlphaKeys[m - 1].alpha;
				else
				{
					int i = 1;
					while (m_AlphaKeys[i].time < time) i++;
					GradientAlphaKey k0 = m_AlphaKeys[i - 1], k1 = m_AlphaKeys[i];
					a = Mathf.Lerp(k0.alpha, k1.alpha, (time - k0.time) / (k1.time - k0.time));
				}
			}
			c.a = a;
			return c;
		}
	}
}
