namespace SyveTia.Common.WinUI.Util
{
	/// <summary>
	/// Size of a shell icon: Small is 16x16, Large 32x32. small and SmallIcon are other spellings
	/// of Small used by callers.
	/// </summary>
	public enum IconSize
	{
		Large = 0,
		Small = 1,
		small = Small,
		SmallIcon = Small
	}

	/// <summary>
	/// Whether a folder icon shows the folder open or closed.
	/// </summary>
	public enum FolderType
	{
		Open = 0,
		Closed = 1
	}
}
