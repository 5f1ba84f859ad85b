using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

using SyveTia.Common;
using SyveTia.Common.Command;
using SyveTia.Common.Logging;
using SyveTia.Common.Windows;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Deployment;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Project.Synchronization;
using SyveTia.Publish.Core.Resources;
using SyveTia.Publish.Core.Tasks;

namespace SyveTia.Publish.Core
{
    public class PublisherAppCLI : DisposableBase, ICommandListener
    {
        int mErrorCount;
        Logger mLogger;
        bool mAbort;
        ProjectTask mCurrentTask;
        ArrayList mCommandOptions;
        protected CommandParser mCommandParser;
        private LogEntryAppendedEventHandler mProjLogHandler;
        private DeploySettingCollection mInlineDeploySettings;
        private Dictionary<string, string> mInlineDeploySettingSources;
        SyveTia.Common.Windows.ConsoleCtrl mConsoleHandler = new ConsoleCtrl();
        private Object SyncObject = new Object();

        // Command Line options...
        static DelimitedCommandOption sTargetOption = new DelimitedCommandOption("target", 't',
        "target1,target2", "Builds specified targets only", true /* repeating */,
        null /* no deflt */, ",");

        static CommandOption sCleanOption = new CommandOption("clean", 'c',
        false, "false", "Clean up before building");

        static CommandOption sCleanOutputOption = new CommandOption("cleandeploy", 'l',
        false, "false", "Clean deploy location before deployment.");

        static CommandOption sNoDeployOption = new CommandOption("nodeploy", 'n',
        false, "false", "Don't deploy targets");

        static CommandOption sDeployFolderOption = new CommandOption("deployfolder", 'd',
        true, "directory", "Deploy folder path");

        static CommandOption sUpdateOption = new CommandOption("update", 'u',
        false, "false", "Update conditions, styles, variables, references and more.");

        static CommandOption sJustUpdateOption = new CommandOption("justupdate", 'j',
        false, "false", "Just update and save project file getting the conditions, styles, variables, references.");

        static CommandOption sSkipReportsOption = new CommandOption("skip-reports", '\0',
        false, "false", CLIStrings.SkipReportsSwitchDescription);

        static CommandOption sQuietOption = new CommandOption("quiet", 'q',
        false, "false", CLIStrings.QuietSwitchDescription);

        // Run-wide deployment overrides. They do not edit the project file.
        static CommandOption sDeployScopeOption = new CommandOption("deployscope", '\0',
        true, "everything|groups|shell", "Override the deploy scope declared on the target (everything, groups, or shell).");

        static CommandOption sDestinationOption = new CommandOption("destination", '\0',
        true, "name", "Deploy every built target to the named destination instead of the target's own; the name resolves like a declared destination (inline definitions, then deploy.prefs). Ignored when --deployfolder is given.");

        static CommandOption sDeploySettingsOption = new CommandOption("deploysettings", '\0',
        true, "file", "XML file of inline destination definitions (deploy.prefs entry schema, file/s3 actions only) overlaying deploy.prefs by name.");

        static CommandOption sDryRunOption = new CommandOption("dryrun", '\0',
        false, "false", "Force this run's deployments dry: S3 targets print their would-be operations and make no AWS call; transports without dry-run support skip deployment.");

        /// <summary>
        /// Gets the logger for the application
        /// </summary>
        public Logger Logger
        {
            get
            {
                return mLogger;
            }
        }

        public int ErrorCount
        {
            get
            {
                return mErrorCount;
            }
        }

        public bool Abort
        {
            get
            {
                lock (SyncObject)
                {
                    return mAbort;
                }
            }

            set
            {
                lock (SyncObject)
                {
                    mAbort = value;

                    if (value &&
                       (mCurrentTask != null))
                    {
                        mCurrentTask.Cancel();
                    }
                }
            }
        }

        ProjectTask CurrentTask
        {
            get
            {
                lock (SyncObject)
                {
                    return mCurrentTask;
                }
            }
            set
            {
                lock (SyncObject)
                {
                    mCurrentTask = value;
                }
            }
        }

