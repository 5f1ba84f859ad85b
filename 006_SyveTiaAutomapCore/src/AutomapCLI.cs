using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Common.Command;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Deployment;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Synchronization;
using SyveTia.Publish.Core.Resources;
using SyveTia.Publish.Core.Tasks;
using SyveTia.Automap.Core.Resources;
using SyveTia.Automap.Core.Collections;
using SyveTia.Automap.Core.Notification;
using Project = SyveTia.Publish.Core.Project;
using NodeCollection = SyveTia.Automap.Core.Collections.NodeCollection;


namespace SyveTia.Automap.Core
{
	/// <summary>
	/// This class is responsible for command-line publishing with Automap.
	/// It expects a single job file or project file to be specified as
	/// a command-line argument.  If a project file is specified, the
	/// project is published to the staging folder set in the global
	/// preferences file. If a job file is specified, the job is run in
	/// staging mode.
	/// </summary>
	public class AutomapCLI : PublisherAppCLI
	{
		private Job mJob;
		private CompositionJob mCompositionJob;
		private Project.Project mProject;
		private TextWriter mLogWriter;

		private int mJobWarningCount;
		private int mJobErrorCount;

		/// <summary>
		/// Get the Project used in staging mode; otherwise
		/// this is null.
		/// </summary>
		public Project.Project Project { get { return mProject; } }

		/// <summary>
		/// Get the Job containing the project to be staged.
		/// </summary>
		public Job Job { get { return mJob; } }
		
		// True when errors were reported
        private bool HasErrors { get { return ErrorCount >0;} }

        private static CommandOption sStagingDirOption;

		private static CommandOption sNoNotify;

		// Named-workspace management commands: register, remove, and list a workspace name with its jobs and
		// staging folders.
		private static CommandOption sAddWorkspaceOption;		// name
		private static CommandOption sWorkspaceJobsOption;		// directory (--addworkspace)
		private static CommandOption sWorkspaceStagingOption;	// directory (--addworkspace)
		private static CommandOption sReplaceWorkspaceOption;	// repoint an existing name at the new folders (--addworkspace)
		private static CommandOption sRemoveWorkspaceOption;	// name
		private static CommandOption sListWorkspacesOption;		// no argument
        #region Option Handling

		static AutomapCLI()
		{
			sAddWorkspaceOption = new CommandOption("addworkspace", '\0', true, "name",
				"Registers a workspace with the folders given by --workspacejobs and --workspacestaging, checked as "
				+ "the Administrator's Workspace window checks them. Registering the same folders again changes "
				+ "nothing.");
			sWorkspaceJobsOption = new CommandOption("workspacejobs", '\0', true, "directory",
				"The jobs folder of the workspace --addworkspace registers.");
			sWorkspaceStagingOption = new CommandOption("workspacestaging", '\0', true, "directory",
				"The staging folder of the workspace --addworkspace registers.");
			sReplaceWorkspaceOption = new CommandOption("replaceworkspace", '\0', false, "false",
				"Lets --addworkspace give a workspace already registered under that name the new folders.");
			sRemoveWorkspaceOption = new CommandOption("removeworkspace", '\0', true, "name",
				"Removes a workspace from the list; its folders, jobs, and scheduled tasks are left alone.");
			sListWorkspacesOption = new CommandOption("listworkspaces", '\0', false, "false",
				"Prints each registered workspace on its own line: name, jobs folder, and staging folder, separated "
				+ "by tabs.");

			// The preferences are read once, in the static constructor. The --stagingdir default
			// is fixed at that point.
			AutomapPreferences autoPref = SyveTiaContainerApplication.GetService<AutomapPreferences>();
			sStagingDirOption = new CommandOption("stagingdir", 's', true, "directory", 
				"Specifies the staging directory to use", true, autoPref.DefaultStagingDirectory );
			
			sNoNotify = new CommandOption("nonotify", 'f', false, "false", "Do not notify job result");
		}

		internal AutomapCLI()
		{
		}

		protected override void InitCommandOptions(ArrayList commandOptions)
		{
			commandOptions.Add(sNoNotify);
			commandOptions.Add(sStagingDirOption);
			commandOptions.Add(sAddWorkspaceOption);
			commandOptions.Add(sWorkspaceJobsOption);
			commandOptions.Add(sWorkspaceStagingOption);
			commandOptions.Add(sReplaceWorkspaceOption);
			commandOptions.Add(sRemoveWorkspaceOption);
			commandOptions.Add(sListWorkspacesOption);

			base.InitCommandOptions(commandOptions);
		}

		/// <summary>True when the command line carries one of the workspace-management options.</summary>
		public static bool IsWorkspaceCommand(string[] args)
		{
			// The add-only options are listed too, so a command line carrying only --workspacejobs
			// still counts as a workspace command and reaches the error in RunCommand.
			CommandOption[] workspaceOptions = new CommandOption[]
			{
				sAddWorkspaceOption, sWorkspaceJobsOption, sWorkspaceStagingOption, sReplaceWorkspaceOption, sRemoveWorkspaceOption, sListWorkspacesOption
			};

			foreach (string argument in args)
			{
				foreach (CommandOption option in workspaceOptions)
				{
					string prefix = "--" + option.LongName;
					// An argument matches only as the bare option or as the option followed by
					// "=". "--addworkspacex" does not count. The comparison is ordinal and
					// case-sensitive.
					if (string.Equals(argument, prefix, StringComparison.Ordinal) || argument.StartsWith(prefix + "=", StringComparison.Ordinal))
						return true;
				}
			}
			return false;
		}

