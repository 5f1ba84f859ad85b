/*
 * Runs an external deployment program named by the format's capabilities and reports what it
 * prints through the user log. Configure, Deploy and Clean each write their configuration text to
 * a new temporary file, call Execute with a verb ("configure", "deploy" or "clean") followed by
 * file paths, and delete their temporary files in a finally block whatever the outcome. Execute
 * maps the capability URI to a local file, runs it, collects its output and error text into
 * per-thread reusable buffers through OutputAndError, and logs them. Exceptions in the three entry
 * points are logged message by message down the inner-exception chain and turn into a false
 * result.
 */
using System;
using System.IO;
using System.Text;
using SyveTia.Common.Logging;
using SyveTia.Common.Util;
using SyveTia.Common.IO.Path;
using SyveTia.Publish.Core.Project;

namespace SyveTia.Publish.Core.Deployment
{
	/// <summary>
	/// Executes external deployment actions.
	/// </summary>
	public class CustomDeploy
	{
        /// <summary>
        /// Each thread has its own buffer, so Execute calls on different threads never mix their
        /// output. The getters create the buffer lazily because a ThreadStatic initializer would
        /// run on only one thread.
        /// </summary>
        [ThreadStatic]
        private static StringBuilder smOutputBuffer;

        [ThreadStatic]
        private static StringBuilder smErrorBuffer;

        /// <summary>
        /// Returns this thread's output buffer, allocating it with an initial capacity of 8192
        /// characters on first use and reusing it afterwards.
        /// </summary>
        private static StringBuilder GetOutputBuffer()
        {
            if (smOutputBuffer == null)
                smOutputBuffer = new StringBuilder(1024 * 8);
            return smOutputBuffer;
        }

        private static StringBuilder GetErrorBuffer()
        {
            if (smErrorBuffer == null)
                smErrorBuffer = new StringBuilder(1024 * 8);
            return smErrorBuffer;
        }

    	/// <summary>
    	/// Adapter whose methods match Exec.AppendHandler, routing each chunk of the command's
    	/// output or error text into the buffers passed to the constructor.
    	/// </summary>
    	private class OutputAndError
        {
            private StringBuilder mOutputBuffer;
            private StringBuilder mErrorBuffer;

            public OutputAndError(StringBuilder outputBuffer, StringBuilder errorBuffer)
            {
                mOutputBuffer = outputBuffer;
                mErrorBuffer = errorBuffer;
            }

            /// <summary>
            /// Appends only the first bufferLength characters, so a partly filled array adds no
            /// stale trailing data.
            /// </summary>
            public void AppendOutput(char[] buffer, int bufferLength)
            {
                mOutputBuffer.Append(buffer, 0, bufferLength);
            }

            public void AppendError(char[] buffer, int bufferLength)
            {
                mErrorBuffer.Append(buffer, 0, bufferLength);
            }
        }


        /// <summary>
        /// Returns true only when the mapped file exists and the command returns zero. A null
        /// mapping, a non-file URI or a missing executable returns false, with nothing run or
        /// logged.
        /// </summary>
        private static bool Execute(IProgress progress, SyveTia.Publish.Core.Project.FormatTarget formatTarget, params string[] arguments)
        {
            bool success = false;

            // get executable URI from the format
            string uri = formatTarget.Format.Capabilities.DeploymentActionUri;
            
            // convert to file path so we can execute
            Uri fileUri = formatTarget.EngineTarget.TransformManager.UriMapper.MapUri(uri);

            if (fileUri != null && fileUri.IsFile == true)
            {
                string deployApplicationName = fileUri.LocalPath;

                if (SyveTia.Common.LongPathIO.FileExists(deployApplicationName) == true)
                {
                    // setup and execute External Deployment
                    Exec exec = new Exec();

                    StringBuilder output = GetOutputBuffer();
                    StringBuilder error = GetErrorBuffer();

                    // The buffers are reused per thread, so they are emptied before each run;
                    // otherwise text from an earlier command on this thread would be logged again.
                    output.Length = 0;
                    error.Length = 0;

                    OutputAndError outputAndError = new OutputAndError(output, error);
                    Exec.AppendHandler outputHandler = new Exec.AppendHandler(outputAndError.AppendOutput);
                    Exec.AppendHandler errorHandler = new Exec.AppendHandler(outputAndError.AppendError);

                    exec.AppendOutputEvent += outputHandler;
                    exec.AppendErrorEvent += errorHandler;

                    int errorLevel = exec.ExecuteCommandWithArguments(progress, 0, formatTarget.EngineTarget.OutputDirectoryPath, deployApplicationName, arguments);

                    // Detaching once the command returns keeps any later event from this Exec out
                    // of the buffers that the next Execute on this thread reuses.
                    exec.AppendOutputEvent -= outputHandler;
                    exec.AppendErrorEvent -= errorHandler;

                    // A zero result logs both streams as Info, error text included; any other
                    // value logs both as Error. Empty buffers log nothing.
                    if (errorLevel == 0)
                    {
                        success = true;

                        if (0 < output.Length)
                            Log.User.Info(output.ToString());

                        if (0 < error.Length)
                            Log.User.Info(error.ToString());
                    }
                    else
                    {
                        if (0 < output.Length)
                            Log.User.Error(output.ToString());

                        if (0 < error.Length)
                            Log.User.Error(error.ToString());
                    }
                }
            }

            return success;
        }