        protected LogEntryAppendedEventHandler ProjectLogHandler
        {
            get
            {
                if (mProjLogHandler == null)
                {
                    mProjLogHandler = new LogEntryAppendedEventHandler(
                        this.OnProjectLogEntryAppended);
                }

                return mProjLogHandler;
            }
        }

        public PublisherAppCLI()
        {
            mErrorCount = 0;
            mAbort = false;
            mLogger = new Logger("Publisher CLI", SyveTia.Common.Logging.Audience.UserInfo);
            mLogger.LogEntryAppended += new LogEntryAppendedEventHandler(OnLogEntryAppended);

            mCommandParser = new CommandParser("SyveTia.Automap.exe",
            "ePublisher project or Automap job file");

            mCommandOptions = new ArrayList(10);
            InitCommandOptions(mCommandOptions);

            mConsoleHandler.ControlEvent += new ConsoleCtrl.ControlEventHandler(ConsoleEvent_Handler);
        }

        protected override void OnDispose(bool disposing)
        {
            if (disposing)
            {
                mLogger.Dispose();
                mConsoleHandler.Dispose();
            }
        }

        #region ICommandListener implementation

        public string Description
        {
            get
            {
                return "SyveTia ePublisher";
            }
        }

        public virtual bool Verbose
        {
            get
            {
                return !sQuietOption.Matched;
            }
        }

        public CommandOption[] Options
        {
            get
            {
                return (CommandOption[])mCommandOptions.ToArray(typeof(CommandOption));
            }
        }

        public void OptionMatched(CommandOption opt, string arg)
        {
        }

        #endregion

        /// <summary>
        /// Run the command line with the specified arguments
        /// </summary>
        /// <param name="args">args.</param>
        public void Run(string[] args)
        {
            // don't let the command parser terminate the VM yet..
            mCommandParser.EnableAutohelp(true /*enabled */, false /* don't exel */);

            mCommandParser.AddCommandListener(this);
            mCommandParser.SetExitOnMissingArg(true /* on */, -1 /* use default exit code */);

            // parse the arguments
            mCommandParser.Parse(args);

            if (RunCommand())
            {
                return;
            }

            if (sDeploySettingsOption.Matched)
            {
                try
                {
                    string source = "the --deploysettings file '"
                        + sDeploySettingsOption.Arg + "'";
                    AddInlineDeploySettings(
                        InlineDeploySettings.LoadFile(Path.GetFullPath(
                            sDeploySettingsOption.Arg), source), source);
                }
                catch (Exception e)
                {
                    mLogger.User.Error(e.Message);
                    Environment.ExitCode = 1;
                    return;
                }
            }

            // so by now the name list only contains the project file or job file
            if (mCommandParser.UnhandledArguments.Length == 1)
            {
                String project = mCommandParser.UnhandledArguments[0];

                Process(project);
            }
            else
            {
                Console.Error.WriteLine("No job or project file specified");
                Console.Error.WriteLine();
            }
        }

        protected virtual bool RunCommand()
        {
            return false;
        }

        static bool IsProjectFile(string file)
        {
            return SyveTia.Publish.Core.Project.Project.IsProjectFile(file);
        }

        protected bool CheckFile(string file)
        {
            string badchar;
            bool valid = false;

            if (FileUtil.IsPathValid(file, out badchar) == false)
            {
                badchar = string.Format("{0}\r\n\t{1}",
                    ErrorStrings.InvalidPath, badchar);
                mLogger.User.Error(badchar);
            }
            else if (LongPathIO.FileExists(file) == false)
            {
                mLogger.User.Error(ErrorStrings.FileNotFound);
            }
            else
            {
                valid = true;
            }

            return valid;
        }

        public virtual void Process(string file)
        {
            // Ensure that target exists
            if (CheckFile(file))
            {
                // if it is a legit project file go for it..
                if (IsProjectFile(file))
                {
                    BuildProject(file);
                }
            }
        }

