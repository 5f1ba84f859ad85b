using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Composition;
using SyveTia.Publish.Core.Deployment;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Resources;

namespace SyveTia.Automap.Core
{
    /// <summary>
    /// Executes a composition job. It selects each member's output target, resolves the
    /// composition's destination, and builds the members marked <c>build="true"</c>. It then opens
    /// the shell member's project and composes the members' groups at the destination.
    /// </summary>
    /// <remarks>
    /// A member build spawns this same executable once per such member. The child's standard
    /// output and standard error are forwarded to this runner's own user log, so one log holds the
    /// whole run. The shell member is the first member whose role is <c>Shell</c>, else the first
    /// member. Its path may be a job or a project.
    /// </remarks>
    public class CompositionJobRunner
    {
        /// <summary>
        /// Shared by every step and by the spawned builds' forwarded output, so ErrorCount and
        /// WarningCount cover the whole run, child output included only as Info lines.
        /// </summary>
        private readonly ComposeLog mLog;
        private readonly DeploySettingCollection mCliInlineSettings;
        private readonly IDictionary<string, string> mCliInlineSources;
        /// <summary>
        /// Built once in the constructor and appended to every member build's command line;
        /// "--dryrun" is added last when this run is a dry run.
        /// </summary>
        private readonly List<string> mMemberRunWideArguments = new List<string>();
        private readonly bool mDryRun;
        /// <summary>
        /// Stays zero unless the compose step finishes, so the closing summary reports 0 groups
        /// after any early return.
        /// </summary>
        private int mComposedParcelCount;

        public CompositionJobRunner(Logger logger, TextWriter logWriter)
           : this(logger, logWriter, null, null, false, null)
        {
        }

        /// <summary>
        /// Creates a runner that hands the command line's inline destination definitions
        /// (<paramref name="cliInlineSettings"/>) and the run-wide switches to the member builds it
        /// spawns. Without them, a member build would find no such destinations.
        /// <paramref name="cliInlineSources"/> maps each inline destination name to the place it was
        /// read from, for the run's log notes.
        /// </summary>
        public CompositionJobRunner(Logger logger, TextWriter logWriter, DeploySettingCollection cliInlineSettings, IDictionary<string, string> cliInlineSources, bool dryRun, IList<string> runWideSwitches)
        {
            mLog = new ComposeLog(logger, logWriter);
            mCliInlineSettings = cliInlineSettings;
            mCliInlineSources = cliInlineSources;
            mDryRun = dryRun;

            if (runWideSwitches != null)
                mMemberRunWideArguments.AddRange(runWideSwitches);
            // Member builds inherit dry-run mode, so a dry composition never deploys members for
            // real either.
            if (dryRun)
                mMemberRunWideArguments.Add("--dryrun");
        }

        public int ErrorCount
        {
            get { return mLog.ErrorCount; }
        }

        public int WarningCount
        {
            get { return mLog.WarningCount; }
        }

        /// <summary>
        /// Returns 0 on success and 1 on any failure. The closing log frame is written even when
        /// RunCore throws, reporting whatever counts were reached.
        /// </summary>
        public int Run(CompositionJob job, String exePath)
        {
            JobLogFraming framing = JobLogFraming.Begin(mLog.Info, "Composition", job.Name);
            try
            {
                return RunCore(job, exePath);
            }
            finally
            {
                framing.End(mLog.Info, String.Format(
                    "{0} group(s) composed, {1} warning(s), {2} error(s) reported.",
                    mComposedParcelCount, mLog.WarningCount, mLog.ErrorCount));
            }
        }

