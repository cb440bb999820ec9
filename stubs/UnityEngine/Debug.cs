// Stand-in for the Unity engine: Debug writes each message as a line to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogFormat(string format, params object[] args)
		{
			Console.WriteLine(string.Format(format, args));
		}
	}
}