        protected bool ScanDocuments(SyveTia.Publish.Core.Project.FormatTarget formatTarget)
        {
            bool bUpdateProject = false;
            bool bSuccess = true;

            if (sUpdateOption.Matched || sJustUpdateOption.Matched)
            {
                bUpdateProject = true;
            }

            if (mAbort)
            {
                return true;
            }

            try
            {
                NodeCollection docs = formatTarget.Project.GroupManager.GetAllDocuments(false) as NodeCollection;

                using (ScanDocumentsTask scanTask = new ScanDocumentsTask(
                    formatTarget.Project, formatTarget, docs, bUpdateProject))
                {
                    CurrentTask = scanTask;
                    if (bUpdateProject)
                    {
                        scanTask.SyncList = false;
                        scanTask.ScanConditions = true;
                        scanTask.ScanStyles = true;
                        scanTask.ScanVariables = true;
                        scanTask.ScanXrefs = true;
                    }
                    else
                    {
                        scanTask.SyncList = false;
                        scanTask.ScanConditions = false;
                        scanTask.ScanStyles = false;
                        scanTask.ScanVariables = false;
                        scanTask.ScanXrefs = false;
                    }
                    scanTask.Run();
                }
            }
            catch (Exception)
            {
                bSuccess = false;
            }
            finally
            {
                CurrentTask = null;
            }

            return bSuccess;
        }