        /// <summary>
        /// Order matters: targets are selected, then the destination is resolved, then members are
        /// built, then the shell is opened and composed. Each failure returns 1 before the later,
        /// slower steps run.
        /// </summary>
        private int RunCore(CompositionJob job, String exePath)
        {
            if (!String.IsNullOrEmpty(job.MergeTitle))
                mLog.Warn(String.Format("The MergeSettings title '{0}' is not used by composition; the composed site's title comes from the shell project's build.", job.MergeTitle));

            IList<CompositionMemberTarget> memberTargets;
            try
            {
                // A selection failure, such as a member without a usable target, ends the run with
                // one logged error instead of an exception.
                memberTargets = CompositionTargetSelector.SelectMemberTargets(job);
            }
            catch (Exception e)
            {
                mLog.Error(e.Message);
                return 1;
            }
            foreach (CompositionMemberTarget selection in memberTargets)
                mLog.Info(String.Format("Member '{0}': output target '{1}' ({2}, {3}).",
                    Path.GetFileNameWithoutExtension(selection.Member.Path), selection.TargetName, selection.FormatName, selection.Source));

            // Resolve the destination before building any members; a build takes long enough that
            // an undefined destination should not surface only afterward.
            IDeploySetting deploySetting = ResolveDeploySetting(job);
            if (deploySetting == null)
                return 1;

            // Warn now, before any build runs, about members whose own jobs do not deploy to this
            // composition's destination.
            WarnOnMemberDestinationMismatch(job, memberTargets);

            if (!BuildMembers(job, exePath, memberTargets))
                return 1;

            if (mDryRun)
            {
                // An S3 destination is forced dry for this run.
                S3DeploySetting s3Setting = deploySetting as S3DeploySetting;
                if (s3Setting != null)
                {
                    if (!s3Setting.DryRun)
                    {
                        mLog.Info(String.Format("Dry run (--dryrun): forcing S3 destination '{0}' dry for this run.", job.DeployTargetName));
                        // The setting is cloned before DryRun is set, so the shared instance from
                        // deploy.prefs or the inline definitions is left unchanged.
                        s3Setting = (S3DeploySetting)s3Setting.Clone();
                        s3Setting.DryRun = true;
                    }
                    deploySetting = s3Setting;
                }
                else
                {
                    // Other transports compose in place and have no dry-run capability.
                    mLog.Info(String.Format(
                        "Dry run (--dryrun): destination '{0}' is composed in place (the '{1}' transport has no dry-run support); skipping the compose.",
                        job.DeployTargetName, deploySetting.Action));
                    return 0;
                }
            }

            ShellContext shellContext;
            try
            {
                // Opening the shell can throw on a missing project or target; that is logged as an
                // error and the run returns 1.
                shellContext = OpenShellContext(job, memberTargets);
            }
            catch (Exception e)
            {
                mLog.Error(e.Message);
                return 1;
            }

            // Disposing closes the shell's job or project even when the compose fails or returns
            // early.
            using (shellContext)
            {
                ICapabilities capabilities = shellContext.Format.Capabilities;
                // GetDirectoryName returns null for a root path; the empty string keeps Resolve
                // from receiving null.
                String projectDirectory = Path.GetDirectoryName(job.Path) ?? String.Empty;
                ComposeDestination destination = ComposeDestination.Resolve(
                    deploySetting,
                    job.DeployTargetName,
                    projectDirectory,
                    job.Name,
                    capabilities.CompositionShellDescriptorName,
                    capabilities.CompositionDescriptorName,
                    "wwcomposition-manifest.html",
                    mLog);
                if (destination == null)
                    return 1;

                // Member display names keyed by group name, so a group is labelled with the
                // member's name.
                CompositionEngine engine = new CompositionEngine();
                Boolean success = engine.Run(destination, job.Mode, job.Spec, shellContext, mLog, BuildMemberLabels(memberTargets));
                // Read even when Run reports failure, so the summary shows how many groups were
                // composed before the failure.
                mComposedParcelCount = engine.ComposedParcelCount;
                return success ? 0 : 1;
            }
        }

