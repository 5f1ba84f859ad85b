// Stand-in for Blake2Fast's Blake2b, written from the project's one call
// (Blake2b.ComputeHash(digestLength, key, input)); the hashing is done by NuGet's
// Konscious.Security.Cryptography.Blake2, whose HMACBlake2B is keyed BLAKE2b (RFC 7693).
using Konscious.Security.Cryptography;

namespace Blake2Fast
{
	/// <summary>
	/// Keyed BLAKE2b.
	/// </summary>
	public static class Blake2b
	{
		/// <summary>
		/// Returns the digestLength-byte (1 to 64) keyed BLAKE2b hash of input.
		/// </summary>
		public static byte[] ComputeHash(int digestLength, byte[] key, byte[] input)
		{
			using (HMACBlake2B blake2b = new HMACBlake2B(key, digestLength * 8))
			{
				return blake2b.ComputeHash(input);
			}
		}
	}
}
