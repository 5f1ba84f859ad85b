using System;
using System.Xml;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Security.Principal;
using System.Threading;
using SyveTia.Common;
using SyveTia.Common.Exceptions;
using SyveTia.Common.Logging;
using SyveTia.Common.Windows;
using SyveTia.Tools.FrameMaker.Fdk;
using SyveTia.Tools.FrameMaker.Encodings;

namespace SyveTia.Tools.FrameMaker
{
	/// <summary>
	/// Provides methods for FrameMaker communication.
	/// </summary>
	public abstract class FrameConnection
	{
		/// <summary>
		/// The three delegates split the FDK string exchange: one takes tagged UTF-8 bytes, one
		/// takes a string in the Frame encoding, and one picks an encoding given a default.
		/// </summary>
		private delegate void ActionUTF8Encoded(byte[] data);

		private delegate void ActionFrameEncoded(string data);

		private delegate FrameEncoding ActionQueryEncoding(FrameEncoding defaultFrameEncoding);

		/// <summary>
		/// Contains the values of the installed FDK encoding.
		/// </summary>
		public enum FDKEncodingEnum { Unknown = 0, Classic, UTF8 };

		#region Private Static members
		/// <summary>
		/// FrameMaker resource manager.
		/// </summary>
		private static ResourceManager smResourceManager = null;

		/// <summary>
		/// FrameMaker installs.
		/// </summary>
		private static FrameAppInfoCollection smInstalledVersions = null;

		/// <summary>
		/// Name of the FDK client addressed by SyveTiaClientCall. If no client of this name
		/// answers, the call logs ClientNotFound and returns 0.
		/// </summary>
		private static readonly string mFrameClientName = "SyveTiaClient";
		/// <summary>
		/// Marker type names reserved for graphic and page styles. ApiGetDocumentMarkerTypes leaves
		/// them out, and the style getters read only these.
		/// </summary>
		private static readonly string mGraphicStyleMarker = "GraphicStyle";
		private static readonly string mPageStyleMarker = "PageStyle";

		/// <summary>
		/// Matches one &lt;Name&gt;Value&lt;/Name&gt; entry, and the closing tag must repeat the
		/// same name. Value is greedy: &lt;a&gt;x&lt;/a&gt;&lt;a&gt;y&lt;/a&gt; gives Name a and
		/// Value x&lt;/a&gt;&lt;a&gt;y. Without RegexOptions.Singleline, a value that contains a
		/// newline does not match.
		/// </summary>
		private static readonly Regex smObjectAttributeExpression = new Regex("<(?<Name>[^>]*)>(?<Value>.*)<\\/\\k<Name>>");
		#endregion

		#region Static constructor
		/// <summary>
		/// Runs once per process before first use. It loads the string resources and takes a
		/// snapshot of the installed FrameMaker versions; InstalledVersions never rescans.
		/// </summary>
		static FrameConnection()
		{
			// load resource manager
			Assembly assembly = typeof(FrameConnection).Assembly;
			// Resources are looked up in this class's assembly under this base name.
			smResourceManager = new ResourceManager("SyveTia.Tools.FrameMaker.Strings", assembly);
			// cache available FrameMaker installs
			smInstalledVersions = FrameUtils.GetAvailableFrameInstalls();
		}
		#endregion

		#region Public Static Properties
		/// <summary>
		/// Installed FrameMaker Versions
		/// </summary>
		public static FrameAppInfoCollection InstalledVersions
		{
			get { return smInstalledVersions; }
		}
		#endregion

		/// <summary>
		/// Deletes a file, retrying while the deletion fails.
		/// </summary>
		/// <param name="paramFilePath">The file to delete.</param>
		/// <param name="paramDeleteReadOnlyFiles">Whether read-only files are deleted.</param>
		/// <param name="paramMaxTries">The maximum number of tries.</param>
		/// <param name="paramSleep">Milliseconds to wait between tries.</param>
		/// <returns>True if the file was deleted; False otherwise</returns>
		private static bool DeleteFileWithRetry(string paramFilePath, bool paramDeleteReadOnlyFiles, int paramMaxTries, int paramSleep)
		{
			// Returns false when the file does not exist, so false does not mean a file is still
			// present. Callers here pass 30 tries and 200 ms, so a file locked throughout costs
			// about 6 seconds before false is returned.
			bool deleted = false;

			if (LongPathIO.FileExists(paramFilePath))
			{
				int tries = 0;

				while (!deleted && tries < 30)
				{
					try
					{
						FileUtil.DeleteFile(paramFilePath, paramDeleteReadOnlyFiles, true);
						deleted = true;
					}
					catch
					{
						Thread.Sleep(paramSleep);
						tries++;
					}
				}
			}

			return deleted;
		}

		/// <summary>
		/// Moves a file, retrying while the move fails.
		/// </summary>
		/// <param name="paramSourceFilePath">The file to move.</param>
		/// <param name="paramTargetFilePath">The target path.</param>
		/// <param name="paramMaxTries">The maximum number of tries.</param>
		/// <param name="paramSleep">Milliseconds to wait between tries.</param>
		/// <returns>True if the file was moved; False otherwise</returns>
		private static bool MoveFileWithRetry(string paramSourceFilePath, string paramTargetFilePath, int paramMaxTries, int paramSleep)
		{
			// Returns false when the source is missing at the start, and stops with false as soon
			// as the source disappears between tries.
			bool moved = false;

			if (LongPathIO.FileExists(paramSourceFilePath))
			{
				int tries = 0;

				while (!moved && tries < 30 && LongPathIO.FileExists(paramSourceFilePath))
				{
					try
					{
						LongPathIO.MoveFile(paramSourceFilePath, paramTargetFilePath);
						moved = true;
					}
					catch
					{
						Thread.Sleep(paramSleep);
						tries++;
					}
				}
			}

			return moved;
		}

		/// <summary>
		/// Removes characters that are not allowed in XML.
		/// </summary>
		/// <param name="paramUnicodeString">The text to clean.</param>
		/// <returns>The text without invalid XML characters.</returns>
		private static string RemoveInvalidXmlChars(string paramUnicodeString)
		{
			// Each UTF-16 unit is tested on its own, and XmlConvert.IsXmlChar rejects surrogate
			// halves, so characters above U+FFFF are removed as well. A null input throws
			// ArgumentNullException.
			char[] validChars = paramUnicodeString.Where(ch => XmlConvert.IsXmlChar(ch)).ToArray();

			return new string(validChars);
		}

		/// <summary>
		/// Enables Unicode communication with the FDK when the UTF-8 encoding is in use.
		/// </summary>
		private void EnsureUnicodeCommunication()
		{
			// Does nothing until ConfigureFDKEncoding has chosen UTF8, and nothing under Classic.
			// It is called before each FDK string exchange, so every exchange runs with Unicode
			// mode and the UTF-8 font encodings enabled.
			if (FDKEncoding == FDKEncodingEnum.UTF8)
			{
				wwfdk.F_ApiEnableUnicode(1);
				wwfdk.F_FdeInitFontEncs("UTF-8");
			}
		}

		/// <summary>
		/// Configures the FDK encoding.
		/// </summary>
		/// <remarks>
		/// This function should only be called once per session and only when the <see cref="FrameConnection"/> is not a child
		/// <see cref="FrameConnection"/>.
		/// </remarks>
		protected void ConfigureFDKEncoding()
		{
			// A child connection never stores an encoding. It configures the root instead, and
			// FDKEncoding reads back through the same chain.
			if (mParentConnection != null)
			{
				mParentConnection.ConfigureFDKEncoding();
				return;
			}

			// Runs once per root. Any value other than Unknown means the choice is already made,
			// so later calls do nothing.
			if (FDKEncoding != FDKEncodingEnum.Unknown)
			{
				return;
			}

			// When Unicode is not allowed, the version is never queried and the session stays
			// Classic.
			if (!FrameUtils.AllowUnicodeEncoding())
			{
				mFDKEncoding = FDKEncodingEnum.Classic;
				return;
			}

			// Returns 0 when the query fails or times out, and 0 selects Classic below.
			int version_major = ApiGetMajorVersion();

			// Specify UTF-8 encoding (FDK 8 or greater) that can handle multiple scripts typically found in localized docs
			if (version_major > 7)
			{
				// Ensure that the FDK can find the ICU libraries on 32-bit architecture 
				// Inspect FDK to determine the FrameMaker installation currently in use - use FrameMaker's ICU libraries
				// as the FDK in memory does not provide API access to the defined environment variable in the
				// file %FM_HOME%\fminit\export32\icu_data.par.
				string path_to_icu_data_dir = "";

				// The FDK is asked for its ICU data folder only in a 32-bit process, where IntPtr
				// is 4 bytes. 64-bit processes go straight to the install search.
				if (IntPtr.Size == 4)
				{
					string utf8Result = wwfdk.F_GetICUDataDir();

					path_to_icu_data_dir = ActionReceiveEncodedString(utf8Result, GetEncoding());
				}

				// Fallback: the first installed FrameMaker whose fminit\icu_data folder exists
				// wins. If no such folder exists, the variable ends up holding the last path
				// tried, and the check below rejects it.
				if (string.IsNullOrEmpty(path_to_icu_data_dir) || !LongPathIO.DirectoryExists(path_to_icu_data_dir))
				{
					FrameAppInfoCollection apps = InstalledVersions;

					foreach (FrameAppInfo app in apps)
					{
						path_to_icu_data_dir = System.IO.Path.Combine(app.FMHome, System.IO.Path.Combine("fminit", "icu_data"));

						if (LongPathIO.DirectoryExists(path_to_icu_data_dir))
						{
							// found a directory
							break;
						}
					}
				}

				if (!string.IsNullOrEmpty(path_to_icu_data_dir) && LongPathIO.DirectoryExists(path_to_icu_data_dir))
				{
					// Only a folder that exists is passed to the FDK, and it is set before
					// F_FdeInit is called.
					wwfdk.F_SetICUDataDir(path_to_icu_data_dir);
				}

				// Inform FDK to initialize UTFs only when FDK is in play
				// (e.g. calls converted to their UTF-8 equivalent)
				wwfdk.F_FdeInit();

				// Specify UTF-8 encoding only when applicable - FDK 8 or greater
				mFDKEncoding = FDKEncodingEnum.UTF8;

				// mFDKEncoding is already UTF8 here, so this call takes effect at once.
				EnsureUnicodeCommunication();
			}
			else
			{
				mFDKEncoding = FDKEncodingEnum.Classic;
			}
		}

		/// <summary>
		/// Queries the font encoding of the given object.
		/// </summary>
		/// <param name="refId">Reference object id.</param>
		/// <param name="objId">Target object id.</param>
		/// <param name="defaultFrameEncoding">The encoding to use if it can't be determined.</param>
		/// <returns>The object's encoding.</returns>
		private FrameEncoding ApiQueryFrameEncoding(uint refId, uint objId, FrameEncoding defaultFrameEncoding)
		{
			// Falls back to defaultFrameEncoding when the object has no font encoding name, when
			// the name decodes to empty, or on any FDK or decoding error. Errors are logged, never
			// thrown.
			FrameEncoding frameEncoding = defaultFrameEncoding;

			try
			{
				string encodedName = wwfdk.F_ApiGetString(refId, objId, wwfdk.FP_FontEncodingName);
				string encodingName;

				if (!string.IsNullOrEmpty(encodedName))
				{
					// The encoding name itself arrives base64-encoded, like every other FDK
					// string.
					encodingName = ActionReceiveEncodedString(encodedName, defaultFrameEncoding);
				}
				else
				{
					encodingName = null;
				}

				if (!string.IsNullOrEmpty(encodingName))
				{
					frameEncoding = FrameUtils.GetMakerEncoding(encodingName);
				}
			}
			catch (Exception ex)
			{
				Log.User.Error(smResourceManager.GetString("FdkError"));

				while (ex != null)
				{
					Log.User.Error(ex.Message);

					ex = ex.InnerException;
				}
			}

			return frameEncoding;
		}

		/// <summary>
		/// Gets text from the given string, decoding it if appropriate.
		/// </summary>
		/// <param name="received_data">Unicode text.</param>
		/// <param name="defaultFrameEncoding">The default encoding to use if it can't be determined.</param>
		/// <param name="actionQueryEncoding">The delegate to query for encoding (probably [FrameConnectoin]ApiQueryFrameEncoding).</param>
		/// <returns>The decoded string.</returns>
		private string ActionReceiveString(string received_data, FrameEncoding defaultFrameEncoding, ActionQueryEncoding actionQueryEncoding)
		{
			string local_data = received_data;

			// Null and empty input come back unchanged, so a null from the FDK reaches the caller
			// as null, not as an empty string. Any other input must be valid base64, otherwise
			// Convert.FromBase64String throws FormatException; callers such as ApiGetEncodedString
			// catch and log it.
			if (received_data != null && received_data != string.Empty)
			{
				// the FDK now always returns base 64 encoded strings
				byte[] inputBase64Encoding = Convert.FromBase64String(received_data);

				// The decoded base64 bytes go through FrameUTF8 before they are read as UTF-8.
				// Sending uses FrameUTF8.SetUTF8Bytes at the matching step.
				byte[] inputUnicode = FrameUTF8.GetUTF8Bytes(inputBase64Encoding);

				local_data = Encoding.UTF8.GetString(inputUnicode);
			}

			return local_data;
		}

		/// <summary>
		/// Gets text from the given string, decoding it if appropriate.
		/// </summary>
		/// <param name="received_data">Unicode text.</param>
		/// <param name="frameEncoding">The encoding to use.</param>
		/// <returns>The decoded string.</returns>
		private string ActionReceiveEncodedString(string received_data, FrameEncoding frameEncoding)
		{
			string local_data = ActionReceiveString(received_data, frameEncoding, (fallbackFrameEncoding) => { return fallbackFrameEncoding; });

			return local_data;
		}

		/// <summary>
		/// Gets text from the given string, decoding it if appropriate.
		/// </summary>
		/// <param name="received_data">Unicode text.</param>
		/// <param name="refId">Reference object id.</param>
		/// <param name="objId">Target object id.</param>
		/// <param name="defaultFrameEncoding">The default encoding to use if it can't be determined (probably [FrameConnection]FrameEncoding.FrameRoman).</param>
		private string ActionReceiveQueryEncodedString(string received_data, uint refId, uint objId, FrameEncoding defaultFrameEncoding)
		{
			string local_data = ActionReceiveString(received_data, defaultFrameEncoding, (fallbackFrameEncoding) => { return ApiQueryFrameEncoding(refId, objId, fallbackFrameEncoding); });

			return local_data;
		}

		/// <summary>
		/// Sends text transformed from utf-16 according to the given parameters.
		/// </summary>
		/// <param name="data_to_send">utf-16 string</param>
		/// <param name="defaultFrameEncoding">The encoding to use if FDK communication encoding not set to UTF-8.</param>
		/// <param name="actionQueryEncoding">The delegate to used to query (probably [FrameConnection]ApiQueryFrameEncoding).</param>
		/// <param name="actionUTF8Encoded">The delegate to send utf8Encoded data to.</param>
		/// <param name="actionFrameEncoded">The delegate to send frameEncoded data to.</param>		
		private void ActionSendString(string data_to_send, FrameEncoding defaultFrameEncoding, ActionQueryEncoding actionQueryEncoding, ActionUTF8Encoded actionUTF8Encoded, ActionFrameEncoded actionFrameEncoded)
		{
			//convert from utf-16 to utf-8.
			byte[] utf8_data = System.Text.Encoding.Unicode.GetBytes(data_to_send);
			// Encoding.Unicode is UTF-16 little-endian, so utf8_data holds UTF-16 bytes until this
			// conversion. For "é" the two bytes E9 00 become the UTF-8 bytes C3 A9. A null string
			// has already thrown at GetBytes, before anything reaches the FDK.
			byte[] data = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.UTF8, utf8_data);

			//encode the utf-8 data.
			byte[] taggedUTF8Bytes = FrameUTF8.SetUTF8Bytes(data);

			// Unicode mode is re-enabled just before every send.
			EnsureUnicodeCommunication();

			actionUTF8Encoded(taggedUTF8Bytes);
		}

		/// <summary>
		/// sends text transformed from utf-16 according to the given parameters.
		/// </summary>
		/// <param name="data_to_send">utf-16 string</param>
		/// <param name="frameEncoding">The Frame encoding to use for the operation.</param>
		/// <param name="actionUTF8Encoded">The delegate to send utf8Encoded data to.</param>
		/// <param name="actionFrameEncoded">The delegate to send frameEncoded data to.</param>		
		private void ActionSendEncodedString(string data_to_send, FrameEncoding frameEncoding, ActionUTF8Encoded actionUTF8Encoded, ActionFrameEncoded actionFrameEncoded)
		{
			ActionSendString(data_to_send, frameEncoding, (fallbackFrameEncoding) => { return fallbackFrameEncoding; }, actionUTF8Encoded, actionFrameEncoded);
		}

		/// <summary>
		/// Sends text transformed from utf-16 according to the given parameters.
		/// </summary>
		/// <param name="data_to_send">utf-16 string</param>
		/// <param name="refId">Reference object id.</param>
		/// <param name="objId">Target object id.</param>
		/// <param name="defaultFrameEncoding">The encoding to use if it can't be determined (probably [FrameConnection]FrameEncoding.FrameRoman).</param>
		/// <param name="actionUTF8Encoded">The delegate to send utf8Encoded data to.</param>
		/// <param name="actionFrameEncoded">The delegate to send frameEncoded data to.</param>		
		private void ActionSendQueryEncodedString(string data_to_send, uint refId, uint objId, FrameEncoding defaultFrameEncoding, ActionUTF8Encoded actionUTF8Encoded, ActionFrameEncoded actionFrameEncoded)
		{
			ActionSendString(data_to_send, defaultFrameEncoding, (fallbackFrameEncoding) => { return ApiQueryFrameEncoding(refId, objId, fallbackFrameEncoding); }, actionUTF8Encoded, actionFrameEncoded);
		}

