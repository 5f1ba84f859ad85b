/*
 * Lightweight summary of a job file: its name, path, project link, and scheduling state mirrored
 * from a Task Scheduler task. The path constructor reads only the root element's name and project
 * reference from the file. Update(Task) and UpdateWithoutTask refresh the run state and each
 * return whether anything changed, so the caller can decide whether to notify. Name, Path and
 * ProjectPath setters raise notifications, while the scheduling fields change only through the
 * update methods.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;

using Microsoft.Win32.TaskScheduler;

using SyveTia.Publish.Core.Project;
using SyveTia.Common;
using SyveTia.Automap.Core.Resources;
using SyveTia.Common.Util;

namespace SyveTia.Automap.Core
{
	public class JobInfo : KeyedObject, ICloneable
	{
		// Variables
		private string mName = string.Empty;
		private StatusResult mLastStatusResult;
		private bool mScheduled;
		private bool mRunning;
		private bool mSuspend;
		private DateTime mLastRun;
		private DateTime mNextRun;
		private string mPath;
		private string mComment;
		private bool mHasValidAccountInfo;
		private string mOutputDir;
		private string mProjectPath;
        private bool mUseAsStationery;
        private JobKind mKind;

		//----------------------------------------------------------------------------
		// Public Properties
		//----------------------------------------------------------------------------

		public string Name
		{
			get
			{
				return mName; 
			}
			set
			{
				if (mName != value) 
				{
					mName = value;
					NotifyPropertyChanged(JobInfoPropertyID.Name);
				}
			}
		}

		public string LogFileName
		{
			get
			{
				// For example, the name "Nightly" gives "Nightly-log.txt".
				return string.Format("{0}-log.txt", mName);
			}
		}

		public override string Key
		{
			get 
			{ 
				return this.Name;
			}
			set
			{
				this.Name = value;
			}
		}

		public string Path
		{
			get 
			{
				return mPath;
			}
			set 
			{
				// Paths are compared ignoring case, so changing only letter case neither updates
				// the path nor notifies.
				if (string.Compare(mPath, value, StringComparison.OrdinalIgnoreCase) != 0)
				{
					mPath = value;
					NotifyPropertyChanged(JobInfoPropertyID.Path);
				}
			}
		}

        /// <summary>
        /// Returns true if this job object has been based on a project
        /// Project can be a regular project or an express project
        /// </summary>
        public bool BasedOnProject
        {
            get
            {
                // The project path's extension is matched, ignoring case, against the three
                // project extensions. An empty path is false.
                return !string.IsNullOrEmpty(mProjectPath) &&
                       (
                        string.Compare(System.IO.Path.GetExtension(mProjectPath), Project.ProjectFileExtension, StringComparison.OrdinalIgnoreCase) == 0 ||
                        string.Compare(System.IO.Path.GetExtension(mProjectPath), Project.ExpressProjectExtension, StringComparison.OrdinalIgnoreCase) == 0 ||
                        string.Compare(System.IO.Path.GetExtension(mProjectPath), Project.ExpressTempProjectExtension, StringComparison.OrdinalIgnoreCase) == 0                        
                        );
            }
        }

        /// <summary>
        /// Returns true if this job object has been based on stationery
        /// </summary>
        public bool BasedOnStationery
        {
            get
            {
                return !string.IsNullOrEmpty(mProjectPath) &&
                       (
                        string.Compare(System.IO.Path.GetExtension(mProjectPath), Project.StationeryFileExtension, StringComparison.OrdinalIgnoreCase) == 0 ||
                        string.Compare(System.IO.Path.GetExtension(mProjectPath), Project.StandaloneStationeryExtension, StringComparison.OrdinalIgnoreCase) == 0
                        );
            }
        }

        /// <summary>
        /// Returns true if this job object has been based on a project and that project has
        /// been configured to use that project as stationery
        /// </summary>
        public bool UseAsStationery
        {
            get
            {
                return mUseAsStationery;
            }
            set
            {
                mUseAsStationery = value;
            }
        }

        /// <summary>
        /// Returns true if this job object is based on stationery. Checks for both standalone/expanded
        /// stationery and projects that are configured to use themselves as stationery.
        /// </summary>
        public bool IsStationeryBased
        {
            get
            {
                // Stationery-based means either a stationery file, or a project flagged to act as
                // stationery.
                return BasedOnStationery || (BasedOnProject && mUseAsStationery);
            }
        }

        public JobKind Kind
        {
            get { return this.mKind; }
        }
        public bool IsComposition
        {
            get
            {
                return this.mKind == JobKind.Composition;
            }
        }
        public string Comment
        {
			get
			{
				return mComment;
			}
		}

        public DateTime LastRun
		{
			get
			{
				return mLastRun;
			}
		}

		public DateTime NextRun
		{
			get
			{
				return mNextRun;
			}
		}

        public int ProcessID
        {
            get
            {
                // Looked up each time from the process ID file for this job's path; nothing is
                // cached here.
                return ProcessIDFile.GetProcessID(mPath);
            }
        }

		public bool Scheduled
		{
			get
			{
				return mScheduled;
			}
		}

		public bool Suspended
		{
			get
			{
				return mSuspend;
			}
		}

		public bool Running
		{
			get
			{
				return mRunning;
			}
		}

		public StatusResult LastStatusResult
		{
			get
			{
				return mLastStatusResult;
			}
		}

		public bool HasValidAccountInfo
		{
			get
			{
				return mHasValidAccountInfo;
			}
		}

		public string OutputDir
		{
			get
			{
				return mOutputDir; 
			}
			set
			{
				mOutputDir = value; 
			}
		}

		public string LogFile
		{
			get
			{
				// The log sits in the same folder as the job file, for example
				// C:\Jobs\Nightly-log.txt for C:\Jobs\a.waj named "Nightly".
				return System.IO.Path.Combine(FileUtil.GetDirectoryName(mPath), LogFileName);
			}
		}

		public string ProjectPath
		{
			get
			{
				return mProjectPath;
			}
			set
			{
				string newProjectPath;
                // A relative value is joined to the job file's folder and passed to
                // FileUtil.Canonicalize. For a job at C:\Jobs\a.waj, "..\P\x.proj" becomes
                // C:\Jobs\..\P\x.proj before canonicalizing. An empty string stays empty.
                if (value != string.Empty && FileUtil.IsRelative(value))
				{
                    newProjectPath = FileUtil.Canonicalize(System.IO.Path.Combine(FileUtil.GetDirectoryName(mPath), value));
				}
				else
				{
					newProjectPath = value;
				}
                // The case-insensitive comparison raises the notification only on a real change.
                // Job relies on that notification to drop its cached project.
                if (string.Compare(mProjectPath, newProjectPath, StringComparison.OrdinalIgnoreCase) != 0)
				{
					mProjectPath = newProjectPath;
					NotifyPropertyChanged(JobInfoPropertyID.ProjectPath);
				}
			}
		}
	
		//----------------------------------------------------------------------------
		// Constructor
		//----------------------------------------------------------------------------

		internal JobInfo()
		{
			// A new JobInfo starts healthy: status OK, account info valid, not scheduled, and
			// Publishing kind.
			mLastStatusResult = StatusResult.OK;
			mScheduled = false;
			mRunning = false;
			mSuspend = false;
			mHasValidAccountInfo = true;
			mOutputDir = string.Empty;
			mPath = string.Empty;
			mProjectPath = string.Empty;
            mKind = JobKind.Publishing;         // default type
		}

		internal JobInfo(string path) : this()
		{
			mPath = path;
			// Failures from opening or parsing the file propagate to the caller. The finally block
			// only closes the stream.
			Update(path);
		}

		//----------------------------------------------------------------------------
		// Public Methods
		//----------------------------------------------------------------------------

		public void Update()
		{
			Update(mPath);
		}

		public bool Update(Task task)
		{
			// Clear comment
			bool changed = false;
			// The comment is cleared up front, so a message from an earlier failure does not
			// survive a successful refresh.
			mComment = string.Empty;

			// Update job scheduled information
			if( this.mNextRun.CompareTo(task.NextRunTime) != 0 )
			{
				this.mNextRun = task.NextRunTime;
				changed = true;
			}
			DateTime lastRun = task.LastRunTime;
			if( lastRun.Year < 2000 )
			{
				// The check above accounts for "last run time: 11/30/1999 00:00:00" and possibly others
				lastRun = DateTime.MinValue;
			}
			if( this.mLastRun.CompareTo(lastRun) != 0 )
			{
				this.mLastRun = lastRun;
				changed = true;
			}

			// Update running flag
			bool running = (task.State == TaskState.Running);
			if (this.mRunning != running)
			{
				this.mRunning = running;
				changed = true;
			}

			// Update suspended flag
			bool suspended = (task.State == TaskState.Disabled);
			if (this.mSuspend != suspended)
			{
				this.mSuspend = suspended;
				changed = true;
			}

			// Update scheduled flag
			if (this.mScheduled != task.Enabled)
			{
				this.mScheduled = task.Enabled;
				changed = true;
			}
			
			// Check task account info...
			try
			{                
				// Clear the credentials comment
				mComment = string.Empty;
				mHasValidAccountInfo = true;

				int code = task.LastTaskResult;
				StatusResult sr = StatusResult.OK;
				// Running, or the specific code 267011, counts as OK, and negative codes count as
				// Error. Other codes go through Enum.Parse as numeric strings, which yields that
				// value whether or not StatusResult names it.
				if (mRunning || code == 267011)
				{
					sr = StatusResult.OK;
				}
				else if (code < 0)
				{
					sr = StatusResult.Error;
				}
				else
				{
					sr = (StatusResult)Enum.Parse(typeof(StatusResult), code.ToString());
				}

				// Only update when mLastStatusResult is different from new sr
				if (mLastStatusResult != sr)
				{
					mLastStatusResult = sr;
					changed = true;
				}
			}
			catch (Exception e)
			{
				// Any exception while reading the result marks the account info invalid, sets
				// status Error and keeps the message as the comment. This path always reports a
				// change.
				mHasValidAccountInfo = false;
				mLastStatusResult = StatusResult.Error;
				mComment = e.Message;
				changed = true;
			}
			return changed;
		}

		public bool UpdateWithoutTask(string taskName, string otherJobFile)
		{
			bool changed = false;

			// With no task, the job is shown as not scheduled, not running and not suspended, with
			// no next run. LastRun and the status result are left as they were.
			if (this.mNextRun != DateTime.MinValue)
			{
				this.mNextRun = DateTime.MinValue;
				changed = true;
			}

			if (this.mRunning)
			{
				this.mRunning = false;
				changed = true;
			}

			if (this.mSuspend)
			{
				this.mSuspend = false;
				changed = true;
			}

			if (this.mScheduled)
			{
				this.mScheduled = false;
				changed = true;
			}

			// When another job file owns the task, the comment names it; otherwise the comment is
			// emptied.
			string newComment = string.IsNullOrEmpty(otherJobFile) ? string.Empty : Errors.TaskRunsOtherJobFileFormat(taskName, otherJobFile);
			if (this.mComment != newComment)
			{
				this.mComment = newComment;
				changed = true;
			}

			return changed;
		}

		//----------------------------------------------------------------------------
		// Private Methods
		//----------------------------------------------------------------------------

		private void Update(string path)
		{
			FileStream stream = null;
			try
			{
                // ReadWrite sharing allows the file to be read while another process has it open
                // for writing.
                stream = LongPathIO.OpenFile(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				Load(stream);
			}
			finally
			{
				if (stream != null)
				{
					stream.Close();
				}
			}
		}

		public void Load(Stream stream)
		{
			XmlTextReader reader = new XmlTextReader(stream);
			reader.XmlResolver = null;
			XPathDocument doc = new XPathDocument(reader);
			XPathNavigator nav = doc.CreateNavigator();

			// A "Job" root wins. Only when it is absent is "CompositionJob" tried, and that sets
			// just the kind and name. With neither root, nothing changes.
			XPathNodeIterator iter = nav.Select("Job");
			if( iter.MoveNext() )
			{
				this.Load(iter.Current);
				return;
			}
 
            // assume that is a composition job
            iter = nav.Select("CompositionJob");
            if (iter.MoveNext())
            {
                this.mKind = JobKind.Composition;
                this.mName = iter.Current.GetAttribute("name", string.Empty);
            }
		}

		public void Load(XPathNavigator nav)
		{
			mName = nav.GetAttribute("name", string.Empty);
			XPathNodeIterator iter = nav.Select(JobXmlElements.ProjectXpr);
			if (iter.MoveNext())
			{
				// Assigned directly, so a relative path is not resolved here and no notification
				// is raised. UseAsStationery is true only when the attribute parses as true;
				// missing or invalid values give false.
				mProjectPath = iter.Current.GetAttribute("path", string.Empty);
				bool projectAsStationery;
				mUseAsStationery = bool.TryParse(iter.Current.GetAttribute("useAsStationery", string.Empty), out projectAsStationery) && projectAsStationery;
			}
		}

		public object Clone()
		{
			// MemberwiseClone makes a shallow copy of every field.
			return MemberwiseClone();
		}
	}
}