        // Returns TRUE if deployment succeeds OR isn't selected/enabled
        // Returns false if it fails
        protected bool DeployTarget(FormatTarget target)
        {
            if (mAbort)
            {
                return true;
            }

            if (sNoDeployOption.Matched)
            {
                return true;
            }

            if (mErrorCount > 0)
            {
                mLogger.User.Info(string.Format(Strings.SkippingDeployment2, target.OutputPath));

                return true;
            }

            bool bRet = false;
            IDeploySetting deploySetting = null;
            string destinationLabel = null; // destination name; null = --deployfolder

            if (sDeployFolderOption.Matched)
            {
                string rawFolder = Path.GetFullPath(sDeployFolderOption.Arg);
                try
                {
                    Uri path = new Uri(rawFolder);
                    if (path.IsFile)
                    {
                        deploySetting = new FolderDeploySetting();
                        deploySetting.Configuration = path.LocalPath;
                    }
                }
                catch
                {
                }
            }
            else
            {
                // we will use the destination supplied from the command line, or
                // if that is not supplied, use the target property to get the setting value
                PublisherPreferences preferences = SyveTiaContainerApplication.GetService<PublisherPreferences>();
                destinationLabel = target.DeploySettingKey;

                if (sDestinationOption.Matched && !string.IsNullOrEmpty(sDestinationOption.Arg))
                {
                    if (!string.Equals(sDestinationOption.Arg, destinationLabel, StringComparison.Ordinal))
                    {
                        mLogger.User.Info(string.Format(
                            "Destination override (--destination): deploying target \"{0}\" " +
                            "to \"{1}\".", target.Name, sDestinationOption.Arg));
                    }
                    destinationLabel = sDestinationOption.Arg;
                }

                if (!string.IsNullOrEmpty(destinationLabel) &&
                    mInlineDeploySettings != null && mInlineDeploySettings.ContainsKey(destinationLabel))
                {
                    // inline destinations ride the same resolution path below; the
                    // inline definition shadows a same-named deploy.prefs entry
                    deploySetting = mInlineDeploySettings[destinationLabel];
                    string inlineSource = mInlineDeploySettingSources[destinationLabel];
                    mLogger.User.Info(string.Format("Destination '{0}' resolved from {1}.",
                        destinationLabel, inlineSource));

                    if (preferences.DeploySettings.ContainsKey(destinationLabel) &&
                        InlineDeploySettings.ContentDiffers(deploySetting,
                            preferences.DeploySettings[destinationLabel]))
                    {
                        mLogger.User.Warn(string.Format(
                            "Inline destination definition '{0}' (from {1}) shadows a " +
                            "different definition of the same name in deploy.prefs; using " +
                            "the inline definition.", destinationLabel, inlineSource));
                    }
                }
                else if (!string.IsNullOrEmpty(destinationLabel) &&
                    preferences.DeploySettings.ContainsKey(destinationLabel))
                {
                    deploySetting = preferences.DeploySettings[destinationLabel];
                }
                else if (!string.IsNullOrEmpty(destinationLabel))
                {
                    ReportDeployError(ErrorStrings.DeploySettingNotFoundFormat(destinationLabel));
                }
            }

            // if we didn't explicitly set a folder path, and we don't have a deployment setting available, the target doesn't have PublishLocation/DeployEnabled set
            if (deploySetting != null)
            {
                IDeployTarget deployTarget = null;
                if (sDryRunOption.Matched)
                {
                    if (deploySetting.Action == S3DeploySetting.ACTION)
                    {
                        // shared setting objects are never mutated - dry the per-run copy
                        S3DeploySetting dryCopy = (S3DeploySetting)((S3DeploySetting)deploySetting).Clone();
                        if (!dryCopy.DryRun)
                        {
                            mLogger.User.Info(string.Format("Dry run (--dryrun): forcing S3 " +
                                "destination \"{0}\" dry for this run.",
                                destinationLabel ?? deploySetting.Configuration));
                            dryCopy.DryRun = true;
                        }
                        deploySetting = dryCopy;
                    }
                    else
                    {
                        // no dry-run support on the other transports - skipping
                        // is preferable to a live deploy
                        mLogger.User.Info(string.Format("Dry run (--dryrun): skipping " +
                            "deployment of target \"{0}\" to \"{1}\" (the '{2}' transport " +
                            "has no dry-run support).", target.Name,
                            destinationLabel ?? deploySetting.Configuration, deploySetting.Action));
                        return true;
                    }
                }

                if (deploySetting.Action == FolderDeploySetting.ACTION)
                {
                    FolderDeploySetting folderSetting = deploySetting as FolderDeploySetting;
                    if (folderSetting != null)
                    {
                        deployTarget = new FolderDeployTarget(folderSetting, ResolveDeployScope(target));
                    }
                    else
                    {
                        deployTarget = new FolderDeployTarget(deploySetting.Configuration);
                    }
                }
                else if (deploySetting.Action == S3DeploySetting.ACTION)
                {
                    S3DeploySetting s3Setting = deploySetting as S3DeploySetting;
                    if (s3Setting != null)
                    {
                        deployTarget = new S3DeployTarget(s3Setting, ResolveDeployScope(target));
                    }
                }
                else if (deploySetting.Action == target.Format.Capabilities.DeploymentActionID)
                {
                    deployTarget = new CustomDeployTarget(deploySetting.Configuration);
                }

                if (deployTarget != null)
                {
                    using (new CaptureProcessLogEvents(mLogger))
                    {
                        using (DeployTask deployTask = new DeployTask(deployTarget, target))
                        {
                            CurrentTask = deployTask;
                            DeployTaskEventArgs args = new DeployTaskEventArgs(deployTask);
                            OnPreDeployTarget(args);
                            // check if a delete task wanting a clean output before deployment
                            if (args.Success == false)
                            {
                                mLogger.User.Info(Strings.DeployingOverUncleanedDestination);
                            }
                            try
                            {
                                if (destinationLabel != null)
                                {
                                    mLogger.User.Info(Strings.TargetDeploymentFormat(target.Name, destinationLabel));
                                }
                                else
                                {
                                    mLogger.User.Info(Strings.TargetDeploymentFormat(target.Name, deploySetting.Configuration));
                                }
                                deployTask.Run();
                                if (deployTask.TaskStatus == ProjectTaskStatus.Success)
                                {
                                    bRet = true;
                                }
                                else if (deployTask.TaskStatus == ProjectTaskStatus.Failure)
                                {
                                    ReportDeployError(deployTask.Result);
                                }
                            }
                            catch (Exception e)
                            {
                                ReportDeployError(e);
                            }
                            finally
                            {
                                CurrentTask = null;
                            }
                        }
                    }
                }
                else
                {
                    mLogger.User.Info(string.Format(Strings.SkippingDeployment, target.Name));
                }
            }
            else
            {
                mLogger.User.Info(string.Format(Strings.SkippingDeployment, target.Name));
            }

            return bRet;
        }

