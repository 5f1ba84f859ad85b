namespace SyveTia.Common.IO
{
	/// <summary>
	/// Decides which files and directories a Walk visits.
	/// </summary>
	public interface IWalkFilter
	{
		bool AllowFile(string filePath);
		bool AllowDirectory(string directoryPath);
	}
}
