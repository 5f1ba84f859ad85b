using System;
using System.Security.Cryptography;
using System.Text;

namespace SyveTia.Common.Encryption
{
	/// <summary>
	/// Encrypts short texts for storage with the data protection API: a User key can only be read
	/// back by the same user, a Machine key by any user of the same machine. Results are Base64.
	/// </summary>
	public static class Crypt
	{
		public enum KeyType
		{
			User,
			Machine
		}

		/// <summary>
		/// Encrypts for the current user.
		/// </summary>
		public static string Encrypt(string plainText)
		{
			return Encrypt(KeyType.User, plainText, null);
		}

		/// <summary>
		/// Encrypts with the given key; entropy (may be null) must be given again to decrypt.
		/// </summary>
		public static string Encrypt(KeyType keyType, string plainText, string entropy)
		{
			byte[] encrypted = ProtectedData.Protect(Encoding.UTF8.GetBytes(plainText ?? string.Empty), EntropyBytes(entropy), Scope(keyType));
			return Convert.ToBase64String(encrypted);
		}

		public static string Decrypt(string cipherText)
		{
			string plainText;
			return Decrypt(cipherText, null, out plainText);
		}

		/// <summary>
		/// Decrypts a text made by Encrypt with the same entropy, whichever key type it used; the
		/// text is both returned and given in plainText.
		/// </summary>
		public static string Decrypt(string cipherText, string entropy, out string plainText)
		{
			byte[] encrypted = Convert.FromBase64String(cipherText);
			byte[] decrypted;
			try
			{
				decrypted = ProtectedData.Unprotect(encrypted, EntropyBytes(entropy), DataProtectionScope.CurrentUser);
			}
			catch (CryptographicException)
			{
				decrypted = ProtectedData.Unprotect(encrypted, EntropyBytes(entropy), DataProtectionScope.LocalMachine);
			}
			plainText = Encoding.UTF8.GetString(decrypted);
			return plainText;
		}

		private static byte[] EntropyBytes(string entropy)
		{
			return string.IsNullOrEmpty(entropy) ? null : Encoding.UTF8.GetBytes(entropy);
		}

		private static DataProtectionScope Scope(KeyType keyType)
		{
			return (keyType == KeyType.Machine) ? DataProtectionScope.LocalMachine : DataProtectionScope.CurrentUser;
		}
	}
}
