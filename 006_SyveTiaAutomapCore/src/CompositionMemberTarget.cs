using System;
using System.IO;
using System.Collections.Generic;

namespace SyveTia.Automap.Core
{
    /// <summary>
    /// The output target that a composition member is imported or built against. It is resolved
    /// once, before any member build runs, so every later step sees one consistent value.
    /// Produced by <see cref="CompositionTargetSelector"/>.
    /// </summary>
    internal sealed class CompositionMemberTarget
    {
        /// <summary>
        /// Immutable once built; the selection is made once and shared by every later step.
        /// </summary>
        private readonly CompositionMember mMember;
        private readonly String mTargetName;
        private readonly String mFormatName;
        private readonly String mSource;
        private readonly String mDeclaredDestinationName;
        private readonly List<String> mGroupNames;

        public CompositionMemberTarget(CompositionMember member, String targetName, String formatName, String source, String declaredDestinationName, List<String> groupNames)
        {
            mMember = member;
            mTargetName = targetName;
            mFormatName = formatName;
            mSource = source;
            // Null becomes empty so callers can use String.IsNullOrEmpty and comparisons without a
            // null check.
            mDeclaredDestinationName = declaredDestinationName ?? String.Empty;
            mGroupNames = groupNames ?? new List<String>();
        }

        /// <summary>The member this selection is for.</summary>
        public CompositionMember Member
        {
            get { return mMember; }
        }

        /// <summary>The selected output target's name.</summary>
        public String TargetName
        {
            get { return mTargetName; }
        }

        /// <summary>The selected output target's format name.</summary>
        public String FormatName
        {
            get { return mFormatName; }
        }

        /// <summary>How the target was chosen - purely descriptive, for the log only.</summary>
        public String Source
        {
            get { return mSource; }
        }

        /// <summary>The deployment destination that the member's own job declares for
        /// <see cref="TargetName"/>. It is empty if that job declares none.</summary>
        public String DeclaredDestinationName
        {
            get { return mDeclaredDestinationName; }
        }

        /// <summary>The content group names this target's project declares. The composition uses
        /// them to label each group with the member's name.</summary>
        public List<String> GroupNames
        {
            get { return mGroupNames; }
        }

        /// <summary>The member's display name. This is its job file's base name without extension;
        /// when there is no base name, it falls back to the full job path.</summary>
        public String DisplayName
        {
            get
            {
                // For a path such as "C:\jobs\" the base name is empty, and the full path is shown
                // instead.
                String name = Path.GetFileNameWithoutExtension(mMember.Path);
                return String.IsNullOrEmpty(name) ? mMember.Path : name;
            }
        }
    }
}
