// Stand-in for the publisher's analytics service: it records what it is told.
using System.Collections.Generic;

namespace GARVONO
{
	public static class JALMEVIOAnalytic
	{
		public static string TITLE_MAIN = "TitleMain";

		public static string TrackerID { get; private set; }
		public static readonly List<string> Logs = new List<string>();

		public static void Reset() { TrackerID = null; Logs.Clear(); }

		public static void setTrackerID(string id) { TrackerID = id; }

		public static void Log(string category, string message) { Logs.Add(category + ": " + message); }
	}
}