		protected override bool RunCommand()
		{
			// Each management option counts once. Exactly one may be given: zero falls through to
			// normal job processing, and more than one is an error.
			int selected = (sAddWorkspaceOption.Matched ? 1 : 0) + (sRemoveWorkspaceOption.Matched ? 1 : 0) + (sListWorkspacesOption.Matched ? 1 : 0);
			if (selected == 0)
			{
				// The add-only options are reported on their own rather than being silently ignored.
				if (sWorkspaceJobsOption.Matched || sWorkspaceStagingOption.Matched || sReplaceWorkspaceOption.Matched)
				{
					Logger.User.Error("--workspacejobs, --workspacestaging, and --replaceworkspace go with --addworkspace.");
					Environment.ExitCode = 1;
					return true;
				}
				// Returning false lets the base class go on to process the job or project file
				// arguments.
				return false;
			}

			if (selected > 1)
			{
				Logger.User.Error("Give one of --addworkspace, --removeworkspace, and --listworkspaces at a time.");
				Environment.ExitCode = 1;
				return true;
			}

			// Anything left over (a single argument that is a job file, say) is an error: a workspace command names no job.
			if (mCommandParser.UnhandledArguments.Length > 0)
			{
				Logger.User.Error(string.Format("The workspace options run on their own, without a job or project file: {0}", string.Join(" ", mCommandParser.UnhandledArguments)));
				Environment.ExitCode = 1;
				return true;
			}

			if (sAddWorkspaceOption.Matched)
			{
				Environment.ExitCode = AutomapWorkspaceCommands.Add(
					sAddWorkspaceOption.Arg,
					sWorkspaceJobsOption.Matched ? sWorkspaceJobsOption.Arg : null,
					sWorkspaceStagingOption.Matched ? sWorkspaceStagingOption.Arg : null,
					sReplaceWorkspaceOption.Matched,
					Logger);
			}
			else if (sRemoveWorkspaceOption.Matched)
			{
				Environment.ExitCode = AutomapWorkspaceCommands.Remove(sRemoveWorkspaceOption.Arg, Logger);
			}
			else
			{
				Environment.ExitCode = AutomapWorkspaceCommands.List(Console.Out, Logger);
			}
			return true;
		}
		#endregion

		#region PublisherAppCLI Members

		/// <summary>
		/// Publish the specified file. This method expects the file to be
		/// either a Project file or a Job file.
		/// </summary>
		/// <param name="file">The project or job file to process.</param>
		public override void Process(string file)
		{
			try
			{
				if (CheckFile(file))
				{
					if (IsCompositionJobFile(file))
					{
						ProcessCompositionJob(file);
					}
					else if (IsJobFile(file))
					{
						ProcessJob(file);
					}
					else
					{
						base.Process(file);
					}
				}
			}
			catch (Exception ex)
			{
				Logger.User.Error(ex.Message);
				Environment.ExitCode = 1;
			}
			finally
			{
				// An abort always overrides earlier exit codes with 2, even when errors were also
				// reported.
				if (Abort)
				{
					// exit code 2 for USER INTERRUPT
					Environment.ExitCode = 2;
					this.Logger.User.Info(CLIStrings.UserAbortedJob);
				}
				else if (Environment.ExitCode == 0)
				{
					// A nonzero code set earlier (a failed workspace load or child job, say) is
					// kept. Only a clean code is replaced from the error count.
					Environment.ExitCode = HasErrors ? 1 : 0;
				}

				// && binds tighter than ||. The message is logged when errors were counted, or
				// when a nonzero exit code came from something other than an abort.
				if (HasErrors || !Abort && Environment.ExitCode != 0)
				{
					this.Logger.User.Info(CLIStrings.ErrorsReported );
				}

				Logger.User.Info(string.Format("-----{0}-----", CLIStrings.Done));
				
				// Notification runs after the exit code is final, since the Notifier is given
				// Environment.ExitCode. The job is closed only afterwards.
				if (mJob != null)
				{
					Notify();
					mJob.Close();
					mJob = null;
				}
				else if (mCompositionJob != null)
				{
					Notify();
					mCompositionJob = null;
				}
				if (mLogWriter != null)
				{
					mLogWriter.Flush();
					mLogWriter.Close();
				}
			}
		}

		#endregion

		#region Private Members

		/// <summary>
		/// Determine if a file is an Automap job file.
		/// </summary>
		/// <param name="file">The file to examine.</param>
		/// <returns>True if the file is an Automap job file.</returns>
		private static bool IsJobFile(string file)
		{
			return string.Compare(Path.GetExtension(file), Job.FileExtension, true) == 0;
		}

		private static bool IsCompositionJobFile(string file)
		{
			return string.Compare(Path.GetExtension(file), CompositionJob.FileExtension, true) == 0;
		}

