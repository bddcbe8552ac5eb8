// Stand-in for UnityEngine.Random: a seeded pseudo-random source (Range with an exclusive int maximum
// and an inclusive float maximum, value, points in the unit circle / sphere, rotations).
using System;

namespace UnityEngine
{
	public static class Random
	{
		internal const int DefaultSeed = 12345;
		/// <summary>
		/// The start seed is fixed, so every run repeats one sequence; Unity seeds its generator
		/// with a random value at startup.
		/// </summary>
		static System.Random s_Random = new System.Random(DefaultSeed);
		static int s_Seed = DefaultSeed;

		public static int seed
		{
			get { return s_Seed; }
			set { InitState(value); }
		}

		public static void InitState(int seed)
		{
			s_Seed = seed;
			s_Random = new System.Random(seed);
		}

		// In [0, 1], both ends included.
		public static float value
		{
			get { return (float)(s_Random.Next(0, 16777217) / 16777216.0); }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return s_Random.Next(min, max);
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					float x = Range(-1f, 1f);
					float y = Range(-1f, 1f);
					if (x * x + y * y <= 1f)
						return new Vector2(x, y);
				}
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					float x = Range(-1f, 1f);
					float y = Range(-1f, 1f);
					float z = Range(-1f, 1f);
					if (x * x + y * y + z * z <= 1f)
						return new Vector3(x, y, z);
				}
			}
		}

		public static Quaternion rotation
		{
			get
			{
				// Uniform random unit quaternion.
				double u1 = s_Random.NextDouble(), u2 = s_Random.NextDouble(), u3 = s_Random.NextDouble();
				double a = Math.Sqrt(1 - u1), b = Math.Sqrt(u1);
				return new Quaternion((float)(a * Math.Sin(2 * Math.PI * u2)), (float)(a * Math.Cos(2 * Math.PI * u2)),
					(float)(b * Math.Sin(2 * Math.PI * u3)), (float)(b * Math.Cos(2 * Math.PI * u3)));
			}
		}

		internal static void Reset()
		{
			InitState(DefaultSeed);
		}
	}
}