        private void ReportDeployError(object result)
        {
            if (result is Exception)
            {
                ReportDeployError((result as Exception).Message);
                return;
            }
            if (result != null)
            {
                ReportDeployError(result.ToString());
            }
        }

        private void ReportDeployError(string error)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(ErrorStrings.DeployFailed);
            sb.AppendFormat("{0}\t{1}", Environment.NewLine, error);
            mLogger.User.Error(sb.ToString());
        }

        DeployScope ResolveDeployScope(FormatTarget target)
        {
            DeployScope overrideScope;
            if (sDeployScopeOption.Matched &&
                TryParseDeployScope(sDeployScopeOption.Arg, out overrideScope))
            {
                return overrideScope;
            }
            return target.DeployScope;
        }

        static bool TryParseDeployScope(string value, out DeployScope scope)
        {
            scope = DeployScope.Everything;
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            if (string.Equals(value, "groups", StringComparison.OrdinalIgnoreCase))
            {
                scope = DeployScope.Groups;
                return true;
            }
            if (string.Equals(value, "shell", StringComparison.OrdinalIgnoreCase))
            {
                scope = DeployScope.Shell;
                return true;
            }
            if (string.Equals(value, "everything", StringComparison.OrdinalIgnoreCase))
            {
                scope = DeployScope.Everything;
                return true;
            }
            return false;
        }

        // Builds the specified targets, synchronizing the project as necessary, deploying if options are selected
        protected void BuildTargets(FormatTargetCollection targets)
        {
            if (!Verbose)
            {
                mLogger.User.Info(Resources.CLIStrings.SuppressingProgressMessages);
            }

            foreach (FormatTarget curFormatTarget in targets)
            {
                if (mAbort)
                {
                    break;
                }

                try
                {
                    SyveTia.Publish.Core.Project.Project project = curFormatTarget.TargetManager.Project;

                    // optionally update the project (runs Synchronization)
                    ScanDocuments(curFormatTarget);

                    if (sJustUpdateOption.Matched)
                    {
                        continue;
                    }

                    string s = Strings.BuildingTarget;
                    s = String.Format(s, curFormatTarget.Name);
                    mLogger.User.Info(s);

                    OnPreBuildTarget(curFormatTarget);

                    using (GenerateTask genTask = new GenerateTask(curFormatTarget))
                    {
                        CurrentTask = genTask;
                        genTask.PerformClean = sCleanOption.Matched;
                        genTask.SkipReports = SkipReportsRequested;
                        genTask.Run();
                    }

                    // clear out task since it is not owned by the project's thread anymore
                    CurrentTask = null;

                    // Deploy target
                    DeployTarget(curFormatTarget);

                    if (mAbort)
                    {
                        break;
                    }

                    OnPostBuildTarget(curFormatTarget);
                }
                catch (OutOfMemoryException /*exception*/)
                {
                    Abort = true;
                    mLogger.User.Error(Resources.Strings.OutOfMemory);
                }
                catch (Exception e)
                {
                    StringBuilder message = new StringBuilder();
                    message.Append(SyveTia.Publish.Core.Resources.Strings.BuildTargetFailedFormat(curFormatTarget.Name));
                    message.AppendFormat(Environment.NewLine);
                    message.AppendFormat("\t{0}", e.Message);

                    mLogger.User.Error(message.ToString());
                }
                finally
                {
                    CurrentTask = null;
                }
            } // foreach target
        }

        // Build all format targets of the project
        protected void BuildProject(SyveTia.Publish.Core.Project.Project project)
        {
            BuildTargets(project.TargetManager.FormatTargets);
        }

