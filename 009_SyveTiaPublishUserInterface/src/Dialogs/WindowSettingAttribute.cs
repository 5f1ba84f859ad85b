using System;

namespace SyveTia.Publish.UserInterface.Dialogs
{
	/// <summary>
	/// Names the key under which a window keeps its settings.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class WindowSettingAttribute : Attribute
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