        /// <summary>
        /// Builds each member marked <c>build="true"</c> before the composition runs. Each build
        /// launches this very executable (<paramref name="exePath"/>) with that member's job path on
        /// the command line. The child's output is forwarded line by line into this runner's own
        /// user log. Returns <c>false</c> (and the caller aborts) as soon as a member job is missing
        /// or a spawned build exits non-zero.
        /// </summary>
        /// <remarks>
        /// Each spawned member build receives the selected output target (<c>--target=</c>) and this
        /// composition job's destination (<c>--destination=</c>), so it deploys its output there. It
        /// also receives a deploy scope from its role and the forwarded destination definitions
        /// (<c>--deploysettings=</c>).
        /// </remarks>
        private bool BuildMembers(CompositionJob job, String exePath, IList<CompositionMemberTarget> memberTargets)
        {
            String forwardedDeploySettingsPath = string.Empty;
            if (HasBuildMember(job))
            {
                // Two layers: the command line's inline definitions, then the composition job's own
                // inline Destination/DeploySettings block. The composition file's block wins on a
                // same-named entry. If anything remains, the member builds receive it in a file.
                DeploySettingCollection forwarded = null;
                // Cloned so the overlay from the composition job below never writes into the
                // caller's command-line collection.
                if (mCliInlineSettings != null && mCliInlineSettings.Count > 0)
                    forwarded = mCliInlineSettings.Clone();
                if (job.InlineDeploySettings != null && job.InlineDeploySettings.Count > 0)
                {
                    if (forwarded == null)
                        forwarded = new DeploySettingCollection();
                    foreach (DictionaryEntry entry in job.InlineDeploySettings)
                        forwarded[(String)entry.Key] = (IDeploySetting)entry.Value;
                }
                if (forwarded != null && forwarded.Count > 0)
                {
                    // A fresh GUID name keeps concurrent runs from sharing or overwriting each
                    // other's overlay file.
                    forwardedDeploySettingsPath = Path.Combine(Path.GetTempPath(), "wacj-deploysettings-" + Guid.NewGuid().ToString("N") + ".xml");
                    forwarded.Serialize(forwardedDeploySettingsPath);
                    LogForwardedDeploySettings(job, forwarded);
                }

                if (mMemberRunWideArguments.Count > 0)
                    mLog.Info(String.Format(
                        "Member builds receive these command-line options from this run: {0}",
                        String.Join(", ", mMemberRunWideArguments.ToArray())));
            }

            try
            {
                foreach (CompositionMember member in job.Members)
                {
                    if (!member.Build)
                        continue;

                    // Checked before spawning so a mistyped path gives a clear error rather than a
                    // failed child process.
                    if (!LongPathIO.FileExists(member.Path))
                    {
                        mLog.Error(String.Format("Member job to build does not exist: {0}", member.Path));
                        return false;
                    }

                    mLog.Info(String.Format("Building member job: {0} (deploys to this composition's destination '{1}').", member.Path, job.DeployTargetName));
                    CompositionMemberTarget memberTarget = CompositionTargetSelector.FindSelection(memberTargets, member);
                    // An empty name leaves out --target, so the member builds its own default
                    // target.
                    String memberTargetName = memberTarget == null ? String.Empty : memberTarget.TargetName;
                    Int32 exitCode = SpawnMemberBuild(exePath, member.Path, DeployScopeArgForRole(member.Role), forwardedDeploySettingsPath, memberTargetName, job.DeployTargetName);
                    if (exitCode != 0)
                    {
                        mLog.Error(String.Format("Member build failed (exit {0}): {1}", exitCode, member.Path));
                        return false;
                    }
                }
            }
            finally
            {
                // The forwarded destination definitions file is temporary. The spawned member builds
                // have already exited, because each spawn waits for its child to exit, so removing
                // the file is safe.
                if (!String.IsNullOrEmpty(forwardedDeploySettingsPath))
                {
                    // Errors from the delete are swallowed so a leftover temp file cannot turn a
                    // successful run into a failed one.
                    try { if (LongPathIO.FileExists(forwardedDeploySettingsPath)) LongPathIO.DeleteFile(forwardedDeploySettingsPath); }
                    catch { } // best effort; a temp-dir leftover is not worth failing the run
                }
            }
            return true;
        }

        /// <summary>
        /// Warns when a member that this run does not build has no declared destination for its
        /// selected output target. It also warns when that declared destination differs from this
        /// composition's destination. In both cases the member's output does not reach the place
        /// the composition reads from. This is advisory only.
        /// </summary>
        private void WarnOnMemberDestinationMismatch(CompositionJob job, IList<CompositionMemberTarget> memberTargets)
        {
            foreach (CompositionMemberTarget selection in memberTargets)
            {
                // Members built by this run are told the destination through --destination, so
                // only members that are not built can deploy somewhere else.
                if (selection.Member.Build)
                    continue;
                String declaredDestination = selection.DeclaredDestinationName;
                if (String.IsNullOrEmpty(declaredDestination))
                    mLog.Warn(String.Format(
                        "Member '{0}': its job declares no destination for output target '{1}', so its output does not deploy anywhere this composition can read. Deploy that target to destination '{2}', or check Build for this member in the composition.",
                        selection.DisplayName, selection.TargetName, job.DeployTargetName));
                else if (!String.Equals(declaredDestination, job.DeployTargetName, StringComparison.Ordinal))
                    mLog.Warn(String.Format(
                        "Member '{0}': its job deploys output target '{1}' to destination '{2}', not to this composition's destination '{3}'. Output deployed by that job will not appear at this composition's destination.",
                        selection.DisplayName, selection.TargetName, declaredDestination, job.DeployTargetName));
            }
        }

