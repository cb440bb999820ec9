// Stand-in for the Unity engine: Random, really random.
namespace UnityEngine
{
	public static class Random
	{
		private static readonly System.Random generator = new System.Random();

		/// <summary>An int from minInclusive up to but not including maxExclusive (minInclusive when they meet).</summary>
		public static int Range(int minInclusive, int maxExclusive)
		{
			return maxExclusive <= minInclusive ? minInclusive : generator.Next(minInclusive, maxExclusive);
		}

		/// <summary>A float from 0 to 1.</summary>
		public static float value { get { return (float)generator.NextDouble(); } }
	}
}
