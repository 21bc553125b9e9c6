using System;

/// <summary>
/// The game server's clock: the device's, offset by what the server sent.
/// </summary>
public static class DRServerTime
{
	private static TimeSpan offset = TimeSpan.Zero;

	public static DateTime Time
	{
		get { return DateTime.Now + offset; }
	}

	/// <summary>Takes the server's time from a response.</summary>
	public static void SetServerTime(DateTime serverTime)
	{
		offset = serverTime - DateTime.Now;
	}
}