		private string ApiGetEncodedString(uint refId, uint objId, int propNum, FrameEncoding frameEncoding)
		{
			// Returns String.Empty when the FDK call or the decoding throws, and null when the FDK
			// returns null, because ActionReceiveString passes null through. Errors are logged,
			// never thrown.
			string raw_data = String.Empty;

			try
			{
				EnsureUnicodeCommunication();

				// get raw data from FDK
				string string_FDKData = wwfdk.F_ApiGetString(refId, objId, propNum);

				// assume that the string_FDKData is base64-encoded UTF-8 data.
				raw_data = ActionReceiveEncodedString(string_FDKData, frameEncoding);
			}
			catch (Exception ex)
			{
				Log.User.Error(smResourceManager.GetString("FdkError"));

				while (ex != null)
				{
					Log.User.Error(ex.Message);

					ex = ex.InnerException;
				}
			}

			return raw_data;
		}

		/// <summary>
		/// Get text with specified encoding and encode.
		/// </summary>
		private string ApiGetQueryEncodedString(uint refId, uint objId, int propNum, FrameEncoding defaultFrameEncoding)
		{
			// Same null and empty rules as ApiGetEncodedString.
			string raw_data = String.Empty;

			try
			{
				EnsureUnicodeCommunication();

				// get raw data from FDK
				string string_FDKData = wwfdk.F_ApiGetString(refId, objId, propNum);

				// assume that the string_FDKData is base64-encoded UTF-8 data.
				raw_data = ActionReceiveQueryEncodedString(string_FDKData, refId, objId, defaultFrameEncoding);
			}
			catch (Exception ex)
			{
				Log.User.Error(smResourceManager.GetString("FdkError"));

				while (ex != null)
				{
					Log.User.Error(ex.Message);

					ex = ex.InnerException;
				}
			}

			return raw_data;
		}

		private void ApiSetEncodedString(uint refId, uint objId, int propNum, string data_to_send, FrameEncoding frameEncoding)
		{
			// Failures are logged and swallowed, so callers cannot tell from this method whether
			// the property was written.
			try
			{
				ActionSendEncodedString(data_to_send, frameEncoding,
					(data) =>
					{
						// Convert to utf-8 data and set.
						wwfdk.F_ApiUTF8SetString(refId, objId, propNum, data);
					},

					(data) =>
					{
						// Convert to utf-8 data and set.
						wwfdk.F_ApiSetString(refId, objId, propNum, data);
					});
			}
			catch (Exception ex)
			{
				Log.User.Error(smResourceManager.GetString("FdkError"));

				while (ex != null)
				{
					Log.User.Error(ex.Message);

					ex = ex.InnerException;
				}
			}
		}

		/// <summary>
		/// Set text with specified encoding and encode.
		/// </summary>
		private void ApiSetQueryEncodedString(uint refId, uint objId, int propNum, string data_to_send, FrameEncoding frameEncoding)
		{
			try
			{
				ActionSendQueryEncodedString(data_to_send, refId, objId, frameEncoding,
					(data) =>
					{
						// Convert to utf-8 data and set.
						wwfdk.F_ApiUTF8SetString(refId, objId, propNum, data);
					},

					(data) =>
					{
						// Convert to utf-8 data and set.
						wwfdk.F_ApiSetString(refId, objId, propNum, data);
					});
			}
			catch (Exception ex)
			{
				Log.User.Error(smResourceManager.GetString("FdkError"));

				while (ex != null)
				{
					Log.User.Error(ex.Message);

					ex = ex.InnerException;
				}
			}
		}

		/// <summary>
		/// Determines if the API is alive
		/// </summary>
		/// <returns>The result of the API check</returns>
		protected bool ApiAlive()
		{
			bool alive = false;

			ThreadStart job = delegate
			{
				try
				{
					int status = wwfdk.F_ApiAlive();

					// Any positive status counts as alive. Zero, a negative value, an exception or
					// a timeout leave the result false.
					if (status > 0)
					{
						//Api call succeeded
						alive = true;
					}
				}
				catch (Exception ex)
				{
					Log.User.Warn(mResourceManager.GetString("FdkError"));

					while (ex != null)
					{
						Log.User.Warn(ex.Message);

						ex = ex.InnerException;
					}
				}
			};

			Execute(job);

			return alive;
		}

		protected int GetFrameMakerProcessID()
		{
			// Called directly on the caller's thread rather than through Execute, so it has no
			// timeout.
			int processId = wwfdk.F_ApiGetInt((uint)wwfdk.FV_SessionId, (uint)wwfdk.FV_SessionId, wwfdk.FP_ProcessNumber);
			return processId;
		}

		/// <summary>
		/// Gets the major version of the FrameMaker session.
		/// </summary>
		/// <returns>The major version.</returns>
		protected int ApiGetMajorVersion()
		{
			// 0 is returned when the query fails or times out. SaveAsMif then uses the generic
			// interchange format, and ConfigureFDKEncoding picks Classic.
			int version = 0;

			ThreadStart job = delegate
			{
				try
				{
					version = wwfdk.F_ApiGetInt((uint)wwfdk.FV_SessionId, (uint)wwfdk.FV_SessionId, wwfdk.FP_VersionMajor);
				}
				catch (Exception ex)
				{
					Log.User.Error(mResourceManager.GetString("FdkError"));

					while (ex != null)
					{
						Log.User.Error(ex.Message);
						ex = ex.InnerException;
					}
				}
			};

			Execute(job);

			return version;
		}

		/// <summary>
		/// Gets the minor version of the FrameMaker session.
		/// </summary>
		/// <returns>The minor version.</returns>
		protected int ApiGetMinorVersion()
		{
			int version = 0;

			ThreadStart job = delegate
			{
				try
				{
					version = wwfdk.F_ApiGetInt((uint)wwfdk.FV_SessionId, (uint)wwfdk.FV_SessionId, wwfdk.FP_VersionMinor);
				}
				catch (Exception ex)
				{
					Log.User.Error(mResourceManager.GetString("FdkError"));

					while (ex != null)
					{
						Log.User.Error(ex.Message);
						ex = ex.InnerException;
					}
				}
			};

			Execute(job);

			return version;
		}

		protected bool ApiClose(int id, bool abortIfModfied)
		{
			bool success = false;

			ThreadStart job = delegate
			{
				// if requested, close the Doc
				int closeOption = wwfdk.FF_CLOSE_MODIFIED;

				// With abortIfModfied set, FF_CLOSE_MODIFIED is dropped and 0 is passed. Only
				// FE_Success returns true.
				if (abortIfModfied)
				{
					closeOption = 0;
				}

				int result = wwfdk.F_ApiClose((uint)id, closeOption);

				if (result == wwfdk.FE_Success)
				{
					success = true;
				}
			};

			Execute(job);

			return success;
		}

		protected void ApiClose(bool forceQuit)
		{
			ThreadStart job = delegate
			{
				try
				{
					ApiClose((uint)wwfdk.FV_SessionId, forceQuit);
				}
				catch (Exception ex)
				{
					Log.User.Warn(mResourceManager.GetString("FdkError"));

					while (ex != null)
					{
						Log.User.Warn(ex.Message);

						ex = ex.InnerException;
					}
				}
			};

			Execute(job);
		}

		protected void ApiClose(uint objId, bool forceQuit)
		{
			ThreadStart job = delegate
			{
				try
				{
					int forceVal = 0;

					if (forceQuit)
					{
						forceVal = 1;
					}

					// forceQuit maps to the flag value 1; the FDK result is ignored.
					wwfdk.F_ApiClose(objId, forceVal);
				}
				catch (Exception ex)
				{
					Log.User.Warn(mResourceManager.GetString("FdkError"));

					while (ex != null)
					{
						Log.User.Warn(ex.Message);

						ex = ex.InnerException;
					}
				}
			};

			Execute(job);
		}

		#region Generic execution
		protected void ApiShutDown()
		{
			ThreadStart job = delegate
			{
				try
				{
					wwfdk.F_ApiShutDown();
				}
				catch (Exception ex)
				{
					Log.User.Warn(mResourceManager.GetString("FdkError"));

					while (ex != null)
					{
						Log.User.Warn(ex.Message);

						ex = ex.InnerException;
					}
				}
			};

			Execute(job);
		}

		protected bool ApiStartUp()
		{
			bool started = false;

			ThreadStart job = delegate
			{
				try
				{
					// F_ApiStartUp returns an error text, and only a null result counts as
					// started. An empty string decodes to an empty string, not null, so it counts
					// as a failure.
					string utf8Result = wwfdk.F_ApiStartUp(wwfdk.nillie);
					string errorMessage = ActionReceiveEncodedString(utf8Result, GetEncoding());

					if (errorMessage == null)
					{
						started = true;
					}
				}
				catch (Exception ex)
				{
					Log.User.Warn(mResourceManager.GetString("FdkError"));

					while (ex != null)
					{
						Log.User.Warn(ex.Message);

						ex = ex.InnerException;
					}

					started = false;
				}
			};

			Execute(job);

			if (started)
			{
				// Encoding is configured only after a successful start, on the calling thread.
				// ConfigureFDKEncoding starts its own Execute for the version query.
				ConfigureFDKEncoding();
			}

			return started;
		}
		#endregion

		#region Parent and child connections

		/// <summary>
		/// Get the FDK encoding identifier.
		/// </summary>
		public FDKEncodingEnum FDKEncoding
		{
			get
			{
				if (mParentConnection != null)
				{
					return mParentConnection.FDKEncoding;
				}

				return mFDKEncoding;
			}
		}

		/// <summary>
		/// Gets or Sets the FrameMaker timed out flag.
		/// </summary>
		public bool TimedOut
		{
			get
			{
				if (mParentConnection != null)
				{
					return mParentConnection.TimedOut;
				}

				return mTimedOut;
			}
			set
			{
				if (mParentConnection != null)
				{
					mParentConnection.TimedOut = value;
				}
				else
				{
					mTimedOut = value;
				}
			}
		}

		private bool mTimedOut = false;

		private string mPostScriptClientPath = string.Empty;

		/// <summary>
		/// Gets or Sets the path to the PostScript client.
		/// </summary>
		protected string PostScriptClientPath
		{
			get
			{
				return mPostScriptClientPath;
			}
			set
			{
				mPostScriptClientPath = value;
			}
		}

		/// <summary>
		/// Each instance starts with its own temp path, and SaveAsPostScript replaces it on every
		/// call.
		/// </summary>
		private string mNotifyFile = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();

		/// <summary>
		/// Gets or Sets the path to the PostScript notify file.
		/// </summary>
		private string NotifyFile
		{
			get
			{
				return mNotifyFile;
			}
			set
			{
				mNotifyFile = value;
			}
		}

		private bool mNotified = false;

		/// <summary>
		/// Gets or Sets the notified flag.
		/// </summary>
		private bool Notified
		{
			get
			{
				return mNotified;
			}
			set
			{
				mNotified = value;
			}
		}

		private bool mIconificationToggled = false;

		/// <summary>
		/// Gets or Sets the FrameMaker iconification toggled flag.
		/// </summary>
		protected bool IconificationToggled
		{
			get
			{
				if (mParentConnection != null)
				{
					return mParentConnection.IconificationToggled;
				}

				return mIconificationToggled;
			}
			set
			{
				if (mParentConnection != null)
				{
					mParentConnection.IconificationToggled = value;
				}
				else
				{
					mIconificationToggled = value;
				}
			}
		}

		private FrameConnection mParentConnection = null;

		///<summary>
		/// Initializes a new instance of the <see cref="SyveTia.Tools.FrameMaker.FrameConnection" /> class that does not service blocking API calls.
		/// This class is internal, because it doesn't provide useful services of a <see cref="SyveTia.Tools.FrameMaker.FrameConnection" />
		///</summary>
		///<param name="parentConnection">The parent <see cref="SyveTia.Tools.FrameMaker.FrameConnection" /> used to service requests.</param>
		internal FrameConnection(FrameConnection parentConnection)
		{
			// A child keeps no state of its own for FDKEncoding, TimedOut, IconificationToggled or
			// ApplicationProcess. All of these read and write through the parent chain to the
			// root.
			mResourceManager = smResourceManager;
			mParentConnection = parentConnection;
		}

		/// <summary>
		/// Gets the current <see cref="System.Diagnostics.Process"/>.
		/// </summary>
		/// <returns>The <see cref="System.Diagnostics.Process"/> or <see langword="null"/> if not found.</returns>
		protected virtual Process ApplicationProcess
		{
			get
			{
				// null at the root here. A child returns its parent's value, and derived classes
				// may override this.
				Process result = null;

				if (mParentConnection != null)
				{
					result = mParentConnection.ApplicationProcess;
				}

				return result;
			}
		}
		#endregion

		#region Local copies of private class members

		protected ResourceManager mResourceManager = null;


		private FrameEncoding mEncoding = FrameEncoding.Unknown;

		private string mEncodingString = null;

		private FrameLanguage mLanguage = FrameLanguage.NoLanguage;

		private string mLanguageString = null;

		protected FDKEncodingEnum mFDKEncoding = FDKEncodingEnum.Unknown;

		# endregion
		/// <summary>
		/// Provides Generic execution support, which allows us to timeout the FDK if it gets caught spinning.
		/// </summary>
		/// <param name="job"></param>
		private void Execute(ThreadStart job)
		{
			// The default limit is 60000 ms, one minute.
			Execute(job, 60000);
		}

		/// <summary>
		/// Provides Generic execution support, which allows us to timeout the FDK if it gets caught spinning.
		/// </summary>
		/// <param name="job"></param>
		/// <param name="timeoutInMilliseconds"></param>
		private void Execute(ThreadStart job, int timeoutInMilliseconds)
		{
			// Runs the job on a new thread and waits up to the given limit. On timeout the worker
			// is not stopped. TimedOut is set on the root connection and the caller returns at
			// once, so jobs that fill captured locals leave the caller with the initial values,
			// such as false, 0 or an empty collection.
			try
			{
				List<LogEntry> logEntries = new List<LogEntry>();

				// Log entries raised on the worker thread are collected in a list and passed to
				// Log.Append on the calling thread after the join.
				ThreadStart logCaptureJob = delegate
				{
					using (Logger logger = new Logger(Thread.CurrentThread.ManagedThreadId.ToString(), Audience.User))
					{
						using (CaptureThreadLogEvents capture = new CaptureThreadLogEvents(logger))
						{
							logger.LogEntryAppended += (logEntry => { logEntries.Add(logEntry); });

							job();
						}
					}
				};

				Thread t = new Thread(logCaptureJob);
				t.Start();
				if (t.Join(timeoutInMilliseconds))
				{
				}
				else
				{
					// Only sets the flag. Nothing in this method clears it, so one timeout stays
					// visible through TimedOut until it is reset from outside.
					TimedOut = true;
				}

				foreach (LogEntry logEntry in logEntries)
				{
					Log.Append(logEntry);
				}
			}
			catch (Exception)
			{
			}
		}

		protected System.Collections.IList ApiGetBookContents(FrameBook book)
		{
			System.Collections.ArrayList contents = new System.Collections.ArrayList();

			ThreadStart job = delegate
			{
				// Replaces the list created above. If the job times out, the caller gets that
				// empty list.
				contents = GetBookContents(book);
			};

			Execute(job);

			return contents;
		}

		private System.Collections.ArrayList GetBookContents(FrameBook book)
		{
			System.Collections.ArrayList contents = new System.Collections.ArrayList();

			int frontMatterIndex = 0;

			// The first component is read from the session and later ones from the book. An id of
			// 0 ends the walk.
			int id = (int)wwfdk.F_ApiGetId((uint)wwfdk.FV_SessionId, (uint)book.Id, wwfdk.FP_FirstComponentInBook);

			while (id != 0)
			{
				// spedcial case: work out if this is the TOC
				int componentType = wwfdk.F_ApiGetInt((uint)book.Id, (uint)id, wwfdk.FP_BookComponentType);

				string itemName = string.Empty;

				DocumentEntry.DocumentType documentType;

				if (componentType == wwfdk.FV_BK_TOC)
				{
					// special case: all items are treated as Front Matter until a TOC is found
					documentType = DocumentEntry.DocumentType.TOC;
					frontMatterIndex = contents.Count;
				}
				else if (componentType == wwfdk.FV_BK_INDEX_STAN)
				{
					// special case: work out if this is a standard generated index
					documentType = DocumentEntry.DocumentType.Index;
				}
				else if (componentType == wwfdk.FV_BK_NOT_GENERATABLE)
				{
					// special case: folders and groups return a non-generateable indication from FP_BookComponentType, work out which
					int nGComponentType = wwfdk.F_ApiGetInt((uint)book.Id, (uint)id, wwfdk.FP_ComponentType);

					if (nGComponentType == wwfdk.FV_BK_GROUP)
					{
						documentType = DocumentEntry.DocumentType.BookGroup;
					}
					else if (nGComponentType == wwfdk.FV_BK_FOLDER)
					{
						documentType = DocumentEntry.DocumentType.BookFolder;
					}
					else
					{
						documentType = DocumentEntry.DocumentType.Normal;
					}
				}
				else
				{
					// this is a "normal" file
					documentType = DocumentEntry.DocumentType.Normal;
				}

				if (documentType == DocumentEntry.DocumentType.BookGroup || documentType == DocumentEntry.DocumentType.BookFolder)
				{
					// get the name
					itemName = ApiGetEncodedString((uint)book.Id, (uint)id, wwfdk.FP_BookComponentTitle, book.Encoding);

					IList children = GetBookContainerItems(book, id);

					// FP_ExcludeBookComponent is 0 for included components, and the entry receives
					// true for those.
					int exclude = wwfdk.F_ApiGetInt((uint)book.Id, (uint)id, wwfdk.FP_ExcludeBookComponent);
					DocumentEntry subEntry = new DocumentEntry(itemName, documentType, children, (exclude == 0));
					contents.Add(subEntry);
				}
				else
				{
					// get the name
					itemName = ApiGetFileName(book.Id, id, book.Encoding);

					int exclude = wwfdk.F_ApiGetInt((uint)book.Id, (uint)id, wwfdk.FP_ExcludeBookComponent);
					DocumentEntry entry = new DocumentEntry(itemName, documentType, (exclude == 0));
					contents.Add(entry);
				}

				// get the next item
				id = (int)wwfdk.F_ApiGetId((uint)book.Id, (uint)id, wwfdk.FP_NextComponentInBook);
			}

			// Only the top level of this list is renamed. Entries inside groups and folders get
			// their own front-matter pass in GetBookContainerItems.
			for (int i = 0; i < frontMatterIndex; i++)
			{
				// named special case, rename items that come before a TOC to FrontMatter type
				DocumentEntry entry = contents[i] as DocumentEntry;

				// The cast always succeeds, because only DocumentEntry objects are added above.
				entry.Type = DocumentEntry.DocumentType.FrontMatter;
			}

			return contents;
		}

