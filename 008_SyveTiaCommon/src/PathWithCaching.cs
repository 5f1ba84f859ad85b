using SyveTia.Common.Cache;

namespace SyveTia.Common
{
	/// <summary>
	/// Path.Combine with the results of recent calls kept per thread, for the many identical
	/// combinations made while generating output.
	/// </summary>
	public static class PathWithCaching
	{
		[System.ThreadStatic]
		private static StringArrayToStringCache smCombineCache;

		public static string Combine(string path1, string path2)
		{
			if (smCombineCache == null)
			{
				smCombineCache = new StringArrayToStringCache(1024);
			}

			string[] key = { path1, path2 };
			if (smCombineCache.ContainsKey(key))
			{
				return smCombineCache[key];
			}

			string result = System.IO.Path.Combine(path1, path2);
			smCombineCache.Add(key, result);
			return result;
		}
	}
}
