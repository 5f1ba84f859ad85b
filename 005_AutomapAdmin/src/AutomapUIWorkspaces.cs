using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using SyveTia.Common;
using SyveTia.Automap.Core;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Deployment;

namespace AutomapAdmin
{
	/// <summary>
	/// Workspaces as the administrator sees them: the registry of named
	/// workspaces, with the Default workspace -- the "main job folder" --
	/// synthesized from <see cref="AutomapUIPrefs.JobDir"/> and the staging
	/// directory. The registry holds only the named workspaces.
	/// </summary>
	public static class AutomapUIWorkspaces
	{
		private static List<AutomapWorkspace> sNamed;
		private static string sLoadError;

		private static event EventHandler sChanged;

		/// <summary>
		/// Raised when a named-workspace operation -- Activate, Store, Remove --
		/// changes anything All can observe, and when Refresh finds that the
		/// registry changed; subscribers refresh on it.
		/// </summary>
		public static event EventHandler Changed
		{
			add { sChanged += value; }
			remove { sChanged -= value; }
		}

		/// <summary>
		/// Named workspaces that currently exist, in registry order.
		/// </summary>
		private static List<AutomapWorkspace> Named
		{
			get
			{
				if (sNamed == null)
				{
					try
					{
						// Loaded once and cached; Refresh or a mutation replaces the cache.
						sNamed = AutomapWorkspaceRegistry.Load();
					}
					catch (Exception ex)
					{
						// Fall back to none; keep the problem so the notice can
						// show it instead of letting the list look empty.
						sNamed = new List<AutomapWorkspace>();
						sLoadError = ex.Message;
					}
				}
				return sNamed;
			}
		}

		/// <summary>
		/// The Default workspace, rebuilt from settings each time it is read.
		/// </summary>
		public static AutomapWorkspace Default
		{
			get
			{
				var prefs = SyveTiaContainerApplication.GetService<AutomapPreferences>();
				// The empty name marks the Default workspace; it is never stored in the registry.
				return new AutomapWorkspace(string.Empty, AutomapUIPrefs.JobDir, prefs.StagingDirectory);
			}
		}

		/// <summary>
		/// Every workspace, Default first, as detached snapshots.
		/// </summary>
		public static List<AutomapWorkspace> All
		{
			get
			{
				var all = new List<AutomapWorkspace> { Default };
				foreach (var workspace in Named)
				{
					// Clones so callers cannot change the cached registry entries by editing what
					// they receive.
					all.Add(workspace.Clone());
				}
				return all;
			}
		}

		public static bool HasNamedWorkspaces
		{
			get { return Named.Count > 0; }
		}

		/// <summary>
		/// The workspace a new job in <see cref="AutomapUIPrefs.ActiveWorkspace"/>
		/// belongs to -- Default when none is active. A snapshot.
		/// </summary>
		public static AutomapWorkspace Active
		{
			get
			{
				var named = FindNamed(AutomapUIPrefs.ActiveWorkspace);
				// An active name that no longer matches a named workspace falls back to Default.
				return named == null ? Default : named.Clone();
			}
		}

		/// <summary>
		/// A load problem worth a one-time notice: the registry could not be read
		/// while no workspace loaded, so the list would otherwise look empty and
		/// saving there would replace the bad file. Returns the problem once,
		/// then null.
		/// </summary>
		public static string TakeLoadError()
		{
			// A load error is only reported while the list is empty; once workspaces exist the
			// stored message is kept but never returned.
			if (Named.Count > 0)
			{
				return null;
			}
			string problem = sLoadError;
			sLoadError = null;
			return problem;
		}

		/// <summary>
		/// The closest match to a job file this administrator knows: the
		/// workspace whose jobs folder contains it, e.g., one chosen via the
		/// standard Browse dialog. Falls back to <see cref="Active"/> for
		/// files in no known workspace.
		/// </summary>
		public static AutomapWorkspace ForJob(string jobPath)
		{
			if (!string.IsNullOrEmpty(jobPath))
			{
				// Default is checked first, so a file inside both Default and a named workspace
				// resolves to Default.
				foreach (var workspace in All)
				{
					if (workspace.Contains(jobPath))
					{
						return workspace;
					}
				}
			}
			return Active;
		}

		public static string GetDisplayName(AutomapWorkspace workspace)
		{
			return workspace.DisplayName;
		}

