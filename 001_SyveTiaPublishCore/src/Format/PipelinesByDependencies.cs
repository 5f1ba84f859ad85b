using System;
using System.Collections;
using System.Collections.Generic;

namespace SyveTia.Publish.Core.Format
{
    /// <summary>
    /// Holds pipelines ordered so that every pipeline comes after the pipelines it depends on, when
    /// those are known. The order is fixed when the object is built.
    /// </summary>
    public class PipelinesByDependencies : IEnumerable<Pipeline>
    {
        #region Private functions
        /// <summary>
        /// Depth-first walk: dependencies are appended before the pipeline itself, so a pipeline
        /// never precedes one it depends on. A name already in addedPipelineNames is skipped, so
        /// each pipeline appears only once.
        /// </summary>
        private static void AppendPipeline(Dictionary<string, Pipeline> pipelinesDictionary, Dictionary<string, bool> addedPipelineNames, Pipeline pipeline, List<Pipeline> orderedPipelines)
        {
            if (!addedPipelineNames.ContainsKey(pipeline.Name))
            {
                addedPipelineNames.Add(pipeline.Name, false);

                // First add all pipelines that belong to the pipelines it depends on and which have not been added
                if (pipeline.Dependencies.Count > 0)
                {
                    foreach (IDepends dependingPipeline in pipeline.Dependencies)
                    {
                        // A dependency naming a pipeline that is not defined is ignored rather
                        // than reported. A cycle does not recurse forever, but inside a cycle the
                        // order can only satisfy one direction.
                        if (!addedPipelineNames.ContainsKey(dependingPipeline.Pipeline) && pipelinesDictionary.ContainsKey(dependingPipeline.Pipeline))
                        {
                            AppendPipeline(pipelinesDictionary, addedPipelineNames, pipelinesDictionary[dependingPipeline.Pipeline], orderedPipelines);
                        }
                    }
                }

                // Now add the pipeline to the list of all pipelines
                if (!addedPipelineNames[pipeline.Name])
                {
                    orderedPipelines.Add(pipeline);
                    addedPipelineNames[pipeline.Name] = true;
                }
            }
        } // AppendPipeline()

        /// <summary>
        /// Orders the requested pipelines plus everything they depend on. For example, if C depends
        /// on B and B depends on A, a request for "C" yields A, B, C. An empty request list means
        /// every defined pipeline, in definition order.
        /// </summary>
        private static List<Pipeline> OrderPipelinesByDependencies(List<string> requestedPipelineNamesToProcess, IPipelines pipelines)
        {
            List<Pipeline> orderedPipelines = new List<Pipeline>();
            List<string> pipelineNamesToProcess;
            Dictionary<string, Pipeline> pipelinesDictionary;
            Dictionary<string, bool> addedPipelineNames;

            // Create container with pipeline names being (either all the Pipeline names or the requested pipeline names if
            // it is a subset of all the Pipeline names)
            if (requestedPipelineNamesToProcess.Count > 0)
            {
                pipelineNamesToProcess = requestedPipelineNamesToProcess;
            }
            else
            {
                pipelineNamesToProcess = new List<string>(pipelines.Count);
                foreach (Pipeline pipeline in pipelines)
                {
                    pipelineNamesToProcess.Add(pipeline.Name);
                }
            }

            // Create container with all the Pipelines which can be looked up by the pipeline name
            pipelinesDictionary = new Dictionary<string, Pipeline>(pipelines.Count);
            foreach (Pipeline pipeline in pipelines)
            {
                pipelinesDictionary.Add(pipeline.Name, pipeline);
            }

            // Create container with added pipeline names (defaults to case sensitive behaviour as pipeline names are case sensitive)
            addedPipelineNames = new Dictionary<string, bool>(StringComparer.Ordinal);

            // Loop over all pipelinesNames that are requested to process and append the pipeline to the ordered container if it has not been added
            foreach (string pipelineName in pipelineNamesToProcess)
            {
                // Requested names that match no pipeline are dropped silently, so the result can
                // hold fewer items than were requested.
                if (pipelinesDictionary.ContainsKey(pipelineName))
                {
                    Pipeline pipeline = pipelinesDictionary[pipelineName];

                    AppendPipeline(pipelinesDictionary, addedPipelineNames, pipeline, orderedPipelines);
                }
            }

            pipelineNamesToProcess = null;
            pipelinesDictionary = null;
            addedPipelineNames = null;

            return orderedPipelines;
        } // OrderPipelinesByDependencies()
        #endregion // Private functions

        #region Public functions
        internal PipelinesByDependencies(List<string> requestedPipelineNamesToProcess, IPipelines pipelines)
        {
            mList = new List<Pipeline>();

            mList = OrderPipelinesByDependencies(requestedPipelineNamesToProcess, pipelines);
        } // PipelinesByDependencies()
        #endregion // Public functions

        #region Public properties
        /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
        public int Count { get { return mList.Count; } }
        #endregion // Public properties

        #region IEnumerable<Pipeline> Members
        public IEnumerator<Pipeline> GetEnumerator()
        {
            return mList.GetEnumerator();
        }
        #endregion // IEnumerable<Pipeline> Members

        #region IEnumerable Members
        IEnumerator IEnumerable.GetEnumerator()
        {
            return mList.GetEnumerator();
        }
        #endregion // IEnumerable Members

        private List<Pipeline> mList;
    } // PipelinesByDependencies
}
