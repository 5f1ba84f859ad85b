/*
 * Wraps a string ID as a value type whose ==, != and Equals compare IDs ordinally, so case
 * matters, and whose ToString returns the raw ID.
 */
using System;

namespace SyveTia.Publish.Core.Project
{
    public struct TargetID
    {
        private string mID;

        public TargetID(string id)
        {

            mID = id;
        }

        public static bool operator == (TargetID targetID1, TargetID targetID2)
        {
            return String.Compare(targetID1.mID, targetID2.mID, StringComparison.Ordinal) == 0;
        }

        public static bool operator != (TargetID targetID1, TargetID targetID2)
        {
            return String.Compare(targetID1.mID, targetID2.mID, StringComparison.Ordinal) != 0;
        }

        #region Overrides
        public override bool Equals(object obj)
        {
            bool result = false;
            // Any other type, or null, compares unequal rather than throwing.
            if (obj is TargetID)
            {
                result = String.Compare(((TargetID)obj).mID, mID, StringComparison.Ordinal) == 0;
            }
            return result;
        }

        public override string ToString()
        {
            return mID;
        }

        public override int GetHashCode()
        {
            return mID.GetHashCode();
        }

        #endregion
    }
}
