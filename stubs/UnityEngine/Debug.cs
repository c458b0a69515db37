// Stand-in for the Unity engine: Debug, logging to the error output.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine("Exception: " + exception);
		}
	}
}