        /// <summary>
        /// Per-member display labels keyed by each content group name. The first member that
        /// declares a group supplies its label.
        /// </summary>
        private static IDictionary<string, string> BuildMemberLabels(IList<CompositionMemberTarget> memberTargets)
        {
            Dictionary<string, string> labels = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (CompositionMemberTarget selection in memberTargets)
            {
                foreach (String groupName in selection.GroupNames)
                {
                    // If several members declare the same group, the first member in target order
                    // keeps the label; later ones are ignored rather than throwing on a duplicate
                    // key.
                    if (!labels.ContainsKey(groupName))
                        labels.Add(groupName, selection.DisplayName);
                }
            }
            return labels;
        }

        private static Boolean HasBuildMember(CompositionJob job)
        {
            foreach (CompositionMember member in job.Members)
            {
                if (member.Build)
                    return true;
            }
            return false;
        }

        private static String DeployScopeArgForRole(CompositionRole role)
        {
            switch (role)
            {
                case CompositionRole.Shell:
                    return "shell";
                case CompositionRole.Parcel:
                    return "groups";
                default:
                    // For the Infer role, --deployscope is left out and the member job's own
                    // Build/@scope decides.
                    return String.Empty; // infer defers entirely to the member job's own Build/@scope
            }
        }

        /// <summary>
        /// Runs this executable in a child process pointed at the member job. The child's standard
        /// output and standard error are captured and forwarded to this runner's log.
        /// </summary>
        /// <remarks>
        /// <c>--target=</c> selects the output target to build. <c>--destination=</c> selects this
        /// composition job's <paramref name="destinationName"/> as the member's deployment
        /// destination. Either may be empty, which leaves the member's own defaults.
        /// <paramref name="deploySettingsPath"/>, when non-empty, is forwarded as the member's
        /// <c>--deploysettings=</c> overlay.
        /// </remarks>
        private Int32 SpawnMemberBuild(String exePath, String memberPath, String deployScope, String deploySettingsPath, String targetName, String destinationName)
        {
            try
            {
                String arguments = Quote(memberPath);
                if (!String.IsNullOrEmpty(targetName))
                    arguments += " --target=" + Quote(targetName);
                // An empty destination name leaves --destination out of the command line.
                if (!String.IsNullOrEmpty(destinationName))
                    // --destination (deployment destination selection, like its Destination/name
                    // element).
                    arguments += " --destination=" + Quote(destinationName);
                if (!String.IsNullOrEmpty(deployScope))
                    arguments += " --deployscope=" + deployScope;
                if (!String.IsNullOrEmpty(deploySettingsPath))
                    arguments += " --deploysettings=" + Quote(deploySettingsPath);
                // The run-wide switches of this run, each quoted.
                foreach (String runWideSwitch in mMemberRunWideArguments)
                    arguments += " " + Quote(runWideSwitch);

                ProcessStartInfo startInfo = new ProcessStartInfo(exePath, arguments);
                // Off Windows this program runs under mono.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    startInfo = new ProcessStartInfo("mono", Quote(exePath) + " " + arguments);
                startInfo.UseShellExecute = false;
                startInfo.CreateNoWindow = true;
                // The child's output is captured from standard output and standard error and
                // forwarded to this runner's own user log. That keeps the composition job's run
                // log complete. UTF-8 without a BOM decodes each captured, possibly non-ASCII line
                // cleanly.
                startInfo.RedirectStandardOutput = true;
                startInfo.RedirectStandardError = true;
                startInfo.StandardOutputEncoding = new UTF8Encoding(false);
                startInfo.StandardErrorEncoding = new UTF8Encoding(false);

                // Dispose releases the native process handle once the exit code has been read.
                using (Process process = new Process())
                {
                    process.StartInfo = startInfo;
                    // Both handlers skip the final null line and blank lines. Standard error is
                    // also logged as Info, so child errors do not raise this runner's ErrorCount;
                    // only a non-zero exit code counts as a failure.
                    process.OutputDataReceived += (sender, e) =>
                    {
                        if (e.Data != null && e.Data.Trim().Length > 0)
                            mLog.Info(e.Data);
                    };
                    process.ErrorDataReceived += (sender, e) =>
                    {
                        if (e.Data != null && e.Data.Trim().Length > 0)
                            mLog.Info(e.Data);
                    };

                    process.Start();
                    // Both streams are read asynchronously, so a child that fills one pipe cannot
                    // deadlock while the other is read.
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();
                    // The parameterless WaitForExit also waits for the redirected streams to reach
                    // end of file, so no output line arrives after the exit code is read.
                    process.WaitForExit();
                    return process.ExitCode;
                }
            }
            catch (Exception e)
            {
                mLog.Error(String.Format("Unable to spawn member build for {0}:{1}\t{2}", memberPath, Environment.NewLine, e.Message));
                // -1 marks a spawn failure; the caller treats it like any other non-zero exit.
                return -1;
            }
        }