		/// <summary>
		/// Create targets for the staging project based on those
		/// specified in the Automap job file.
		/// </summary>
		/// <returns>true if successful</returns>
		private bool CreateTargets(Project.Project proj, Job job)
		{
			bool result = true;

			IList requestedTargetNames = PublisherAppCLI.RequestedTargetNames;

			// if we have targets in the Job
			foreach (Target automapTarget in job.Targets)
			{
				if (Abort)
				{
					break;
				}

				if (!IsTargetSelected(automapTarget, requestedTargetNames))
				{
					continue;
				}

				if (new FormatInfo(automapTarget.FormatName, automapTarget.FormatType) == null)
				{
					string msg = Errors.FormatMissingFormat(automapTarget.FormatName);
					Logger.User.Error( msg);
					result = false;

					// Configuration stops at the first failing target. The later targets keep
					// their stationery settings, and the caller skips the build.
					break;
				}
				else
				{
					FormatTarget formatTarget = proj.TargetManager.FormatTargets.GetByName(automapTarget.Name);
					if (formatTarget == null)
					{
						Logger.User.Error(Errors.TargetMissingFromStationeryFormat(
							automapTarget.Name, job.ProjectPath));

						result = false;
						break;
					}

					// Only targets already present in the stationery can be configured. Job
					// targets are never created as new format targets here.
					if (formatTarget != null)
					{
						formatTarget.DeploySettingKey = automapTarget.DeployTarget;
						ApplyDeployScope(automapTarget.DeployScope, formatTarget);

						AddTargetSettings(automapTarget, formatTarget);
						AddTargetConditions(automapTarget, formatTarget);
						AddTargetVariables(automapTarget, formatTarget);
						AddMergeSettings(automapTarget, formatTarget);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Applies a job file's deploy scope to the staging target. Matching is case-insensitive, and a missing or
		/// unrecognized value is ignored -- the format's own default applies.
		/// </summary>
		private static void ApplyDeployScope(string value, FormatTarget formatTarget)
		{
			if (string.IsNullOrEmpty(value))
			{
				return;
			}

			if (string.Equals(value, "groups", StringComparison.OrdinalIgnoreCase))
			{
				formatTarget.DeployScope = DeployScope.Groups;
			}
			else if (string.Equals(value, "shell", StringComparison.OrdinalIgnoreCase))
			{
				formatTarget.DeployScope = DeployScope.Shell;
			}
			else if (string.Equals(value, "everything", StringComparison.OrdinalIgnoreCase))
			{
				formatTarget.DeployScope = DeployScope.Everything;
			}
		}

		private void AddMergeSettings(Target automapTarget, FormatTarget formatTarget)
		{
			if (Verbose)
			{
				string msg = CLIStrings.ApplyingMergeSettingsFormat(formatTarget.Name);
				Logger.User.Info(msg);
			}

			Project.MergeSettings settings = formatTarget.FormatConfiguration.MergeSettings;
			GroupManager groups = formatTarget.Project.GroupManager;

			settings.Title = automapTarget.MergeSettings.Title;

			// The stationery's merge nodes are replaced wholesale by the job's, not merged with
			// them.
			settings.Nodes.Clear();

			foreach (MergeNode mergeNode in automapTarget.MergeSettings.Nodes)
			{
				Project.MergeNode projMergeNode = GetProjectMergeNode(mergeNode, groups);
				if (projMergeNode != null)
				{
					settings.Nodes.Add(projMergeNode);
				}
			}
		}

		private Project.MergeNode GetProjectMergeNode(MergeNode mergeNode, GroupManager manager)
		{
			Project.MergeNode projMergeNode = null;

			if (mergeNode is TocMergeNode)
			{
				Project.TocMergeNode projTocMergeNode = new Project.TocMergeNode(mergeNode.Text);
				projMergeNode = projTocMergeNode;

				foreach (MergeNode subMergeNode in mergeNode.Nodes)
				{
					Project.MergeNode subNode = GetProjectMergeNode(subMergeNode, manager);
					if (subNode != null)
					{
						projTocMergeNode.Nodes.Add(subNode);
					}
				}
			}
			else if (mergeNode is GroupMergeNode)
			{
				// Check if group even exists. If not then
				// Don't create this node.
				GroupMergeNode groupMergeNode = mergeNode as GroupMergeNode;

				// The lookup goes by the node's text. The node's Title can differ from the group
				// name, which is why it is passed separately.
				Group group = GroupManager.GetGroupByName(manager.Nodes, mergeNode.Text);

				if (group != null)
				{
					// the group name of the merge node may not always coincide with the group's name.
					projMergeNode = new Project.GroupMergeNode(group, groupMergeNode.Title, groupMergeNode.Context);
				}
			}

			return projMergeNode;
		}
		
		private void AddTargetSettings(Target target, FormatTarget formatTarget)
		{
			if (Verbose)
			{
				string msg = CLIStrings.ApplyingFormatSettingsFormat(formatTarget.Name);
				Logger.User.Info(msg);
			}

			ConfigurationSettingCollection configSettings = formatTarget.Configuration.Settings;

			foreach (FormatSetting setting in target.Settings)
			{
				// Settings are upserted by name. Stationery values the job does not mention keep
				// their stationery values.
				ConfigurationSetting configSetting = configSettings[setting.Name];

				if (configSetting == null)
				{
					configSetting = new ConfigurationSetting(setting.Name, setting.Value);
					configSettings.Add(configSetting);
				}
				else
				{
					configSetting.Value = setting.Value;
				}
			}
		}

		private void AddTargetConditions(Target target, FormatTarget formatTarget)
		{
			if (Verbose)
			{
				string msg = CLIStrings.ApplyingConditionsFormat(formatTarget.Name);
				Logger.User.Info(msg);
			}

			Project.ConditionCollection formatConditions = formatTarget.Configuration.Conditions;

			// The expression options are copied only when the job declares an expression.
			// Otherwise the stationery's expression settings stand.
			if (target.Conditions.IsExpressionDeclared)
			{
				formatConditions.UseClassicConditions = target.Conditions.UseClassicConditions;
				formatConditions.UseDocumentExpression = target.Conditions.UseDocumentExpression;
				formatConditions.Expression= target.Conditions.Expression;
			}

			foreach (Condition condition in target.Conditions)
			{
				// Conditions are upserted by name. Visible, Passthrough and UseDocumentValue
				// always come from the job, even for existing conditions.
				Project.Condition formatCondition = formatConditions[condition.Name];
				if (formatCondition == null)
				{
					formatCondition = new Project.Condition();
					formatCondition.Name = condition.Name;
					formatConditions.Add(formatCondition);
				}

				formatCondition.Visible = condition.Visible;
				formatCondition.Passthrough = condition.Passthrough;
				formatCondition.UseDocumentValue = condition.UseDocumentValue;
			}
		}

		private void AddTargetVariables(Target target, FormatTarget formatTarget)
		{
			if (Verbose)
			{
				string msg = CLIStrings.ApplyingVariablesFormat(formatTarget.Name);
				Logger.User.Info(msg);
			}

			Project.VariableCollection formatVariables = formatTarget.Configuration.Variables;

			foreach (Variable variable in target.Variables)
			{
				// Variables are upserted by name, with the same rule as settings.
				Project.Variable formatVariable = formatVariables[variable.Name];

				if (formatVariable == null)
				{
					formatVariable = new Project.Variable(variable.Name, variable.Value, variable.UseDocumentValue);
					formatVariables.Add(formatVariable);
				}
				else
				{
					formatVariable.UseDocumentValue = variable.UseDocumentValue;
					formatVariable.Value = variable.Value;
				}
			}
		}

		/// <summary>
		/// Given an Automap group node, generate the proper Project document group node and all of it's children.
		/// </summary>
		/// <param name="group">The Automap group node containing the documents.</param>
		/// <param name="projGroup">The Project group containing the documents.</param>
		private void AddDocuments(GroupNode group, Project.Documents.Group projGroup)
		{
			NodeCollection children;

			// Check if this group has a script associated with it.
			if (group.Script != null && group.Script != string.Empty)
			{
				children = new NodeCollection();
				string directory = FileUtil.GetDirectoryName(projGroup.Project.Path);
				// if it does, then execute it to get the child nodes.
				group.GetDocuments(children, directory);
			}
			else
			{
				children = group.Nodes;				
			}

			foreach (Node childNode in children)
			{
				if (childNode is DocumentNode)
				{
					DocumentNode docNode = childNode as DocumentNode;
					projGroup.Nodes.Add(new Project.Documents.Document(docNode.Path, "normal", true));
				}
				else if (childNode is GroupNode)
				{
					GroupNode groupNode = childNode as GroupNode;
					Project.Documents.Group projSubGroup = new Project.Documents.Group(groupNode.Name, "normal", true);
					projGroup.Nodes.Add(projSubGroup);

					AddDocuments(groupNode, projSubGroup);
				}
			}
		}

		/// <summary>
		/// Copy the document groups in the Automap job file to the staging project.
		/// </summary>
		/// <param name="proj">The project to add documents to.</param>
		/// <param name="job">The Automap job containing documents.</param>
		private void AddDocuments(Project.Project proj, Job job)
		{
			foreach (Node childNode in job.Documents)
			{
				// Only groups at the top level are copied. Loose documents at the job's root are
				// not added.
				if (childNode is GroupNode)
				{
					GroupNode groupNode = childNode as GroupNode;
					Project.Documents.Group projGroup = new Project.Documents.Group(groupNode.Name, "normal", true);
					proj.GroupManager.Nodes.Add(projGroup);

					AddDocuments(groupNode, projGroup);

				}
			}
		}

		/// <summary>
		/// Build a project (execute build instructions).
		/// </summary>
		/// <param name="job"></param>
		private void BuildProject(Job job)
		{
			try
			{
				mProject = job.GetProject();
		
				if (mProject == null)
				{
					string message = Errors.UnableToOpenProjectFormat(job.ProjectPath);
					Logger.User.Error(message);
					return;
				}
			}
			catch (Exception e)
			{
				// These open failures are logged and end the build without an exception. Any other
				// exception type propagates to Process.
				if (e is ProjectConversionException ||
                    e is IncompatibleProjectException ||
				    e is FileNotFoundException ||
				    e is IOException ||
				    e is UnauthorizedAccessException)
				{
                    string message = Errors.UnableToOpenProjectFormat(job.ProjectPath) + Environment.NewLine + "\t" + e.Message;
					Logger.User.Error(message);
					return;
				}
				else
				{
					throw;
				}
			}

			try
			{
				if (mProject != null)
				{
					// run the full sync command by default -- this will allow us to pick up new files and 
					// update existing files that we may have that the local project doesn't yet know about...
					// However, only run this if it needs it!
					if (mProject.NeedsSynchronization)
					{
						using (IProgress progress = new Progress())
						{
							try
							{
								mProject.Synchronize(mProject.Origin.File,
									new ProjectSynchronizationSettings(),
									progress,
									Logger);
							}
							catch (Exception e1)
							{
								Console.WriteLine(e1.Message);
								// don't use it
							}

							// Try to save it if we can.  If not, don't worry about it, go ahead and use what's in
							// memory.
							try
							{
								mProject.Save();
							}
							catch 
							{
								// don't worry about it....
							}
						}
					}
				}

				// The job's pre-build script runs after any synchronization, so it sees the
				// synchronized project.
				RunScript(null, this.mJob.PreBuildScript, ScriptAction.PreBuild);

				//subscribe to project logging event
				if (mProject != null)
				{
					mProject.Logger.LogEntryAppended += ProjectLogHandler;
				}
				
				//build selected targets only
				if (job.Targets.Count > 0)
				{
					if (mProject != null)
					{
						FormatTargetCollection targets = GetBuildableTargets(job, mProject);
						if (targets.Count == 0)
						{
							Logger.User.Error(Errors.NoTargetsSelected);
							return;
						}

						//For AW-2499 fix (Build Selected Templates -l option was not used in AM CLI)
						ScanDocuments(targets[0]);
					
						BuildTargets(targets);
					}
				}
				else
				{
					// Use the original API to build
					BuildProject(mProject);
				}
			}
			finally
			{
                // The post-build script runs even when the build failed or returned early, because
                // it sits in the finally block.
                RunScript(null, mJob.PostBuildScript, ScriptAction.PostBuild);
				mProject.Logger.LogEntryAppended -= ProjectLogHandler;
			}
		}

		private FormatTargetCollection GetBuildableTargets(Job job, Project.Project project)
		{
			FormatTargetCollection projTargets = new FormatTargetCollection();

			FormatTargetCollection formatTargets = project.TargetManager.FormatTargets;

			IList requestedTargetNames = PublisherAppCLI.RequestedTargetNames;

			if (requestedTargetNames != null)
			{
				foreach (string testName in requestedTargetNames)
				{
					// Each requested name missing from the job is reported. Building still goes on
					// with the names that do match.
					if (GetJobTargetByName(job, testName) == null)
					{
						Logger.User.Error(ErrorStrings.TargetNotFoundFormat(testName));
					}
				}
			}

			foreach (Target jobTarget in job.Targets)
			{
				// check each candidate  --targetnames override the Build bit
				if (IsTargetSelected(jobTarget, requestedTargetNames))
				{
					FormatTarget formatTarget = formatTargets.GetByName(jobTarget.Name);
					if (formatTarget != null)
					{
						projTargets.Add(formatTarget);
					}
				}
			}
			return projTargets;
		}

		private static bool IsTargetSelected(Target jobTarget, IList requestedTargetNames)
		{
			// With no --targetnames, a job target's own Build flag decides. Once names are given
			// they override that flag, compared case-insensitively.
			if (requestedTargetNames == null)
				return jobTarget.Build;

			foreach (string testName in requestedTargetNames)
			{
				if (string.Compare(jobTarget.Name, testName, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return true;
				}
			}

			return false;
		}

		private static Target GetJobTargetByName(Job job, string name)
		{
			foreach (Target jobTarget in job.Targets)
			{
				if (string.Compare(jobTarget.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return jobTarget;
				}
			}
			return null;
		}

		/// <summary>
		/// Run the given script if not empty.
		/// </summary>
		/// <param name="formatTarget">Format target this script is associated with; may be null</param>
		/// <param name="script">The script to run.</param>
		/// <param name="action">What script is associated with (PreBuild, PostBuild, or PreDeploy); used to constrain what commands can be run</param>
		/// <returns>true if script was run and exit code returned 0</returns>
		private bool RunScript(FormatTarget formatTarget, string script, ScriptAction action)
		{
			// An abort or an empty script counts as "not run", and false is returned.
			if (Abort || script == null || script == string.Empty)
			{
				return false;
			}

			bool success = true;

			StringBuilder scriptText = new StringBuilder(script.Length);
            scriptText.Append(script);

			if (script != null && script != string.Empty)
			{
				success = Script.RunScript(Script.CreateProcess(
                    mJob,
					FileUtil.GetDirectoryName(mProject.Path),
					mProject,
                    formatTarget,
                    scriptText, action));
			}

            return success;
		}


		/// <summary>
		/// Looks for the staging directory either from the command line, the job's
		/// workspace, or the global setting.
		/// </summary>
		/// <returns>The staging directory</returns>
		private string GetStagingDirectory()
		{
			string stagingDir;

			// Priority order for the staging folder: --stagingdir first, then the job's named
			// workspace, then the global preference.
			if (sStagingDirOption.Matched)
			{
				stagingDir = sStagingDirOption.Arg;

				Logger.User.Info(string.Format("Staging folder (--stagingdir): {0}", stagingDir));
			}
			else
			{
				AutomapWorkspace workspace;
				try
				{
					workspace = FindJobWorkspace();
				}
				catch (Exception e)
				{
					Logger.User.Error(e.Message);
					Environment.ExitCode = 1;
					// Null tells ProcessStationeryJob the error has already been logged and the
					// exit code set.
					return null;
				}

				// A job file tied to a named workspace takes the staging folder that workspace names.
				if (workspace != null && !string.IsNullOrWhiteSpace(workspace.StagingDirectory))
				{
					stagingDir = workspace.StagingDirectory;
					Logger.User.Info(string.Format("Staging folder of the '{0}' workspace: {1}", workspace.Name, stagingDir));
				}
				else
				{
					// The job names no workspace: use the global staging folder.
					AutomapPreferences autoPref = SyveTiaContainerApplication.GetService<AutomapPreferences>();

					stagingDir = autoPref.StagingDirectory;
					Logger.User.Info(string.Format("Staging folder: {0}", stagingDir));
				}
			}

			try
			{
				// The staging folder is created on demand. Creation failures surface as an
				// exception carrying the underlying message.
				if ( !LongPathIO.DirectoryExists( stagingDir ) )
				{
					LongPathIO.CreateDirectory( stagingDir );
				}
			}
			catch (Exception e)
			{
				throw new Exception("Unable to create staging directory: " + e.Message);
			}

			return stagingDir;
		}

		/// <summary>The named workspace the current job file belongs to, or null when it names none.</summary>
		private AutomapWorkspace FindJobWorkspace()
		{
			// A job with no path cannot belong to any workspace.
			if (mJob == null || string.IsNullOrEmpty(mJob.Path))
				return null;
			return AutomapWorkspaceRegistry.FindForJobFile(AutomapWorkspaceRegistry.Load(), mJob.Path);
		}

		/// <summary>
		/// Load the workspace deploy-settings file (or the inline settings) the job's workspace names and add them
		/// as fallback deploy settings.
		/// </summary>
		/// <returns>False when the workspace's settings could not be loaded; the caller fails the job.</returns>
		private bool ApplyWorkspaceDeploySettings(string jobFile)
		{
			try
			{
				AutomapWorkspaceManifest manifest = AutomapWorkspaceManifest.FindForJobFile(jobFile);
				if (manifest != null && manifest.HasDeploySettings)
				{
					DeploySettingCollection fromFile = manifest.LoadDeploySettingsFile();

					if (manifest.InlineDeploySettings.Count > 0)
						Logger.User.Info(string.Format("Using the workspace destinations in '{0}'.", manifest.Path));

					if (fromFile != null)
						Logger.User.Info(string.Format("Using the workspace deploy settings file '{0}' (named in '{1}').", manifest.DeploySettingsPath, manifest.Path));

					// Inline workspace destinations are added before those from the settings file.
					// Both are fallbacks, taking effect only where no earlier setting exists.
					AddFallbackDeploySettings(manifest.InlineDeploySettings, manifest.InlineSource);
					AddFallbackDeploySettings(fromFile, manifest.DeploySettingsSource);
				}
			}
			catch (Exception e)
			{
				Logger.User.Error(e.Message);
				Environment.ExitCode = 1;
				return false;
			}

			return true;
		}

		/// <summary>
		/// AW-2713: a job file can ask for a clean before publish.
		/// </summary>
		protected override void OnPreDeployTarget(DeployTaskEventArgs args)
		{
			base.OnPreDeployTarget(args);

			// A clean is done only when the base handler left the task unhandled. It then replaces
			// the deploy, and its result becomes the task's success.
			if (!args.Handled && mJob != null)
			{
				Target jobTarget = mJob.Targets[args.Task.Target.Name];
				if (jobTarget != null && jobTarget.CleanOutput)
				{
					args.Success = args.Task.Clean();
					args.Handled = true;
				}
			}
		}

		/// <summary>
		/// Publish the specified job file. This method expects the file to be a
		/// valid job file.
		/// </summary>
		/// <param name="jobFile">The job file to process.</param>
		private void ProcessJob(string jobFile)
		{
			ProcessIDFile lockFile = null;
			try
			{
				mJob = new Job(jobFile);

				// Command line order is [ acs settings [ cmdline acs commands] ]
				if (mJob.InlineDeploySettings != null && mJob.InlineDeploySettings.Count > 0)
					AddInlineDeploySettings(mJob.InlineDeploySettings, string.Format("the job file '{0}'", jobFile));

				lockFile = new ProcessIDFile(mJob);
				try
				{
					// 'CreateText()' raise exception if can not access path since it's in %programfiles% folder...
					FileInfo logFile = new FileInfo(Path.Combine(FileUtil.GetDirectoryName(jobFile), mJob.Info.LogFileName));
					mLogWriter = logFile.CreateText();
				}
				catch (Exception ex)
				{
					Logger.User.Error(string.Format("{0}\r\n\t{1}", Errors.UnableCreateLogFile, ex.Message));
				}

				// The log writer is opened before the lock is tried. The "already running" error
				// therefore still reaches this job's log file when it could be created.
				if (!lockFile.TryAcquire(out var replacedStaleLock))
				{
					// Another process is already running this job.
					Logger.User.Error(Errors.AlreadyRunning);
					// The lock is held by the other process, so lockFile is cleared here. The
					// finally block then skips Clean and leaves that process's file in place.
					lockFile = null;                                    // the file is the other process's, so this one must not be removed
					return;
				}
				if (replacedStaleLock)
					Logger.User.Warn(Errors.StaleLockReplacedFormat(lockFile.Path));

				mJobWarningCount = 0;
				mJobErrorCount = 0;

				// Frame the run's log lines, marking where the run began and how it ended.
				JobLogFraming jobFraming = JobLogFraming.Begin(Logger.User.Info, "Publishing", mJob.Name);
				try
				{

					if (!ApplyWorkspaceDeploySettings(jobFile))
						return;

					if (mJob.Info.BasedOnProject && !mJob.Info.UseAsStationery)
					{
						BuildProject(mJob);
					}
					else
					{
						ProcessStationeryJob();
					}
				}
				finally
				{
					jobFraming.End(Logger.User.Info, string.Format("{0} warning(s), {1} error(s) reported.", mJobWarningCount, mJobErrorCount));
				}
			}
			finally
			{
				// This runs on every exit path once the lock was acquired, including the early
				// returns and exceptions below. The lock file is never left behind by this run.
				lockFile?.Clean();
			}
		}

		private void ProcessCompositionJob(string compositionJobFile)
		{
			ProcessIDFile lockFile = null;
			try
			{
				try
				{
					mCompositionJob = new CompositionJob(compositionJobFile);
				}
				catch (Exception ex)
				{
					Logger.User.Error(ex.Message);
					Environment.ExitCode = 1;
					return;
				}

				lockFile = new ProcessIDFile(mCompositionJob);

				try
				{
					FileInfo logFile = new FileInfo(Path.Combine(FileUtil.GetDirectoryName(compositionJobFile), mCompositionJob.LogFileName));
					mLogWriter = logFile.CreateText();
				}
				catch (Exception ex)
				{
					Logger.User.Error(string.Format("{0}\r\n\t{1}", Errors.UnableCreateLogFile, ex.Message));
				}

				if (!lockFile.TryAcquire(out var replacedStaleLock))
				{
					Logger.User.Error(Errors.AlreadyRunning);
					// As in ProcessJob, the lock is cleared so the finally block does not remove a
					// file owned by a running process.
					lockFile = null; // Do not remove another running process' file.
					return;
				}
				if (replacedStaleLock)
					Logger.User.Warn(Errors.StaleLockReplacedFormat(lockFile.Path));

				if (!ApplyWorkspaceDeploySettings(compositionJobFile))
					return;

				// Child project jobs get the run-wide command-line switches and the inline deploy settings
				// handed to this run.
				string consolePath = Assembly.GetEntryAssembly().Location;
				List<string> sharedArguments = new List<string>();
				// The shared arguments include --nonotify and --stagingdir when matched, through
				// the override below.
				AddRunWideSwitchArguments(sharedArguments);
				var runner = new CompositionJobRunner(Logger, null, CliInlineDeploySettings, CliInlineDeploySettingSources,
					PublisherAppCLI.DryRunRequested, sharedArguments);

				int exitCode;
				using (new CaptureProcessLogEvents(Logger))
				{
					exitCode = runner.Run(mCompositionJob, consolePath);
				}

				// The child runner's code is taken only when nothing earlier in this run already
				// failed, so the first failure code wins.
				if (Environment.ExitCode == 0 && exitCode != 0)
				{
					Environment.ExitCode = exitCode;
				}
			}
			finally
			{
				lockFile?.Clean();
			}
		}

		/// <summary>
		/// A job file can suppress reports even when the command line does not.
		/// </summary>
		protected override bool SkipReportsRequested { get { return base.SkipReportsRequested || (mJob != null && mJob.SkipReports); } }

		/// <summary>
		/// Adds this runner's own matched switches to the run-wide argument list.
		/// </summary>
		protected override void AddRunWideSwitchArguments(IList<string> arguments)
		{
			base.AddRunWideSwitchArguments(arguments);

			// Only switches the user actually gave are forwarded. An unmatched --stagingdir does
			// not pass its default on.
			AddMatchedSwitchArgument(arguments, sNoNotify);
			AddMatchedSwitchArgument(arguments, sStagingDirOption);
		}

		public override bool Verbose
		{
			get
			{
				// Verbose output needs both the command-line flag and, when a job is loaded, the
				// job's own VerboseLogging setting.
				return base.Verbose && (mJob == null || mJob.VerboseLogging);
			}
		}

		protected override void OnPreBuildTarget(FormatTarget formatTarget)
		{
			// The base hook runs first, then the target's own pre-build script.
			base.OnPreBuildTarget(formatTarget);

			// See if we have per-target pre-build scripts
			if (mJob != null)
			{
				Target jobTarget = mJob.Targets[formatTarget.Name];
				if (jobTarget != null)
				{
					RunScript(formatTarget, jobTarget.PreBuildScript, ScriptAction.PreBuild);
				}
			}
		}

		protected override void OnPostBuildTarget(FormatTarget formatTarget)
		{
			if (mJob != null)
			{
				Target jobTarget = mJob.Targets[formatTarget.Name];
				if (jobTarget != null)
				{
					// The target's post-build script runs before the base hook, mirroring the
					// pre-build order.
					RunScript(formatTarget, jobTarget.PostBuildScript, ScriptAction.PostBuild);
				}
			}

			base.OnPostBuildTarget(formatTarget);
		}

		protected override void OnLogEntryAppended(LogEntry logEntry)
		{
			string msg = NormalizeLogMessage(logEntry.Message);

			// Entries whose message normalizes to null are dropped, except errors. An error is
			// still counted and written with an empty message.
			if (msg == null && logEntry.Severity != Severity.Error)
			{
				return;
			}

			// These counters feed the summary line written when JobLogFraming ends in ProcessJob.
			// They are reset after the lock is acquired.
			if (logEntry.Severity == Severity.Error)
			{
				mJobErrorCount++;
			}
			else if (logEntry.Severity == Severity.Warning)
			{
				mJobWarningCount++;
			}

			if (mLogWriter != null)
			{
				if (logEntry.Severity == Severity.Error)
				{
					mLogWriter.WriteLine(string.Format("{0} {1}",Messages.Error,  (msg ?? string.Empty)));
				}
				else if (logEntry.Severity == Severity.Warning)
				{
					mLogWriter.WriteLine(string.Format("{0} {1}", Messages.Warn,  msg));
					mLogWriter.Flush();
				}
				else
				{
					mLogWriter.WriteLine(msg);
					mLogWriter.Flush();
				}
			}

			base.OnLogEntryAppended(logEntry);
		}
	
		private void Notify()
		{
			if (mJob != null || mCompositionJob != null)
			{
				// Do not send email notification on request
				if (!sNoNotify.Matched)
				{
					// Preferences are loaded fresh on each run, so edits to the email setting
					// apply without a restart.
					EmailPrefs emailPrefs = new EmailPrefs();
					emailPrefs.Load();

					if (emailPrefs.EnableNotificaton)
					{
                        Notifier notifyMe = (mJob != null) ? new Notifier(mJob, Environment.ExitCode) : new Notifier(mCompositionJob, Environment.ExitCode);
						notifyMe.Send();
					}
				}
			}
		}
		/// <summary>
		/// Publish using stationery project.
		/// </summary>
		private void ProcessStationeryJob()
		{
			StringBuilder stringBuilder = new StringBuilder();

			string stagingDir = GetStagingDirectory();

			if (stagingDir == null)
			{
				// this is the case that encountered an error reading workspace setting.
				// We have already logged the cause in GetStagingDirectory.
				return;
			}

			// A blank name would make the project directory the staging root itself, which the
			// delete below must never hit.
			if (String.IsNullOrWhiteSpace(mJob.Name))
			{
				Logger.User.Error(Errors.InvalidJobNameFormat(stagingDir));
				return;
			}

			// create a directory using job name 			
			string projectDirectory = Path.Combine(stagingDir, mJob.Name);
			string projName = string.Format("{0}{1}", mJob.Name, SyveTia.Publish.Core.Project.Project.ExpressProjectExtension);
			string projPath = Path.Combine(projectDirectory, projName);

			try
			{
				if ( LongPathIO.DirectoryExists( projectDirectory ) )
				{
					// Safety net for AW-1801. If the computed project directory is not a strict subdirectory of the
					// staging directory (e.g., empty job name resolving to the staging directory itself, or any
					// absolute path escaping the staging root), deleting it would wipe unrelated on-disk content.
					// The empty-name case is already rejected upstream, but this guards against future regressions.
					if ( !IsStrictStagingSubdirectory( stagingDir, projectDirectory ) )
					{
						Logger.User.Error( Errors.InvalidJobNameFormat( stagingDir ) );
						return;
					}

					Logger.User.Info( CLIStrings.DeletingProjDirectoryFormat(projectDirectory));

					// The previous run's staging project is removed before the stationery is
					// copied again.
					FileUtil.DeleteDirectory(projectDirectory, true, false);
				}
			}
			catch (Exception e)
			{
				stringBuilder.Length = 0;
				stringBuilder.Append(Errors.ErrorDeletingDirectoryFormat(projectDirectory));
				stringBuilder.AppendFormat("{0}\t{1}", Environment.NewLine, e.Message);
				Logger.User.Error(stringBuilder.ToString());
				return;
			}

			stringBuilder.Length = 0;
			stringBuilder.Append(Strings.CreatingProjectFormat(projPath));

			Logger.User.Info(stringBuilder.ToString());

			try
			{
				ProjectManager disambiguator = SyveTiaContainerApplication.GetService<ProjectManager>();

				using (Progress cliProgress = new Progress())
				{
					mProject = disambiguator.NewProject(mJob.ProjectPath, projPath, cliProgress);
				}
			}
			catch (Exception e)
			{
				stringBuilder.Length = 0;
				stringBuilder.Append(Errors.UnableCreateProjectFormat(projPath));
				stringBuilder.AppendFormat("{0}\t{1}", Environment.NewLine, e.Message);
				Logger.User.Error(stringBuilder.ToString());								
				stringBuilder.Length = 0;
				return;
			}

			// The project log is subscribed before the first save, so save-time messages reach the
			// job log.
			mProject.Logger.LogEntryAppended += ProjectLogHandler;
			// The identity root is the job file's folder, resolved against the current directory.
			mProject.IdentityRoot = GetIdentityRoot(mJob);
			mProject.Save();

			AddDocuments(mProject, mJob);

			if (CreateTargets(mProject, mJob))
			{
				// save it out so that we don't lose the targets
				mProject.Save();

				//check for a specific target...
				FormatTargetCollection targets = GetBuildableTargets(mJob, mProject);
				if (targets.Count == 0)
				{
					Logger.User.Error(Errors.NoTargetsSelected);
					mProject.Logger.LogEntryAppended -= ProjectLogHandler;
					mProject.Close();
				}
				else
				{
					ScanDocuments(targets[0]);

					// Always save the project...  This is needed b/c the project will have updated
					// copies of the link class ids.
					mProject.Save();

					// Prebuild script
					RunScript(null, this.mJob.PreBuildScript, ScriptAction.PreBuild);

					// build the project...
					BuildTargets(targets);

					mProject.Logger.LogEntryAppended -= ProjectLogHandler;


					// Postbuild script
					RunScript(null, this.mJob.PostBuildScript, ScriptAction.PostBuild);

					mProject.Close();																				   
				}
			}
			
			// The temporary staging project is removed only under the same strict-subdirectory
			// rule used for the earlier delete.
			if (SyveTiaContainerApplication.GetService<AutomapPreferences>().RemoveTempFiles &&
					IsStrictStagingSubdirectory(stagingDir, projectDirectory))
			{
				FileUtil.DeleteDirectory(projectDirectory, true, false);
			}
		}

		/// <summary>
		/// Computes the project identity root: the directory of the job file, resolved
		/// against the current directory.
		/// </summary>
		private static string GetIdentityRoot(Job job)
		{
			return FileUtil.GetDirectoryName(FileUtil.GetAbsoluteFrom(job.Path, Environment.CurrentDirectory, FileAttributes.Directory));
		}

		/// <summary>
		/// Safety net for AW-1801: returns true only if <paramref name="projDirectory"/> is a strict
		/// subdirectory of <paramref name="stagingDir"/>. Returns false when either argument is invalid,
		/// when the two paths are equal, or when the resolved projDirectory escapes the staging directory
		/// via an absolute path (e.g. <c>jobName = "C:\Users\victim\Desktop"</c>). Both paths are
		/// canonicalized via <see cref="Path.GetFullPath(string)"/> and compared case-insensitively.
		/// </summary>
		private static bool IsStrictStagingSubdirectory( string stagingDir, string projDirectory )
		{
			// A null or empty path on either side is never treated as a subdirectory.
			if ( string.IsNullOrEmpty( stagingDir ) || string.IsNullOrEmpty( projDirectory ) )
			{
				return false;
			}

			try
			{
				char[] trim = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
				// Trailing separators are trimmed from both paths so that "C:\Stage\" and
				// "C:\Stage" compare as equal in the checks below.
				string stagingFull = Path.GetFullPath( stagingDir ).TrimEnd( trim );
				string projectFull = Path.GetFullPath( projDirectory ).TrimEnd( trim );

				// A project directory equal to the staging directory itself is rejected. Deleting
				// it would remove the whole staging root.
				if ( string.Equals( stagingFull, projectFull, StringComparison.OrdinalIgnoreCase ) )
				{
					return false;
				}

				// Appending the separator before the prefix test keeps sibling folders out. With
				// staging "C:\Stage", the path "C:\Stage2\Job" fails because it does not start
				// with "C:\Stage\", while "C:\Stage\Job" passes.
				return projectFull.StartsWith( stagingFull + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase );
			}
			catch
			{
				// GetFullPath throws on malformed paths. Any such failure answers false, so the
				// caller skips the delete instead of acting on a path it could not resolve.
				return false;
			}
		}



		/// <summary>
		/// Called when the CLI is aborted (CTRL+C pressed, or the task killed).
		/// </summary>
		protected override void OnAbort()
		{
			// For automap, we overide processed from PublisherAppCLI, hence we set 
			// our own Abort property
			Globals.Abort = true;
		}		
		#endregion
	}
}
