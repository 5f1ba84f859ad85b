/*
 * Represents one job: its JobInfo (name, path, project link), pre- and post-build scripts, flags,
 * targets and root document tree. The path constructor loads through JobReader, and Save writes
 * through JobWriter to the current Path. GetProject opens the linked project lazily and caches it.
 * A failed open is remembered, so later calls return null without retrying. Changing ProjectPath
 * in the JobInfo closes the cached project and clears that failure, through the subscribed change
 * handler. Every JobInfo property change is re-raised as a notification of this job.
 */
using System;
using System.Xml.XPath;
using System.IO;

using SyveTia.Automap.Core.Resources;
using SyveTia.Automap.Core.Collections;
using SyveTia.Common.Logging;
using SyveTia.Common;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Deployment;
using SyveTia.Common.Util;

namespace SyveTia.Automap.Core
{
	public class Job : KeyedObject
	{
		// Variables
        private string mPreBuildScript;
		private string mPostBuildScript;
		private bool mSkipReports;
        private bool mVerboseLogging;
        private string mFrameVersion = string.Empty;

        // Objects
		private TargetCollection mTargets;
		/// <summary>
		/// Set when opening the project fails, so later GetProject calls skip the attempt. It is
		/// reset only when ProjectPath changes.
		/// </summary>
		private bool mProjectInvalid = false;
		private JobInfo mJobInfo;
		private RootNodeCollection mDocuments;
		private Project mProject;
        private DeploySettingCollection mInlineDeploySettings;

        private XmlCommentMap mComments;

		//----------------------------------------------------------------------------
		// Public Consts and Statics
		//----------------------------------------------------------------------------

		public static string FileExtension { get { return ".waj"; } }
		public string LogFile { get { return mJobInfo.LogFile; } }

		//----------------------------------------------------------------------------
		// Public Properties
		//----------------------------------------------------------------------------

        // returns true if job file associated with this object was actually saved,
        // false in case its path points to an invalid path
        public bool OnDisk
        {
            // A null or empty path is reported as not on disk before the file system is checked.
            get { return mJobInfo.Path != null && mJobInfo.Path != string.Empty && LongPathIO.FileExists(mJobInfo.Path); }
        }

		public string Name 
		{
			get 
			{
				return mJobInfo.Name; 
			}
			set 
			{
				if (mJobInfo.Name != value) 
				{
					mJobInfo.Name = value;
					NotifyPropertyChanged(JobPropertyID.Name);
				}
			}
		}

        public string PreBuildScript
        {
            get
            {
                return mPreBuildScript;
            }
            set
            {
                if (mPreBuildScript != value)
                {
                    mPreBuildScript = value;
                    NotifyPropertyChanged(JobPropertyID.PreBuildScript);
                }
            }
        }

        public string PostBuildScript
        {
            get
            {
                return mPostBuildScript;
            }
            set
            {
                if (mPostBuildScript != value)
                {
                    mPostBuildScript = value;
                    NotifyPropertyChanged(JobPropertyID.PostBuildScript);
                }
            }
        }

		public bool SkipReports
		{
			get
			{
				return mSkipReports;
			}
			set
			{
				if (mSkipReports != value)
				{
					mSkipReports = value;
					NotifyPropertyChanged(JobPropertyID.SkipReports);
				}
			}
		}

        public bool VerboseLogging
        {
            get
            {
                return mVerboseLogging;
            }
            set
            {
                if (mVerboseLogging != value)
                {
                    mVerboseLogging = value;
                    NotifyPropertyChanged(JobPropertyID.VerboseLogging);
                }
            }
        }

		/// <summary>
		/// The key is the job name, so setting Key goes through Name and its change notification.
		/// </summary>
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

		public TargetCollection Targets
		{
			get
			{
				return mTargets;
			}
		}

		public NodeCollection Documents
		{
			get
			{
				return mDocuments;
			}
		}

		public string Path
		{
			get 
			{
				return mJobInfo.Path; 
			}
			set 
			{
				if (mJobInfo.Path != value) 
				{
					mJobInfo.Path = value;
					NotifyPropertyChanged(JobPropertyID.Path);
				}
			}
		}

		public JobInfo Info
		{
			get
			{
				return mJobInfo;
			}
		}

		public string FrameVersion
		{
			get
			{
				return mFrameVersion;
			}
			set
			{
				if (mFrameVersion != value)
				{
					mFrameVersion = value;
					NotifyPropertyChanged(JobPropertyID.FrameVersion);
				}
			}
		}

		public string ProjectPath
		{
			get
			{
				return mJobInfo.ProjectPath;
			}
			set
			{
                // JobInfo resolves a relative value against the job file's folder. It then raises
                // the change that closes any cached project.
                mJobInfo.ProjectPath = value;
			}
		}

