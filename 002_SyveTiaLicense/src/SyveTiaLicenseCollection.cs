namespace SyveTia.License
{
	/// <summary>
	/// Factory class for <see cref="ISyveTiaLicenseCollection"/>.
	/// </summary>
	public class SyveTiaLicenseCollection
	{
		/// <summary>
		/// Creates a collection of licenses stored as plain text in a file.
		/// </summary>
		/// <param name="licenseFilePath">The path of the file storing the license keys.</param>
		/// <returns>An instance of <see cref="ISyveTiaLicenseCollection"/>.</returns>
		public static ISyveTiaLicenseCollection CreatePlainText(string licenseFilePath)
		{
			// The path is passed on unchanged, and keys are stored without encryption.
			return new SyveTiaLicenseKeys(new SyveTiaLicenseFileStorage(licenseFilePath));
		}

		/// <summary>
		/// Creates a collection of licenses encrypted in a file.
		/// </summary>
		/// <param name="licenseFilePath">The path of the file storing the license keys.</param>
		/// <param name="cryptKey">The password the keys are encrypted with.</param>
		/// <returns>An instance of <see cref="ISyveTiaLicenseCollection"/>.</returns>
		public static ISyveTiaLicenseCollection CreateEncrypted(string licenseFilePath, string cryptKey)
		{
			// The same path and password are handed to every session this collection opens.
			return new SyveTiaLicenseKeys(new SyveTiaLicenseCryptStorage(licenseFilePath, cryptKey));
		}
	}
}
