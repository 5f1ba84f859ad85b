namespace SyveTia.Publish.Core.Services
{
	/// <summary>
	/// Default Project Conversion Service implementation.
	/// Never prompt to convert.
    /// Conversion will only be done programmatically.
	/// </summary>
	public class DefaultProjectConversionService : IProjectConversionService
	{
		/// <summary>
		/// Do not ask user. Just return false.
		/// </summary>
		/// <param name="projectFile">File location of project being dealt with</param>
		/// <returns>Returns false</returns>
		public bool AskConvert(string projectFile)
		{
			// Conversion is never offered interactively; callers must convert through code.
			return false;
		}
	}
}
