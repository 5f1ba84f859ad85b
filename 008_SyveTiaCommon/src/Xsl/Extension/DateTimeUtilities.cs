using System;
using System.Globalization;

using SyveTia.Common;
using SyveTia.Common.Logging;


namespace SyveTia.Common.Xsl.Extension
{
	/// <summary>
	/// Date and time extension functions available to the doc and output template stylesheets.
	/// </summary>
	public class DateTimeUtilities
	{
		public static readonly string NameSpace = "urn:SyveTia-XSLT-Extension-DateTimeUtilities";

		private DateTime mStartDate;

		/// <summary>
		/// Holds the build start time so every call to GetGenerateStart during one generation
		/// returns the same value, however long the transform takes.
		/// </summary>
		public DateTimeUtilities(DateTime startTime)
		{
			mStartDate = startTime;
		}

		/// <summary>
		/// Returns current date and time formatted as requested
		/// </summary> 
		/// <param name="format">.net date time format string</param>
		/// <seealso href="http://msdn.microsoft.com/en-us/library/8kb3ddd4(VS.80).aspx">Custom date and time format strings</seealso>  
		/// <returns>
		/// Returns current date and time formatted as requested.
		/// </returns>
		public string GetNow(string format)
		{
			string formattedDate = "";
			// A null or empty format yields an empty string rather than DateTime's default "G"
			// form, so a stylesheet never gets an unrequested layout.
			if (!string.IsNullOrEmpty(format))
			{
				// Uses the current culture because no provider is passed, so month and day names
				// follow the thread culture of the build machine.
				formattedDate = DateTime.Now.ToString(format);
			}
			return formattedDate;
		}

		/// <summary>
		/// Returns the time that generation was started formatted as requested
		/// </summary> 
		/// <param name="format">.net date time format string</param>
		/// <seealso href="http://msdn.microsoft.com/en-us/library/8kb3ddd4(VS.80).aspx">Custom date and time format strings</seealso>  
		/// <returns>
		/// Returns the generation start date and time formatted as requested.
		/// </returns>
		public string GetGenerateStart(string format)
		{
			string formattedDate = "";
			if (!string.IsNullOrEmpty(format))
			{
				formattedDate = mStartDate.ToString(format);
			}
			return formattedDate;
		}


		/// <summary>
		/// Returns file created date formatted as requested
		/// </summary> 
		/// <param name="filePath">The location of the file to be tested</param>
		/// <param name="format">.net date time format string</param>
		/// <seealso href="http://msdn.microsoft.com/en-us/library/8kb3ddd4(VS.80).aspx">Custom date and time format strings</seealso>  
		/// <returns>
		/// Returns created date and time formatted as requested.
		/// </returns>
		public string GetFileCreated(string filePath, string format)
		{
            string formattedDate = "";
            // A missing file gives an empty string rather than an exception, so a stylesheet can
            // test the result instead of failing the transform.
            if (LongPathIO.FileExists(filePath) && !string.IsNullOrEmpty(format))
			{
                formattedDate = LongPathIO.GetCreationTime(filePath).ToString(format);
			}
			return formattedDate;
		}

		/// <summary>
		/// Returns file last modified date formatted as requested
		/// </summary> 
		/// <param name="filePath">The location of the file to be tested</param>
		/// <param name="format">.net date time format string</param>
		/// <seealso href="http://msdn.microsoft.com/en-us/library/8kb3ddd4(VS.80).aspx">Custom date and time format strings</seealso>  
		/// <returns>
		/// Returns last modified date and time formatted as requested.
		/// </returns>
		public string GetFileLastModified(string filePath, string format)
		{
            string formattedDate = "";
            if (LongPathIO.FileExists(filePath) && !string.IsNullOrEmpty(format))
			{
                formattedDate = LongPathIO.GetLastWriteTime(filePath).ToString(format);
			}
			return formattedDate;
		}

		/// <summary>
		/// For parsing metadata values that follow a specific input format but need to be
		/// output in a different format.
		/// </summary>
		/// <param name="dateTime">The date time string to be converted.</param>
		/// <param name="inputFormat">.net date/time format of dateTimeString.  Using a DateTime class directly</param>
		/// <param name="outputFormat">.net date time format string</param>
		/// <seealso href="http://msdn.microsoft.com/en-us/library/8kb3ddd4(VS.80).aspx">Custom date and time format strings</seealso> 
		/// <seealso cref="DateTime"/>
		/// <returns>outputFormat string version of dateTimeString</returns>
		public string GetFromDateTimeString(string dateTime, string inputFormat, string outputFormat)
		{
			string formattedDate = "";
			if (!string.IsNullOrEmpty(dateTime) && !string.IsNullOrEmpty(inputFormat) && !string.IsNullOrEmpty(outputFormat))
			{
				// ParseExact throws FormatException when dateTime does not match inputFormat
				// exactly; nothing here catches it. Example: "20240105" with "yyyyMMdd" and output
				// "dd MMM yyyy" gives "05 Jan 2024" in an English culture.
				formattedDate = DateTime.ParseExact(dateTime, inputFormat, System.Globalization.CultureInfo.InvariantCulture).ToString(outputFormat);
			}
			return formattedDate;
		}
	}
}