		public static bool IsActive(AutomapWorkspace workspace)
		{
			return string.Equals(workspace.Name, Active.Name, StringComparison.OrdinalIgnoreCase);
		}

		public static void Activate(AutomapWorkspace workspace)
		{
			AutomapUIPrefs.ActiveWorkspace = workspace.Name;
			AutomapUIPrefs.Flush();
			OnChanged();
		}

		/// <summary>
		/// Save a workspace. A changed name is a rename (the folders are the
		/// file's identity, so moving them is the caller's job); renaming the
		/// active workspace carries the active pointer along. The Default
		/// workspace is not a record -- it is settings -- so saving it writes
		/// JobDir and the staging setting instead.
		/// </summary>
		/// <param name="originalName">The name being edited, or null for a new workspace.</param>
		public static void Store(string originalName, AutomapWorkspace workspace)
		{
			// Captured before saving, because after a rename the old name no longer matches any
			// workspace.
			bool wasActive = originalName != null
				&& string.Equals(Active.Name, originalName, StringComparison.OrdinalIgnoreCase);

			if (workspace.IsDefault)
			{
				var prefs = SyveTiaContainerApplication.GetService<AutomapPreferences>();
				// Setting JobDir raises JobsDirectoryChanged when the folder differs, ignoring
				// case.
				AutomapUIPrefs.JobDir = workspace.JobsDirectory;
				prefs.StagingDirectory = workspace.StagingDirectory;
				AutomapUIPrefs.Flush();
				prefs.Flush();
			}
			else
			{
				string problem = null;
				sNamed = AutomapWorkspaceRegistry.Update(named =>
				{
					// Validated inside the update against the list just read from the file, so a
					// concurrent change made elsewhere is checked too.
					problem = AutomapWorkspaceRegistry.Validate(workspace, originalName,
						AutomapUIWorkspaces.WithDefault(named));
					if (problem != null)
					{
						// Returning false tells the update not to write; the problem is rethrown
						// after the update returns.
						return false;
					}
					// An original name that is not found is treated as new and appended.
					int index = originalName == null ? -1
						: named.FindIndex(w => string.Equals(w.Name, originalName, StringComparison.OrdinalIgnoreCase));
					if (index >= 0)
					{
						named[index] = workspace.Clone();
					}
					else
					{
						named.Add(workspace.Clone());
					}
					return true;
				});
				if (problem != null)
				{
					OnChanged(); // refresh from the file that actually exists
					throw new InvalidOperationException(problem);
				}
				if (wasActive)
				{
					AutomapUIPrefs.ActiveWorkspace = workspace.Name;
					AutomapUIPrefs.Flush();
				}
			}
			OnChanged();
		}

		public static void Remove(AutomapWorkspace workspace)
		{
			if (workspace.IsDefault)
			{
				return;
			}
			bool wasActive = IsActive(workspace);
			// Name match ignores case, so every entry differing only by case is removed.
			sNamed = AutomapWorkspaceRegistry.Update(named =>
				named.RemoveAll(w => string.Equals(w.Name, workspace.Name, StringComparison.OrdinalIgnoreCase)) > 0);
			if (wasActive)
			{
				// The removed workspace can no longer be active, so the pointer falls back to
				// Default.
				AutomapUIPrefs.ActiveWorkspace = string.Empty;
				AutomapUIPrefs.Flush();
			}
			OnChanged();
		}

		/// <summary>
		/// The shared problem with saving a workspace, or null if it can be
		/// saved. For editors to validate against the live list without saving.
		/// </summary>
		public static string Validate(AutomapWorkspace workspace, string originalName)
		{
			return AutomapWorkspaceRegistry.Validate(workspace, originalName, All);
		}

		/// <summary>
		/// Deploy locations of the job's workspace: its manifest, or the active
		/// workspace when no job is open.
		/// </summary>
		public static DeploySettingCollection GetDeploySettings(string jobPath)
		{
			DeploySettingCollection settings;
			string problem;
			// The problem is dropped; failures and a missing manifest both return null.
			TryGetDeploySettings(jobPath, out settings, out problem);
			return settings;
		}

