/*
 * Pairs a plugin type with the path of its assembly and creates instances of that type on demand.
 */
using System;
using SyveTia.Publish.PluginSDK;

namespace SyveTia.Publish.Core
{
    [Serializable]
    public sealed class ImportPluginInfo
    {
        private readonly Type mType;
        private readonly string mPath;

        public Type Type
        {
            get { return mType; }
        }

        public string Path
        {
            get { return mPath; }
        }

        internal ImportPluginInfo(Type type, string path)
        {
            mType = type;
            mPath = path;
        }

        /// <summary>
        /// Requires a public parameterless constructor; returns null when the instance isn't an
        /// IImportPlugin.
        /// </summary>
        public IImportPlugin Create()
        {
            return System.Activator.CreateInstance(mType) as IImportPlugin;
        }
    }
}
