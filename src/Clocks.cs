using System;

/// <summary>
/// Game time in whole seconds since 1970 (UTC). Saved timers hold such absolute times.
/// </summary>
public static class Clocks
{
	static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public static long time
	{
		get { return (long)(DateTime.UtcNow - epoch).TotalSeconds; }
	}

	/// <summary>
	/// A duration for a label: "2d 03h", "1h 05m" or "05:30". Negative durations show as "00:00".
	/// </summary>
	public static string secToStr(float sec)
	{
		long s = sec > 0 ? (long)Math.Ceiling(sec) : 0;
		long days = s / 86400;
		long hours = s / 3600 % 24;
		long minutes = s / 60 % 60;

		if (days > 0)
			return days + "d " + hours.ToString("00") + "h";
		if (hours > 0)
			return hours + "h " + minutes.ToString("00") + "m";
		return minutes.ToString("00") + ":" + (s % 60).ToString("00");
	}

	/// <summary>
	/// The time left until the given absolute time.
	/// </summary>
	public static string ConvertTime(long pTime)
	{
		return secToStr(pTime - time);
	}
}