		/// <summary>
		/// The workspace's shared Deploy Locations together with the
		/// machine-local ones, each description a standalone problem with what
		/// it reads. The warnings are advisory -- the lists are returned either way.
		/// </summary>
		public static List<string> ReadSharedDeploySettings(string jobPath,
			out DeploySettingCollection workspaceSettings,
			out DeploySettingCollection localSettings)
		{
			var problems = new List<string>();
			string problem;
			if (!TryGetDeploySettings(jobPath, out workspaceSettings, out problem))
			{
				problems.Add(problem);
			}
			if (!SyveTiaContainerApplication.GetService<PublisherPreferences>().TryGetDeploySettings(out localSettings, out problem))
			{
				problems.Add(problem);
			}
			return problems;
		}

		private static bool TryGetDeploySettings(string jobPath, out DeploySettingCollection settings, out string problem)
		{
			settings = null;
			problem = null;
			try
			{
				var manifest = string.IsNullOrEmpty(jobPath)
					? AutomapWorkspaceManifest.FindForDirectory(Active.JobsDirectory)
					: AutomapWorkspaceManifest.FindForJobFile(jobPath);
				settings = manifest == null ? null : manifest.LoadDeploySettings();
				return true;
			}
			catch (Exception ex)
			{
				problem = ex.Message;
				return false;
			}
		}

		/// <summary>
		/// Reload named workspaces that changed in the registry file.
		/// </summary>
		public static void Refresh()
		{
			List<AutomapWorkspace> current;
			try
			{
				current = AutomapWorkspaceRegistry.Load();
			}
			catch (Exception)
			{
				// Keep what we have; the next mutation reports the problem.
				return;
			}
			// Compares names and folders in order with exact casing, so reordering or recasing
			// counts as a change.
			if (!SameWorkspaces(current, Named))
			{
				sNamed = current;
				OnChanged();
			}
		}

		private static List<AutomapWorkspace> WithDefault(List<AutomapWorkspace> named)
		{
			var all = new List<AutomapWorkspace> { Default };
			all.AddRange(named);
			return all;
		}

		private static bool SameWorkspaces(List<AutomapWorkspace> left, List<AutomapWorkspace> right)
		{
			if (left.Count != right.Count)
			{
				return false;
			}
			for (int i = 0; i < left.Count; i++)
			{
				if (!string.Equals(left[i].Name, right[i].Name, StringComparison.Ordinal)
					|| !string.Equals(left[i].JobsDirectory, right[i].JobsDirectory, StringComparison.Ordinal)
					|| !string.Equals(left[i].StagingDirectory, right[i].StagingDirectory, StringComparison.Ordinal))
				{
					return false;
				}
			}
			return true;
		}

		private static AutomapWorkspace FindNamed(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			return Named.Find(w => string.Equals(w.Name, name, StringComparison.OrdinalIgnoreCase));
		}

