using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using SyveTia.Common;
using SyveTia.Common.Logging;

namespace SyveTia.Tools.FrameMaker
{
	/// <summary>
	/// FrameFile is a class to represent a FrameMaker file that you can open
	/// and manipulate, programmatically.
	/// </summary>
	public class FrameFile : FrameConnection
	{
		protected bool mIsApiConnected;

		protected FrameEncoding mEncoding     = FrameEncoding.FrameRoman;
		protected int mDocId                  = 0;
		protected string mName                = null;
		protected string mDirectoryName       = null;
		protected bool mIsVisible             = false;
		protected bool mIsIconified           = false;
		protected bool mHasFocus              = false;      
		protected bool mAlreadyOpened         = false;
		protected string mOriginalPath        = null;
		protected bool mBooleanConditionActive = false;

		/// <summary>
		/// Create ourselves a new FrameFile
		/// </summary>
		/// <param name="applicationInstance">A valid FrameApplication object</param>
		/// <param name="frameEncoding">The encoding of the file</param>
		/// <param name="workingFilePath">The file path to use - could be a converted to MIF file</param>
		/// <param name="originalFilePath">The original file path</param>
		private FrameFile(
			FrameApplication applicationInstance, 
			FrameEncoding frameEncoding, 
			string workingFilePath, 
			string originalFilePath):base(applicationInstance)
		{
			if(null != applicationInstance)
			{
				mEncoding = frameEncoding;

				mDirectoryName = FileUtil.GetDirectoryName(workingFilePath);
				mName = System.IO.Path.GetFileName(workingFilePath);
				mOriginalPath = originalFilePath;

				int count = 0;

				// Tries up to 11 times, counting 0 through 10, with a 1000 ms sleep after each
				// failure, so startup can block for about 11 seconds.
				while(count <= 10) //don't loop forever
				{
					if(this.ApiStartUp()) 
					{
						mIsApiConnected = true;

						// is this file already open?
						Hashtable openFiles = applicationInstance.GetOpenFiles();

						foreach(DictionaryEntry entry in openFiles)
						{
							// Matches the working path against open files case-insensitively. A
							// converted working file is matched by its own path, not by the
							// original path.
							if(String.Compare(entry.Key as string, workingFilePath, true) == 0)
							{
								// already opened file
								mAlreadyOpened = true;
								// Unboxing needs the exact stored type, so the table value must be
								// a boxed uint before it is narrowed to int.
								mDocId = (int) (uint)entry.Value;
								mIsVisible = ApiIsVisible(mDocId);
								mIsIconified = ApiIsIconified(mDocId);
								break;
							}
						}

						// Leaves the retry loop after the first successful connection whether or
						// not the file was found open.
						break;
					}
					else
					{
						System.Threading.Thread.Sleep(1000);
						count ++;
					}
				}

				// Without a connection the instance still exists, but Open and Close do nothing
				// because both test mIsApiConnected.
				if(!mIsApiConnected)
				{
					Log.User.Error(mResourceManager.GetString( "FdkError" ));
				}
			}
		}

		internal FrameFile(FrameApplication applicationInstance, string fullFilePath)
			:this(applicationInstance, applicationInstance.GetEncoding(), fullFilePath, fullFilePath)
		{
			// open it up, but don't make it visible
			Open(false);
		}

		internal FrameFile(FrameApplication applicationInstance, string fullFilePath, string originalFilePath)			
			:this(applicationInstance, applicationInstance.GetEncoding(), fullFilePath,originalFilePath)
		{
			// open it up, but don't make it visible
			Open(false);
		}
		/// <summary>
		/// Get the encoding for the file
		/// </summary>
		public FrameEncoding Encoding { get { return mEncoding; } }

		/// <summary>
		/// Get the unique Id (actually, the memory pointer from FM api)
		/// </summary>
		public int Id { get { return mDocId; } }

		/// <summary>
		/// Get the filename of this file, with no path information 
		/// (e.g. "something.fm")
		/// </summary>
		public string Name { get { return mName; } }

		/// <summary>
		/// Get the path information for this file, without the filename
		/// </summary>
		public string DirectoryName { get { return mDirectoryName; } }

		/// <summary>
		/// Is this file a FrameFile (false) or a Book file (true)?
		/// </summary>
        public virtual bool IsBook {
            get { return false; }
        }

		/// <summary>
		/// Determines whether the given FrameMaker file is already open
		/// </summary>
		/// <returns>true if the file is open, else false</returns>
		public bool IsOpen {
            get { return mDocId > 0; }
        }

		/// <summary>
		/// Get/Set the currently visible (default false)
		/// </summary>
		[DefaultValue(false)]
		public bool IsVisible {
            get {
			    mIsVisible = ApiIsVisible(mDocId);
			    return mIsVisible;
            }
            set 
			{
				// Compares with the cached flag, which only the getter and Visible refresh, not
				// with a fresh query.
				if (value != mIsVisible) 
				{
                    Visible(value);
                }
			}
		}