        public DeploySettingCollection InlineDeploySettings
        {
            get
            {
                return mInlineDeploySettings;
            }
            set
            {
                mInlineDeploySettings = value;
            }
        }

        /// <summary>
        /// Job comments are part of its data.
        /// </summary>
        internal XmlCommentMap Comments
        {
            get { return mComments; }
            set { mComments = value; }
        }

		//----------------------------------------------------------------------------
		// Constructor
		//----------------------------------------------------------------------------

		public Job
            ()
		{
            // VerboseLogging starts true, while SkipReports and the scripts start off or empty.
            mTargets = new TargetCollection(this);
            mDocuments = new RootNodeCollection();

            mPreBuildScript = string.Empty;
			mPostBuildScript = string.Empty;
			mSkipReports = false;
            mVerboseLogging = true;
			mJobInfo = new JobInfo();
			// Without this subscription, project path changes would leave a stale cached project
			// and no notification on this job.
			mJobInfo.SubObjectPropertyChanged += new SubObjectPropertyChangedEventHandler(JobInfo_SubObjectPropertyChanged);
		}

		public Job(string path) : this()
		{
			// Path is set before reading, so any relative ProjectPath assigned during the load
			// resolves against this job file's folder. A false result from the reader becomes an
			// IOException naming the path.
			mJobInfo.Path = path;
			if (!JobReader.LoadJob(path, this))
			{
				throw new IOException(Errors.JobFileNotOpenedFormat(path));
			}
		}
        public static Job Load(string path)
        {
            return new Job(path);
        }


		//----------------------------------------------------------------------------
		// Public Methods
		//----------------------------------------------------------------------------

		public Project GetProject()
		{
			// An empty ProjectPath returns null and caches nothing. A successful open is cached
			// and returned until Close or a project path change.
			if (mProject == null && !mProjectInvalid)
			{
				if (!string.IsNullOrEmpty(mJobInfo.ProjectPath))
				{
                    try
                    {
                        // A missing file is turned into FileNotFoundException. Like any failure to
                        // open, it sets the invalid flag and is rethrown.
                        if (!LongPathIO.FileExists(mJobInfo.ProjectPath))
                        {
                            throw new FileNotFoundException(Errors.UnableToOpenProjectFormat(mJobInfo.ProjectPath));
                        }
                        ProjectManager projectManager = SyveTiaContainerApplication.GetService<ProjectManager>();
                        mProject = projectManager.OpenProject(mJobInfo.ProjectPath, false);
                        mProjectInvalid = false;
                    }
                    catch
                    {
                        mProjectInvalid = true;
                        throw;
                    }
				}
			}
			return mProject;
		}

		public void SyncWithProject()
		{
            try
            {
                // With no project, syncing does nothing. Any failure is logged to the user with
                // its message and then rethrown.
                Project project = GetProject();
                if (project != null)
                {
                    ProjectUtils.SyncTargets(project, this);
                }
            }
            catch (Exception ex)
            {
                Log.User.Error(Errors.UnableToOpenProjectSyncFormat(ex.Message));
                throw;
            }
		}

		public void Save()
		{
			JobWriter writer = new JobWriter(this, Path);
			writer.WriteToXml();
		}

		/// <summary>
		/// Only top-level GroupNodes are walked, so top-level DocumentNodes are not collected.
		/// Abort is checked before each top-level node, and the result is the sum of their counts.
		/// </summary>
		public int GetAllFiles(NodeCollection list, string docDir)
		{
			int numFound = 0;
			foreach (Node node in mDocuments)
			{
				if (Globals.Abort)
				{
					break;
				}
				if (node is GroupNode)
				{
					GroupNode groupNode = node as GroupNode;
					numFound += groupNode.GetDocuments(list, docDir);
				}
			}
			return numFound;
		}

		public void Close()
		{
			if (mProject != null)
			{
				mProject.Close();
				// Clearing the field lets the next GetProject open the project again.
				mProject = null;
			}
		}

		//----------------------------------------------------------------------------
		// Private Methods
		//----------------------------------------------------------------------------

		private void JobInfo_SubObjectPropertyChanged(PropertyChangeInfo changeInfo)
		{
            // A ProjectPath change closes the cached project and clears the invalid flag, so the
            // next GetProject tries the new path. Every change, including this one, is then
            // forwarded.
            if (changeInfo.PropertyID is JobInfoPropertyID && (JobInfoPropertyID)changeInfo.PropertyID == JobInfoPropertyID.ProjectPath)
            {
                if (mProject != null)
                {
                    Close();
                }
                mProjectInvalid = false;
            }
            NotifyPropertyChanged(changeInfo);
        }
    }
}
