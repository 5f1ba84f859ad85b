using System;
using SyveTia.Common;
using SyveTia.Publish.Core.Resources;

namespace SyveTia.Publish.Core.Project
{
    [System.Diagnostics.DebuggerDisplay("Name = {Name}")]
    public abstract class Target : SubObjectBase
    {
        protected readonly TargetManager mTargetManager;
        protected TargetID mTargetID;
        private string mTargetName;

        #region Public Properties
        public abstract Configuration Configuration
        {
            get;
        }

        /// <summary>
        /// Setting the name of an existing format target is ignored without error; validation
        /// checks the new value.
        /// </summary>
        public string Name
        {
            get
            {
                return mTargetName;
            }
            set
            {
                // compare with current name first to avoid exception if we are setting the same name
                if (mTargetName != value)
                {
                    // If target name is just being formatted
                    // don't throw an error.
                    if (mTargetManager.FormatTargets[value] != null)
                        return;

                    // It will be a valid name since it was able to get to this point
                    if (!IsValidName(value))
                        throw new ArgumentException(ErrorStrings.InvalidTargetName);
                    
                    string oldName = mTargetName;
                    mTargetName = value;

                    OnTargetNameChanged(oldName);
                    NotifyPropertyChanged(TargetPropertyID.Name);
                }
            }        
        }

        /// <summary>
        /// Rejects empty, whitespace-only and file-system-invalid names, since the name must be
        /// usable as a file name; null throws.
        /// </summary>
        public static bool IsValidName(string targetName)
        {
            return !((targetName == String.Empty) ||
                     (targetName.Trim().Length == 0) ||
                     !FileUtil.IsValidFileName(targetName));
        }

        public TargetID TargetID
        {
            get
            {
                return mTargetID;
            }
        }

        public TargetManager TargetManager
        {
            get
            {
                return mTargetManager;
            }
        }
        #endregion

        #region Constructor(s)
        public Target(string targetName, TargetID targetID, TargetManager targetManager)
        {
            mTargetName = targetName;
            mTargetID = targetID;
            mTargetManager = targetManager;
        }
        #endregion

        #region Protected Methods
        protected virtual void OnTargetNameChanged(string oldName)
        {

        }
        #endregion
    }
}
