/*
 * Carries one progress snapshot for status events: the range Min to Max, the Current position in
 * that range, and message lines, all set in the constructor with getter-only properties.
 */
using System;

namespace SyveTia.Tools
{
	// ------------------------------------------------------------------------
	public class StatusUpdateArgs : EventArgs
	{
		public StatusUpdateArgs(int min, int max, int current, String[] messages) : base()
		{
			mMin = min;
			mMax = max;
			mCurrent = current;
			mMessages = messages;
		}
		
		private int mMin;
		public int Min 
		{
			get { return mMin; }
		}

		private int mMax;
		public int Max
		{
			get { return mMax; }
		}

		private int mCurrent;
		public int Current 
		{
			get { return mCurrent; }
		}
		
		private String[] mMessages;
		public String[] Messages 
		{
			get { return mMessages; }
		}
	}
}
