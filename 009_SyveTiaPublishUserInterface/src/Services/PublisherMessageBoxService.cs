/*
 * Message box service whose remembered responses persist in the "MessageBoxSettings" node of the
 * GUI preferences. Instance loads them once, on first access, and SaveSettings writes the current
 * set back.
 */
using SyveTia.Common;
using SyveTia.Common.WinUI.MessageBoxEx;

namespace SyveTia.Publish.UserInterface.Services
{
	public sealed class PublisherMessageBoxService : MessageBoxService
	{
		private Preferences mSettings;
		private static PublisherMessageBoxService s_Service;

		public static PublisherMessageBoxService Instance
		{
			get 
			{
				if (s_Service == null)
				{
					s_Service = Singleton<PublisherMessageBoxService>.Instance;
					s_Service.LoadSettings();
				}
				return s_Service;
			}
		}

		private void LoadSettings()
		{
			mSettings = GuiPreferences.Preferences.GetSubnode("MessageBoxSettings");
			// Entries with empty values are skipped, so they are not restored.
			foreach(string key in mSettings.Keys)
			{
				string value = mSettings.GetProperty(key, string.Empty);
				if(!string.IsNullOrEmpty(value))
				{
					Settings.Add(key, value);
				}
			}
		}

		public void SaveSettings()
		{
			// Clearing first drops stored keys that are no longer in Settings. This relies on
			// mSettings having been set by LoadSettings through Instance.
			mSettings.Clear();
			foreach(string key in Settings)
			{
				mSettings.SetProperty(key, Settings[key]);
			}
		}
	}
}