		/// <summary>
		/// Get/Set iconified (default false)
		/// </summary>
		[DefaultValue(false)]
		public bool IsIconified {
            get {
                mIsIconified = ApiIsIconified(mDocId);
                return mIsIconified;
            }
            set 
			{
				// Unlike IsVisible, this reads the property, so the comparison uses a fresh API
				// query.
				if (value != IsIconified) 
				{
                    Iconify(value);
                }
			}
		}

		/// <summary>
		/// Does this file have focus? (read only)
		/// </summary>
		[DefaultValue(false)]
		public bool HasFocus { 
            get {
			    mHasFocus = ApiHasFocus(mDocId);
			    return mHasFocus;
			}
		}

		/// <summary>
		/// Has this file already been opened (due to someone already having the file open)?
		/// </summary>
		public bool AlreadyOpened { get { return mAlreadyOpened; } }

		/// <summary>
		/// Original file name
		/// </summary>
		public string OriginalPath { get { return mOriginalPath; } }

        /// <summary>
		/// Get/Set whether the Boolean condition state of the document is active
		/// </summary>
		public bool BooleanConditionActive {
            get { 
		        bool state = false;
			    try {
			        // Any API failure is swallowed, and the getter then reports false.
			        state = Convert.ToBoolean(ApiGetBooleanConditionState(mDocId));
				} catch { }
			    return state;
			}
            set {
			    // Sends true as 1 and false as 0; failures are ignored silently.
			    int state = Convert.ToInt32(value);
				try {
					ApiSetBooleanConditionState(mDocId, state);
				} catch { }
			}
		}

		/// <summary>
		/// Tell FrameMaker to open the file, and if specified, make it visible
		/// Will only open the file if it's not already open
		/// </summary>
		/// <param name="makeVisible">Set to true to make this file visible</param>
		public void Open(bool makeVisible) 
		{
			if (mIsApiConnected)
				if (IsOpen) 
				{
					// An open but hidden document is shown by opening it again visible, and the
					// returned id replaces the stored one.
					if (makeVisible && makeVisible != IsVisible)
					{
						String fullFileName = Path.Combine(mDirectoryName, mName);
						mDocId = (int)OpenDocument(fullFileName, makeVisible, mEncoding);
						mIsVisible = true;
					}
					
				}
				else
				{
					String fullFileName = Path.Combine(mDirectoryName, mName);
					mDocId = (int)OpenDocument(fullFileName, makeVisible, mEncoding);

					// Zero means the open failed. It is only logged, and IsOpen stays false.
					if (mDocId == 0)
					{
						string message = mResourceManager.GetString("OpenError");

						string s = String.Format(message, fullFileName);

						Log.User.Warn(s);
					}
				}
		}

		/// <summary>
		/// Close the currently open FrameMaker file
		/// </summary>
		public virtual void Close() 
		{
			if (mDocId > 0 && mIsApiConnected)
			{
				// The id is cleared only when the close succeeds, so after a failed close IsOpen
				// stays true.
				if (ApiClose(mDocId, false))
				{
					mDocId = 0;
				}
			}
		}

		/// <summary>
		/// Save the file using the original name, to its original file path
		/// </summary>
		public void Save() 
		{
			// Saves to the working path, which may differ from OriginalPath.
			Save(mDocId, Path.Combine(mDirectoryName, mName), mEncoding);
		}

		/// <summary>
		/// Save the file using the original name, but to the path specified
		/// </summary>
		/// <param name="saveToPath">The path that you want to save the file to</param>
		public void Save(string saveToPath) 
		{
			Save(mDocId, saveToPath, mEncoding);
		}

		/// <summary>
		/// Set the focus to the FrameMaker window that holds this document
		/// (has nothing to do with iconify).
		/// </summary>
		public void GetFocus() 
		{
			ApiGetFocus(mDocId);
		}
		/// <summary>
		/// Toggles whether a file is visible or hidden.
		/// </summary>
		/// <param name="visiblity">A boolean to determine whether we are making the file visible or not</param>
		private void Visible(bool visiblity) 
		{
			if (visiblity) 
			{
				// Showing goes through Open, which opens the file visible if it is not yet open.
				Open(visiblity);
			} 
			else 
			{
				HideFile(mDocId);
				mIsVisible = false;
			}
		}

		/// <summary>
		/// Toggles whether a file is iconified or not.
		/// </summary>
		/// <param name="iconification">A boolean to determine whether we are iconifying the window, or not</param>
		private void Iconify(bool iconification) 
		{
			SetIconification(mDocId, iconification);
		}
	}
}
