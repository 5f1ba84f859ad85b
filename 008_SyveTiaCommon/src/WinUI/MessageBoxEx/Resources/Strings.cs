namespace SyveTia.Common.WinUI.MessageBoxEx.Resources
{
	/// <summary>
	/// The texts of the message box: one per button name, and the check box that remembers the
	/// answer. MessageBoxService looks them up by name through a ResourceManager for this type.
	/// </summary>
	internal class Strings
	{
		private static global::System.Resources.ResourceManager resourceMan;

		internal Strings()
		{
		}

		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					resourceMan = new global::System.Resources.ResourceManager("SyveTia.Common.WinUI.MessageBoxEx.Resources.Strings", typeof(Strings).Assembly);
				}
				return resourceMan;
			}
		}

		/// <summary>
		///   Looks up a localized string similar to OK.
		/// </summary>
		internal static string OK
		{
			get { return ResourceManager.GetString("OK"); }
		}

		/// <summary>
		///   Looks up a localized string similar to Cancel.
		/// </summary>
		internal static string Cancel
		{
			get { return ResourceManager.GetString("Cancel"); }
		}

		/// <summary>
		///   Looks up a localized string similar to Yes.
		/// </summary>
		internal static string Yes
		{
			get { return ResourceManager.GetString("Yes"); }
		}

		/// <summary>
		///   Looks up a localized string similar to No.
		/// </summary>
		internal static string No
		{
			get { return ResourceManager.GetString("No"); }
		}

		/// <summary>
		///   Looks up a localized string similar to Don't ask me again.
		/// </summary>
		internal static string DontAskAgain
		{
			get { return ResourceManager.GetString("DontAskAgain"); }
		}
	}
}
