/*
 * Carries the key an object had before a change and the key it has now, for key-change handlers.
 */
using System;

namespace SyveTia.Common
{
	public class KeyChangedEventArgs : EventArgs
	{
		private string mOldKey;
		private string mKey;

		public string OldKey { get { return mOldKey; } }
		public string Key { get { return mKey; } }

		public KeyChangedEventArgs(string oldKey, string newKey)
		{
			mOldKey = oldKey;
			mKey = newKey;
		}
	}
}
