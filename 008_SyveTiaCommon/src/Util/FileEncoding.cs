using System.IO;
using System.Text;

using SyveTia.Common.Xsl.Extension;


namespace SyveTia.Common.Util
{
    /// <summary>
    /// Re-encodes a text file chunk by chunk; line endings pass through unchanged because
    /// characters are copied as they are.
    /// </summary>
    public class FileEncoding
    {

        /// <summary>
        /// Convert input text file to a new file with new encoding preserving line endings
        /// Special case UTF8 to append BOM
        /// </summary>
        /// <param name="inputFileEncoding">Encoding of the input file</param>
        /// <param name="inputFilePath">Input file must exist</param>
        /// <param name="outputFileEncoding">Encoding to write to the file</param>
        /// <param name="outputFilePath">Create a new file using the given file path</param>
        /// <returns>True if the output file was successfully creaed</returns>
        public static bool Recode(Encoding inputFileEncoding, string inputFilePath, Encoding outputFileEncoding, string outputFilePath)
        {
            bool result = false;
            // The bom flag goes to BOMControlFileStream; only the shared Encoding.UTF8 instance,
            // matched by reference, sets it to false.
            bool bom = true;

            // handle UTF8 as a special case because .NET always writes
            // endian when there may not be one to ensure that 
            // this is only read back as UTF8 later
            if (ReferenceEquals(outputFileEncoding, Encoding.UTF8))
            {
                bom = false;
            }

            const int size = 8 * 1024;
            if (LongPathIO.FileExists(inputFilePath))
            {
                // An existing output file is deleted first. If the delete fails, the later
                // existence check skips the conversion and returns false.
                if (LongPathIO.FileExists(outputFilePath))
                {
                    try
                    {
                        LongPathIO.DeleteFile(outputFilePath);
                    }
                    catch { }
                }
                string dir = FileUtil.GetDirectoryName(outputFilePath);
                if (!LongPathIO.DirectoryExists(dir))
                {
                    LongPathIO.CreateDirectory(dir);
                }
                // Checked again because CreateDirectory may have failed silently or the path may
                // be unusable.
                if (LongPathIO.DirectoryExists(dir))
                {
                    if (!LongPathIO.FileExists(outputFilePath))
                    {
                        using (FileStream input = new FileStream(inputFilePath, FileMode.Open, FileAccess.Read, FileShare.Read, size))
                        {
                            using (BOMControlFileStream output = new BOMControlFileStream(bom, outputFilePath))
                            {
                                using (StreamReader reader = new StreamReader(input, inputFileEncoding))
                                {
                                    using (StreamWriter writer = new StreamWriter(output, outputFileEncoding))
                                    {
                                        char[] cArray = new char[size];
                                        while (!reader.EndOfStream)
                                        {
                                            int charsRead = reader.ReadBlock(cArray, 0, size);
                                            if (charsRead > 0)
                                            {
                                                writer.Write(cArray, 0, charsRead);
                                            }
                                        }
                                        // Closing the writer flushes the last block before the
                                        // existence check.
                                        reader.Close();
                                        writer.Close();
                                        if (LongPathIO.FileExists(outputFilePath))
                                        {
                                            result = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }
    }
}