        /// <summary>Quotes <paramref name="value"/> the way a Windows command line is parsed. A
        /// literal quote is escaped with a backslash. The run of backslashes just before a quote, or
        /// before the closing quote, is doubled so it does not escape that quote.</summary>
        private static String Quote(String value)
        {
            StringBuilder quoted = new StringBuilder("\"");
            Int32 pendingBackslashes = 0;
            foreach (Char character in value)
            {
                if (character == '\\')
                {
                    // Backslashes are held back until the next character shows whether they come
                    // before a quote.
                    pendingBackslashes++;
                    continue;
                }

                // Backslashes before a quote are doubled and the quote is escaped; before any other
                // character they are emitted as they are.
                if (character == '"')
                    quoted.Append('\\', pendingBackslashes * 2 + 1);
                else
                    quoted.Append('\\', pendingBackslashes);
                pendingBackslashes = 0;
                quoted.Append(character);
            }

            // The run of backslashes immediately before the closing quote - always doubled here.
            quoted.Append('\\', pendingBackslashes * 2);
            quoted.Append('"');
            return quoted.ToString();
        }

        /// <summary>
        /// Resolves the deploy setting named by the composition's Destination. The composition
        /// job's inline definitions come first. Then come the command line's inline destination
        /// definitions (<see cref="mCliInlineSettings"/>), and then deploy.prefs.
        /// </summary>
        private IDeploySetting ResolveDeploySetting(CompositionJob job)
        {
            if (String.IsNullOrEmpty(job.DeployTargetName))
            {
                mLog.Error(String.Format("The composition job has no <{0} name=\"...\"/>; cannot resolve the destination.", "Destination"));
                return null;
            }

            PublisherPreferences prefs = SyveTiaContainerApplication.GetService<PublisherPreferences>();

            // The composition job's own inline Destination/DeploySettings block wins over a
            // same-named definition from the command line or deploy.prefs. A matching definition
            // is not a conflict, so only a genuine disagreement is warned about.
            if (job.InlineDeploySettings != null && job.InlineDeploySettings.ContainsKey(job.DeployTargetName))
            {
                IDeploySetting inlineFromJob = job.InlineDeploySettings[job.DeployTargetName];
                mLog.Info(String.Format("Destination '{0}' resolved from the composition job's inline definitions.", job.DeployTargetName));
                // A warning is logged only when the contents differ; an identical copy in a lower
                // layer is silent.
                if (mCliInlineSettings != null && mCliInlineSettings.ContainsKey(job.DeployTargetName)
                    && InlineDeploySettings.ContentDiffers(inlineFromJob, mCliInlineSettings[job.DeployTargetName]))
                    mLog.Warn(String.Format(
                        "Inline destination definition '{0}' (from the composition job) shadows a different definition of the same name from {1}; using the composition job's definition.",
                        job.DeployTargetName, GetCliInlineSource(job.DeployTargetName)));
                if (prefs.DeploySettings.ContainsKey(job.DeployTargetName)
                    && InlineDeploySettings.ContentDiffers(inlineFromJob, prefs.DeploySettings[job.DeployTargetName]))
                    mLog.Warn(String.Format(
                        "Inline destination definition '{0}' (from the composition job) shadows a different definition of the same name in deploy.prefs; using the inline definition.",
                        job.DeployTargetName));
                return inlineFromJob;
            }

            // The command line's inline definitions win over deploy.prefs. A different definition
            // that shadows a deploy.prefs entry of the same name is flagged.
            if (mCliInlineSettings != null && mCliInlineSettings.ContainsKey(job.DeployTargetName))
            {
                IDeploySetting inline = mCliInlineSettings[job.DeployTargetName];
                mLog.Info(String.Format("Destination '{0}' resolved from {1}.", job.DeployTargetName, GetCliInlineSource(job.DeployTargetName)));
                if (prefs.DeploySettings.ContainsKey(job.DeployTargetName)
                    && InlineDeploySettings.ContentDiffers(inline, prefs.DeploySettings[job.DeployTargetName]))
                    mLog.Warn(String.Format(
                        "Inline destination definition '{0}' (from {1}) shadows a different definition of the same name in deploy.prefs; using the inline definition.",
                        job.DeployTargetName, GetCliInlineSource(job.DeployTargetName)));
                return inline;
            }

            // Precedence, highest first: the composition job's inline block, then the command
            // line's inline settings, then deploy.prefs.
            if (!prefs.DeploySettings.ContainsKey(job.DeployTargetName))
            {
                mLog.Error(String.Format("Destination '{0}' is not defined in deploy.prefs, the workspace settings, the --deploysettings overlay, or inline in the composition job.", job.DeployTargetName));
                return null;
            }

            return prefs.DeploySettings[job.DeployTargetName];
        }

