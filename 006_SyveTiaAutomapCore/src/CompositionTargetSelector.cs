/*
 * Chooses, for each member of a composition job, which format target of that member's project will
 * produce its output, and checks that every member ends up on the same format. SelectMemberTargets
 * opens each member file in turn: a job file supplies its declared targets and groups, while any
 * other file is opened directly as a project. Select then picks the target by priority: the
 * member's own target name, then the composition-wide name, then auto-detection among
 * compose-capable targets. Each choice is packaged with its format name, how it was chosen, a
 * destination name and group names, and every failure throws InvalidDataException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SyveTia.Automap.Core.Resources;
using SyveTia.Common;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Project;

namespace SyveTia.Automap.Core
{
    internal static class CompositionTargetSelector
    {
        /// <summary>
        /// Selections come back in the same order as job.Members, one per member. The first member
        /// that fails stops the whole pass by throwing, and the same-format check runs only after
        /// every member has been resolved.
        /// </summary>
        public static List<CompositionMemberTarget> SelectMemberTargets(CompositionJob job)
        {
            List<CompositionMemberTarget> selections = new List<CompositionMemberTarget>();
            foreach (CompositionMember member in job.Members)
            {
                selections.Add(SelectMemberTarget(job, member));
            }

            ValidateSameFormat(selections);
            return selections;
        }

        /// <summary>
        /// Matches by reference identity, not equality, so the member passed in must be the same
        /// object instance used during selection. Returns null for a null list or when nothing
        /// matches.
        /// </summary>
        public static CompositionMemberTarget FindSelection(IList<CompositionMemberTarget> selections, CompositionMember member)
        {
            if (selections == null)
            {
                return null;
            }

            foreach (CompositionMemberTarget selection in selections)
            {
                if (object.ReferenceEquals(selection.Member, member))
                {
                    return selection;
                }
            }

            return null;
        }

        /// <summary>
        /// Rejects a member path that is not an existing file. A path whose extension matches
        /// Job.FileExtension, ignoring case, is loaded as a job so its declared targets and groups
        /// feed the selection; any other file is opened straight as a project and passed on with a
        /// null job.
        /// </summary>
        private static CompositionMemberTarget SelectMemberTarget(CompositionJob job, CompositionMember member)
        {
            if (!LongPathIO.FileExists(member.Path))
            {
                throw new InvalidDataException(string.Format("Composition member does not exist: {0}", member.Path));
            }

            if (string.Equals(Path.GetExtension(member.Path), Job.FileExtension, StringComparison.OrdinalIgnoreCase))
            {
                Job memberJob = new Job(member.Path);
                try
                {
                    Project project = memberJob.GetProject();
                    return Select(job, member, project, memberJob);
                }
                finally
                {
                    // Closing in finally releases the job even when selection throws; the returned
                    // selection carries only strings and the member, never the project or job.
                    memberJob.Close();
                }
            }

            Project directProject = SyveTiaContainerApplication.GetService<ProjectManager>().OpenProject(member.Path, false);
            try
            {
                return Select(job, member, directProject, null);
            }
            finally
            {
                // Errors raised while closing the directly opened project are swallowed, so they
                // cannot replace a selection exception thrown from the try block.
                try
                {
                    directProject.Close();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// A null project from either opening route becomes an InvalidDataException naming the
        /// member.
        /// </summary>
        private static CompositionMemberTarget Select(CompositionJob job, CompositionMember member, Project project, Job memberJob)
        {
            if (project == null)
            {
                throw new InvalidDataException(string.Format("Unable to open the project of composition member '{0}': {1}", MemberDisplayName(member), member.Path));
            }

            FormatTarget selectedTarget;
            string source;

            // A non-empty member TargetName wins over the composition's OutputTargetName, which
            // wins over auto-detection, and the source string records which branch decided. For
            // example, a member with target "Print" in a composition set to "Web" resolves "Print"
            // with source "member override".
            if (!string.IsNullOrEmpty(member.TargetName))
            {
                selectedTarget = ResolveExplicit(project, member, memberJob, member.TargetName, "the member's target attribute");
                source = "member override";
            }
            else if (!string.IsNullOrEmpty(job.OutputTargetName))
            {
                selectedTarget = ResolveExplicit(project, member, memberJob, job.OutputTargetName, "the composition's Jobs target attribute");
                source = "composition target";
            }
            else
            {
                selectedTarget = AutoDetect(project, member, memberJob);
                source = "auto-detected";
            }

            return new CompositionMemberTarget(
                member,
                selectedTarget.Name,
                GetFormatName(selectedTarget),
                source,
                DeclaredDestinationName(selectedTarget, memberJob),
                CollectGroupNames(project, memberJob));
        }

        /// <summary>
        /// When the member came from a job that lists a target with the same name (ignoring case),
        /// that job target's DeployTarget wins; otherwise the format target's DeploySettingKey is
        /// used. A null result becomes an empty string in both cases.
        /// </summary>
        private static string DeclaredDestinationName(FormatTarget selected, Job memberJob)
        {
            if (memberJob != null)
            {
                foreach (Target jobTarget in memberJob.Targets)
                {
                    if (string.Compare(jobTarget.Name, selected.Name, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return jobTarget.DeployTarget ?? string.Empty;
                    }
                }
            }

            return selected.DeploySettingKey ?? string.Empty;
        }

        /// <summary>
        /// Takes group names from the job's top-level Documents that are GroupNode, skipping empty
        /// names and duplicates (case-sensitive Contains) and keeping their order. Only if that
        /// yields nothing are the project's GroupManager groups used instead, so the two sources
        /// are never mixed.
        /// </summary>
        private static List<string> CollectGroupNames(Project project, Job memberJob)
        {
            List<string> names = new List<string>();

            if (memberJob != null)
            {
                foreach (Node node in memberJob.Documents)
                {
                    GroupNode groupNode = node as GroupNode;
                    if (groupNode != null && !string.IsNullOrEmpty(groupNode.Name) && !names.Contains(groupNode.Name))
                    {
                        names.Add(groupNode.Name);
                    }
                }
            }

            if (names.Count == 0 && project != null && project.GroupManager != null)
            {
                foreach (SyveTia.Publish.Core.Project.Documents.INode node in project.GroupManager.Nodes)
                {
                    SyveTia.Publish.Core.Project.Documents.Group projectGroup = node as SyveTia.Publish.Core.Project.Documents.Group;
                    if (projectGroup != null && !string.IsNullOrEmpty(projectGroup.Name) && !names.Contains(projectGroup.Name))
                    {
                        names.Add(projectGroup.Name);
                    }
                }
            }

            return names;
        }

        /// <summary>
        /// With a job that declares targets, the name must appear in that list (ignoring case) and
        /// must also exist among the project's format targets; with no job or an empty list, only
        /// the project lookup applies. Either way the target must be compose-capable, and each
        /// error message lists the names that were available for the path taken.
        /// </summary>
        private static FormatTarget ResolveExplicit(Project project, CompositionMember member, Job memberJob, string targetName, string sourceDescription)
        {
            // When the member's job declares targets, the output target name must come
            // from that list.
            if (memberJob != null && memberJob.Targets.Count > 0)
            {
                Target jobTarget = FindJobTarget(memberJob, targetName);
                if (jobTarget == null)
                {
                    throw new InvalidDataException(string.Format(
                        "Member '{0}' has no output target named '{1}' (from {2}). The member's job declares: {3}.",
                        MemberDisplayName(member),
                        targetName,
                        sourceDescription,
                        JoinJobTargetNames(memberJob)));
                }

                // The project lookup uses the requested spelling of the name, not the stored name
                // of the job target that matched.
                FormatTarget projectTarget = project.TargetManager.FormatTargets.GetByName(targetName);
                if (projectTarget == null)
                {
                    throw new InvalidDataException("Member '" + MemberDisplayName(member) + "': " +
                        Errors.TargetMissingFromStationeryFormat(targetName, memberJob.ProjectPath));
                }

                if (!IsComposeCapable(projectTarget))
                {
                    throw new InvalidDataException(NotComposeCapableMessage(member, projectTarget));
                }

                return projectTarget;
            }

            FormatTarget target = project.TargetManager.FormatTargets.GetByName(targetName);
            if (target == null)
            {
                throw new InvalidDataException(string.Format(
                    "Member '{0}' has no output target named '{1}' (from {2}). Available targets: {3}.",
                    MemberDisplayName(member),
                    targetName,
                    sourceDescription,
                    JoinTargetNames(project)));
            }

            if (!IsComposeCapable(target))
            {
                throw new InvalidDataException(NotComposeCapableMessage(member, target));
            }

            return target;
        }

        /// <summary>
        /// Without job targets, every project format target is a candidate. No targets at all
        /// throws; no compose-capable target throws, naming the format when there is only one
        /// target; exactly one compose-capable target is returned; two or more throw an ambiguity
        /// error asking for an explicit target.
        /// </summary>
        private static FormatTarget AutoDetect(Project project, CompositionMember member, Job memberJob)
        {
            // When the member's job declares targets, the candidate pool is that list.
            if (memberJob != null && memberJob.Targets.Count > 0)
            {
                return AutoDetectFromJobTargets(project, member, memberJob);
            }

            List<FormatTarget> composeCapable = new List<FormatTarget>();
            List<FormatTarget> allTargets = new List<FormatTarget>();
            foreach (FormatTarget target in project.TargetManager.FormatTargets)
            {
                allTargets.Add(target);
                if (IsComposeCapable(target))
                {
                    composeCapable.Add(target);
                }
            }

            if (allTargets.Count == 0)
            {
                throw new InvalidDataException(string.Format("Member '{0}' has no format targets.", MemberDisplayName(member)));
            }

            if (composeCapable.Count == 0)
            {
                if (allTargets.Count == 1)
                {
                    throw new InvalidDataException(NotComposeCapableMessage(member, allTargets[0]));
                }

                throw new InvalidDataException(string.Format(
                    "Member '{0}' has no compose-capable output target ({1}). The composition needs a SyveTia Reverb 2.0 (compose-capable) target on every member.",
                    MemberDisplayName(member),
                    JoinTargetFormats(allTargets)));
            }

            if (composeCapable.Count == 1)
            {
                return composeCapable[0];
            }

            throw new InvalidDataException(AmbiguityMessage(member, composeCapable, "compose-capable"));
        }

        /// <summary>
        /// Job targets are mapped to project format targets by name, and names the project lacks
        /// are collected as unresolvable and skipped. Compose-capable targets whose job entry has
        /// Build set count as active. Exactly one active target wins, several active ones are
        /// ambiguous, and with none active a single compose-capable target is used. Example: three
        /// compose-capable targets with Build on only one picks that one; with Build on none, the
        /// same three are ambiguous.
        /// </summary>
        private static FormatTarget AutoDetectFromJobTargets(Project project, CompositionMember member, Job memberJob)
        {
            List<FormatTarget> composeCapable = new List<FormatTarget>();
            List<FormatTarget> active = new List<FormatTarget>();
            List<FormatTarget> allKnown = new List<FormatTarget>();
            List<string> unresolvable = new List<string>();

            foreach (Target jobTarget in memberJob.Targets)
            {
                FormatTarget projectTarget = project.TargetManager.FormatTargets.GetByName(jobTarget.Name);
                if (projectTarget == null)
                {
                    unresolvable.Add("'" + jobTarget.Name + "'");
                    continue;
                }

                allKnown.Add(projectTarget);
                if (IsComposeCapable(projectTarget))
                {
                    composeCapable.Add(projectTarget);
                    if (jobTarget.Build)
                    {
                        active.Add(projectTarget);
                    }
                }
            }

            if (composeCapable.Count == 0)
            {
                // The missing-target error is used only when every job target name was unknown to
                // the project; if some resolved, the message instead lists the formats of the
                // known ones.
                if (allKnown.Count == 0 && unresolvable.Count > 0)
                {
                    throw new InvalidDataException("Member '" + MemberDisplayName(member) + "': " +
                        Errors.TargetMissingFromStationeryFormat(string.Join(", ", unresolvable.ToArray()), memberJob.ProjectPath));
                }

                if (allKnown.Count == 1)
                {
                    throw new InvalidDataException(NotComposeCapableMessage(member, allKnown[0]));
                }

                throw new InvalidDataException(string.Format(
                    "Member '{0}' has no compose-capable output target ({1}). The composition needs a SyveTia Reverb 2.0 (compose-capable) target on every member.",
                    MemberDisplayName(member),
                    JoinTargetFormats(allKnown)));
            }

            if (active.Count == 1)
            {
                return active[0];
            }

            if (active.Count > 1)
            {
                throw new InvalidDataException(AmbiguityMessage(member, active, "active compose-capable"));
            }

            if (composeCapable.Count == 1)
            {
                return composeCapable[0];
            }

            throw new InvalidDataException(AmbiguityMessage(member, composeCapable, "compose-capable"));
        }

        private static Target FindJobTarget(Job memberJob, string targetName)
        {
            foreach (Target jobTarget in memberJob.Targets)
            {
                if (string.Compare(jobTarget.Name, targetName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return jobTarget;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns "(none)" for a job with no targets so the error sentence still reads.
        /// </summary>
        private static string JoinJobTargetNames(Job memberJob)
        {
            List<string> names = new List<string>();
            foreach (Target jobTarget in memberJob.Targets)
            {
                names.Add("'" + jobTarget.Name + "'");
            }

            return names.Count > 0 ? string.Join(", ", names.ToArray()) : "(none)";
        }

        /// <summary>
        /// Compares each selection's FormatName with the first one, ignoring case, so empty and
        /// single-entry lists always pass. On the first mismatch the error lists every member with
        /// its format, not only the two that differ. For example, formats "A", "a", "B" pass the
        /// second entry and fail at the third.
        /// </summary>
        private static void ValidateSameFormat(List<CompositionMemberTarget> selections)
        {
            string firstFormat = null;
            foreach (CompositionMemberTarget selection in selections)
            {
                if (firstFormat == null)
                {
                    firstFormat = selection.FormatName;
                }
                else if (string.Compare(firstFormat, selection.FormatName, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    List<string> summary = new List<string>();
                    foreach (CompositionMemberTarget entry in selections)
                    {
                        summary.Add(string.Format("'{0}' -> {1}", MemberDisplayName(entry.Member), entry.FormatName));
                    }

                    throw new InvalidDataException(string.Format(
                        "Composition members must all use the same output format; found: {0}. Member target names may vary across teams, but every member must produce the same compose-capable format.",
                        string.Join("; ", summary.ToArray())));
                }
            }
        }

        /// <summary>
        /// A target counts as compose-capable only when its format's capabilities carry a non-empty
        /// CompositionTransformUri; a null anywhere in that chain yields false instead of throwing.
        /// </summary>
        private static bool IsComposeCapable(FormatTarget target)
        {
            return target != null && target.Format != null && target.Format.Capabilities != null
                && !string.IsNullOrEmpty(target.Format.Capabilities.CompositionTransformUri);
        }

        private static string NotComposeCapableMessage(CompositionMember member, FormatTarget target)
        {
            return string.Format(
                "Member '{0}' target '{1}' uses {2}, which does not support composition. The composition needs a SyveTia Reverb 2.0 (compose-capable) target.",
                MemberDisplayName(member),
                target.Name,
                GetFormatName(target));
        }

        /// <summary>
        /// The element and attribute names are passed as format arguments, and {5} is used twice so
        /// both suggested forms share the same attribute name.
        /// </summary>
        private static string AmbiguityMessage(CompositionMember member, List<FormatTarget> candidates, string qualifier)
        {
            List<string> names = new List<string>();
            foreach (FormatTarget candidate in candidates)
            {
                names.Add("'" + candidate.Name + "'");
            }

            return string.Format(
                "Member '{0}' has {1} {2} targets: {3}. Select one with the composition-wide target (<{4} {5}=\"...\">) or this member's <{6} {5}=\"...\"/> attribute.",
                MemberDisplayName(member),
                candidates.Count,
                qualifier,
                string.Join(", ", names.ToArray()),
                "Jobs",
                "target",
                "Job");
        }

        /// <summary>
        /// Prefers a non-empty FormatInfo name, then the Format's Info name (only null is excluded
        /// there), and otherwise falls back to a phrase that reads naturally inside the error
        /// sentences.
        /// </summary>
        private static string GetFormatName(FormatTarget target)
        {
            if (target.FormatInfo != null && !string.IsNullOrEmpty(target.FormatInfo.Name))
            {
                return target.FormatInfo.Name;
            }

            if (target.Format != null && target.Format.Info != null && target.Format.Info.Name != null)
            {
                return target.Format.Info.Name;
            }

            return "an unknown format";
        }

        /// <summary>
        /// Uses the file name without extension, so "C:\work\Guide.xml" gives "Guide"; falls back
        /// to the full path when that name is empty.
        /// </summary>
        private static string MemberDisplayName(CompositionMember member)
        {
            string name = Path.GetFileNameWithoutExtension(member.Path);
            return string.IsNullOrEmpty(name) ? member.Path : name;
        }

        private static string JoinTargetNames(Project project)
        {
            List<string> names = new List<string>();
            foreach (FormatTarget target in project.TargetManager.FormatTargets)
            {
                names.Add("'" + target.Name + "'");
            }

            return names.Count > 0 ? string.Join(", ", names.ToArray()) : "(none)";
        }

        /// <summary>
        /// Produces entries like "target 'X' uses F", joined with semicolons, for the
        /// no-compose-capable error messages.
        /// </summary>
        private static string JoinTargetFormats(List<FormatTarget> targets)
        {
            List<string> entries = new List<string>();
            foreach (FormatTarget target in targets)
            {
                entries.Add(string.Format("target '{0}' uses {1}", target.Name, GetFormatName(target)));
            }

            return string.Join("; ", entries.ToArray());
        }
    }
}
