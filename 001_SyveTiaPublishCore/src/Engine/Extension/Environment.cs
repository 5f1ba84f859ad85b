using System.Collections.Generic;
using SyveTia.Common.Xsl.Extension;

namespace SyveTia.Publish.Core.Engine.Extension
{
    // Provides access to project specific information
    public class Environment : SyveTia.Common.Xsl.Extension.Environment
    {
        private Dictionary<string, bool> mRequestedPipelinesToProcess;
        private string mGenerationHash;

        /// <summary>
        /// Duplicate pipeline names make Add throw; names compare case-sensitively.
        /// </summary>
        public Environment(List<string> requestedPipelinesToProcess) : base()
        {
            mRequestedPipelinesToProcess = new Dictionary<string, bool>(requestedPipelinesToProcess.Count, System.StringComparer.Ordinal);
            foreach (string pipeline in requestedPipelinesToProcess)
            {
                mRequestedPipelinesToProcess.Add(pipeline, true);
            }
            // Generate Unique ID hash for deployment/publishing process
            mGenerationHash = StringUtilities.Singleton.CreateBlake2bHash(8 /*hashLengthInBytes*/, System.DateTime.Now.ToString("yyyyMMddHHmm"));
        }

        //
        // Return true if the given pipeline is sceduled to be processed
        //
        public bool RequestedPipeline(string pipelineName)
        {
            return mRequestedPipelinesToProcess.ContainsKey(pipelineName);
        }

        public string GenerationHash()
        {
            return mGenerationHash;
        }
    }
}
