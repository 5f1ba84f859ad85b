using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SyveTia.Common;
using Microsoft.Win32.TaskScheduler;
using SyveTia.Automap.Core.Collections;

namespace SyveTia.Automap.Core
{
    public class JobManager
    {
        #region FIELDS

        JobInfoCollection mJobs = new JobInfoCollection(); // a collection of the jobs
        string mJobsDirectory = string.Empty;
        string mWPjobPath = string.Empty;
        private static JobManager sJobManager; // the Singleton instance
        private static readonly Object SyncObject = new Object(); // a lock and throttle for thread syncing
        private TaskSchedulerManager mTaskSchedulerManager;

        #endregion FIELDS

        #region EVENTS
        public event JobInfoChangedEventHandler JobInfoChangedEvent; 
        #endregion

        #region PROPERTIES

        public JobInfoCollection Jobs
        {
            get { return mJobs; }
        }

        public string JobsDirectory
        {
            get { return mJobsDirectory; }
        }

        public JobInfo this[int index]
        {
            get { return mJobs[index]; }
        }

        public JobInfo this[string jobName]
        {
            get { return mJobs[jobName]; }
        }

        private string WPubExe
        {
            get { return mWPjobPath; }
        }

        public static JobManager Manager
        {
            get 
            {
                // Check twice if the Singleton is created, and use locks and barriers.
                // This design pattern assures that only 1 thread will have 1 instance of
                // the object, no matter if it is running in a multithreaded application.
                if (sJobManager == null)
                {
                    lock (SyncObject)
                    {
                        if (sJobManager == null)
                        {
                            JobManager manager = new JobManager();
                            System.Threading.Thread.MemoryBarrier();
                            sJobManager = manager;
                        }
                    }
                }

                return sJobManager;
            }
        }
        #endregion PROPERTIES

        #region CONSTRUCTORS

        // constructor
        private JobManager()
        {
            string exePath = FileUtil.GetDirectoryName(
                    Assembly.GetExecutingAssembly().Location);

            mWPjobPath = Common.Util.AppConfig.GetSettingPath("wpjob",
                    "SyveTia.Automap.exe",
                    exePath);

            mTaskSchedulerManager = TaskSchedulerManager.Manager;

        }

        #endregion CONSTRUCTORS

        #region METHODS

        public void SetJobDirectory(string path)
        {
            lock (this)
            {
                try
                {
                    if (!LongPathIO.DirectoryExists(path))
                    {
                        LongPathIO.CreateDirectory(path);
                    }
                }
                catch (Exception)
                {
                }


                mJobsDirectory = path;

                LoadAllJobs(mJobsDirectory, true);
            }
        }

        public bool LoadJob(string jobFile)
        {
            bool result = false;
            try
            {
                JobInfo jobInfo = new JobInfo(jobFile);

                if (!mJobs.ContainsKey(jobInfo.Name))
                {
                    mJobs.Add(jobInfo);
                    mTaskSchedulerManager.UpdateTask(jobInfo);

                    result = true;
                }
            }
            catch
            {
                // Nothing we can do, don't add this job
                result = false;
            }
            return result;
        }

        private int LoadAllJobs(string path, bool clearExisting)
        {
            int jobsLoaded = 0;

            // clear out all the existing jobs
            if (clearExisting)
            {
                mJobs.Clear();
            }

            mTaskSchedulerManager.ForgetSubfolderTasks();

            try
            {
                String[] subDirs = LongPathIO.GetDirectories(path);
                String[] patterns = new String[] { string.Format("*{0}", Job.FileExtension),
                                                  string.Format("*{0}", CompositionJob.FileExtension) };

                foreach (String dir in subDirs)
                {
                    foreach (String pattern in patterns)
                    {
                        foreach (String jobFile in LongPathIO.GetFiles(dir, pattern))
                        {
                            if (LoadJob(jobFile))
                            {
                                jobsLoaded++;
                            }
                        }
                    }
                }

                //Older format load
                foreach (String pattern in patterns)
                {
                    foreach (String jobFile in LongPathIO.GetFiles(path, pattern))
                    {
                        if (LoadJob(jobFile))
                        {
                            jobsLoaded++;
                        }
                    }
                }
            }
            catch { }//ignore if files fail to parse

            return jobsLoaded;
        }

