// Stand-in for Org.Mentalis.Utilities.StopWatch, written from the project's calls (Reset, Peek)
// over System.Diagnostics.Stopwatch. Peek counts in units of 10000 per second (0.1 ms), as the
// callers divide by 10000.0 to get seconds.
using System;
using System.Diagnostics;

namespace Org.Mentalis.Utilities
{
	/// <summary>
	/// Measures the time since it was made or last reset.
	/// </summary>
	public class StopWatch
	{
		private readonly Stopwatch mStopwatch = Stopwatch.StartNew();

		/// <summary>
		/// Starts counting again from zero.
		/// </summary>
		public void Reset()
		{
			mStopwatch.Reset();
			mStopwatch.Start();
		}

		/// <summary>
		/// The time since the start or the last Reset, in units of 10000 per second.
		/// </summary>
		public long Peek()
		{
			return (long)(mStopwatch.ElapsedTicks * (10000.0 / Stopwatch.Frequency));
		}
	}
}
