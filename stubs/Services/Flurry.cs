// Stand-in for the Flurry analytics SDK, which can't be had here: it records the events it is told.
using System.Collections.Generic;

public static class FlurryAgent
{
	public static readonly List<string> events = new List<string>();

	public static void LogEvent(string eventName, Dictionary<string, string> parameters)
	{
		string line = eventName;
		if (parameters != null) foreach (KeyValuePair<string, string> p in parameters) line += " " + p.Key + "=" + p.Value;
		events.Add(line);
	}
}
