/*
 * Holds one PDF to merge: its path, the reference paths tied to it, and its table-of-contents
 * level, which both constructors keep at 1 or higher. Values are set only at construction and read
 * back through getters. The reference list is kept as the same list object the caller passed in.
 */
using System.Collections.Generic;
using System.IO;

using SyveTia.Common;
using SyveTia.Common.Util;

using LongPathIO = SyveTia.Common.LongPathIO;

namespace SyveTia.Imaging.Pdf
{
    public class PdfMergeInfo
    {
        private string mPath;
        private List<string> mReferencePaths;
        private int mTOCLevel;

        public PdfMergeInfo(string path, List<string> referencePaths, int tocLevel)
        {
            mPath = path;
            mReferencePaths = referencePaths;
            if (tocLevel > 0)
            {
                mTOCLevel = tocLevel; 
            }
            else
            {
                mTOCLevel = 1;
            }
        }

        /// <summary>
        /// Accepts the level as text. A failed parse or a value of zero or below gives 1, so "",
        /// "abc" and "-2" all yield 1, while "3" yields 3.
        /// </summary>
        public PdfMergeInfo(string path, List<string> referencePaths, string tocLevelAsString)
        {
            mPath = path;
            mReferencePaths = referencePaths;
            if (TryParse.ParseInt32(tocLevelAsString, out mTOCLevel))
            {
                if (mTOCLevel <= 0)
                {
                    mTOCLevel = 1;
                }
            }
            else
            {
                mTOCLevel = 1;
            }
        }

        public string Path
        {
            get
            {
                return mPath;
            }
        }

        public List<string> ReferencePaths
        {
            get
            {
                return mReferencePaths;
            }
        }

        public int TOCLevel
        {
            get
            {
                return mTOCLevel;
            }
        }
    }
}
