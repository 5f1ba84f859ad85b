/*
 * Turns a configuration dictionary into a key-sorted list of "key:value" lines, and hashes strings
 * into Base64 digests.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

namespace SyveTia.Tools
{
	public class ToolAdapterUtilities
	{
		private static UnicodeEncoding smUnicodeEncoding = new UnicodeEncoding();
		/// <summary>
		/// The single shared hash instance is not thread-safe, so the checksum method locks it.
		/// </summary>
		private static HashAlgorithm smHashAlgorithm = new SHA1CryptoServiceProvider();

		public static List<String> ConfigurationToOrderedList(Dictionary<string, string> paramConfiguration)
		{
			List<String> cResult = new List<string>();

			List<String> keys = new List<string>();
			foreach (String key in paramConfiguration.Keys)
			{
				keys.Add(key);
			}

			// Sorting makes the output independent of dictionary order, e.g. {b=2, a=1} gives
			// ["a:1", "b:2"].
			keys.Sort();

			foreach (String key in keys)
			{
				cResult.Add(string.Format("{0}:{1}", key, paramConfiguration[key]));
			}

			return cResult;
		}

		public static String StringToMD5Checksum(String paramValue)
		{
			String cResult;
			// Takes the string's UTF-16 bytes, hashes them with the shared SHA-1 instance, then
			// Base64-encodes the 20-byte digest into 28 characters.
			System.Byte[] cData = smUnicodeEncoding.GetBytes(paramValue);

			System.Byte[] cHashedBytes;
			lock (smHashAlgorithm)
			{
				cHashedBytes = smHashAlgorithm.ComputeHash(cData);
			}
			cResult = Convert.ToBase64String(cHashedBytes);

			return cResult;
		}
	}
}
