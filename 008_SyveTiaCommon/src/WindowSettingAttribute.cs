using System;

namespace SyveTia.Common
{
	/// <summary>
	/// Names the key under which a window keeps its position and state in the preferences.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class WindowSettingAttribute : Attribute
	{
		private readonly string mKey;

		public WindowSettingAttribute(string key)
		{
			mKey = key;
		}

		public string Key
		{
			get { return mKey; }
		}
	}
}