		private IList GetBookContainerItems(FrameBook book, int containerId)
		{
			IList contents = new ArrayList();

			// Walks the children of a group or folder. The first child comes from
			// FP_FirstComponentInBookComponent, and the rest follow the same
			// FP_NextComponentInBook chain as the book level.
			uint id = wwfdk.F_ApiGetId((uint)book.Id, (uint)containerId, wwfdk.FP_FirstComponentInBookComponent);

			int frontMatterIndex = 0;
			while (id != 0)
			{
				// spedcial case: work out if this is the TOC
				int componentType = wwfdk.F_ApiGetInt((uint)book.Id, id, wwfdk.FP_BookComponentType);

				string itemName = string.Empty;

				DocumentEntry.DocumentType documentType;

				if (componentType == wwfdk.FV_BK_TOC)
				{
					// special case: all items are treated as Front Matter until a TOC is found
					documentType = DocumentEntry.DocumentType.TOC;
					frontMatterIndex = contents.Count;
				}
				else if (componentType == wwfdk.FV_BK_INDEX_STAN)
				{
					// special case: work out if this is a standard generated index
					documentType = DocumentEntry.DocumentType.Index;
				}
				else if (componentType == wwfdk.FV_BK_NOT_GENERATABLE)
				{
					// special case: folders and groups return a non-generateable indication from FP_BookComponentType, work out which
					int nGComponentType = wwfdk.F_ApiGetInt((uint)book.Id, id, wwfdk.FP_ComponentType);

					if (nGComponentType == wwfdk.FV_BK_GROUP)
					{
						documentType = DocumentEntry.DocumentType.BookGroup;
					}
					else if (nGComponentType == wwfdk.FV_BK_FOLDER)
					{
						documentType = DocumentEntry.DocumentType.BookFolder;
					}
					else
					{
						documentType = DocumentEntry.DocumentType.Normal;
					}
				}
				else
				{
					// this is a "normal" file
					documentType = DocumentEntry.DocumentType.Normal;
				}

				if (documentType == DocumentEntry.DocumentType.BookGroup || documentType == DocumentEntry.DocumentType.BookFolder)
				{
					// get the name
					itemName = ApiGetEncodedString((uint)book.Id, id, wwfdk.FP_BookComponentTitle, book.Encoding);

					IList children = GetBookContainerItems(book, (int)id);

					int exclude = wwfdk.F_ApiGetInt((uint)book.Id, id, wwfdk.FP_ExcludeBookComponent);
					DocumentEntry subEntry = new DocumentEntry(itemName, documentType, children, (exclude == 0));
					contents.Add(subEntry);
				}
				else
				{
					// get the name
					itemName = ApiGetFileName(book.Id, (int)id, book.Encoding);

					// A child for which FrameApplication returns a book is expanded with
					// GetBookContents and typed Book. Its own TOC rule then applies inside that
					// sub-book.
					FrameBook subBook = SyveTiaContainerApplication.GetService<FrameApplication>().GetBook(itemName);

					if (null != subBook)
					{
						IList children = GetBookContents(subBook);

						int exclude = wwfdk.F_ApiGetInt((uint)book.Id, id, wwfdk.FP_ExcludeBookComponent);
						// duplicate book
						DocumentEntry subEntry = new DocumentEntry(itemName, DocumentEntry.DocumentType.Book, children, (exclude == 0));
						contents.Add(subEntry);
					}
					else
					{
						// normal file item
						int exclude = wwfdk.F_ApiGetInt((uint)book.Id, id, wwfdk.FP_ExcludeBookComponent);
						DocumentEntry entry = new DocumentEntry(itemName, documentType, (exclude == 0));
						contents.Add(entry);
					}
				}

				// get the next item
				id = wwfdk.F_ApiGetId((uint)book.Id, id, wwfdk.FP_NextComponentInBook);
			}

			for (int i = 0; i < frontMatterIndex; i++)
			{
				// named special case, rename items that come before a TOC to FrontMatter type
				DocumentEntry entry = contents[i] as DocumentEntry;

				entry.Type = DocumentEntry.DocumentType.FrontMatter;
			}

			return contents;
		}

		//FrameUtils.GetUTF8EncodingName(encoding_number) for what the various encoding numbers are.
		private string ApiGetFileName(int bookId, int fileId, FrameEncoding frameEncoding)
		{
			return ApiGetQueryEncodedString((uint)bookId, (uint)fileId, wwfdk.FP_Name, frameEncoding);
		}

		protected Hashtable GetOpenBooks(FrameEncoding frameEncoding)
		{
			Hashtable openList = new Hashtable();

			ThreadStart job = delegate
			{
				uint bookId = wwfdk.F_ApiGetId(0, (uint)wwfdk.FV_SessionId, wwfdk.FP_FirstOpenBook);

				while (bookId != 0)
				{
					string bookPathName = ApiGetQueryEncodedString((uint)wwfdk.FV_SessionId, bookId, wwfdk.FP_Name, frameEncoding);

					// Keys are decoded full names. Empty names and repeated names are skipped, so
					// the first id found for a name is kept. Values are boxed uint ids.
					if (!string.IsNullOrEmpty(bookPathName) && !openList.ContainsKey(bookPathName))
					{
						openList.Add(bookPathName, bookId);
					}
					bookId = wwfdk.F_ApiGetId((uint)wwfdk.FV_SessionId, bookId, wwfdk.FP_NextOpenBookInSession);
				}
			};

			Execute(job);

			return openList;
		}

