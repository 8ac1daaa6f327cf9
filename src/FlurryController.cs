/*
 * Sends analytics events through FlurryAgent, either with no parameters or with one named
 * parameter wrapped in a fresh one-entry dictionary.
 */
using System.Collections.Generic;

/// <summary>
/// Sends analytics events to Flurry.
/// </summary>
public static class FlurryController
{
	public static void LogEvent(string eventName)
	{
		FlurryAgent.LogEvent(eventName, null);
	}

	public static void LogEvent(string eventName, string parameterName, string parameterValue)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters[parameterName] = parameterValue;
		FlurryAgent.LogEvent(eventName, parameters);
	}
}
