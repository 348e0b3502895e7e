// Stand-in for the Unity engine: Random (pseudo-random, seeded by the engine on start and reset).
namespace UnityEngine
{
	public sealed class Random
	{
		private static System.Random sm_random = new System.Random(Engine.RandomSeed);

		private Random()
		{
		}

		// Returns a random integer in [min, max); max is exclusive, as in Unity.
		public static int Range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return sm_random.Next(min, max);
		}

		internal static void Reseed(int seed)
		{
			sm_random = new System.Random(seed);
		}
	}
}