        /// <summary>
        /// Notes in the composition run's log which destination definitions this run hands to
        /// member builds on the <c>--deploysettings</c> overlay, and where each came from. A
        /// definition comes either from the command line's inline blocks or from the composition
        /// job's own inline Destination/DeploySettings block. This way an authoring slip shows up
        /// before the members build.
        /// </summary>
        private void LogForwardedDeploySettings(CompositionJob job, DeploySettingCollection forwarded)
        {
            // Group the names by their origin, preserving the order each origin first appears, so
            // each origin gets one message rather than one line per definition.
            Dictionary<String, List<String>> namesByOrigin = new Dictionary<String, List<String>>();
            List<String> originOrder = new List<String>();

            foreach (DictionaryEntry entry in forwarded)
            {
                String name = (String)entry.Key;
                // A name present in both layers is credited to the composition job, matching which
                // definition won when the overlay was built.
                String source = (job.InlineDeploySettings != null && job.InlineDeploySettings.ContainsKey(name))
                    ? "the composition job's inline definitions"
                    : GetCliInlineSource(name);

                List<String> names;
                if (!namesByOrigin.TryGetValue(source, out names))
                {
                    names = new List<String>();
                    namesByOrigin[source] = names;
                    originOrder.Add(source);
                }
                names.Add(name);
            }

            // One message per origin.
            foreach (String source in originOrder)
                mLog.Info(String.Format(
                    "Member builds receive destination definitions from {0}: {1}.",
                    source, String.Join(", ", namesByOrigin[source].ToArray())));
        }

        /// <summary>
        /// The recorded origin of an inline destination definition, for log notes. When no origin
        /// is recorded for the name, this returns "the --deploysettings overlay".
        /// </summary>
        private String GetCliInlineSource(String name)
        {
            String source;
            // TryGetValue keeps a name without a recorded origin from throwing.
            return mCliInlineSources != null && mCliInlineSources.TryGetValue(name, out source)
                ? source
                : "the --deploysettings overlay";
        }

        /// <summary>
        /// Opens the shell member's job or project. It resolves the output target selected for that
        /// member, and that target's format drives the composition.
        /// </summary>
        private ShellContext OpenShellContext(CompositionJob job, IList<CompositionMemberTarget> memberTargets)
        {
            CompositionMember shellMember = FindShellMember(job);
            // Reached only when Members is empty, because FindShellMember falls back to the first
            // member otherwise.
            if (shellMember == null)
                throw new InvalidDataException("The composition job declares no member jobs; cannot resolve the format resolver.");

            CompositionMemberTarget shellMemberTarget = CompositionTargetSelector.FindSelection(memberTargets, shellMember);
            if (shellMemberTarget == null)
                throw new InvalidDataException("No output target was selected for the shell member: " + shellMember.Path);

            // The extension decides how the shell is opened: a job file opens its own project, and
            // any other path is opened as a project.
            if (String.Equals(Path.GetExtension(shellMember.Path), Job.FileExtension, StringComparison.OrdinalIgnoreCase))
            {
                Job job2 = new Job(shellMember.Path);
                Project project = job2.GetProject();
                // The job owns the project, so ownsProject is false and Dispose closes the job
                // instead.
                return new ShellContext(ResolveSelectedTarget(project, shellMemberTarget), project, job2, false);
            }
            else
            {
                Project project = SyveTiaContainerApplication.GetService<ProjectManager>().OpenProject(shellMember.Path, false);
                return new ShellContext(ResolveSelectedTarget(project, shellMemberTarget), project, null, true);
            }
        }

