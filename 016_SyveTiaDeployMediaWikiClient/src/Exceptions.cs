/*
 * Exception types for the wiki client, each of whose constructors writes a short report as it is
 * built to the file named by Site.LogEventFileName: a header line with the type name, then any
 * message, XML or response text passed in, then a stack trace. Opening the file with new
 * StreamWriter(path) replaces its contents, so the log holds only the report of the latest
 * exception or debug dump that wrote it. Apart from InsufficientPermissionException(string), no
 * constructor passes text to the base class, so Message keeps its default.
 */
using System;
using System.IO;

namespace SyveTia.Deploy.MediaWiki.Client {
	internal class LoadApiResultException : Exception {
		public LoadApiResultException() {
			using (StreamWriter logwrite = new StreamWriter(Site.LogEventFileName)) {
				logwrite.WriteLine("LoadApiResultException:");
				logwrite.Write(StackTrace);
				logwrite.Close();
			}
		}

		public LoadApiResultException(String message) {
			using (StreamWriter logwrite = new StreamWriter(Site.LogEventFileName)) {
				logwrite.WriteLine("LoadApiResultException:");
				logwrite.Write(message);
				logwrite.Write(StackTrace);
				logwrite.Close();
			}
		}
		
		/// <summary>
		/// Logs the wrapped exception's message and stack trace; the wrapped exception is recorded
		/// only in the log, not as InnerException.
		/// </summary>
		public LoadApiResultException(Exception exception) {
			using (StreamWriter logwrite = new StreamWriter(Site.LogEventFileName)) {
				logwrite.WriteLine("LoadApiResultException");
				logwrite.WriteLine(exception.Message);
				logwrite.Write(exception.StackTrace);
				logwrite.WriteLine("");
				logwrite.Close();
			}
		}

		/// <summary>
		/// Used when a reply fails to parse as XML: after the wrapped error it writes the trimmed
		/// response text, so the log shows what the server sent.
		/// </summary>
		public LoadApiResultException(Exception exception, string responseAsString) {
			using (StreamWriter logwrite = new StreamWriter(Site.LogEventFileName)) {
				logwrite.WriteLine("LoadApiResultException");
				logwrite.WriteLine(exception.Message);
				logwrite.Write(exception.StackTrace);
				logwrite.WriteLine("");
				logwrite.Write(responseAsString);
				logwrite.Close();
			}
		}
	}

	internal class InsufficientPermissionException : Exception {
		public InsufficientPermissionException() {
			using (StreamWriter logwrite = new StreamWriter(Site.LogEventFileName)) {
				logwrite.WriteLine("InsufficientPermissionException:");
				logwrite.Write(StackTrace);
				logwrite.Close();
			}
		}

		public InsufficientPermissionException(string message) : base(message) {
			using (StreamWriter logwrite = new StreamWriter(Site.LogEventFileName)) {
				logwrite.WriteLine("InsufficientPermissionException:");
				logwrite.WriteLine(message);
				logwrite.Write(StackTrace);
				logwrite.Close();
			}
		}
	}

	internal class LoginException : Exception {
		public LoginException() {
			using (StreamWriter logwrite = new StreamWriter(Site.LogEventFileName)) {
				logwrite.WriteLine("LoginException:");
				logwrite.Write(StackTrace);
				logwrite.Close();
			}
		}

		/// <summary>
		/// Writes the error XML as given, on its own line before the trace.
		/// </summary>
		public LoginException(string errorXmlString) {
			using (StreamWriter logwrite = new StreamWriter(Site.LogEventFileName)) {
				logwrite.WriteLine("LoginException:");
				logwrite.WriteLine(errorXmlString);
				logwrite.Write(StackTrace);
				logwrite.Close();
			}
		}
	}

	internal class UserBlockedException : Exception {
		public UserBlockedException() {
			using (StreamWriter logwrite = new StreamWriter(Site.LogEventFileName)) {
				logwrite.WriteLine("UserBlockedException:");
				logwrite.Write(StackTrace);
				logwrite.Close();
			}
		}
	}
	internal class ProtectedPageException : Exception {
		public ProtectedPageException() {
			using (StreamWriter logwrite = new StreamWriter(Site.LogEventFileName)) {
				logwrite.WriteLine("ProtectedPageException:");
				logwrite.Write(StackTrace);
				logwrite.Close();
			}
		}
	}

	internal class EditException : Exception {
		public EditException() {
			using (StreamWriter logwrite = new StreamWriter(Site.LogEventFileName)) {
				logwrite.WriteLine("EditException:");
				logwrite.Write(StackTrace);
				logwrite.Close();
			}
		}

		/// <summary>
		/// Takes the serialized API reply that reported the failed edit and writes it unchanged.
		/// </summary>
		public EditException(string xmlString) {
			using (StreamWriter logwrite = new StreamWriter(Site.LogEventFileName)) {
				logwrite.WriteLine("EditException:");
				logwrite.Write(xmlString);
				logwrite.Write(StackTrace);
				logwrite.Close();
			}
		}
	}
}
