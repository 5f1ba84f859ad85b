namespace SyveTia.Common.IO.Path
{
	/// <summary>
	/// The name most callers use for SyveTia.Common.IO.Unique; it hands on to that class.
	/// </summary>
	public static class Unique
	{
		public static string GetUniqueTempFilePath()
		{
			return SyveTia.Common.IO.Unique.GetUniqueTempFilePath();
		}
	}
}