        private CompositionMember FindShellMember(CompositionJob job)
        {
            foreach (CompositionMember member in job.Members)
            {
                if (member.Role == CompositionRole.Shell)
                    return member;
            }
            // Without a Shell role, the first member in file order is the shell.
            return job.Members.Count > 0 ? job.Members[0] : null;
        }

        private static FormatTarget ResolveSelectedTarget(Project project, CompositionMemberTarget selection)
        {
            if (project == null)
                throw new InvalidDataException("Unable to open the shell member's project.");

            FormatTarget target = project.TargetManager.FormatTargets.GetByName(selection.TargetName);
            // The project can change between target selection and this point, for example after a
            // member build, so the name is looked up again.
            if (target == null)
                throw new InvalidDataException(String.Format("The shell member no longer has an output target named '{0}'; it was present when the composition validated its members.", selection.TargetName));
            return target;
        }

        /// <summary>
        /// Provides the shell member's <see cref="IFormat"/> for the duration of the composition.
        /// A job-based shell holds the <see cref="Job"/> open and closes it on dispose. A
        /// project-based shell closes the <see cref="Project"/> it opened.
        /// </summary>
        private sealed class ShellContext : IComposeFormatContext, IDisposable
        {
            private readonly FormatTarget mFormatTarget;
            private readonly Project mProject;
            private readonly Job mJob;
            private readonly Boolean mOwnsProject;

            public ShellContext(FormatTarget formatTarget, Project project, Job job, Boolean ownsProject)
            {
                mFormatTarget = formatTarget;
                mProject = project;
                mJob = job;
                mOwnsProject = ownsProject;
            }

            public IFormat Format
            {
                get { return mFormatTarget.Format; }
            }

            public String FormatName
            {
                get { return (mFormatTarget.FormatInfo != null && mFormatTarget.FormatInfo.Name != null) ? mFormatTarget.FormatInfo.Name : String.Empty; }
            }

            /// <summary>
            /// Close failures are swallowed so disposing cannot hide the compose result or an
            /// exception already being thrown.
            /// </summary>
            public void Dispose()
            {
                try
                {
                    // A job-based shell closes the job; the project is closed directly only when
                    // this context opened it.
                    if (mJob != null)
                        mJob.Close();
                    else if (mOwnsProject && mProject != null)
                        mProject.Close();
                }
                catch
                {
                }
            }
        }

        private sealed class ComposeLog : IComposeLog
        {
            private readonly Logger mLogger;
            private readonly TextWriter mLogWriter;
            private Int32 mErrorCount;
            private Int32 mWarningCount;

            public ComposeLog(Logger logger, TextWriter logWriter)
            {
                mLogger = logger;
                mLogWriter = logWriter;
            }

            public Int32 ErrorCount
            {
                get { return mErrorCount; }
            }

            public Int32 WarningCount
            {
                get { return mWarningCount; }
            }

            public void Info(String message)
            {
                mLogger.User.Info(message);
                WriteLog(message);
            }

            public void Warn(String message)
            {
                mWarningCount++;
                mLogger.User.Warn(message);
                WriteLog(Messages.Warn + " " + message);
            }

            public void Error(String message)
            {
                mErrorCount++;
                mLogger.User.Error(message);
                WriteLog(Messages.Error + " " + message);
            }

            private void WriteLog(String message)
            {
                if (mLogWriter != null)
                {
                    mLogWriter.WriteLine(message);
                    // Flushed after every line so the log file is complete up to the last message
                    // if the process stops.
                    mLogWriter.Flush();
                }
            }
        }
    }
}
