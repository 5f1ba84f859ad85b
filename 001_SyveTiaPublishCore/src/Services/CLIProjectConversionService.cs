/*
 * Answers every project-conversion request by logging a user-facing error and returning false, so
 * no conversion happens on this path.
 */
using SyveTia.Common;
using SyveTia.Common.Exceptions;
using SyveTia.Common.Logging;

namespace SyveTia.Publish.Core.Services
{
	public class CLIProjectConversionService : Singleton<CLIProjectConversionService>, IProjectConversionService
	{
	    public bool AskConvert( string projectFile )
	    {
		    Log.User.Error( Resources.ErrorStrings.ProjectConversionRequired );
			return false;
	    }
	}
}
