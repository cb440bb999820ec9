// Stand-in for the Unity engine: Mathf and Time.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Mathf
	{
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
	}

	public static class Time
	{
		private static readonly Stopwatch clock = Stopwatch.StartNew();

		/// <summary>Seconds since the program started.</summary>
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
	}
}
