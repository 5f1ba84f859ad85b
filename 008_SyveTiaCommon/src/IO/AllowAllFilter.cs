/*
 * A walk filter that accepts every file and every directory path.
 */
namespace SyveTia.Common.IO
{
	public class AllowAllFilter : IWalkFilter
	{
		#region Fields
		/// <summary>
		/// One shared instance is enough because the filter holds no state.
		/// </summary>
		public static AllowAllFilter ALLOWALLFILTER = new AllowAllFilter ();
		#endregion		

		#region Public
		public bool AllowFile (string filePath)
		{
			return true;
		}

		public bool AllowDirectory (string directoryPath)
		{
			return true;
		}
		#endregion
	}
}
