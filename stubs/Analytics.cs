// Plain stand-in for Unity Analytics: a custom event is recorded and printed, never sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static List<string> events = new List<string>();

		public static void CustomEvent(string customEventName)
		{
			events.Add(customEventName);
			System.Console.WriteLine("[analytics " + customEventName + "]");
		}
	}
}
