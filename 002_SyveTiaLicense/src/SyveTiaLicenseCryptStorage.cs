/*
 * Holds a file path and password and hands out a new SyveTiaLicenseCryptSession on each call,
 * opened for reading by ReadSession and for writing by WriteSession.
 */
namespace SyveTia.License
{
	/// <summary>
	/// Storage of license keys in an encrypted file.
	/// </summary>
	internal class SyveTiaLicenseCryptStorage : ISyveTiaLicenseStorage
	{
		private string mFilePath;
		private string mCryptKey;

		public SyveTiaLicenseCryptStorage(string filePath, string cryptKey)
		{
			mFilePath = filePath;
			mCryptKey = cryptKey;
		}

		public ISyveTiaLicenseSession ReadSession()
		{
			return new SyveTiaLicenseCryptSession(true, mFilePath, mCryptKey);
		}

		public ISyveTiaLicenseSession WriteSession()
		{
			return new SyveTiaLicenseCryptSession(false, mFilePath, mCryptKey);
		}
	}
}