        // Load and sync project, then build specified targets (or all format targets if none specified)
        protected void BuildProject(string file)
        {
            SyveTia.Publish.Core.Project.Project project = null;
            try
            {
                string s = Resources.Strings.LoadingProjectFormat(file);
                Logger.User.Info(s);
                project = ProjectManager.Instance.OpenProject(file, false);
                project.Logger.LogEntryAppended += ProjectLogHandler;

                if (project.Origin.File != string.Empty &&
                    project.NeedsSynchronization)
                {
                    using (IProgress progress = new Progress())
                    {
                        project.Synchronize(project.Origin.File,
                            new ProjectSynchronizationSettings(), progress);
                        try
                        {
                            project.Save();
                        }
                        catch
                        {
                            // read-only project; the synchronized in-memory model is
                            // still built/deployed below
                        }
                    }
                }

                FormatTargetCollection fts = new FormatTargetCollection();
                if (sTargetOption.Matched)
                {
                    IList tgts = sTargetOption.GetArgs();
                    foreach (string tgt in tgts)
                    {
                        FormatTarget ft = project.TargetManager.FormatTargets.GetByName(tgt);
                        if (ft != null)
                        {
                            fts.Add(ft);
                        }
                        else
                        {
                            mLogger.User.Error(ErrorStrings.TargetNotFoundFormat(tgt));
                        }
                    }
                }
                else
                {
                    foreach (FormatTarget ft in project.TargetManager.FormatTargets)
                    {
                        fts.Add(ft);
                    }
                }

                BuildTargets(fts);
            }
            catch (Exception e)
            {
                mLogger.User.Error(e.Message);
            }
            finally
            {
                if (project != null)
                {
                    project.Logger.LogEntryAppended -= ProjectLogHandler;
                    project.Close();
                }
            }
        }

        // initialize the command options collection for command parsing
        protected virtual void InitCommandOptions(ArrayList commandOptions)
        {
            commandOptions.Add(sTargetOption);

            commandOptions.Add(sNoDeployOption);
            commandOptions.Add(sUpdateOption);
            commandOptions.Add(sJustUpdateOption);
            commandOptions.Add(sDeployFolderOption);
            commandOptions.Add(sCleanOption);
            commandOptions.Add(sCleanOutputOption);
            commandOptions.Add(sSkipReportsOption);
            commandOptions.Add(sQuietOption);

            commandOptions.Add(sDeployScopeOption);
            commandOptions.Add(sDestinationOption);
            commandOptions.Add(sDeploySettingsOption);
            commandOptions.Add(sDryRunOption);
        }

        protected static IList RequestedTargetNames
        {
            get
            {
                if (!sTargetOption.Matched)
                    return null;
                return sTargetOption.GetArgs();
            }
        }

        protected virtual bool SkipReportsRequested
        {
            get { return sSkipReportsOption.Matched; }
        }

        protected static bool DryRunRequested
        {
            get { return sDryRunOption.Matched; }
        }

        protected virtual void AddRunWideSwitchArguments(IList<string> arguments)
        {
            AddMatchedSwitchArgument(arguments, sCleanOption);
            AddMatchedSwitchArgument(arguments, sUpdateOption);
            AddMatchedSwitchArgument(arguments, sSkipReportsOption);
            AddMatchedSwitchArgument(arguments, sQuietOption);
        }

        protected static void AddMatchedSwitchArgument(IList<string> arguments, CommandOption option)
        {
            if (option.Matched)
            {
                arguments.Add(option.ExpectsArgument
                    ? ("--" + option.LongName + "=" + option.Arg)
                    : ("--" + option.LongName));
            }
        }

        /// <summary>
        /// Inline destinations keyed by destination name (last occurrence of a name wins);
        /// resolves ahead of the operator's deploy.prefs entries on a name match.
        /// </summary>
        protected DeploySettingCollection CliInlineDeploySettings
        {
            get { return mInlineDeploySettings; }
        }

        /// <summary>
        /// Source attribution for each inline destination, keyed by destination name.
        /// </summary>
        protected IDictionary<string, string> CliInlineDeploySettingSources
        {
            get { return mInlineDeploySettingSources; }
        }

