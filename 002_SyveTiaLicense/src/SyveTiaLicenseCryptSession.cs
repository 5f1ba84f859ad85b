using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using SyveTia.Common;

namespace SyveTia.License
{
	/// <summary>
	/// A <see cref="ISyveTiaLicenseSession"/> over an encrypted file. The file holds Base64 text of
	/// salt, IV and the AES cipher text of the licence XML, with the key derived from the password
	/// by PBKDF2. Locking, the temp file and the final replace are left to a
	/// <see cref="SyveTiaLicenseFileSession"/> on the same path.
	/// </summary>
	internal class SyveTiaLicenseCryptSession : DisposableBase, ISyveTiaLicenseSession
	{
		#region Members

		private const int SaltSize = 16;
		private const int IvSize = 16;
		private const int KeySize = 32;
		private const int Iterations = 10000;

		private SyveTiaLicenseFileSession mFileSession;
		private string mCryptKey;
		private bool mClosed;
		private TextReader mTextReader;
		private StringWriter mTextWriter;

		#endregion

		/// <summary>
		/// Reading a file that does not decrypt with this password throws, like any other
		/// unreadable licence file.
		/// </summary>
		public SyveTiaLicenseCryptSession(bool openForReading, string filePath, string cryptKey)
		{
			mCryptKey = cryptKey;
			mClosed = false;
			mTextReader = null;
			mTextWriter = null;

			mFileSession = new SyveTiaLicenseFileSession(openForReading, filePath);
			try
			{
				if (openForReading)
				{
					if (mFileSession.Reader != null)
					{
						mTextReader = new StringReader(Decrypt(mFileSession.Reader.ReadToEnd()));
					}
				}
				else
				{
					mTextWriter = new StringWriter();
				}
			}
			catch
			{
				mFileSession.Dispose();
				mFileSession = null;
				throw;
			}
		}

		protected override void OnDispose(bool disposing)
		{
			if (disposing)
			{
				if (mFileSession != null)
				{
					mFileSession.Dispose();
					mFileSession = null;
				}
			}
		}

		#region ISyveTiaLicenseSession Members

		public TextReader Reader
		{
			get { return mTextReader; }
		}

		public TextWriter Writer
		{
			get { return mTextWriter; }
		}

		public void Close()
		{
			if (mClosed)
			{
				return;
			}
			mClosed = true;

			if (mTextWriter != null)
			{
				mFileSession.Writer.Write(Encrypt(mTextWriter.ToString()));
			}
			mFileSession.Close();
		}

		#endregion

		private string Encrypt(string plainText)
		{
			byte[] salt = new byte[SaltSize];
			using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
			{
				rng.GetBytes(salt);
			}

			using (Aes aes = CreateAes(salt))
			{
				aes.GenerateIV();
				using (MemoryStream output = new MemoryStream())
				{
					output.Write(salt, 0, salt.Length);
					output.Write(aes.IV, 0, aes.IV.Length);
					using (CryptoStream cryptoStream = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
					{
						byte[] plain = Encoding.UTF8.GetBytes(plainText);
						cryptoStream.Write(plain, 0, plain.Length);
					}
					return Convert.ToBase64String(output.ToArray());
				}
			}
		}

		private string Decrypt(string storedText)
		{
			byte[] stored = Convert.FromBase64String(storedText.Trim());
			if (stored.Length <= SaltSize + IvSize)
			{
				throw new CryptographicException("The licence file is too short.");
			}
			byte[] salt = new byte[SaltSize];
			byte[] iv = new byte[IvSize];
			Array.Copy(stored, 0, salt, 0, SaltSize);
			Array.Copy(stored, SaltSize, iv, 0, IvSize);

			using (Aes aes = CreateAes(salt))
			{
				aes.IV = iv;
				using (ICryptoTransform decryptor = aes.CreateDecryptor())
				{
					byte[] plain = decryptor.TransformFinalBlock(stored, SaltSize + IvSize, stored.Length - SaltSize - IvSize);
					return Encoding.UTF8.GetString(plain);
				}
			}
		}

		private Aes CreateAes(byte[] salt)
		{
			Aes aes = Aes.Create();
			using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(mCryptKey, salt, Iterations))
			{
				aes.Key = derive.GetBytes(KeySize);
			}
			return aes;
		}
	}
}