		private static void OnChanged()
		{
			// Copied to a local so a handler removed on another thread cannot leave a null
			// delegate between the check and the call.
			var handler = sChanged;
			if (handler != null)
			{
				handler(null, EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// Seeding, registering and resetting the evaluation materials and the
	/// workspace that holds them.
	/// </summary>
	public static class AutomapUIEvaluation
	{
		/// <summary>
		/// A slot that does not exist yet has the materials extracted into it;
		/// the slot is then registered and, where appropriate, activated.
		/// Failure is silent.
		/// </summary>
		public static void SeedAtInstall()
		{
			try
			{
				var directory = EvaluationMaterials.DefaultWorkspaceDirectory;
				if (!LongPathIO.DirectoryExists(directory))
				{
					// Extraction only runs when the slot folder is missing; an existing folder is
					// reused as is.
					if (!AutomapApplication.Instance.ExtractEvaluationMaterials(directory))
					{
						// Remove a half-extracted slot so the next run starts fresh.
						if (LongPathIO.DirectoryExists(directory))
						{
							FileUtil.DeleteDirectory(directory, true, false);
						}
						return;
					}
					EvaluationMaterials.AbsolutizeFolderDestinations(directory);
				}
				AutomapWorkspace registered;
				// A non-null result is a validation problem, so nothing is activated.
				if (RegisterWorkspace(directory, out registered) != null)
				{
					return; // left alone: a workspace by that name is someone else's
				}
				if (EvaluationMaterials.ShouldActivate(AutomapUIWorkspaces.All, AutomapUIWorkspaces.Default.JobsDirectory))
				{
					AutomapUIWorkspaces.Activate(registered);
				}
			}
			catch (Exception)
			{
				// Nothing the user asked for failed.
			}
		}

		/// <summary>
		/// Register the evaluation workspace idempotently, returning null on
		/// success (or when it is already registered as this directory's slot)
		/// or the shared problem with saving it.
		/// </summary>
		internal static string RegisterWorkspace(string workspaceDirectory, out AutomapWorkspace registered)
		{
			var workspace = EvaluationMaterials.CreateWorkspace(workspaceDirectory);
			AutomapWorkspace existing = null;
			foreach (var candidate in AutomapUIWorkspaces.All)
			{
				// Only named workspaces are considered; Default never matches.
				if (!candidate.IsDefault
					&& string.Equals(candidate.Name, "Quantum Sync Trial", StringComparison.OrdinalIgnoreCase))
				{
					existing = candidate;
					break;
				}
			}
			// Already registered with the same folders: nothing is stored and no Changed event is
			// raised.
			if (existing != null && AutomapWorkspace.SameDirectory(existing.JobsDirectory, workspace.JobsDirectory)
				&& AutomapWorkspace.SameDirectory(existing.StagingDirectory, workspace.StagingDirectory))
			{
				registered = existing;
				return null;
			}
			// A trial workspace with other folders is replaced in place, keeping its registry
			// position.
			var renaming = existing == null ? null : existing.Name;
			var problem = AutomapUIWorkspaces.Validate(workspace, renaming);
			if (problem != null)
			{
				registered = null;
				return problem;
			}
			AutomapUIWorkspaces.Store(renaming, workspace);
			registered = workspace;
			return null;
		}

		/// <summary>
		/// The name of a seeded evaluation job that is running, either in this
		/// process or in another one, or null.
		/// </summary>
		public static string FindRunningSeededJob()
		{
			foreach (var name in EvaluationMaterials.SeededJobNames)
			{
				var seededFile = EvaluationMaterials.GetSeededJobFile(EvaluationMaterials.DefaultWorkspaceDirectory, name);
				foreach (var job in JobManager.Manager.Jobs)
				{
					if (job.Running && IsSameFile(job.Path, seededFile))
					{
						return name;
					}
				}
				// Also checks another process through its process ID file, since this process's
				// job list only covers its own jobs.
				var idFile = new ProcessIDFile(new Job { Path = seededFile });
				if (idFile.Exists && idFile.CheckProcessRunning())
				{
					return name;
				}
			}
			return null;
		}

		/// <summary>
		/// Wipe the seeded materials and extract fresh copies, returning a
		/// description of the problem or null.
		/// </summary>
		public static string Reset()
		{
			var directory = EvaluationMaterials.DefaultWorkspaceDirectory;
			var archive = Path.Combine(
				SyveTiaContainerApplication.GetService<PublisherPreferences>().EvaluationFolder,
				"Exp_AutoMap.wez");
			// Checked before deleting anything, so a missing archive leaves the current materials
			// intact.
			if (!LongPathIO.FileExists(archive))
			{
				return Resources.ErrorsAndAlert.EvaluationArchiveMissingFormat(archive);
			}
			try
			{
				EvaluationMaterials.DeleteSeededMaterials(directory);
			}
			catch (Exception)
			{
				return Resources.ErrorsAndAlert.EvaluationDeleteFailedFormat(directory);
			}
			if (!AutomapApplication.Instance.ExtractEvaluationMaterials(directory))
			{
				return Resources.ErrorsAndAlert.EvaluationExtractFailedFormat(directory);
			}
			EvaluationMaterials.AbsolutizeFolderDestinations(directory);
			AutomapWorkspace workspace;
			var problem = RegisterWorkspace(directory, out workspace);
			if (problem != null)
			{
				return problem;
			}
			// Unlike seeding at install, a reset always makes the trial workspace active.
			AutomapUIWorkspaces.Activate(workspace);
			return null;
		}

		private static bool IsSameFile(string path, string otherPath)
		{
			if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(otherPath))
			{
				return false;
			}
			try
			{
				// Compares full paths ignoring case; a path that cannot be resolved counts as
				// different.
				return string.Equals(Path.GetFullPath(path), Path.GetFullPath(otherPath), StringComparison.OrdinalIgnoreCase);
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
