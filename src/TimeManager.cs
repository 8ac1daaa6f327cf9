using System;

public static class TimeManager
{
	public static DateTime GetCurrentDateTime()
	{
		return DateTime.Now;
	}

	/// <summary>
	/// The time the given number of seconds from now; a negative number lies in the past.
	/// </summary>
	public static DateTime GetTargetDateTime(double seconds)
	{
		return GetCurrentDateTime().AddSeconds(seconds);
	}
}