        public bool RunJob(string jobName)
        {
            bool success = false;

            JobInfo info = mJobs[jobName];
            if (info != null)
            {
                success = mTaskSchedulerManager.RunTask(info);
            }

            return success;
        }

        public bool AddJob(Job job)
        {
            bool result = false;
            lock (this)
            {
                if (!mJobs.ContainsKey(job.Name))
                {
                    try
                    {
                        string newJobDir = Path.Combine(mJobsDirectory, job.Name);
                        job.Path = Path.Combine(newJobDir, string.Format("{0}{1}", job.Name, Job.FileExtension));

                        job.Save();

                        JobInfo jobInfo = job.Info.Clone() as JobInfo;    // bug #33366 - clone the info
                        mJobs.Add(jobInfo);

                        result = true;
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return result;
        }

        public bool AddCompositionJob(CompositionJob compositionJob)
        {
            bool result = false;
            lock(this)
            {
                if(!mJobs.ContainsKey(compositionJob.Name))
                {
                    try
                    {
                        string newJobDir = Path.Combine(mJobsDirectory, compositionJob.Name);
                        compositionJob.Path = Path.Combine(newJobDir, string.Format("{0}{1}", compositionJob.Name, CompositionJob.FileExtension));

                        //Save out the new job
                        if(compositionJob.Save())
                        {
                            JobInfo jobInfo = new JobInfo(compositionJob.Path);
                            mJobs.Add(jobInfo);

                            result = true;
                        }
                    }
                    catch(Exception)
                    {

                    }
                }
            }
            return result;
        }

        public void DeleteJob(JobInfo jobInfo)
        {
            lock (this)
            {
                string jobDir = FileUtil.GetDirectoryName(jobInfo.Path);

                mJobs.Remove(jobInfo);

                try
                {
                    if (string.Compare(jobDir, mJobsDirectory) != 0)
                    {
                        if (LongPathIO.DirectoryExists(jobDir))
                        {
                            FileUtil.DeleteDirectory(jobDir, true, false);
                        }
                    }
                    else
                    {
                        if (LongPathIO.FileExists(jobInfo.Path))
                        {
                            LongPathIO.DeleteFile(jobInfo.Path);
                        }
                    }
                }
                catch (Exception)
                {
                }

                mTaskSchedulerManager.DeleteTask(jobInfo);
            }
        }

        public bool RenameJob(string oldJobName, string newJobName)
        {
            bool success = false;

            // find the job associated with the Job Name
            if (mJobs.ContainsKey(oldJobName))
            {
                lock (this)
                {
                    JobInfo diffInfo = new JobInfo();
                    JobInfo jobInfo = mJobs[oldJobName];
                    String oldJobDir = FileUtil.GetDirectoryName(jobInfo.Path);
                    String newJobDir;

                    String fileExtension = jobInfo.IsComposition == true ? CompositionJob.FileExtension : Job.FileExtension;

                    Job job = null;
                    CompositionJob compositionJob = null;
                    string oldLogFileName;

                    if(jobInfo.IsComposition == true)
                    {
                        compositionJob = new CompositionJob(jobInfo.Path);
                        oldLogFileName = compositionJob.LogFileName;
                    }
                    else
                    {
                        job = new Job(jobInfo.Path);
                        oldLogFileName = job.Info.LogFileName;
                    }

                    if (String.Compare(oldJobDir, mJobsDirectory) != 0)
                    {
                        newJobDir = Path.Combine(FileUtil.GetDirectoryName(oldJobDir), newJobName);

                        if (!LongPathIO.DirectoryExists(newJobDir))
                        {
                            LongPathIO.MoveDirectory(oldJobDir, newJobDir);
                        }
                    }
                    else
                    {
                        newJobDir = oldJobDir;
                    }

                    string oldLogFile = Path.Combine(newJobDir, oldLogFileName);
                    string newJobFilePath = Path.Combine(newJobDir, string.Format("{0}{1}", newJobName, fileExtension));

                    string newLogFile;
                    if(jobInfo.IsComposition == true)
                    {
                        compositionJob.Path = newJobFilePath;
                        compositionJob.Name = newJobName;
                        newLogFile = compositionJob.LogFile;
                    }
                    else
                    {
                        job.Path = newJobFilePath;
                        job.Name = newJobName;
                        newLogFile = job.LogFile;
                    }

                    diffInfo.Name = jobInfo.Name;
                    diffInfo.Path = jobInfo.Path;
                    jobInfo.Name = newJobName;
                    jobInfo.Path = newJobFilePath;

                    try
                    {
                        mTaskSchedulerManager.RenameTask(diffInfo, jobInfo);
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {
                        /*HRESULT: 0x80070424  - object not found exception*/
                    }

                    if(jobInfo.IsComposition == true)
                    {
                        success = compositionJob.Save();
                    }
                    else
                    {
                        JobWriter writer = new JobWriter(job, job.Path);
                        success = writer.WriteToXml();
                    }

                    if (LongPathIO.FileExists(oldLogFile))
                    {
                        LongPathIO.MoveFile(oldLogFile, newLogFile);
                    }

                    // is there a job flat file that we need to delete?
                    string oldFlatJobName = string.Format("{0}{1}", oldJobName, fileExtension);
                    string oldFlatJobPath = Path.Combine(newJobDir, oldFlatJobName);
                    if (LongPathIO.FileExists(oldFlatJobPath))
                    {
                        LongPathIO.DeleteFile(oldFlatJobPath);
                    }

                    success = true;
                }
            }
            return success;
        }

        public bool DuplicateJob(string jobName, string newName)
        {
            bool success = false;
            Job oldJob = null;

            lock (this)
            {
                int index = mJobs.IndexOf(jobName);
                if (index >= 0)
                {
                    string newJobDir;
                    JobInfo jobInfo = mJobs[index];

                    if (String.Compare(mJobsDirectory, FileUtil.GetDirectoryName(jobInfo.Path)) != 0)
                    {
                        newJobDir = Path.Combine(mJobsDirectory, newName);
                    }
                    else
                    {
                        newJobDir = mJobsDirectory;
                    }

                    if(jobInfo.IsComposition == true)
                    {
                        CompositionJob compositionJob = new CompositionJob(jobInfo.Path);
                        compositionJob.Name = newName;
                        compositionJob.Path = Path.Combine(newJobDir, string.Format("{0}{1}", newName, CompositionJob.FileExtension));
                        if (!LongPathIO.DirectoryExists(newJobDir))
                        {
                            LongPathIO.CreateDirectory(newJobDir);
                        }

                        success = compositionJob.Save();

                        if(success)
                        {
                            JobInfo newCompositionJobInfo = new JobInfo(compositionJob.Path);
                            mJobs.Add(newCompositionJobInfo);
                            mTaskSchedulerManager.DuplicateTask(jobInfo, newCompositionJobInfo);
                        }
                        return success;
                    }

                    oldJob = new Job(jobInfo.Path);
                    oldJob.Name = newName;
                    oldJob.Path = Path.Combine(newJobDir, string.Format("{0}{1}", newName, Job.FileExtension));

                    if (!LongPathIO.DirectoryExists(newJobDir))
                    {
                        LongPathIO.CreateDirectory(newJobDir);
                    }

                    JobWriter writer = new JobWriter(oldJob, oldJob.Path);
                    success = writer.WriteToXml();

                    if (success)
                    {
                        mJobs.Add(oldJob.Info);
                        mTaskSchedulerManager.DuplicateTask(jobInfo, oldJob.Info);
                    }
                }
            }

            return success;
        }

        public void FireJobInfoChanged(JobInfo info)
        {
            if(JobInfoChangedEvent != null)
                JobInfoChangedEvent(new JobInfoChangedEventArgs(info));
        }

        #endregion METHODS

    }
}