	    /// <summary>
	    /// Writes inputConfiguration to a temporary file, runs "configure &lt;input path&gt;
	    /// &lt;output path&gt;" and returns whatever the program left in the output file.
	    /// outputConfiguration stays null when Execute fails or when anything throws before the
	    /// read finishes.
	    /// </summary>
	    internal static bool Configure(SyveTia.Publish.Core.Project.FormatTarget formatTarget, string inputConfiguration, out string outputConfiguration)
        {
            bool success = false;
            outputConfiguration = null;

            // Both temp paths are fixed before the try, so the finally block can remove whichever
            // files were created.
            string inputConfigurationFilePath = Unique.GetUniqueTempFilePath();
            string outPutConfigurationFilePath = Unique.GetUniqueTempFilePath();

            try
            {
                using (FileStream stream = new FileStream(inputConfigurationFilePath, FileMode.Create))
                {
                    using (TextWriter writer = new StreamWriter(stream))
                    {
                        writer.Write(inputConfiguration);
                        writer.Close();
                    }
                }

                using (IProgress progress = new SyveTia.Common.Logging.Progress())
                {
                    if (Execute(progress, formatTarget, "configure", inputConfigurationFilePath, outPutConfigurationFilePath))
                    {
                        // The output file is opened only after a zero result. If the program did
                        // not create it, opening throws and the exception is logged below.
                        using (FileStream stream = new FileStream(outPutConfigurationFilePath, FileMode.Open, FileAccess.Read, FileShare.Read, 1024))
                        {
                            using (TextReader reader = new StreamReader(stream))
                            {
                                outputConfiguration = reader.ReadToEnd();
                                reader.Close();

                                success = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the outer message, then each inner exception's message in turn, so wrapped
                // causes stay visible.
                for (Exception e = ex; e != null; e = e.InnerException)
                {
                    Log.User.Error(e.Message);
                }
            }
            finally
            {
                // Runs on every path. Each file is deleted only if it exists, because the output
                // file may never have been written.
                if (SyveTia.Common.LongPathIO.FileExists(inputConfigurationFilePath) == true)
                {
                    SyveTia.Common.LongPathIO.DeleteFile(inputConfigurationFilePath);
                }

                if (SyveTia.Common.LongPathIO.FileExists(outPutConfigurationFilePath) == true)
                {
                    SyveTia.Common.LongPathIO.DeleteFile(outPutConfigurationFilePath);
                }
            }

            return success;
        }

        /// <summary>
        /// Runs "deploy &lt;config path&gt; &lt;files info type&gt; &lt;files info path&gt;",
        /// taking the type from the format capabilities and the path from the engine target.
        /// Returns Execute's result, or false if writing the file or running the program throws.
        /// </summary>
        internal static bool Deploy(IProgress progress, SyveTia.Publish.Core.Project.FormatTarget formatTarget, string configuration)
        {
            bool success = false;

            string configurationFilePath = Unique.GetUniqueTempFilePath();

            try
            {
                using (FileStream stream = new FileStream(configurationFilePath, FileMode.Create))
                {
                    using (TextWriter writer = new StreamWriter(stream))
                    {
                        writer.Write(configuration);
                        writer.Close();
                    }
                }

                string filesInfoType = formatTarget.Format.Capabilities.DeploymentInfoType;
                string filesInfoFile = formatTarget.EngineTarget.FilesInfoPath;
                success = Execute(progress,
                                  formatTarget,
                                  "deploy",
                                  configurationFilePath,
                                  filesInfoType,
                                  filesInfoFile);
            }
            catch (Exception ex)
            {
                for(Exception e = ex; e != null; e = e.InnerException)
                {
                    Log.User.Error(e.Message);
                }
            }
            finally
            {
                if (SyveTia.Common.LongPathIO.FileExists(configurationFilePath))
                {
                    SyveTia.Common.LongPathIO.DeleteFile(configurationFilePath);
                }
            }

            return success;
        }

        /// <summary>
        /// Runs "clean &lt;config path&gt;" with the same temporary-file handling and exception
        /// logging as Deploy.
        /// </summary>
        internal static bool Clean(IProgress progress, SyveTia.Publish.Core.Project.FormatTarget formatTarget, string configuration)
        {
            bool success = false;

            string configurationFilePath = Unique.GetUniqueTempFilePath();

            try
            {
                using (FileStream stream = new FileStream(configurationFilePath, FileMode.Create))
                {
                    using (TextWriter writer = new StreamWriter(stream))
                    {
                        writer.Write(configuration);
                        writer.Close();
                    }
                }

                success = Execute(progress, formatTarget, "clean", configurationFilePath);
            }
            catch (Exception ex)
            {
                for (Exception e = ex; e != null; e = e.InnerException)
                {
                    Log.User.Error(e.Message);
                }
            }
            finally
            {
                if (SyveTia.Common.LongPathIO.FileExists(configurationFilePath))
                {
                    SyveTia.Common.LongPathIO.DeleteFile(configurationFilePath);
                }
            }

            return success;
        }
	}
}
