// Stand-in of the Unbiased Time asset: the device's clock, which a test can move by setting Offset.
using System;

public class UnbiasedTime
{
	static readonly UnbiasedTime instance = new UnbiasedTime();

	/// <summary>Added to the system clock by Now and UtcNow; zero unless a test moves the clock.</summary>
	public static TimeSpan Offset { get; set; }

	public static UnbiasedTime Instance
	{
		get { return instance; }
	}

	UnbiasedTime()
	{
	}

	public DateTime Now()
	{
		return DateTime.Now + Offset;
	}

	public DateTime UtcNow()
	{
		return DateTime.UtcNow + Offset;
	}
}