        // Merges inline destinations; later ones win on a name match.
        protected void AddInlineDeploySettings(DeploySettingCollection settings, string source)
        {
            if (settings == null)
            {
                return;
            }
            if (mInlineDeploySettings == null)
            {
                mInlineDeploySettings = new DeploySettingCollection();
                mInlineDeploySettingSources = new Dictionary<string, string>();
            }
            foreach (DictionaryEntry entry in settings)
            {
                string name = (string)entry.Key;
                mInlineDeploySettings[name] = (IDeploySetting)entry.Value;
                mInlineDeploySettingSources[name] = source;
            }
        }

        // Merges destinations below the existing inline ones.
        // Existing entries stay on top.
        protected void AddFallbackDeploySettings(DeploySettingCollection settings, string source)
        {
            if (settings == null)
            {
                return;
            }
            foreach (DictionaryEntry entry in settings)
            {
                string name = (string)entry.Key;
                if (mInlineDeploySettings == null || !mInlineDeploySettings.ContainsKey(name))
                {
                    if (mInlineDeploySettings == null)
                    {
                        mInlineDeploySettings = new DeploySettingCollection();
                        mInlineDeploySettingSources = new Dictionary<string, string>();
                    }
                    mInlineDeploySettings[name] = (IDeploySetting)entry.Value;
                    mInlineDeploySettingSources[name] = source;
                }
            }
        }

        /// <summary>
        /// Performs any required target pre-build task operations.
        /// </summary>
        /// <param name="target">The specified target.</param>
        protected virtual void OnPreBuildTarget(FormatTarget target)
        {
            mErrorCount = 0;
        }

        /// <summary>
        /// Performs any required target post-build task operations.
        /// </summary>
        /// <param name="target">The specified target.</param>
        protected virtual void OnPostBuildTarget(FormatTarget target)
        {
            StringBuilder formatted = new StringBuilder(200);
            formatted.AppendFormat("\r\n------------------------------------\r\n{0} - {1}\r\n------------------------------------\r\n",
                target.Name, Strings.ErrorReportFormat(mErrorCount));
            
            mLogger.User.Info(formatted.ToString());
        }

        private void OnProjectLogEntryAppended(LogEntry logEntry)
        {
            if (!Verbose &&
                logEntry.Severity == Severity.Info)
            {
               return;
            }
            OnLogEntryAppended(logEntry);
        }

        protected static string NormalizeLogMessage(string message)
        {
            if (message == null ||
               message.Trim().Length == 0)
            {
                return null;
            }

            string trimmed = message.TrimEnd(new char[] { '\r', '\n' });
            if (trimmed.IndexOf('\n') < 0)
            {
                return trimmed;
            }

            return message;
        }

        protected virtual void OnLogEntryAppended(LogEntry logEntry)
        {
            string message = NormalizeLogMessage(logEntry.Message);

            if (logEntry.Severity == Severity.Error)
            {
                string error = string.Format("{0} {1}", Messages.Error, message ?? string.Empty);
                Console.Error.WriteLine(error);
                Console.Error.Flush();
                mErrorCount++;
            }
            else if (message != null)
            {
                if (logEntry.Severity == Severity.Warning)
                {
                    Console.Out.WriteLine(
                        string.Format("{0} {1}", Messages.Warn, message));
                }
                else
                {
                    Console.Out.WriteLine(message);
                }
                Console.Out.Flush();
            }
        }

        void ConsoleEvent_Handler(ConsoleCtrl.ConsoleEvent consoleEvent)
        {
            mLogger.User.Info(string.Format("{0}...", Strings.Aborting));
            Abort = true;
            OnAbort();
        }

        protected virtual void OnAbort()
        {
        }

        protected virtual void OnPreDeployTarget(DeployTaskEventArgs args)
        {
            // if the clean-output option is set then clean the destination location
            if (sCleanOutputOption.Matched)
            {
                args.Success = args.Task.Clean();
                args.Handled = true;
            }
        }
    }
}
