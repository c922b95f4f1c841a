// Stand-in for the engine (UnityEngine.Random): one seeded generator, so runs repeat; setting seed restarts it.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private const int DefaultSeed = 0;
		private static int s_Seed = DefaultSeed;
		private static System.Random s_Rng = new System.Random(DefaultSeed);

		static Random()
		{
			EngineHost.OnReset += () => seed = DefaultSeed;
		}

		public static int seed
		{
			get { return s_Seed; }
			set { s_Seed = value; s_Rng = new System.Random(value); }
		}

		// 0..1, both ends included.
		public static float value { get { return (float)(s_Rng.Next(0, 0x1000001) / (double)0x1000000); } }

		// min..max, both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// min..max-1; when max <= min, min.
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return min + (int)(s_Rng.NextDouble() * ((long)max - min));
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = s_Rng.NextDouble() * 2.0 * Math.PI;
				double r = Math.Sqrt(s_Rng.NextDouble());
				return new Vector2((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)));
			}
		}

		// A uniform point in the unit ball: a uniform direction, at a radius of the cube root of a uniform number.
		public static Vector3 insideUnitSphere
		{
			get
			{
				double z = s_Rng.NextDouble() * 2.0 - 1.0;
				double angle = s_Rng.NextDouble() * 2.0 * Math.PI;
				double r = Math.Sqrt(1.0 - z * z);
				Vector3 direction = new Vector3((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)), (float)z);
				return direction * (float)Math.Pow(s_Rng.NextDouble(), 1.0 / 3.0);
			}
		}
	}
}
