/*
 * A write-only FileStream that creates or truncates its file and, when BOMs are not allowed, drops
 * a UTF-8 byte order mark from the first write at position zero. Position then reports three bytes
 * more than were written, so a writer that counted the mark sees the length it expects.
 */
using System.IO;

namespace SyveTia.Common.Xsl.Extension
{
    internal class BOMControlFileStream : FileStream
    {
        private bool mAllowBOM;
        private bool mBOMControlled;

        /// <summary>
        /// The path gets the long-path prefix if needed; other processes may read the file but not
        /// write to it while it is open.
        /// </summary>
        public BOMControlFileStream(bool allowBOM, string path) : base(LongPathIO.AddPrefixIfNeeded(path), FileMode.Create, FileAccess.Write, FileShare.Read, 8192)
        {
            mAllowBOM		= allowBOM;
            mBOMControlled	= false;
        }

        // we need this method so the xml formatting component calculates the number of characters
        // correctly
        public override long Position
        {
            get 
            {
                if(mBOMControlled)
                {
                    return base.Position + 3; // UTF-8 BOM has a length of 3 bytes
                }
                else
                {
                    return base.Position;
                }
            }
            set
            {
                base.Position = value;
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Only a mark at the start of the file is checked. For example, a first write of 10
            // bytes beginning with the mark stores 7 bytes, base.Position becomes 7, and Position
            // reports 10.
            if (base.Position == 0)
            {
                if(mAllowBOM==false && 
                   mBOMControlled==false && 
                   count >= 3 && 
                   buffer[offset+0]==0xEF && 
                   buffer[offset+1]==0xBB && 
                   buffer[offset+2]==0xBF)
                {
                    // write remaining bytes
                    if(count-3 > 0)
                    {
                        base.Write(buffer, offset+3, count-3); 
                    }

                    mBOMControlled=true;
                }
                else
                {
                    base.Write(buffer, offset, count); 
                }
            }
            else
            {
                base.Write(buffer, offset, count); 
            }
        }
    }
}