		protected Hashtable GetOpenDocuments(FrameEncoding frameEncoding)
		{
			Hashtable openList = new Hashtable();

			ThreadStart job = delegate
			{
				uint docId = wwfdk.F_ApiGetId(0, (uint)wwfdk.FV_SessionId, wwfdk.FP_FirstOpenDoc);

				while (docId != 0)
				{
					string path = ApiGetQueryEncodedString((uint)wwfdk.FV_SessionId, docId, wwfdk.FP_Name, frameEncoding);

					// Same rules as GetOpenBooks: empty and repeated paths are skipped, and the
					// first id is kept.
					if (!string.IsNullOrEmpty(path) && !openList.ContainsKey(path))
					{
						openList.Add(path, docId);
					}
					docId = wwfdk.F_ApiGetId((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_NextOpenDocInSession);
				}
			};

			Execute(job);

			return openList;
		}

		/// <summary>
		/// Determines if the document contains the given paragraph.
		/// </summary>
		/// <param name="docId">Active document id.</param>		
		/// <param name="paragraphId">Paragraph unique id.</param>
		/// <returns>True if the paragraph exists; False otherwise</returns>
		protected bool ApiContainsParagraphId(int docId, int paragraphId)
		{
			bool isParaFound = false;

			ThreadStart job = delegate
			{
				// Non-positive ids return false without an FDK call.
				if (paragraphId > 0 && docId > 0)
				{
					uint pId = wwfdk.F_ApiGetUniqueObject((uint)docId, wwfdk.FO_Pgf, paragraphId);
					if (pId != 0)
					{
						isParaFound = true;
					}
				}
			};

			Execute(job);

			return isParaFound;
		}

		/// <summary>
		/// Select a paragraph.
		/// </summary>
		/// <param name="docId">Active document id.</param>
		/// <param name="paragraphId">Selected paragraph id.</param>
		/// <returns>True if the paragraph was found; False otherwise</returns>
		protected bool ApiSelectParagraph(int docId, int paragraphId)
		{
			bool isParagraphFound = false;

			ThreadStart job = delegate
			{
				uint pId = wwfdk.F_ApiGetUniqueObject((uint)docId, wwfdk.FO_Pgf, paragraphId);
				if (pId != 0)
				{
					using (F_TextRangeT selectedRange = wwfdk.F_ApiGetTextRange((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_TextSelection))
					{
						// The range is first collapsed to offset 0 of the paragraph, which is all
						// the scroll needs.
						selectedRange.beg.objId = pId;
						selectedRange.end.objId = pId;
						selectedRange.beg.offset = 0;
						selectedRange.end.offset = 0;

						wwfdk.F_ApiScrollToText((uint)docId, selectedRange);

						// The end moves to offset 0 of the next paragraph in the flow, so the
						// selection covers the whole paragraph. For the last paragraph of a flow
						// the id is 0 and the selection is left as it was; only the scroll
						// happens.
						pId = wwfdk.F_ApiGetId((uint)docId, selectedRange.end.objId, wwfdk.FP_NextPgfInFlow);
						if (pId != 0)
						{
							selectedRange.end.objId = pId;
							selectedRange.end.offset = 0;

							wwfdk.F_ApiSetTextRange((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_TextSelection, selectedRange);
						}
					}

					// Found means only that the unique id resolved, whether or not the selection
					// could be extended.
					isParagraphFound = true;
				}
			};

			Execute(job);

			return isParagraphFound;
		}

		/// <summary>
		/// Select a table.
		/// </summary>
		/// <param name="docId">Active document id.</param>
		/// <param name="tableId">Selected table id.</param>				
		/// <returns>True if the table was found; False otherwise</returns>
		protected bool ApiSelectTable(int docId, int tableId)
		{
			bool isTableFound = false;

			ThreadStart job = delegate
			{
				uint pId = wwfdk.F_ApiGetUniqueObject((uint)docId, wwfdk.FO_Tbl, tableId);
				if (pId != 0)
				{
					using (F_TextRangeT selectedRange = wwfdk.F_ApiGetTextRange((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_TextSelection))
					{
						using (F_TextLocT beginTextRange = wwfdk.F_ApiGetTextLoc((uint)docId, pId, wwfdk.FP_TextLoc))
						{
							using (F_TextLocT endTextLocation = wwfdk.F_ApiGetTextLoc((uint)docId, pId, wwfdk.FP_TextLoc))
							{
								selectedRange.beg = beginTextRange;
								// The anchor location is read twice, so the begin and end are
								// separate objects. Adding 1 to the end offset makes the range
								// span exactly the anchor character, for example offsets 37 to 38.
								endTextLocation.offset = endTextLocation.offset + 1;
								selectedRange.end = endTextLocation;

								wwfdk.F_ApiScrollToText((uint)docId, selectedRange);

								wwfdk.F_ApiSetTextRange((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_TextSelection, selectedRange);
							}
						}
					}

					isTableFound = true;
				}
			};

			Execute(job);

			return isTableFound;
		}

		/// <summary>
		/// Select an anchored frame.
		/// </summary>
		/// <param name="docId">Active document id.</param>
		/// <param name="imageId">Selected image id.</param>
		/// <returns>True - if the image was found; False otherwise</returns>
		protected bool ApiSelectImage(int docId, int imageId)
		{
			bool isImageFound = false;

			ThreadStart job = delegate
			{
				uint imageUniqueId = wwfdk.F_ApiGetUniqueObject((uint)docId, wwfdk.FO_AFrame, (int)imageId);

				if (imageUniqueId != 0)
				{
					using (F_TextRangeT selectedRange = wwfdk.F_ApiGetTextRange((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_TextSelection))
					{
						using (F_TextLocT beginTextRange = wwfdk.F_ApiGetTextLoc((uint)docId, imageUniqueId, wwfdk.FP_TextLoc))
						{
							using (F_TextLocT endTextLocation = wwfdk.F_ApiGetTextLoc((uint)docId, imageUniqueId, wwfdk.FP_TextLoc))
							{
								selectedRange.beg = beginTextRange;
								// Same one-character range around the frame's anchor as in
								// ApiSelectTable.
								endTextLocation.offset = endTextLocation.offset + 1;
								selectedRange.end = endTextLocation;

								wwfdk.F_ApiScrollToText((uint)docId, selectedRange);

								wwfdk.F_ApiSetTextRange((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_TextSelection, selectedRange);
							}
						}
					}

					isImageFound = true;
				}
			};

			Execute(job);

			return isImageFound;
		}

		protected uint OpenDocument(string fileName, bool isVisible, FrameEncoding frameEncoding)
		{
			uint docId = 0;

			ThreadStart job = delegate
			{
				SWIGTYPE_p_p_F_PropValsT openReturnParmspp;
				SWIGTYPE_p_F_PropValsT openParamsp = null;
				try
				{
					// Open the document
					openParamsp = wwfdk.F_ApiGetOpenDefaultParams();

					// The wrapper does not own the native defaults, so disposing it frees nothing.
					// The finally block releases them with F_ApiDeallocatePropVals.
					using (F_PropValsT openParams = FromSWIGTYPE_p_F_PropValsT(openParamsp))
					{
						// An empty default list skips the open and leaves docId at 0, so 0 is
						// returned.
						if (openParams.len != 0)
						{
							// no alerts when opening
							openParams.SetProperty(wwfdk.FS_AlertUserAboutFailure, 0);
							openParams.SetProperty(wwfdk.FS_BookIsInUse, wwfdk.FV_ResetLockAndContinue);
							openParams.SetProperty(wwfdk.FS_DontNotifyAPIClients, 1);
							openParams.SetProperty(wwfdk.FS_FileIsInUse, wwfdk.FV_ResetLockAndContinue);
							openParams.SetProperty(wwfdk.FS_FileIsOldVersion, wwfdk.FV_DoOK);
							// Structured files are opened with their structure stripped, so
							// documents opened here carry no structure.
							openParams.SetProperty(wwfdk.FS_FileIsStructured, wwfdk.FV_StripStructureAndOpen);
							openParams.SetProperty(wwfdk.FS_FontChangedMetric, wwfdk.FV_DoOK);
							openParams.SetProperty(wwfdk.FS_FontNotFoundInCatalog, wwfdk.FV_DoOK);
							openParams.SetProperty(wwfdk.FS_FontNotFoundInDoc, wwfdk.FV_DoOK);
							openParams.SetProperty(wwfdk.FS_LanguageNotAvailable, wwfdk.FV_DoOK);
							openParams.SetProperty(wwfdk.FS_LockCantBeReset, wwfdk.FV_DoOK);
							openParams.SetProperty(wwfdk.FS_MakeVisible, Convert.ToInt32(isVisible));
							openParams.SetProperty(wwfdk.FS_OpenFileNotWritable, wwfdk.FV_DoOK);
							openParams.SetProperty(wwfdk.FS_RefFileNotFound, wwfdk.FV_AllowAllRefFilesUnFindable);
							openParams.SetProperty(wwfdk.FS_UpdateTextReferences, wwfdk.FV_DoYes);
							openParams.SetProperty(wwfdk.FS_UpdateXRefs, wwfdk.FV_DoYes);
							// Autosave and recovery files are never used, so the content opened is
							// the file on disk.
							openParams.SetProperty(wwfdk.FS_UseAutoSaveFile, wwfdk.FV_DoNo);
							openParams.SetProperty(wwfdk.FS_UseRecoverFile, wwfdk.FV_DoNo);
							openParams.SetProperty(wwfdk.FS_BeefyDoc, wwfdk.FV_DoOK);

							using (F_PropValsT openReturnParams = new F_PropValsT())
							{
								openReturnParmspp = ToSWIGTYPE_p_p_F_PropValsT(openReturnParams);

								ActionSendEncodedString(fileName, frameEncoding,
									(data) =>
									{
										// Call FDK
										docId = wwfdk.F_ApiUTF8Open(data, openParamsp, openReturnParmspp);
									},

									(data) =>
									{
										// Call FDK
										docId = wwfdk.F_ApiOpen(data, openParamsp, openReturnParmspp);
									});

							}
						}
					}
				}
				finally
				{
					if (openParamsp != null)
					{
						wwfdk.F_ApiDeallocatePropVals(openParamsp);
					}
				}
			};

			// Limit of 300000 ms. On timeout 0 is returned, even though the open may still finish
			// in the running job.
			Execute(job, 300000); // wait maximum 5 minutes

			return docId;
		}

		/// <summary>
		/// Saves a document under the given name.
		/// </summary>
		/// <param name="id">The document id.</param>
		/// <param name="saveAsName">The path to save to.</param>
		/// <param name="frameEncoding">The encoding to use for the operation.</param>
		/// <returns>True if the document was saved; False otherwise</returns>
		protected bool Save(int id, string saveAsName, FrameEncoding frameEncoding)
		{
			bool saved = false;

			ThreadStart job = delegate
			{
				SWIGTYPE_p_p_F_PropValsT saveReturnParamsp;
				SWIGTYPE_p_F_PropValsT saveParamsp = null;
				try
				{
					try
					{
						saveParamsp = wwfdk.F_ApiGetSaveDefaultParams();

						using (F_PropValsT saveParams = FromSWIGTYPE_p_F_PropValsT(saveParamsp))
						{
							if (saveParams.len != 0)
							{
								// Unlike SaveAs, no FS_FileType is set here, so the file type from
								// F_ApiGetSaveDefaultParams is kept.
								saveParams.SetProperty(wwfdk.FS_AutoBackupOnSave, wwfdk.FV_SaveNoAutoBackup);
								saveParams.SetProperty(wwfdk.FS_AlertUserAboutFailure, 0);
								saveParams.SetProperty(wwfdk.FS_DontNotifyAPIClients, 1);
								saveParams.SetProperty(wwfdk.FS_FileIsInUse, wwfdk.FV_ResetLockAndContinue);
								// A lock that cannot be reset, or an unwritable target, cancels
								// the save instead of prompting.
								saveParams.SetProperty(wwfdk.FS_LockCantBeReset, wwfdk.FV_DoCancel);
								saveParams.SetProperty(wwfdk.FS_ModDateChanged, wwfdk.FV_DoOK);
								saveParams.SetProperty(wwfdk.FS_SaveFileNotWritable, wwfdk.FV_DoCancel);
								saveParams.SetProperty(wwfdk.FS_SaveAsModeName, wwfdk.FV_SaveAsNameProvided);
								saveParams.SetProperty(wwfdk.FS_SaveMode, wwfdk.FV_ModeSaveAs);
								saveParams.SetProperty(wwfdk.FS_UpdateFRVList, 0);

								using (F_PropValsT saveReturnParams = new F_PropValsT())
								{
									saveReturnParamsp = ToSWIGTYPE_p_p_F_PropValsT(saveReturnParams);

									uint savedDocumentId = 0;

									ActionSendEncodedString(saveAsName, frameEncoding,
										(data) =>
										{
											savedDocumentId = wwfdk.F_ApiUTF8Save((uint)id, data, saveParamsp, saveReturnParamsp);
										},

										(data) =>
										{
											savedDocumentId = wwfdk.F_ApiSave((uint)id, data, saveParamsp, saveReturnParamsp);
										});

									// A non-zero returned id is taken as success.
									if (savedDocumentId != 0)
									{
										saved = true;
									}
								}
							}
						}
					}
					catch
					{
						// Any exception is logged with the target name and fails a debug
						// assertion. The method then returns false.
						string format = mResourceManager.GetString("SaveError");
						string message = string.Format(format, saveAsName);
						Log.User.Error(message);
						Debug.Fail(message);
					}
				}
				finally
				{
					if (saveParamsp != null)
					{
						wwfdk.F_ApiDeallocatePropVals(saveParamsp);
					}
				}
			};

			// Limit of 900000 ms, fifteen minutes.
			Execute(job, 900000);

			return saved;
		}

		/// <summary>
		/// Saves a document as MIF matching the running FrameMaker version.
		/// </summary>
		protected bool SaveAsMif(int docId, string saveAsName, FrameEncoding frameEncoding)
		{
			int majorVersion = ApiGetMajorVersion();
			int saveFormat;

			// Each known major version maps to the interchange format of that version. A 0 from a
			// failed query, versions below 8 and versions above 17 all use the generic
			// FV_SaveFmtInterchange.
			if (majorVersion == 8)
			{
				saveFormat = wwfdk.FV_SaveFmtInterchange80;
			}
			else if (majorVersion == 9)
			{
				saveFormat = wwfdk.FV_SaveFmtInterchange90;
			}
			else if (majorVersion == 10)
			{
				saveFormat = wwfdk.FV_SaveFmtInterchange100;
			}
			else if (majorVersion == 11)
			{
				saveFormat = wwfdk.FV_SaveFmtInterchange110;
			}
			else if (majorVersion == 12)
			{
				saveFormat = wwfdk.FV_SaveFmtInterchange120;
			}
			else if (majorVersion == 13)
			{
				saveFormat = wwfdk.FV_SaveFmtInterchange130;
			}
			else if (majorVersion == 14)
			{
				saveFormat = wwfdk.FV_SaveFmtInterchange140;
			}
			else if (majorVersion == 15)
			{
				saveFormat = wwfdk.FV_SaveFmtInterchange150;
			}
			else if (majorVersion == 16)
			{
				saveFormat = wwfdk.FV_SaveFmtInterchange160;
			}
			else if (majorVersion == 17)
			{
				saveFormat = wwfdk.FV_SaveFmtInterchange170;
			}
			else
			{
				saveFormat = wwfdk.FV_SaveFmtInterchange;
			}

			// An empty string means no PDF job settings are applied.
			return SaveAs(docId, saveAsName, saveFormat, frameEncoding, "");
		}

		/// <summary>
		/// Saves a document as XML.
		/// </summary>
		protected bool SaveAsXml(int docId, string saveAsName, FrameEncoding frameEncoding)
		{
			// SaveAs turns FV_SaveFmtXml into a filter save with the XML type hint.
			return SaveAs(docId, saveAsName, wwfdk.FV_SaveFmtXml, frameEncoding, "");
		}

		/// <summary>
		/// Saves a document as HTML.
		/// </summary>
		protected bool SaveAsHtml(int docId, string saveAsName, FrameEncoding frameEncoding)
		{
			// Filter save. SaveAs adds the HTML type hint.
			return SaveAs(docId, saveAsName, wwfdk.FV_SaveFmtFilter, frameEncoding, "");
		}

		/// <summary>
		/// Saves a document as PostScript with the help of the notification client.
		/// </summary>
		protected bool SaveAsPostScript(int docId, string saveAsName, FrameEncoding frameEncoding)
		{
			bool result = false;

			ThreadStart job = delegate
			{
				// All helper files sit beside the target with other extensions. For out\a.ps they
				// are out\a.log, out\a.pdf and out\a.tps. A target that already ends in .pdf makes
				// pdfPath equal to saveAsName.
				string logPath = System.IO.Path.ChangeExtension(saveAsName, "log");
				string pdfPath = System.IO.Path.ChangeExtension(saveAsName, "pdf");
				string tpsPath = System.IO.Path.ChangeExtension(saveAsName, "tps");

				// The notification client must sit next to this assembly. If it is missing, the
				// job does nothing and false is returned.
				PostScriptClientPath = System.IO.Path.Combine(FileUtil.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "wwFrameNotification.exe");

				if (LongPathIO.FileExists(PostScriptClientPath))
				{
					NotifyFile = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();

					Process notificationProcess = new Process();
					Thread watcherThread = new Thread(new ThreadStart(NotifyFileWatcherThread));

					try
					{
						try
						{
							// Output left from earlier runs is removed first, so the later
							// existence checks and the .tps move only see files from this run.
							DeleteFileWithRetry(saveAsName, true, 30, 200);
							DeleteFileWithRetry(logPath, true, 30, 200);
							DeleteFileWithRetry(pdfPath, true, 30, 200);
							DeleteFileWithRetry(tpsPath, true, 30, 200);
							DeleteFileWithRetry(NotifyFile, true, 30, 200);

							// create the notify file
							using (StreamWriter writer = new StreamWriter(NotifyFile, false))
							{
								// Only an empty file is needed. The client is started with its
								// path, and the code treats the deletion of this file as the
								// go-ahead.
								writer.Close();
							}

							// The watcher starts before the client so an early deletion can be
							// seen. The decision below still rests on whether the file exists, not
							// on the Notified flag.
							watcherThread.Start();

							notificationProcess.StartInfo.FileName = PostScriptClientPath;
							notificationProcess.StartInfo.Arguments = NotifyFile;
							notificationProcess.Start();

							// Waits at most 30 seconds, then aborts a watcher that is still
							// polling.
							watcherThread.Join(new TimeSpan(0, 0, 0, 30, 0));
							if (watcherThread.IsAlive)
							{
								watcherThread.Abort();
							}

							// If the file is still present, no go-ahead came within 30 seconds.
							// The file is removed and the result stays false.
							if (LongPathIO.FileExists(NotifyFile))
							{
								DeleteFileWithRetry(NotifyFile, true, 30, 200);
							}
							else
							{
								// The result becomes true only if this PDF save reports false, the
								// client exits with code 1 within 30 seconds, and its .tps file is
								// moved onto saveAsName.
								bool saved = SaveAs(docId, pdfPath, wwfdk.FV_SaveFmtPdf, frameEncoding, "");

								if (!saved)
								{
									notificationProcess.WaitForExit(30000);

									if (notificationProcess.HasExited)
									{
										if (notificationProcess.ExitCode == 1)
										{
											result = MoveFileWithRetry(tpsPath, saveAsName, 30, 200);
										}
									}
								}
							}
						}
						catch
						{
						}
					}
					finally
					{
						// On every path the client is killed if it is still running, and all
						// helper files other than saveAsName are deleted.
						if (!notificationProcess.HasExited)
						{
							notificationProcess.Kill();
						}

						FileUtil.DeleteFile(logPath, true, false);
						FileUtil.DeleteFile(pdfPath, true, false);
						FileUtil.DeleteFile(tpsPath, true, false);
						FileUtil.DeleteFile(NotifyFile, true, false);
					}
				}
			};

			Execute(job, 900000);

			return result;
		}

		/// <summary>
		/// Saves a document as PDF.
		/// </summary>
		protected bool SaveAsPDF(int docId, string saveAsName, FrameEncoding frameEncoding, string pdfJobSettings)
		{
			bool result = false;

			ThreadStart job = delegate
			{
				string logPath = System.IO.Path.ChangeExtension(saveAsName, "log");
				string pdfPath = System.IO.Path.ChangeExtension(saveAsName, "pdf");

				try
				{
					try
					{
						// Clears the target and its .log and .pdf siblings before saving, so a
						// leftover file cannot pass for new output.
						DeleteFileWithRetry(saveAsName, true, 30, 200);
						DeleteFileWithRetry(logPath, true, 30, 200);
						DeleteFileWithRetry(pdfPath, true, 30, 200);

						bool saved = SaveAs(docId, pdfPath, wwfdk.FV_SaveFmtPdf, frameEncoding, pdfJobSettings);

						if (saved)
						{
							// Names that differ only in case count as the same file. For out\a.bin
							// the PDF is written to out\a.pdf and then moved. For out\a.PDF it is
							// written to out\a.pdf and no move happens.
							if (string.Compare(pdfPath, saveAsName, StringComparison.OrdinalIgnoreCase) != 0)
							{
								result = MoveFileWithRetry(pdfPath, saveAsName, 30, 200);
							}
							else
							{
								result = true;
							}
						}
					}
					catch
					{
					}
				}
				finally
				{
					FileUtil.DeleteFile(logPath, true, false);

					// The .pdf sibling is kept when it is the target itself.
					if (string.Compare(pdfPath, saveAsName, StringComparison.OrdinalIgnoreCase) != 0)
					{
						FileUtil.DeleteFile(pdfPath, true, false);
					}
				}
			};

			Execute(job, 900000);

			return result;
		}

		/// <summary>
		/// Waits until the notify file is deleted.
		/// </summary>
		private void NotifyFileWatcherThread()
		{
			// Notified is reset before watching. The loop ends only when WatcherDeleted sees the
			// notify file deleted, or when the thread is aborted. Exceptions, including the abort,
			// end the thread without being reported.
			Notified = false;

			try
			{
				using (FileSystemWatcher watcher = new FileSystemWatcher())
				{
					// Watches the whole folder of the notify file. WatcherDeleted filters by full
					// path.
					watcher.Path = FileUtil.GetDirectoryName(NotifyFile);
					watcher.Deleted += new FileSystemEventHandler(WatcherDeleted);
					watcher.EnableRaisingEvents = true;

					while (!Notified)
					{
						Thread.Sleep(100);
					}
				}
			}
			catch
			{
			}
		}

		private void WatcherDeleted(object sender, FileSystemEventArgs e)
		{
			// Exact, case-sensitive comparison with the stored path. A deletion reported under a
			// differently spelled path is not matched.
			if (e.FullPath == NotifyFile)
			{
				Notified = true;
			}
		}

		/// <summary>
		/// Saves a document in the given format.
		/// </summary>
		/// <param name="id">The document id.</param>
		/// <param name="saveAsName">The path to save to.</param>
		/// <param name="saveAsFormat">The FV_SaveFmt* value.</param>
		/// <param name="frameEncoding">The encoding to use for the operation.</param>
		/// <param name="pdfJobSettings">The PDF job settings used for PDF output.</param>
		/// <returns>True if the document was saved; False otherwise</returns>
		protected bool SaveAs(int id, string saveAsName, int saveAsFormat, FrameEncoding frameEncoding, string pdfJobSettings)
		{
			bool result = false;

			ThreadStart job = delegate
			{
				SWIGTYPE_p_p_F_PropValsT saveReturnParamsp;
				SWIGTYPE_p_F_PropValsT saveParamsp = null;
				try
				{
					// Same ownership rule as in OpenDocument: the native defaults are released in
					// the finally block.
					saveParamsp = wwfdk.F_ApiGetSaveDefaultParams();

					using (F_PropValsT saveParams = FromSWIGTYPE_p_F_PropValsT(saveParamsp))
					{
						if (saveParams.len != 0)
						{
							saveParams.SetProperty(wwfdk.FS_AutoBackupOnSave, wwfdk.FV_SaveNoAutoBackup);
							saveParams.SetProperty(wwfdk.FS_AlertUserAboutFailure, 0);
							saveParams.SetProperty(wwfdk.FS_DontNotifyAPIClients, 1);
							// FS_FileType is taken from saveAsFormat here, and may be overwritten
							// below for XML.
							saveParams.SetProperty(wwfdk.FS_FileType, saveAsFormat);
							saveParams.SetProperty(wwfdk.FS_FileIsInUse, wwfdk.FV_ResetLockAndContinue);
							saveParams.SetProperty(wwfdk.FS_LockCantBeReset, wwfdk.FV_DoCancel);
							saveParams.SetProperty(wwfdk.FS_ModDateChanged, wwfdk.FV_DoOK);
							saveParams.SetProperty(wwfdk.FS_SaveFileNotWritable, wwfdk.FV_DoCancel);
							saveParams.SetProperty(wwfdk.FS_MakePageCount, wwfdk.FV_DontChangePageCount);
							saveParams.SetProperty(wwfdk.FS_SaveAsModeName, wwfdk.FV_SaveAsNameProvided);
							saveParams.SetProperty(wwfdk.FS_SaveMode, wwfdk.FV_ModeSaveAs);
							saveParams.SetProperty(wwfdk.FS_UpdateFRVList, 0);

							if (saveAsFormat == wwfdk.FV_SaveFmtXml)
							{
								saveParams.SetProperty(wwfdk.FS_FileType, wwfdk.FV_SaveFmtFilter);
								// XML is saved through the filter type with a type hint. Both
								// hints are 12 characters long, so the XML hint keeps its trailing
								// space.
								saveParams.SetStringProperty(wwfdk.FS_SaveFileTypeHint, "0001ADBEXML ");
							}
							else if (saveAsFormat == wwfdk.FV_SaveFmtFilter)
							{
								saveParams.SetProperty(wwfdk.FS_FileType, saveAsFormat);
								saveParams.SetStringProperty(wwfdk.FS_SaveFileTypeHint, "0001ADBEHTML");
							}
							else if (saveAsFormat == wwfdk.FV_SaveFmtPdf)
							{
								// The PDF job option is written to the document before the save,
								// and only when settings are given. An empty string keeps the
								// document's current option.
								if (pdfJobSettings.Length > 0)
								{
									wwfdk.F_ApiSetString((uint)wwfdk.FV_SessionId, (uint)id, wwfdk.FP_PDFJobOption, pdfJobSettings);
								}
							}

							using (F_PropValsT saveReturnParams = new F_PropValsT())
							{
								saveReturnParamsp = ToSWIGTYPE_p_p_F_PropValsT(saveReturnParams);

								uint status = 0;

								ActionSendEncodedString(saveAsName, frameEncoding,
									(data) =>
									{
										status = wwfdk.F_ApiUTF8Save((uint)id, data, saveParamsp, saveReturnParamsp);
									},

									(data) =>
									{
										status = wwfdk.F_ApiSave((uint)id, data, saveParamsp, saveReturnParamsp);
									});

								// A non-zero return from the save is the only test of success.
								if (status != 0)
								{
									result = true;
								}
							}
						}
					}
				}
				finally
				{
					if (saveParamsp != null)
					{
						wwfdk.F_ApiDeallocatePropVals(saveParamsp);
					}
				}
			};

			Execute(job, 900000);

			return result;
		}

		/// <summary>
		/// Determines whether document is visible.
		/// </summary>
		/// <param name="docId">Active document.</param>
		/// <returns>True - if document is visible; False otherwise</returns>
		protected bool ApiIsVisible(int docId)
		{
			bool visiblity = false;

			ThreadStart job = delegate
			{
				int status = wwfdk.F_ApiGetInt((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_IsOnScreen);
				if (status == 1)
				{
					visiblity = true;
				}
			};

			Execute(job);

			return visiblity;
		}

		/// <summary>
		/// Show a FrameMaker document.
		/// </summary>
		/// <param name="docId">Active document.</param>
		protected void ShowFile(int docId)
		{
			ThreadStart job = delegate
			{
				wwfdk.F_ApiSetInt((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_IsOnScreen, 1);
			};

			Execute(job);
		}

		/// <summary>
		/// Hide a FrameMaker document.
		/// </summary>
		/// <param name="docId">Active document.</param>
		protected void HideFile(int docId)
		{
			ThreadStart job = delegate
			{
				wwfdk.F_ApiSetInt((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_IsOnScreen, 0);
			};

			Execute(job);
		}

		/// <summary>
		/// Determines whether FrameMaker is minimized.
		/// </summary>
		/// <param name="docId">Active document.</param>
		/// <returns>True - if FrameMaker is minimized; False otherwise</returns>
		protected bool ApiIsIconified(int docId)
		{
			bool isIconified = false;

			ThreadStart job = delegate
			{
				int status = wwfdk.F_ApiGetInt((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_IsIconified);
				if (status == 1)
				{
					isIconified = true;
				}
			};

			Execute(job);

			return isIconified;
		}

		/// <summary>
		/// Common Windows helper library function for setting window iconification state.
		/// </summary>
		/// <param name="docId">Active document id.</param>
		/// <param name="iconification">mode used for window iconification</param>
		protected void SetIconification(int docId, bool iconification)
		{
			ThreadStart job = delegate
			{
				int mode = 0;

				if (iconification == true)
				{
					mode = 1;
				}

				wwfdk.F_ApiSetInt((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_IsIconified, mode);
			};

			Execute(job);
		}

		/// <summary>
		/// Determines whether window has the focus.
		/// </summary>
		/// <param name="docId">Active document.</param>
		/// <returns>True - if window has focus; False otherwise</returns>
		protected bool ApiHasFocus(int docId)
		{
			bool status = false;

			ThreadStart job = delegate
			{
				int isInFront = wwfdk.F_ApiGetInt((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_IsInFront);
				if (isInFront == 1)
				{
					status = true;
				}
			};

			Execute(job);

			return status;
		}

		/// <summary>
		/// Bring window to focus and front.
		/// </summary>
		/// <param name="docId">Active document.</param>
		/// <returns>None</returns>
		protected void ApiGetFocus(int docId)
		{
			ThreadStart job = delegate
			{
				wwfdk.F_ApiSetInt((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_IsInFront, 1);
			};

			Execute(job);
		}

		/// <summary>
		/// Replace variable instances with equivalent text.
		/// </summary>
		/// <param name="docId">Active document.</param>
		/// <param name="frameEncoding">The encoding to use for the operation.</param>
		/// <returns>True - if function was successful; False otherwise</returns>
		protected bool ApiConvertVariablesToText(uint docId, FrameEncoding frameEncoding)
		{
			bool result = false;

			ThreadStart job = delegate
			{
				// The client message is the command name, a newline, and the decimal document id.
				// For document 42 the second line is 42.
				StringBuilder arguments = new StringBuilder("ConvertVariablesToText");
				arguments.Append("\n");
				arguments.Append(docId.ToString());

				uint status = SyveTiaClientCall(arguments.ToString(), frameEncoding);
				// SyveTiaClientCall is non-zero only for a positive client status other than
				// FE_Success, and that is read as success here.
				if (status != 0)
				{
					result = true;
				}
			};

			Execute(job, 900000); //time-out after 15 minutes

			return result;
		}

		/// <summary>
		/// Convert time-based variables to text.
		/// </summary>
		/// <param name="docId">Active document.</param>
		/// <param name="frameEncoding">The encoding to use for the operation.</param>
		/// <returns>True - if command succeeded; False otherwise</returns>
		protected bool ApiConvertTimeBasedVariablesToText(uint docId, FrameEncoding frameEncoding)
		{
			bool result = false;

			ThreadStart job = delegate
			{
				StringBuilder arguments = new StringBuilder("ConvertTimeBasedVariablesToText");
				arguments.Append("\n");
				arguments.Append(docId.ToString());

				uint status = SyveTiaClientCall(arguments.ToString(), frameEncoding);
				if (status != 0)
				{
					result = true;
				}
			};

			Execute(job, 900000); //time-out after 15 minutes
			return result;
		}

		/// <summary>
		/// Convert text insets to text.
		/// </summary>
		/// <param name="docId">Active document.</param>
		/// <param name="frameEncoding">The encoding to use for the operation.</param>
		/// <returns>True - if function was successful; False otherwise</returns>
		protected bool ApiConvertTextInsetsToText(uint docId, FrameEncoding frameEncoding)
		{
			bool result = false;

			ThreadStart job = delegate
			{
				StringBuilder arguments = new StringBuilder("ConvertTextInsetsToText");
				arguments.Append("\n");
				arguments.Append(docId.ToString());

				uint status = SyveTiaClientCall(arguments.ToString(), frameEncoding);
				if (status != 0)
				{
					result = true;
				}
			};

			// Five minutes here, compared with fifteen for the other two conversions.
			Execute(job, 300000);

			return result;
		}

		/// <summary>
		/// Send a message to FrameMaker.
		/// </summary>
		/// <param name="arguments">String arguments to send.</param>
		/// <param name="frameEncoding">The encoding to use for the operation.</param>
		/// <returns>Result of FDK execution</returns>
		private uint SyveTiaClientCall(string arguments, FrameEncoding frameEncoding)
		{
			// Returns 0 for FE_Success, for negative statuses and for every error. Only a positive
			// status other than FE_Success is passed back. The ClientNotFound exception is thrown
			// and caught inside this method, so it is logged and never propagated.
			uint result = 0;

			try
			{
				int status = wwfdk.FE_Success;

				// The FrameClient understands UTF-16 data encoded UTF-8 and appropriately decodes, performs the requested modification and encodes using the document's InputEncoding.
				ActionSendString(arguments, frameEncoding, (fallbackFrameEncoding) => { return fallbackFrameEncoding; },
					(data) => { status = wwfdk.F_ApiUTF8CallClient(mFrameClientName, data); },
					(data) => { status = wwfdk.F_ApiCallClient(mFrameClientName, data); }
				);

				if (wwfdk.FE_Success != status)
				{
					if (wwfdk.FE_NameNotFound == status)
					{
						Log.User.Error(mResourceManager.GetString("ClientNotFound"));
						throw new WWException(mResourceManager.GetString("ClientNotFound"));
					}
					else if (status > 0)
					{
						result = (uint)status;
					}
				}
			}
			catch (Exception ex)
			{
				Log.User.Error(mResourceManager.GetString("FdkError"));

				while (ex != null)
				{
					Log.User.Error(ex.Message);
					ex = ex.InnerException;
				}
			}

			return result;
		}

		/// <summary>
		/// Fetch page coundt from FrameMaker.
		/// </summary>
		/// <param name="docId">Active document</param>
		/// <returns>Number of pages in the current FrameMaker document</returns>
		protected int ApiGetPageCount(int docId)
		{
			int pageCount = 0;

			ThreadStart job = delegate
			{
				SWIGTYPE_p_F_PropValsT pageProps = null;

				try
				{
					// Last page in the doc
					uint lastBodyPage = wwfdk.F_ApiGetId((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_LastBodyPageInDoc);

					// Get propers fr the last doc page
					pageProps = wwfdk.F_ApiGetProps((uint)docId, lastBodyPage);

					using (F_PropValsT propStruct = FromSWIGTYPE_p_F_PropValsT(pageProps))
					{
						// Get the page number attribute value
						pageCount = propStruct.GetProperty(wwfdk.FP_PageNum);
					}
				}
				finally
				{
					// Releases the native property list returned by F_ApiGetProps; the wrapper
					// above does not own it.
					wwfdk.F_ApiDeallocatePropVals(pageProps);
				}
			};

			Execute(job, 300000);

			// FP_PageNum of the last body page is treated as zero-based, so a last page numbered 9
			// gives 10. If the query fails or times out, pageCount is still 0 and 1 is returned.
			return pageCount + 1;
		}

		/// <summary>
		/// Search for nth anchored frame.
		/// </summary>
		/// <param name="documentID">The frame's parent document ID.</param>
		/// <param name="nth">The anchored frame we are interested in.</param>
		/// <returns></returns>
		private uint ApiGetDocumentNthFrameID(uint documentID, int nth)
		{
			// nth is one-based and counts only graphics with a text location, that is, anchored
			// frames. 0 is returned for nth below 1 or past the last frame.
			uint frameID = 0;

			int i = 0;

			uint boxID = wwfdk.F_ApiGetId((uint)wwfdk.FV_SessionId, documentID, wwfdk.FP_FirstGraphicInDoc);

			while (boxID != 0)
			{
				using (F_TextLocT textLocation = wwfdk.F_ApiGetTextLoc(documentID, boxID, wwfdk.FP_TextLoc))
				{
					// anchored frames only
					if (textLocation.objId != 0)
					{
						i++;

						if (i == nth)
						{
							// stop searching
							frameID = boxID;
							break;
						}
					}
				}

				boxID = wwfdk.F_ApiGetId(documentID, boxID, wwfdk.FP_NextGraphicInDoc);
			}

			return frameID;
		}

		/// <summary>
		/// Create ids for images on the current page.
		/// </summary>
		/// <param name="docId"></param>
		/// <returns>The unique ids</returns>
		protected ArrayList ApiGetDocumentGraphicIds(int docId)
		{
			ArrayList imageIds = new ArrayList();

			ThreadStart job = delegate
			{
				uint boxId = wwfdk.F_ApiGetId((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_FirstGraphicInDoc);

				while (boxId != 0)
				{
					using (F_TextLocT textLocation = wwfdk.F_ApiGetTextLoc((uint)docId, boxId, wwfdk.FP_TextLoc))
					{
						// anchored frames only
						if (textLocation.objId != 0)
						{
							// Stores FDK object ids as boxed uint, not FP_Unique values.
							// GetByRefImageIds returns unique ids instead.
							imageIds.Add(boxId);
						}
					}

					boxId = wwfdk.F_ApiGetId((uint)docId, boxId, wwfdk.FP_NextGraphicInDoc);
				}
			};

			Execute(job);

			return imageIds;
		}

		/// <summary>
		/// Gets unique id of paragraph containing the given object.
		/// </summary>
		/// <param name="docId">The object's document id.</param>
		/// <param name="objectId">The given object.</param>
		/// <returns>The containing pargraph's unique id or zero if not found.</returns>
		protected int ApiGetContainingParagaphUniqueId(int docId, uint objId)
		{
			int paragraphUniqueId = 0;

			ThreadStart job =
				delegate
				{
					using (F_TextLocT textLocation = wwfdk.F_ApiGetTextLoc((uint)docId, objId, wwfdk.FP_TextLoc))
					{
						// An object without a text location yields 0. Otherwise the result is the
						// unique id of the paragraph that holds the anchor.
						if (textLocation.objId != 0)
						{
							paragraphUniqueId = wwfdk.F_ApiGetInt((uint)docId, textLocation.objId, wwfdk.FP_Unique);
						}
					}
				};

			Execute(job);

			return paragraphUniqueId;
		}

		/// <summary>
		/// Gets unique id for the given object.
		/// </summary>
		/// <param name="docId"></param>
		/// <param name="objId"></param>
		/// <returns></returns>
		protected int ApiGetUniqueId(int docId, uint objId)
		{
			int uniqueId = 0;

			ThreadStart job = delegate
			{
				uniqueId = wwfdk.F_ApiGetInt((uint)docId, objId, wwfdk.FP_Unique);
			};

			Execute(job);

			return uniqueId;
		}

		/// <summary>
		/// Prepares the graphics of an anchored frame for rasterizing.
		/// </summary>
		/// <param name="documentID">The frame's document.</param>
		/// <param name="frameID">The anchored frame.</param>
		/// <param name="frameEncoding">The encoding to use for the operation.</param>
		/// <param name="tricky_layout">Set when the frame holds content that needs a visible window to render.</param>
		private void PrepFrameGraphics(uint documentID, uint frameID, FrameEncoding frameEncoding, out bool tricky_layout)
		{
			// Changes the source document in place: runaround is cleared on insets, and
			// autonumbers in text frames are frozen to their current text.
			tricky_layout = false;

			uint graphicId = wwfdk.F_ApiGetId(documentID, frameID, wwfdk.FP_FirstGraphicInFrame);

			while (graphicId != 0)
			{
				uint objectType = wwfdk.F_ApiGetObjectType(documentID, graphicId);

				if (objectType == wwfdk.FO_Inset)
				{
					// no text runaround
					int runaround = wwfdk.F_ApiGetInt(documentID, graphicId, wwfdk.FP_Runaround);
					if (runaround != wwfdk.FV_TR_NONE)
					{
						wwfdk.F_ApiSetInt(documentID, graphicId, wwfdk.FP_Runaround, wwfdk.FV_TR_NONE);
					}

					// imported PDF content
					F_UBytesT pdfData = wwfdk.F_ApiGetUBytesByName(documentID, graphicId, "PDF");
					// A non-null PDF facet means imported PDF content. Its bytes are released at
					// once and only the flag is kept.
					if (pdfData.val != null)
					{
						wwfdk.F_ApiDeallocateUBytes(pdfData);
						tricky_layout = true;
					}
				}
				else if (objectType == wwfdk.FO_Math)
				{
					// Equations also set the flag for the visible-window path.
					tricky_layout = true;
				}
				else if (objectType == wwfdk.FO_TextFrame)
				{
					// freeze autonumbers as text
					uint pgfId = wwfdk.F_ApiGetId(documentID, graphicId, wwfdk.FP_FirstPgf);

					while (pgfId != 0)
					{
						string pgfNumber = ApiGetEncodedString(documentID, pgfId, wwfdk.FP_PgfNumber, frameEncoding);
						// The backslash is escaped first, so the backslashes added for < and > are
						// not doubled. The text a\b <1> becomes a\\b \<1\>.
						string autoNumber = pgfNumber.Replace("\\", "\\\\").Replace("<", "\\<").Replace(">", "\\>");

						// The escaped text becomes the autonumber format, so the paragraph keeps
						// showing this exact number.
						ApiSetQueryEncodedString(documentID, pgfId, wwfdk.FP_AutoNumString, autoNumber, frameEncoding);

						pgfId = wwfdk.F_ApiGetId(documentID, pgfId, wwfdk.FP_NextPgfInFlow);
					}
				}

				graphicId = wwfdk.F_ApiGetId(documentID, graphicId, wwfdk.FP_NextGraphicInFrame);
			}
		}

		/// <summary>
		/// Deletes all graphics from the master pages of the given document.
		/// </summary>
		/// <param name="documentID">The document.</param>
		private void ClearMasterPageGraphics(uint documentID)
		{
			// Only master pages are touched; body pages keep their content.
			uint pageId = wwfdk.F_ApiGetId((uint)wwfdk.FV_SessionId, documentID, wwfdk.FP_FirstMasterPageInDoc);

			while (pageId != 0)
			{
				uint pageFrameId = wwfdk.F_ApiGetId(documentID, pageId, wwfdk.FP_PageFrame);

				if (pageFrameId != 0)
				{
					// Ids are collected before any deletion, because the next-graphic link is read
					// from each object and a deleted object can no longer supply it.
					List<uint> graphicIds = new List<uint>();

					uint graphicId = wwfdk.F_ApiGetId(documentID, pageFrameId, wwfdk.FP_FirstGraphicInFrame);

					while (graphicId != 0)
					{
						graphicIds.Add(graphicId);
						graphicId = wwfdk.F_ApiGetId(documentID, graphicId, wwfdk.FP_NextGraphicInFrame);
					}

					foreach (uint id in graphicIds)
					{
						wwfdk.F_ApiDelete(documentID, id);
					}
				}

				pageId = wwfdk.F_ApiGetId(documentID, pageId, wwfdk.FP_PageNext);
			}
		}

		/// <summary>
		/// Brings the FrameMaker window to the front once per session so that content renders.
		/// </summary>
		/// <param name="targetDocumentID">The document to display.</param>
		/// <returns>True if FrameMaker was iconified and should be iconified again; False otherwise</returns>
		private bool ToggleIconification(uint targetDocumentID)
		{
			bool restoreIconification = false;

			// Runs once per root connection. IconificationToggled is shared through the parent
			// chain and is never reset here, so later calls return false without touching any
			// window.
			if (!IconificationToggled)
			{
				if (ApiIsIconified(0))
				{
					SetIconification(wwfdk.FV_SessionId, false);
					restoreIconification = true;
				}

				ShowFile((int)targetDocumentID);
				ApiGetFocus((int)targetDocumentID);
				wwfdk.F_ApiRedisplay(targetDocumentID);

				int processId = wwfdk.F_ApiGetInt((uint)wwfdk.FV_SessionId, (uint)wwfdk.FV_SessionId, wwfdk.FP_ProcessNumber);

				// Process.GetProcessById throws ArgumentException if no process has this id, and
				// the exception leaves this method.
				using (Process frameProcess = Process.GetProcessById(processId))
				{
					IntPtr windowHandle = frameProcess.MainWindowHandle;

					// 1 is SW_SHOWNORMAL, which restores a minimized main window before it is
					// brought to the foreground.
					Win32.ShowWindow(windowHandle, 1);
					Win32.SetForegroundWindow(windowHandle);
					User32.SetFocus(windowHandle);
				}

				using (F_TextRangeT textRange = wwfdk.F_ApiGetTextRange((uint)wwfdk.FV_SessionId, targetDocumentID, wwfdk.FP_FirstPgf))
				{
					wwfdk.F_ApiSetTextRange((uint)wwfdk.FV_SessionId, targetDocumentID, wwfdk.FP_TextSelection, textRange);
				}

				// The document is hidden again; only the application window stays restored.
				HideFile((int)targetDocumentID);

				IconificationToggled = true;
			}

			return restoreIconification;
		}

		/// <summary>
		/// Anchors the frame at the bottom left without cropping.
		/// </summary>
		/// <param name="targetDocumentID">The frame's document.</param>
		/// <param name="targetFrameID">The anchored frame.</param>
		private void PositionFrameBottomLeft(uint targetDocumentID, uint targetFrameID)
		{
			wwfdk.F_ApiSetInt(targetDocumentID, targetFrameID, wwfdk.FP_AFrameIsCropped, 0);
			wwfdk.F_ApiSetInt(targetDocumentID, targetFrameID, wwfdk.FP_AFrameIsFloating, 1);
			wwfdk.F_ApiSetInt(targetDocumentID, targetFrameID, wwfdk.FP_Alignment, wwfdk.FV_ALIGN_LEFT);
			wwfdk.F_ApiSetInt(targetDocumentID, targetFrameID, wwfdk.FP_AnchorType, wwfdk.FV_ANCHOR_BOTTOM);
			wwfdk.F_ApiSetInt(targetDocumentID, targetFrameID, wwfdk.FP_SideOffset, 0);
			wwfdk.F_ApiSetInt(targetDocumentID, targetFrameID, wwfdk.FP_BaselineOffset, 0);
		}

		/// <summary>
		/// Export specified anchored frame to a postscript file.
		/// </summary>
		/// <param name="sourceDocumentID">The Document ID of the source document.</param>
		/// <param name="sourceFrameUniqueID">The Frame Unique ID of the anchored frame.</param>
		/// <param name="saveFilePath">The path to save the post script file to.</param>
		/// <param name="frameEncoding">The encoding to use when parsing the strings.</param>
		/// <returns>The result of the API call.</returns>
		protected FrameConnectionResult ApiSaveGraphicAsPostScript(uint sourceDocumentID, uint sourceFrameUniqueID, string saveFilePath, FrameEncoding frameEncoding)
		{
			FrameConnectionResult result = FrameConnectionResult.Failure;

			ThreadStart job = delegate
			{
				// Create a new document
				bool deleteDrilldownFile = false;
				// Used only when the frame needs a visible window. The name is saveFilePath with
				// .fm appended, for example out\g1.eps.fm.
				string drilldownFilePath = saveFilePath + ".fm";

				try
				{
					// Nested calls below, such as Save, ApiClose, ShowFile and SetIconification,
					// each start their own worker thread with their own limit, inside this job.
					uint documentID = wwfdk.CreateNewRasterizerDoc();

					// A 0 from CreateNewRasterizerDoc skips everything and leaves Failure.
					// Otherwise the source formats are imported into the new document before the
					// paste.
					if (documentID != 0)
					{
						// Import Formats
						wwfdk.F_ApiSimpleImportFormats(documentID, sourceDocumentID, wwfdk.FF_UFF_COLOR | wwfdk.FF_UFF_COMBINED_FONTS | wwfdk.FF_UFF_COND | wwfdk.FF_UFF_FONT | wwfdk.FF_UFF_MATH | wwfdk.FF_UFF_PGF | wwfdk.FF_UFF_TABLE | wwfdk.FF_UFF_VAR | wwfdk.FF_UFF_XREF);

						// Search for Image ID
						uint sourceFrameId = wwfdk.F_ApiGetUniqueObject(sourceDocumentID, wwfdk.FO_AFrame, (int)sourceFrameUniqueID);

						// Scrub Frame content
						bool iconificationRequired = false;

						// Changes the source document before the copy; see PrepFrameGraphics.
						PrepFrameGraphics(sourceDocumentID, sourceFrameId, frameEncoding, out iconificationRequired);

						// delete any generic file body pages 
						ClearMasterPageGraphics(documentID);

						// Replace Frame Text Range
						using (F_TextRangeT selectedRange = wwfdk.F_ApiGetTextRange((uint)wwfdk.FV_SessionId, sourceDocumentID, wwfdk.FP_TextSelection))
						{
							using (F_TextLocT beginTextRange = wwfdk.F_ApiGetTextLoc(sourceDocumentID, sourceFrameId, wwfdk.FP_TextLoc))
							{
								using (F_TextLocT endTextLocation = wwfdk.F_ApiGetTextLoc(sourceDocumentID, sourceFrameId, wwfdk.FP_TextLoc))
								{
									selectedRange.beg = beginTextRange;
									// Uses the same one-character anchor range as ApiSelectTable,
									// so the copy carries the whole anchored frame.
									endTextLocation.offset = endTextLocation.offset + 1;
									selectedRange.end = endTextLocation;
									wwfdk.F_ApiSetTextRange((uint)wwfdk.FV_SessionId, sourceDocumentID, wwfdk.FP_TextSelection, selectedRange);
								}
							}
						}

						// Copy graphic frame clipboard
						wwfdk.F_ApiPushClipboard();
						// The clipboard was pushed just above and is popped right after the paste,
						// so the user's clipboard content comes back. The copy and the paste must
						// stay between the push and the pop.
						wwfdk.F_ApiCopy(sourceDocumentID, 0);

						// Insert frame text range in the new Document
						uint mainFlowId = wwfdk.F_ApiGetId((uint)wwfdk.FV_SessionId, documentID, wwfdk.FP_MainFlowInDoc);
						using (F_TextRangeT textRange = wwfdk.F_ApiGetTextRange((uint)wwfdk.FV_SessionId, documentID, wwfdk.FP_TextSelection))
						{
							// Both ends point at the main flow with their current offsets, which
							// places the insertion point in the new document's main flow.
							textRange.beg.objId = mainFlowId;
							textRange.end.objId = mainFlowId;
							wwfdk.F_ApiSetTextRange((uint)wwfdk.FV_SessionId, documentID, wwfdk.FP_TextSelection, textRange);
						}

						// Paste graphic frame
						wwfdk.F_ApiPaste(documentID, 0);

						wwfdk.F_ApiPopClipboard();

						// Look for pasted frame ID
						uint pastedFrameID = ApiGetDocumentNthFrameID(documentID, 1);

						// The pasted frame is taken to be the first anchored frame of the new
						// document. If none is found, result stays Failure and the document is
						// still closed below.
						if (pastedFrameID != 0)
						{
							bool restoreIconification = false;

							if (iconificationRequired)
							{
								restoreIconification = ToggleIconification(documentID);
							}

							PositionFrameBottomLeft(documentID, pastedFrameID);

							// Need to make sure frame location is set in the new document
							int locX = wwfdk.F_ApiGetMetric((uint)sourceDocumentID, sourceFrameId, wwfdk.FP_LocX);
							int locY = wwfdk.F_ApiGetMetric((uint)sourceDocumentID, sourceFrameId, wwfdk.FP_LocY);

							wwfdk.F_ApiSetMetric(documentID, pastedFrameID, wwfdk.FP_LocX, locX);
							wwfdk.F_ApiSetMetric(documentID, pastedFrameID, wwfdk.FP_LocY, locY);

							// Save drilldown file
							if (iconificationRequired)
							{
								// Set before saving, so the finally block removes the .fm file
								// even if the save or the reopen throws.
								deleteDrilldownFile = true;

								// The copy is saved in FrameRoman, closed, and reopened through
								// FrameApplication. From here on documentID refers to the reopened
								// document, which is the one printed and closed below.
								if (Save((int)documentID, drilldownFilePath, FrameEncoding.FrameRoman))
								{
									ApiClose(documentID, false);

									FrameApplication frameApplication = SyveTiaContainerApplication.GetService<FrameApplication>();
									FrameDocument drilldownDocument = frameApplication.GetDocument(drilldownFilePath);

									documentID = (uint)drilldownDocument.Id;
								}
								else
								{
									// Reset marks a failed drilldown save. The print step is
									// skipped, but the window state is still restored.
									result = FrameConnectionResult.Reset;
								}
							}

							// Restore originally iconified window, if required
							if (restoreIconification)
							{
								// Undoes ToggleIconification only when that call found FrameMaker
								// minimized.
								SetIconification(0, true);
							}

							if (result != FrameConnectionResult.Reset)
							{
								// Filter the graphic
								StringBuilder arguments = new StringBuilder("PrintToSyveTiaRasterizer");
								arguments.Append("\n");
								arguments.Append(documentID.ToString());
								arguments.Append("\n");
								arguments.Append(saveFilePath);

								uint status = SyveTiaClientCall(arguments.ToString(), frameEncoding);

								if (status != 0)
								{
									result = FrameConnectionResult.Success;
								}
							}
						}
						// abortIfModfied false passes FF_CLOSE_MODIFIED, so the document closes
						// even though it was changed.
						ApiClose((int)documentID, false);
					}
				}
				catch (Exception ex)
				{
					Log.User.Warn(mResourceManager.GetString("FdkError"));

					while (ex != null)
					{
						Log.User.Warn(ex.Message);
						ex = ex.InnerException;
					}
				}
				finally
				{
					if (deleteDrilldownFile)
					{
						FileUtil.DeleteFile(drilldownFilePath, true, false);
					}
				}
			};

			// The five-minute limit also bounds the nested Save, which has its own fifteen-minute
			// limit.
			Execute(job, 300000);

			return result;
		}

		/// <summary>
		/// Create ids for ByRef images in the current document.
		/// </summary>
		/// <param name="docId">The current document.</param>
		/// <param name="frameEncoding">The encoding to use for the operation.</param>
		/// <returns>The byref image ids.</returns>
		protected ArrayList GetByRefImageIds(int docId, FrameEncoding frameEncoding)
		{
			ArrayList ids = new ArrayList();
			ThreadStart job = delegate
			{
				try
				{
					uint id = wwfdk.F_ApiGetId((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_FirstGraphicInDoc);

					while (id != 0)
					{
						string path = ApiGetEncodedString((uint)docId, id, wwfdk.FP_InsetFile, frameEncoding);
						// FP_Unique values are returned, not object ids. GetByRefImagePath and
						// SetByRefImagePath look them up with FO_Inset.
						int integerUID = wwfdk.F_ApiGetInt((uint)docId, id, wwfdk.FP_Unique);
						// A non-empty FP_InsetFile marks a graphic imported by reference.
						if (path != string.Empty && path != null)
						{
							// if this is a reference file and not a rule, add it to the Id's list
							ids.Add(integerUID);
						}

						id = wwfdk.F_ApiGetId((uint)docId, id, wwfdk.FP_NextGraphicInDoc);
					}
				}
				catch (Exception ex)
				{
					Log.User.Error(mResourceManager.GetString("FdkError"));

					while (ex != null)
					{
						Log.User.Error(ex.Message);
						ex = ex.InnerException;
					}
				}
			};

			Execute(job, 300000);

			return ids;
		}

		/// <summary>
		/// Get external image path.
		/// </summary>
		/// <param name="docId">The image's parent document</param>
		/// <param name="imageUniqueID">The image's unique id.</param>
		/// <param name="frameEncoding">The encoding to use for the operation.</param>
		/// <returns>The image path, blank if none found.</returns>
		protected string GetByRefImagePath(int docId, int imageUniqueId, FrameEncoding frameEncoding)
		{
			string path = string.Empty;

			ThreadStart job = delegate
			{
				try
				{
					// Zero ids leave the result empty without an FDK call. Failures only fire a
					// debug assertion.
					if (docId != 0 && imageUniqueId != 0)
					{
						uint inset = wwfdk.F_ApiGetUniqueObject((uint)docId, wwfdk.FO_Inset, imageUniqueId);

						path = ApiGetEncodedString((uint)docId, inset, wwfdk.FP_InsetFile, frameEncoding);
					}
				}
				catch
				{
					Debug.Assert(false);
				}
			};

			Execute(job);

			return path;
		}

		/// <summary>
		/// Set image path for the given image.
		/// </summary>
		/// <param name="docId">The image's parent document.</param>
		/// <param name="imageUniqueID">The image's unique id.</param>
		/// <param name="path">The new path.</param>
		/// <param name="frameEncoding">The encoding to use for the operation.</param>
		protected void SetByRefImagePath(int docId, int imageUniqueId, string path, FrameEncoding frameEncoding)
		{
			ThreadStart job = delegate
			{
				try
				{
					// Zero ids and a null or empty path are ignored, so this method cannot clear
					// an inset's file path.
					if (docId != 0 && imageUniqueId != 0 && path != string.Empty && path != null)
					{
						uint uniqueId = wwfdk.F_ApiGetUniqueObject((uint)docId, wwfdk.FO_Inset, imageUniqueId);

						ApiSetEncodedString((uint)docId, uniqueId, wwfdk.FP_InsetFile, path, frameEncoding);
					}
				}
				catch
				{
					Debug.Assert(false);
				}
			};

			Execute(job);
		}

		protected int ApiGetPageRounding_DeleteEmpty()
		{
			// Exposes the FDK constant so callers can compare it with ApiGetPageRounding.
			return wwfdk.FV_PR_DEL_EMPTY;
		}

		/// <summary>
		/// Gets the FV_PR_* value that define how empty page frames are handled.
		/// </summary>
		/// <param name="docId">ID of document to set value on.</param>
		/// <returns></returns>
		protected int ApiGetPageRounding(int docId)
		{
			// FV_PR_DEL_EMPTY is returned if the query times out.
			int pageRounding = wwfdk.FV_PR_DEL_EMPTY;

			ThreadStart job = delegate
			{
				pageRounding = wwfdk.F_ApiGetInt((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_PageRounding);
			};

			Execute(job, 300000); // wait maximum 5 minutes

			return pageRounding;
		}

		/// <summary>
		/// Sets the FV_PR_* value that define how empty page frames are handled.
		/// </summary>
		/// <param name="docId">ID of document to set value on.</param>
		/// <param name="pageRounding">FV_PR_* value</param>
		protected void ApiSetPageRounding(int docId, int pageRounding)
		{
			ThreadStart job = delegate
			{
				wwfdk.F_ApiSetInt((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_PageRounding, pageRounding);
			};

			Execute(job, 300000); // wait maximum 5 minutes
		}

		/// <summary>
		/// Get user interface language of FAPI client.
		/// </summary>
		/// <returns></returns>
		public FrameLanguage GetLanguage()
		{
			// NoLanguage is never cached, so a session that reports it is queried again on every
			// call.
			if (mLanguage == FrameLanguage.NoLanguage)
			{
				mLanguage = (FrameLanguage)ApiGetSessionLanguage();
			}

			return mLanguage;
		}

		/// <summary>
		/// Get string representing language.
		/// </summary>
		/// <returns>The string representing the language or string.Empty if not found.</returns>
		public string GetLanguageString()
		{
			if (mLanguageString == null)
			{
				// Set to empty before the lookup, so a failed lookup is cached as empty and never
				// retried. A language code with no FrameLanguage member has no field, and the
				// resulting exception is logged below.
				mLanguageString = string.Empty;

				try
				{
					FrameLanguage frameMakerLanguage = GetLanguage();

					FieldInfo field = frameMakerLanguage.GetType().GetField(frameMakerLanguage.ToString());
					DescriptionAttribute[] attributes = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);

					// Uses the member's DescriptionAttribute if it has one, otherwise the member
					// name.
					mLanguageString = (attributes.Length > 0) ? attributes[0].Description : frameMakerLanguage.ToString();
				}
				catch (Exception ex)
				{
					Log.Debug.Error(ex.Message);
				}
			}

			return mLanguageString;
		}

		/// <summary>
		/// Get encoding of FrameMaker session.
		/// </summary>
		/// <returns>The FrameMaker session encoding.</returns>
		public FrameEncoding GetEncoding()
		{
			// Derived only from the session language and cached. Any language other than the four
			// listed, including NoLanguage, maps to FrameRoman. Once set, it is not recomputed
			// even if GetLanguage later returns another value.
			if (mEncoding == FrameEncoding.Unknown)
			{
				FrameLanguage language = GetLanguage();

				switch (language)
				{
					case FrameLanguage.Japanese:
						mEncoding = FrameEncoding.ShiftJIS;
						break;

					case FrameLanguage.TraditionalChinese:
						mEncoding = FrameEncoding.BIG5;
						break;

					case FrameLanguage.SimplifiedChinese:
						mEncoding = FrameEncoding.GB2312;
						break;

					case FrameLanguage.Korean:
						mEncoding = FrameEncoding.KSC5601;
						break;

					default:
						mEncoding = FrameEncoding.FrameRoman;
						break;
				}
			}

			return mEncoding;
		}

		/// <summary>
		/// Gets string representation of the FrameMaker session encoding.
		/// </summary>
		/// <returns>The string representation of the FrameMaker session encoding or string.Empty if not found.</returns>
		public string GetEncodingString()
		{
			if (mEncodingString == null)
			{
				// Same caching and fallback as GetLanguageString.
				mEncodingString = string.Empty;

				try
				{
					FrameEncoding frameMakerEncoding = GetEncoding();

					FieldInfo field = frameMakerEncoding.GetType().GetField(frameMakerEncoding.ToString());
					DescriptionAttribute[] attributes = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);

					mEncodingString = (attributes.Length > 0) ? attributes[0].Description : frameMakerEncoding.ToString();
				}
				catch (Exception ex)
				{
					Log.Debug.Error(ex.Message);
				}
			}

			return mEncodingString;
		}

		/// <summary>
		/// FrameMaker session language
		/// </summary>
		/// <returns>The current language.</returns>
		protected int ApiGetSessionLanguage()
		{
			// 0 is returned on failure or timeout.
			int language = 0;
			ThreadStart job = delegate
			{
				try
				{
					//Language codes
					// # eLanguage_NoLanguage = 0,  
					// # eLanguage_Dutch = 33,  
					// # eLanguage_English = 44,  
					// # eLanguage_French = 49,  
					// # eLanguage_German = 21,  
					// # eLanguage_Italian = 39,  
					// # eLanguage_Japanese = 1028,  
					// # eLanguage_Schinese = 1232, # simplified Chinese
					// # eLanguage_Span = 55, # Span is Spain's spanish, esp is Latin American spanish
					// # eLanguage_Tchinese = 1031 # traditional chinese
					language = wwfdk.F_ApiGetInt(0, (uint)wwfdk.FV_SessionId, wwfdk.FP_Language);
				}
				catch (Exception ex)
				{
					Log.User.Error(mResourceManager.GetString("FdkError"));

					while (ex != null)
					{
						Log.User.Error(ex.Message);
						ex = ex.InnerException;
					}
				}
			};

			Execute(job);

			return language;
		}

		/// <summary>
		/// Determine Boolean Condition state type
		/// </summary>
		/// <param name="docId">Active document id.</param>
		/// <returns>Literal expression - if boolean condition type is "On"; RegExp expression - if boolean condition type is "Off"</returns>
		protected int ApiGetBooleanConditionState(int docId)
		{
			int booleanState = 0;
			ThreadStart job = delegate
			{
				try
				{
					//Expected return values:
					// # FV_BOOLEAN_EXPR_LITERAL 0 - if boolean condition type is "On"
					// # FV_BOOLEAN_EXPR_REGEXP 1 - if boolean condition type is "Off"
					booleanState = wwfdk.F_ApiGetInt((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_BooleanConditionState);
				}
				catch (Exception ex)
				{
					Log.User.Error(mResourceManager.GetString("FdkError"));

					while (ex != null)
					{
						Log.User.Error(ex.Message);
						ex = ex.InnerException;
					}
				}
			};

			Execute(job);

			return booleanState;
		}

		/// <summary>
		/// Sets the Boolean condition state.
		/// </summary>
		/// <param name="docId">The current document identifier.</param>
		/// <param name="state">The state.</param>
		protected void ApiSetBooleanConditionState(int docId, int state)
		{
			ThreadStart job = delegate
			{
				try
				{
					//Expected return values:
					// # FV_BOOLEAN_EXPR_LITERAL 0 - if boolean condition type is "On"
					// # FV_BOOLEAN_EXPR_REGEXP 1 - if boolean condition type is "Off"
					wwfdk.F_ApiSetInt((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_BooleanConditionState, state);
				}
				catch (Exception ex)
				{
					Log.User.Error(mResourceManager.GetString("FdkError"));

					while (ex != null)
					{
						Log.User.Error(ex.Message);
						ex = ex.InnerException;
					}
				}
			};

			Execute(job, 300000);
		}

		/// <summary>
		/// Disable change bars on current document.
		/// </summary>
		/// <param name="docId">ID of document to set value on.</param>
		/// <param name="state">True or False value to be set on the Document Change Bar property.</param>
		protected bool ApiSetAutoChangeBars(uint docId, bool state)
		{
			bool result = false;

			ThreadStart job = delegate
			{

				int mode = 0;

				try
				{
					if (state == true)
					{
						mode = 1;
					}

					wwfdk.F_ApiSetInt((uint)wwfdk.FV_SessionId, docId, wwfdk.FP_AutoChangeBars, mode);
					result = true;
				}
				catch (Exception ex)
				{
					Log.User.Error(mResourceManager.GetString("FdkError"));

					while (ex != null)
					{
						Log.User.Error(ex.Message);
						ex = ex.InnerException;
					}
				}
			};

			Execute(job, 300000);

			return result;
		}

		private static SWIGTYPE_p_F_PropValsT ToSWIGTYPE_p_F_PropValsT(F_PropValsT objectInstance)
		{
			// The false flag makes the wrapper non-owning. It never frees the native struct.
			return new SWIGTYPE_p_F_PropValsT(F_PropValsT.getCPtr(objectInstance), false);
		}

		/// <summary>
		/// Both wrappers are non-owning, so the managed F_PropValsT passed in must stay alive until
		/// the FDK call that uses the result returns. This is why the callers keep it in a using
		/// block around the save or open.
		/// </summary>
		private static SWIGTYPE_p_p_F_PropValsT ToSWIGTYPE_p_p_F_PropValsT(F_PropValsT objectInstance)
		{
			// Get a pointer to the C object
			SWIGTYPE_p_F_PropValsT objectPtr = ToSWIGTYPE_p_F_PropValsT(objectInstance);

			// Now return a pointer to *that* pointer;
			return new SWIGTYPE_p_p_F_PropValsT(SWIGTYPE_p_F_PropValsT.getCPtr(objectPtr), false);
		}

		private static F_PropValsT FromSWIGTYPE_p_F_PropValsT(SWIGTYPE_p_F_PropValsT pointerInstance)
		{
			// Non-owning view of a native list. Disposing it frees nothing, so the list must still
			// be released with F_ApiDeallocatePropVals.
			return new F_PropValsT(SWIGTYPE_p_F_PropValsT.getCPtr(pointerInstance), false);
		}


		#region Document Name and Path
		protected Hashtable ApiGetDocumentMarkerTypes(int docId, FrameEncoding frameEncoding)
		{
			// The Hashtable is used as a set of names, and every value is String.Empty.
			Hashtable h = new Hashtable();

			ThreadStart job = delegate
			{
				// Get the first marker in the document
				string markerTypeName;
				uint markerId = wwfdk.F_ApiGetId((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_FirstMarkerInDoc);
				while (markerId != 0)
				{
					// Get the type for this Id
					uint markerTypeId = wwfdk.F_ApiGetId((uint)docId, markerId, wwfdk.FP_MarkerTypeId);
					if (markerTypeId != 0)
					{
						//ignore any text-marker old types, e.g., "<$chapnum>", "<$pagenum>", etc
						int status = wwfdk.F_ApiGetInt((uint)docId, markerTypeId, wwfdk.FP_OldTypeNum);
						// Old type numbers 0 to 10 are skipped; negative values and values above
						// 10 are kept.
						if (status < 0 || status > 10)
						{
							// Get the name
							markerTypeName = ApiGetQueryEncodedString((uint)docId, markerTypeId, wwfdk.FP_Name, frameEncoding);

							// Ignore markers without a name, or those with GraphicStyle or PageStyle as the name, since that would be
							// the ones used for image/page styles
							if (markerTypeName != string.Empty && markerTypeName != mGraphicStyleMarker && markerTypeName != mPageStyleMarker)
							{
								h[markerTypeName] = string.Empty;
							}
						}
					}

					// Get the next marker
					markerId = wwfdk.F_ApiGetId((uint)docId, markerId, wwfdk.FP_NextMarkerInDoc);
				}
			};

			Execute(job);

			return h;
		}

		/// <summary>
		/// Gets object attributes that mimics the CSS attribute selector.
		/// </summary>
		/// <param name="docId">The document.</param>
		/// <param name="frameEncoding">The encoding to use for the operation.</param>
		/// <returns>A hashtable of attributes.</returns>
		protected Hashtable ApiGetMarkerTypesFromObjectAttributes(int docId, FrameEncoding frameEncoding)
		{
			Hashtable h = new Hashtable();

			ThreadStart job = delegate
			{
				// Any exception ends the whole walk silently, and the names gathered so far are
				// returned.
				try
				{
					// Get the first marker in the document
					uint imageId = wwfdk.F_ApiGetId((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_FirstGraphicInDoc);
					while (imageId != 0)
					{
						//"Graphics without the defaults are not returned by F_ApiGetStrings(). Instead, the function returns nothing.".						
						EnsureUnicodeCommunication();

						F_StringsT objectAttributesBase64 = wwfdk.F_ApiGetStrings((uint)docId, imageId, wwfdk.FP_ObjectAttributes);

						if (objectAttributesBase64.len != 0)
						{
							string objectAttribute;

							for (int i = 0; i < (long)objectAttributesBase64.len; i++)
							{
								// utf8 encoded for server-side conversion within ActionReceiveEncodedString				
								string encodedObjectAttribute = wwfdk.wwGetIndexedString(objectAttributesBase64, i);

								// receive utf8 data, decode and return utf16
								objectAttribute = ActionReceiveEncodedString(encodedObjectAttribute, frameEncoding);

								Match match = smObjectAttributeExpression.Match(objectAttribute);

								if (match.Success)
								{
									string name = match.Groups["Name"].Value;

									string value = match.Groups["Value"].Value;

									// ignore any reserved or special purpose attributes
									if ((string.Compare(name, "Alt", StringComparison.Ordinal) == 0)
										|| (string.Compare(name, "GraphicStyle", StringComparison.Ordinal) == 0))
									{
										continue;
									}

									// Keys are attribute names. The comparison above is ordinal,
									// so a name such as alt in another case is kept.
									h[name] = string.Empty;
								}
							}
						}

						imageId = wwfdk.F_ApiGetId((uint)docId, imageId, wwfdk.FP_NextGraphicInDoc);
					}
				}
				catch
				{
				}
			};

			Execute(job);

			return h;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the texts of the markers of the given marker type in the document.
		/// </summary>
		/// <param name="docId">Current document Id</param>
		/// <param name="markerName">The marker type name.</param>
		/// <param name="frameEncoding">The encoding to use for the operation.</param>
		/// <returns>The marker texts, including "Default".</returns>
		protected Hashtable ApiGetDocumentMarkerStyles(int docId, string markerName, FrameEncoding frameEncoding)
		{
			Hashtable h = new Hashtable();

			ThreadStart job = delegate
			{
				// Get the first marker in the document
				string markerTypeName;
				uint markerId = wwfdk.F_ApiGetId((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_FirstMarkerInDoc);
				while (markerId != 0)
				{
					// Get the type for this Id
					uint markerTypeId = wwfdk.F_ApiGetId((uint)docId, markerId, wwfdk.FP_MarkerTypeId);
					if (markerTypeId != 0)
					{
						//ignore any text-based old marker types, e.g., "<$chapnum>", "<$pagenum>", etc.
						int status = wwfdk.F_ApiGetInt((uint)docId, markerTypeId, wwfdk.FP_OldTypeNum);
						if (status < 0 || status > 10)
						{
							// Get the name
							markerTypeName = ApiGetQueryEncodedString((uint)docId, markerTypeId, wwfdk.FP_Name, frameEncoding);

							// Found a marker type, check if the type is a page or graphic style...
							if (markerTypeName == markerName)
							{
								// the marker was a page style, get the text
								string data = ApiGetQueryEncodedString((uint)docId, markerId, wwfdk.FP_MarkerText, frameEncoding);
								// Keys are the marker texts, so markers with the same text
								// collapse into one entry.
								h[data] = string.Empty;
							}
						}
					}

					// Get the next marker
					markerId = wwfdk.F_ApiGetId((uint)docId, markerId, wwfdk.FP_NextMarkerInDoc);
				}

				// Whether or not one is defined, we want to include the default included in
				// FrameMaker even if it is not displayed in the dialog, which always takes
				// place before any markers are defined in the markers' list.
				h["Default"] = string.Empty;
			};

			Execute(job);

			return h;
		}
		#endregion

		#region Document Names and Paths


		/// <summary>
		/// Get a list of graphic styles in the current document.
		/// </summary>
		/// <param name="docId">FrameMaker document</param>
		/// <param name="frameEncoding">The encoding to use for the operation.</param>
		/// <returns>The style name</returns>
		protected Hashtable ApiGetDocumentGraphicStyles(int docId, FrameEncoding frameEncoding)
		{
			Hashtable h = new Hashtable();

			ThreadStart job = delegate
			{
				// The inner call runs on its own thread with the default one-minute limit, inside
				// this job's own limit.
				h = ApiGetDocumentMarkerStyles(docId, mGraphicStyleMarker, frameEncoding);
			};

			Execute(job);

			return h;
		}

		/// <summary>
		/// Get a list of graphic styles in the current document.
		/// </summary>
		/// <param name="docId">FrameMaker document</param>
		/// <param name="frameEncoding">The encoding to use for the operation.</param>
		/// <returns>The style name</returns>
		protected Hashtable ApiGetDocumentGraphicStylesFromObjectAttributes(int docId, FrameEncoding frameEncoding)
		{
			Hashtable h = new Hashtable();

			ThreadStart job = delegate
			{
				// As in ApiGetMarkerTypesFromObjectAttributes, any exception ends the walk and
				// returns what was gathered.
				try
				{
					// Get the first marker in the document
					uint imageId = wwfdk.F_ApiGetId((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_FirstGraphicInDoc);
					while (imageId != 0)
					{
						//"Graphics without the defaults are not returned by F_ApiGetStrings(). Instead, the function returns nothing.".						
						EnsureUnicodeCommunication();

						F_StringsT objectAttributesBase64 = wwfdk.F_ApiGetStrings((uint)docId, imageId, wwfdk.FP_ObjectAttributes);

						if (objectAttributesBase64.len != 0)
						{
							string objectAttribute;

							for (int i = 0; i < (long)objectAttributesBase64.len; i++)
							{
								// utf8 encoded for server-side conversion within ActionReceiveEncodedString				
								string encodedObjectAttribute = wwfdk.wwGetIndexedString(objectAttributesBase64, i);

								// receive utf8 data, decode and return utf16
								objectAttribute = ActionReceiveEncodedString(encodedObjectAttribute, frameEncoding);

								Match match = smObjectAttributeExpression.Match(objectAttribute);

								if (match.Success)
								{
									string name = match.Groups["Name"].Value;

									string value = match.Groups["Value"].Value;

									// ignore object attributes that are not GraphicStyle
									if (string.Compare(name, "GraphicStyle", StringComparison.Ordinal) != 0)
									{
										continue;
									}

									// Here the keys are attribute values:
									// <GraphicStyle>Wide</GraphicStyle> adds Wide. Only the exact
									// name GraphicStyle counts.
									h[value] = string.Empty;
								}
							}
						}

						imageId = wwfdk.F_ApiGetId((uint)docId, imageId, wwfdk.FP_NextGraphicInDoc);
					}
				}
				catch
				{
				}
			};

			Execute(job);

			return h;
		}

		/// <summary>
		/// Gets the graphics styles used in the document from the object stylename.
		/// </summary>
		/// <param name="docId">The document's id.</param>
		/// <param name="frameEncoding">The encoding to use for the operation.</param>
		/// <returns></returns>
		protected Hashtable ApiGetDocumentGraphicStylesFromObjectStylename(int docId, FrameEncoding frameEncoding)
		{
			Hashtable h = new Hashtable();

			ThreadStart job = delegate
			{
				// Get the first graphic style object in the document
				uint graphicStyleId = wwfdk.F_ApiGetId((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_FirstGraphicsFmtInDoc);
				while (graphicStyleId != 0)
				{
					string objectStylename = ApiGetQueryEncodedString((uint)docId, graphicStyleId, wwfdk.FP_StyleTag, frameEncoding);
					// Empty and null style tags are both skipped.
					if (!string.IsNullOrEmpty(objectStylename))
					{
						h[objectStylename] = string.Empty;
					}
					graphicStyleId = wwfdk.F_ApiGetId((uint)docId, graphicStyleId, wwfdk.FP_NextGraphicsFmtInDoc);
				}
			};

			Execute(job);

			return h;
		}

		/// <summary>
		/// Get a list of page styles in the current document.
		/// </summary>
		/// <param name="docId">FrameMaker document</param>
		/// <param name="frameEncoding">The encoding to use for the operation.</param>
		/// <returns>The style name</returns>
		protected Hashtable ApiGetDocumentPageStyles(int docId, FrameEncoding frameEncoding)
		{
			Hashtable h = new Hashtable();

			ThreadStart job = delegate
			{
				// Same nested Execute as in ApiGetDocumentGraphicStyles.
				h = ApiGetDocumentMarkerStyles(docId, mPageStyleMarker, frameEncoding);
			};

			Execute(job);

			return h;
		}

		/// <summary>
		/// Get a list of paragraph styles in the current document.
		/// </summary>
		/// <param name="docId">FrameMaker document</param>
		/// <param name="frameEncoding">The encoding to use for the operation.</param>
		/// <returns>The style name</returns>
		protected StyleInfoCollection ApiGetDocumentParagraphStyles(int docId, FrameEncoding frameEncoding)
		{
			StyleInfoCollection styleInfos = new StyleInfoCollection();

			ThreadStart job = delegate
			{
				// paragraph tag
				string tag;

				// Acrobat level
				int level;

				// get first paragraph style in the document
				int styleId = (int)wwfdk.F_ApiGetId((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_FirstPgfFmtInDoc);

				// Ids are handled as int here, and the walk ends at the first id that is not
				// positive.
				while (styleId > 0)
				{
					// get names from the ids
					tag = ApiGetQueryEncodedString((uint)docId, (uint)styleId, wwfdk.FP_Name, frameEncoding);

					if (!string.IsNullOrEmpty(tag))
					{
						// get PDF property for the current style
						level = wwfdk.F_ApiGetInt((uint)docId, (uint)styleId, wwfdk.FP_AcrobatLevel);

						// StyleInfo keeps the paragraph format's FDK id together with its tag and
						// FP_AcrobatLevel.
						styleInfos.Add(new StyleInfo(tag, level, styleId));
					}
					// get next style
					styleId = (int)wwfdk.F_ApiGetId((uint)docId, (uint)styleId, wwfdk.FP_NextPgfFmtInDoc);
				}
			};

			Execute(job);

			return styleInfos;
		}

		/// <summary>
		/// Sets PDF bookmark levels of paragraph styles based on the given hash table.
		/// </summary>
		/// <param name="docId">FrameMaker document id.</param>
		/// <param name="frameEncoding">The encoding to use for the operation.</param>
		/// <param name="tocStylesToLevels">The bookmark style mapping given as [name:string,level:integer] (hash table)</param>
		protected void ApiSetPDFBookmarkLevels(int docId, FrameEncoding frameEncoding, Dictionary<string, int> tocStylesToLevels)
		{
			ThreadStart job = delegate
			{
				// get first paragraph style in the document
				uint styleId = wwfdk.F_ApiGetId((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_FirstPgfFmtInDoc);
				while (styleId != 0)
				{
					// get name from the id
					string tag = ApiGetQueryEncodedString((uint)docId, styleId, wwfdk.FP_Name, frameEncoding);

					if (!string.IsNullOrEmpty(tag))
					{
						// optimization here - leave the style alone if the level is already set configured (1 FDK call instead of 2)
						// get current PDF property for the current style
						int currentLevel = wwfdk.F_ApiGetInt((uint)docId, styleId, wwfdk.FP_AcrobatLevel);

						int targetLevel;
						// Styles missing from the map are set to level 0, so the map decides the
						// level of every named style, not just the listed ones.
						if (tocStylesToLevels.ContainsKey(tag))
						{
							targetLevel = tocStylesToLevels[tag];
						}
						else
						{
							// style does not exist in include to level lookup - set to not selected in PDF bookmarks
							targetLevel = 0;
						}

						if (targetLevel != currentLevel)
						{
							wwfdk.F_ApiSetInt((uint)docId, styleId, wwfdk.FP_AcrobatLevel, targetLevel);
						}
					}

					// get next style
					styleId = wwfdk.F_ApiGetId((uint)docId, styleId, wwfdk.FP_NextPgfFmtInDoc);
				}
			};

			Execute(job, 300000); // 5 minutes should be enough
		}

		/// <summary>
		/// Iterates over all conditions in the current document.
		/// Does not return conditional text color ("Show/Hide, Apply color")
		/// </summary>
		/// <returns>An array list containing strings for each condition name</returns>
		protected ConditionCollection ApiGetDocumentConditions(int docId, FrameEncoding frameEncoding)
		{
			ConditionCollection conditions = new ConditionCollection();

			ThreadStart job = delegate
			{
				String Name;

				uint frameId = wwfdk.F_ApiGetId((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_FirstCondFmtInDoc);

				while (frameId != 0)
				{
					Name = ApiGetQueryEncodedString((uint)docId, frameId, wwfdk.FP_Name, frameEncoding);

					if (Name != String.Empty)
					{
						int isShown = wwfdk.F_ApiGetInt((uint)docId, frameId, wwfdk.FP_CondFmtIsShown);

						// Keeps the FDK id of the condition format, so ApiSetDocumentCondition
						// writes back by id.
						conditions.Add(new Condition(Name, frameId, Convert.ToBoolean(isShown)));
					}

					frameId = wwfdk.F_ApiGetId((uint)docId, frameId, wwfdk.FP_NextCondFmtInDoc);
				}

				conditions.TrimToSize();
			};

			Execute(job);

			return conditions;
		} //ApiGetDocumentConditions

		/// <summary>
		/// Gets the Boolean condition expression of the given document.
		/// </summary>
		/// <returns>The Boolean condition expression</returns>
		protected string ApiGetActiveDocumentBooleanConditionExpression(int docId, FrameEncoding frameEncoding)
		{
			String expression = string.Empty;

			ThreadStart job = delegate
			{
				expression = ApiGetQueryEncodedString((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_BooleanConditionExpression, frameEncoding);
			};

			Execute(job);

			return expression;
		}

		protected bool ApiSetActiveDocumentBooleanConditionExpression(int docId, string expression, FrameEncoding frameEncoding)
		{
			bool result = false;

			ThreadStart job = delegate
			{
				try
				{
					ApiSetEncodedString((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_BooleanConditionExpression, expression, frameEncoding);

					// The state is set to 1 after the expression is written; see the value notes
					// in ApiGetBooleanConditionState.
					wwfdk.F_ApiSetInt((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_BooleanConditionState, 1);

					result = true;
				}
				catch (Exception ex)
				{
					Log.User.Error(mResourceManager.GetString("FdkError"));

					while (ex != null)
					{
						Log.User.Error(ex.Message);
						ex = ex.InnerException;
					}
				}
			};

			Execute(job, 300000);

			return result;
		}

		/// <summary>
		/// Get the character styles in the given document.
		/// </summary>
		/// <param name="docId">Current document Id</param>
		/// <param name="frameEncoding">The encoding to use for the operation.</param>
		/// <returns></returns>
		protected Hashtable ApiGetDocumentCharacterStyles(int docId, FrameEncoding frameEncoding)
		{
			Hashtable h = new Hashtable();

			ThreadStart job = delegate
			{
				string selectedStyle;

				// Get the first style in a document
				uint styleId = wwfdk.F_ApiGetId((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_FirstCharFmtInDoc);

				while (styleId != 0)
				{
					// Selected Style
					selectedStyle = ApiGetQueryEncodedString((uint)docId, styleId, wwfdk.FP_Name, frameEncoding);

					if (selectedStyle != String.Empty)
					{
						h[selectedStyle] = string.Empty;
					}

					// Get the next style
					styleId = wwfdk.F_ApiGetId((uint)docId, styleId, wwfdk.FP_NextCharFmtInDoc);
				}
			};

			Execute(job);

			return h;
		}

		/// <summary>
		/// Get the styles in the document that are being used to create FrameMaker tables.
		/// </summary>
		/// <param name="docId">Current document Id</param>
		/// <param name="frameEncoding">The encoding to use for the operation.</param>
		/// <returns>A list of table styles</returns>
		protected Hashtable ApiGetDocumentTableStyles(int docId, FrameEncoding frameEncoding)
		{
			Hashtable h = new Hashtable();

			ThreadStart job = delegate
			{
				string selectedStyle;

				// Get the first style in a document
				uint styleId = wwfdk.F_ApiGetId((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_FirstTblInDoc);

				while (styleId != 0)
				{
					// Selected Style
					selectedStyle = ApiGetQueryEncodedString((uint)docId, styleId, wwfdk.FP_TblTag, frameEncoding);

					if (selectedStyle != String.Empty)
					{
						h[selectedStyle] = string.Empty;
					}

					// Get the next style
					styleId = wwfdk.F_ApiGetId((uint)docId, styleId, wwfdk.FP_NextTblInDoc);
				}
			};

			Execute(job);

			return h;
		}

		/// <summary>
		/// Changes the specified condition state
		/// </summary>
		/// <param name="name">The condition name</param>
		/// <param name="isVisible">Visibility of the specified condition</param>
		protected bool ApiSetDocumentCondition(int docId, Condition condition)
		{
			bool result = false;

			ThreadStart job = delegate
			{
				try
				{
					uint id = condition.FrameId;

					bool isVisbile = condition.IsVisible;

					// Writes by the stored FrameId, not by name, so the Condition must come from
					// this same document.
					wwfdk.F_ApiSetInt((uint)docId, id, wwfdk.FP_CondFmtIsShown, Convert.ToInt32(isVisbile));

					result = true;
				}
				catch (Exception ex)
				{
					Log.User.Error(mResourceManager.GetString("FdkError"));

					while (ex != null)
					{
						Log.User.Error(ex.Message);
						ex = ex.InnerException;
					}
				}
			};

			Execute(job, 300000);

			return result;
		} //ApiSetDocumentCondition

		/// <summary>
		/// Removes conditional text coloring from the given condition.
		/// </summary>
		/// <param name="docId">Active document id.</param>
		/// <param name="condition">The condition name</param>
		/// <returns>set this value to False indicate if API client function was unsuccessful, otherwise keep True</returns>
		protected bool ApiDisableConditionColor(int docId, Condition condition)
		{
			// Starts true; only an exception makes it false.
			bool result = true;

			ThreadStart job = delegate
			{
				try
				{
					uint id = condition.FrameId;

					// Convert.ToInt32(false) is 0, which turns off FP_UseSepOverride for the
					// condition.
					wwfdk.F_ApiSetInt((uint)docId, id, wwfdk.FP_UseSepOverride, Convert.ToInt32(false));
				}
				catch (Exception ex)
				{
					Log.User.Error(mResourceManager.GetString("FdkError"));

					while (ex != null)
					{
						Log.User.Error(ex.Message);
						ex = ex.InnerException;
					}

					result = false;
				}
			};

			Execute(job);

			return result;
		} //ApiDisableConditionColor

		protected bool ApiDisableConditionStyle(int docId, Condition condition)
		{
			bool result = true;

			ThreadStart job = delegate
			{
				try
				{
					uint id = condition.FrameId;

					// FV_CN_NO_OVERRIDE removes the condition's style override. The result becomes
					// false only on an exception.
					wwfdk.F_ApiSetInt((uint)docId, id, wwfdk.FP_StyleOverride, wwfdk.FV_CN_NO_OVERRIDE);
				}
				catch (Exception ex)
				{
					Log.User.Error(mResourceManager.GetString("FdkError"));

					while (ex != null)
					{
						Log.User.Error(ex.Message);
						ex = ex.InnerException;
					}

					result = false;
				}
			};

			Execute(job);

			return result;
		} //ApiDisableConditionStyle
		#endregion

		#region Variables
		/// <summary>
		/// Gets the state of "Show All Conditions" for the current document.
		/// </summary>
		/// <returns>The status of the "Show all conditions" for the document</returns>
		protected bool ApiGetDocumentShowAllConditions(uint docId)
		{
			bool status = false;

			ThreadStart job = delegate
			{
				int nResult = 0;
				try
				{
					nResult = wwfdk.F_ApiGetInt((uint)wwfdk.FV_SessionId, docId, wwfdk.FP_ShowAll);
					// Only 1 counts as shown. Failures and timeouts return false.
					if (nResult == 1)
					{
						status = true;
					}
				}
				catch (Exception ex)
				{
					Log.User.Error(mResourceManager.GetString("FdkError"));

					while (ex != null)
					{
						Log.User.Error(ex.Message);
						ex = ex.InnerException;
					}
				}
			};

			Execute(job, 300000);

			return status;
		}

		/// <summary>
		/// Sets the state of "Show All Conditions" for the current document.
		/// </summary>
		/// <param name="state">The new state</param>
		/// <returns>True - if function was successful; False otherwise</returns>
		protected bool ApiSetDocumentShowAllConditions(uint docId, bool state)
		{
			bool result = false;

			ThreadStart job = delegate
			{
				int mode = 0;

				try
				{
					if (state == true)
					{
						mode = 1;
					}

					wwfdk.F_ApiSetInt((uint)wwfdk.FV_SessionId, docId, wwfdk.FP_ShowAll, mode);
					result = true;
				}
				catch (Exception ex)
				{
					Log.User.Error(mResourceManager.GetString("FdkError"));

					while (ex != null)
					{
						Log.User.Error(ex.Message);
						ex = ex.InnerException;
					}
				}
			};

			Execute(job, 300000);

			return result;
		}

		/// <summary>
		/// Gets the state of "Show Conditions Indicators" for the current document.
		/// </summary>
		/// <returns>The status of the "Show Conditions Indicators" for the document</returns>
		protected bool ApiGetDocumentShowCondIndicators(uint docId)
		{
			bool status = false;

			ThreadStart job = delegate
			{
				int nResult = 0;
				try
				{
					nResult = wwfdk.F_ApiGetInt((uint)wwfdk.FV_SessionId, docId, wwfdk.FP_ShowCondIndicators);
					if (nResult == 1)
					{
						status = true;
					}
				}
				catch (Exception ex)
				{
					Log.User.Error(mResourceManager.GetString("FdkError"));

					while (ex != null)
					{
						Log.User.Error(ex.Message);
						ex = ex.InnerException;
					}
				}
			};

			Execute(job, 300000);

			return status;
		}

		/// <summary>
		/// Sets the state of "Show Conditions Indicators" for the current document.
		/// </summary>
		/// <param name="state">The new state</param>
		/// <returns>True - if function was successful; False otherwise</returns>
		protected bool ApiSetDocumentShowCondIndicators(uint docId, bool state)
		{
			bool result = false;

			ThreadStart job = delegate
			{
				int mode = 0;

				try
				{
					if (state == true)
					{
						mode = 1;
					}

					wwfdk.F_ApiSetInt((uint)wwfdk.FV_SessionId, docId, wwfdk.FP_ShowCondIndicators, mode);
					result = true;
				}
				catch (Exception ex)
				{
					Log.User.Error(mResourceManager.GetString("FdkError"));

					while (ex != null)
					{
						Log.User.Error(ex.Message);
						ex = ex.InnerException;
					}
				}
			};

			Execute(job, 300000);

			return result;
		}

		/// <summary>
		/// Get the user variables from the current document.
		/// </summary>
		/// <param name="docId">the current document ID</param>
		/// <param name="frameEncoding">The encoding to use for the operation.</param>
		/// <returns>An ArrayList of Strings containing the names of each user variable</returns>
		protected VariableCollection ApiGetDocumentUserVariables(int docId, FrameEncoding frameEncoding)
		{
			VariableCollection variables = new VariableCollection();

			ThreadStart job = delegate
			{
				String Name, Definition;

				uint varFmtId = wwfdk.F_ApiGetId((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_FirstVarFmtInDoc);

				while (varFmtId != 0)
				{
					if (varFmtId != 0)
					{
						Name = (string)ApiGetQueryEncodedString((uint)docId, varFmtId, wwfdk.FP_Name, frameEncoding);

						if (Name != String.Empty)
						{
							int status = wwfdk.F_ApiGetInt((uint)docId, varFmtId, wwfdk.FP_SystemVar);

							// User variables are those whose FP_SystemVar equals
							// FV_VAR_USER_VARIABLE. ApiGetDocumentSystemVariables returns exactly
							// the other named formats.
							if (status == wwfdk.FV_VAR_USER_VARIABLE)
							{
								Definition = (string)ApiGetQueryEncodedString((uint)docId, varFmtId, wwfdk.FP_Fmt, frameEncoding);
								variables.Add(new Variable(Name, varFmtId, Definition));
							}
						}
					}

					varFmtId = wwfdk.F_ApiGetId((uint)docId, varFmtId, wwfdk.FP_NextVarFmtInDoc);
				}
			};

			Execute(job);

			variables.TrimToSize();

			return variables;
		}

		/// <summary>
		/// Get the user variables from the current document.
		/// </summary>
		/// <param name="docId">the current document ID</param>
		/// <param name="frameEncoding">The encoding to use for the operation.</param>
		/// <returns>An ArrayList of Strings containing the names of each system variable</returns>
		protected VariableCollection ApiGetDocumentSystemVariables(int docId, FrameEncoding frameEncoding)
		{
			VariableCollection variables = new VariableCollection();

			ThreadStart job = delegate
			{
				String Name, Definition;

				uint varFmtId = wwfdk.F_ApiGetId((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_FirstVarFmtInDoc);

				while (varFmtId != 0)
				{
					if (varFmtId != 0)
					{
						Name = (string)ApiGetQueryEncodedString((uint)docId, varFmtId, wwfdk.FP_Name, frameEncoding);

						if (Name != String.Empty)
						{
							int status = wwfdk.F_ApiGetInt((uint)docId, varFmtId, wwfdk.FP_SystemVar);

							if (status != wwfdk.FV_VAR_USER_VARIABLE)
							{
								Definition = (string)ApiGetQueryEncodedString((uint)docId, varFmtId, wwfdk.FP_Fmt, frameEncoding);
								variables.Add(new Variable(Name, varFmtId, Definition));
							}
						}
					}

					varFmtId = wwfdk.F_ApiGetId((uint)docId, varFmtId, wwfdk.FP_NextVarFmtInDoc);
				}
			};

			Execute(job);

			variables.TrimToSize();

			return variables;
		}

		/// <summary>
		/// Changes the specified variable
		/// </summary>
		/// <param name="name">FrameMaker variable name</param>
		/// <param name="value">FrameMaker variable attribute</param>				
		protected bool ApiSetDocumentVariable(int docId, Variable variable, FrameEncoding frameEncoding)
		{
			bool result = false;

			ThreadStart job = delegate
			{
				try
				{
					ApiSetQueryEncodedString((uint)docId, variable.FrameId, wwfdk.FP_Fmt, variable.Definition, frameEncoding);

					// Updating variables refreshes the instances in the text with the new
					// definition. Only FE_Success from this call yields true.
					int status = wwfdk.F_ApiUpdateVariables((uint)docId);
					if (status == wwfdk.FE_Success)
					{
						result = true;
					}
				}
				catch (Exception ex)
				{
					Log.User.Error(mResourceManager.GetString("FdkError"));

					while (ex != null)
					{
						Log.User.Error(ex.Message);
						ex = ex.InnerException;
					}
				}
			};

			Execute(job);

			return result;
		} //ApiSetDocumentVariable
		#endregion

		/// <summary>
		/// Iterate over XRefs in the current document.
		/// </summary>
		/// <param name="docId">FrameMaker document Id</param>
		/// <param name="mapPath">Path to XRef map</param>
		/// <param name="frameEncoding">The encoding to use for the operation.</param>
		protected void ApiIterateXRefs(int docId, string mapPath, FrameEncoding frameEncoding)
		{
			ThreadStart job = delegate
			{
				// FileMode.Create overwrites an existing map, and FileShare.None keeps others from
				// opening it until the job ends.
				using (FileStream fs = new FileStream(mapPath, FileMode.Create, FileAccess.Write, FileShare.None, 8192))
				{
					using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
					{
						using (XmlTextWriter writer = new XmlTextWriter(sw))
						{
							writer.Indentation = 2;
							writer.IndentChar = ' ';
							writer.Formatting = Formatting.Indented;

							writer.WriteStartDocument();

							//root
							writer.WriteStartElement("XRefMap", "urn:SyveTia-FrameMaker-XRefMap");

							uint xrefId = wwfdk.F_ApiGetId((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_FirstXRefInDoc);

							while (xrefId != 0)
							{
								// One XRef element per cross-reference, in document order, with
								// srcFile and srcText attributes in the map namespace.
								writer.WriteStartElement("XRef", "urn:SyveTia-FrameMaker-XRefMap");

								string xrefFile = ApiGetQueryEncodedString((uint)docId, xrefId, wwfdk.FP_XRefFile, frameEncoding);
								string xrefSrcText = ApiGetQueryEncodedString((uint)docId, xrefId, wwfdk.FP_XRefSrcText, frameEncoding);

								// remove invalid xml chars
								xrefFile = RemoveInvalidXmlChars(xrefFile);
								xrefSrcText = RemoveInvalidXmlChars(xrefSrcText);

								writer.WriteAttributeString("srcFile", xrefFile);
								writer.WriteAttributeString("srcText", xrefSrcText);

								writer.WriteEndElement();
								xrefId = wwfdk.F_ApiGetId((uint)docId, xrefId, wwfdk.FP_NextXRefInDoc);
							}

							//close root
							writer.WriteEndElement();

							writer.WriteEndDocument();
						}
					}
				}
			};

			Execute(job, 900000);
		}

		/// <summary>
		/// Get document xref formats.
		/// </summary>
		/// <param name="docId">Document ID</param>
		/// <param name="frameEncoding">The encoding to use for the operation.</param>
		/// <returns>An ArrayList of strings containing the names of all the xref formats.</returns>
		protected XRefCollection ApiGetDocumentXRefFormats(int docId, FrameEncoding frameEncoding)
		{
			XRefCollection xrefs = new XRefCollection();

			ThreadStart job = delegate
			{
				String Name, Definition;

				uint xrefFmtId = wwfdk.F_ApiGetId((uint)wwfdk.FV_SessionId, (uint)docId, wwfdk.FP_FirstXRefFmtInDoc);

				while (xrefFmtId != 0)
				{
					if (xrefFmtId != 0)
					{
						Name = (string)ApiGetQueryEncodedString((uint)docId, xrefFmtId, wwfdk.FP_Name, frameEncoding);

						if (Name != String.Empty)
						{
							// XRef keeps the format's FDK id for ApiSetDocumentXRefFormat.
							Definition = (string)ApiGetQueryEncodedString((uint)docId, xrefFmtId, wwfdk.FP_Fmt, frameEncoding);
							xrefs.Add(new XRef(Name, xrefFmtId, Definition));
						}
					}

					xrefFmtId = wwfdk.F_ApiGetId((uint)docId, xrefFmtId, wwfdk.FP_NextXRefFmtInDoc);
				}
			};

			Execute(job, 300000);

			xrefs.TrimToSize();

			return xrefs;
		}

		/// <summary>
		/// Modifies the referenced cross-reference format.
		/// </summary>
		/// <param name="docID">Document ID</param>
		/// <param name="xRef">The XRef format</param>
		/// <param name="frameEncoding">The encoding to use for the operation.</param>
		/// <returns></returns>
		protected bool ApiSetDocumentXRefFormat(int docId, XRef xRef, FrameEncoding frameEncoding)
		{
			bool result = false;

			ThreadStart job = delegate
			{
				try
				{
					// Writes by the stored FrameId. Existing cross-references are not updated by
					// this method.
					ApiSetQueryEncodedString((uint)docId, (uint)xRef.FrameId, wwfdk.FP_Fmt, xRef.Definition, frameEncoding);

					result = true;
				}
				catch (Exception ex)
				{
					Log.User.Error(mResourceManager.GetString("FdkError"));
					while (ex != null)
					{
						Log.User.Error(ex.Message);
						ex = ex.InnerException;
					}
				}
			};

			Execute(job, 300000);

			return result;
		}

		/// <summary>
		/// Updates all cross references in the current document.
		/// </summary>
		/// <param name="docId">FrameMaker document</param>
		/// <returns>True for success, False otherwise</returns>
		protected bool ApiUpdateDocumentXRefs(int docId)
		{
			bool result = false;

			ThreadStart job = delegate
			{
				try
				{
					int status = wwfdk.F_ApiUpdateXRefs((uint)docId, 15);

					if (status == wwfdk.FE_Success)
					{
						result = true;
					}
					// This value is only returned if an attempt was made to update the cross-reference.
					else if (status == wwfdk.FE_SomeUnresolved)
					{
						// FE_SomeUnresolved also counts as success, so unresolved references do
						// not fail the update.
						result = true;
					}
				}
				catch (Exception ex)
				{
					Log.User.Error(mResourceManager.GetString("FdkError"));
					while (ex != null)
					{
						Log.User.Error(ex.Message);
						ex = ex.InnerException;
					}
				}
			};

			Execute(job, 900000);

			return result;
		}
	}
}
