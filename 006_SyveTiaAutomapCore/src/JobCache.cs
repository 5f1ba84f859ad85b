/*
 * Keeps an in-memory copy of cached variables and conditions, with dirty tracking, and stores it
 * in an XML file with a JobCache root. Every mutator marks the cache dirty. A successful Load
 * clears dirty and remembers the file for the parameterless Save. Save(path) creates the folder if
 * needed and clears dirty on success. Read and write errors are absorbed and reported as false.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common;
using SyveTia.Automap.Core.Collections;

namespace SyveTia.Automap.Core
{
    /// <summary>
    /// In-memory object that mirrors the on-disk cache associated with a job object.
    /// Stores the cached copy of variables and conditions.
    /// </summary>
    internal sealed class JobCache
    {
        /// <summary>
        /// The same root element name is written by WriteXml and looked up by ReadXml.
        /// </summary>
        private const string JOBCACHE_ROOT = "JobCache";

        #region Cached variables

        private VariableCollection mVariablesCache = new VariableCollection();
        public VariableCollection Variables
        {
            get { return mVariablesCache; }
        }

        #endregion

        #region Cached Conditions

        private ConditionCollection mConditionsCache = new ConditionCollection();
        public ConditionCollection Conditions
        {
            get { return mConditionsCache; }
        }
        #endregion

        private string mFile;
        /// <summary>
        /// Set by every change, and cleared only by a successful Load or Save.
        /// </summary>
        private bool mIsDirty;
        /// <summary>
        /// Set only by a successful Load, so a saved cache that was never loaded still reports
        /// InMemory.
        /// </summary>
        private bool mLoaded;

        public bool InMemory { get { return !mLoaded; } }

        public bool IsDirty
        {
            get { return mIsDirty; }
        }

        public JobCache() { }

        #region Variables Helpers

        /// <summary>
        /// Adds the variable to the cached variables and marks the cache as dirty.
        /// </summary>
        /// <param name="newVariable">Variable Object</param>
        public void Add(Variable newVariable)
        {
            this.mVariablesCache.Add(newVariable);
            mIsDirty = true;
        }
        
        /// <summary>
        /// Update the variables in the cached variables.
        /// Appends to the existing list, or replaces it when append is false.
        /// </summary>
        /// <param name="newVariables">New Variables to be added</param>
        /// <param name="append"></param>
        public void UpdatVariables(VariableCollection newVariables, bool append)
        {
            // When append is false, the old entries are dropped first. For example, 3 cached plus
            // 2 new gives 5 when appending and 2 when replacing.
            if (!append)
            {
                mVariablesCache.Clear();
            }
            mVariablesCache.AddRange(newVariables);
            mIsDirty = true;
        }
        
        #endregion

        #region Conditions Helpers

        /// <summary>
        /// Adds the condition to the cached conditions and marks the cache as dirty.
        /// </summary>
        /// <param name="newCondition"></param>
        public void Add(Condition newCondition)
        {
            this.mConditionsCache.Add(newCondition);
            mIsDirty = true;
        }

        /// <summary>
        /// Update the conditions in the cached conditions.
        /// Appends to the existing list, or replaces it when append is false.
        /// </summary>
        /// <param name="newConditions"></param>
        /// <param name="append"></param>
        public void UpdateCondtions(ConditionCollection newConditions, bool append)
        {
            if (!append)
            {
                mConditionsCache.Clear();
            }
            mConditionsCache.AddRange(newConditions);
            mIsDirty = true;
        }
        #endregion

        /// <summary>
        /// Clearing marks the cache dirty even if it was already empty, so a later Save writes an
        /// empty cache file.
        /// </summary>
        public void Clear()
        {
            this.mVariablesCache.Clear();
            this.mConditionsCache.Clear();
            this.mIsDirty = true;
        }

        public bool Load(string path)
        {
            // On failure, the remembered file and flags stay unchanged.
            bool loaded = ReadXml(path);
            if (loaded)
            {
                // Remembered so that Save() writes back to the file that was read.
                mFile = path;
                mIsDirty = false;
                mLoaded = true;
            }
            return loaded;
        }

        public bool Save(string path)
        {
            bool saved = false;
            // A null or empty path returns false. This also covers Save() before any successful
            // Load, because mFile is still unset then.
            if (path == null || path.Length == 0)
            {
                return false;
            }
            string dir = FileUtil.GetDirectoryName(path);
            try
            {
                if (!LongPathIO.DirectoryExists(dir))
                {
                    LongPathIO.CreateDirectory(dir);
                }
                saved = WriteXml(path);
                if (saved)
                {
                    mIsDirty = false;
                }
            }
            catch
            {
                saved = false;
            }
            return saved;
        }

        public bool Save()
        {
            return Save(mFile);
        }

        #region Serialize Methods

        private bool WriteXml(string path)
        {
            bool wrote = false;
            XmlTextWriter writer = null;
            try
            {
                // XmlTextWriter creates or overwrites the file at path. Conditions are written
                // before variables, and ReadXml finds each section by its element name.
                writer = new XmlTextWriter(path, Encoding.UTF8);
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument(true);
                writer.WriteStartElement(JOBCACHE_ROOT);

                mConditionsCache.Serialize(writer);
                mVariablesCache.Serialize(writer);

                writer.WriteEndElement();
                writer.WriteEndDocument();
                wrote = true;
            }
            catch
            {
                wrote = false;
            }
            finally
            {
                // The writer is closed on success and failure alike, so the file handle is
                // released.
                if (writer != null)
                {
                    writer.Close();
                }
            }
            return wrote;
        }

        private bool ReadXml(string path)
        {
            bool read = false;
            try
            {
                // A missing file simply returns false without throwing.
                if (LongPathIO.FileExists(path))
                {
                    // Load XML file into DOM
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, no external DTDs or entities are fetched while loading.
                    doc.XmlResolver = null;
                    doc.Load(path);

                    XPathNodeIterator iter = doc.CreateNavigator().Select(JOBCACHE_ROOT);

                    // A document without the JobCache root reads as a failure. Missing Conditions
                    // or Variables sections are skipped, and the read still counts as successful.
                    if (iter.MoveNext())
                    {
                        XPathNodeIterator elemIter = iter.Current.Select("Conditions");
                        if (elemIter.MoveNext())
                        {
                            mConditionsCache.Deserialize(elemIter.Current);
                        }
                        elemIter = iter.Current.Select("Variables");
                        if (elemIter.MoveNext())
                        {
                            mVariablesCache.Deserialize(elemIter.Current);
                        }
                        read = true;
                    }
                }
            }
            catch
            {
                // After a failed read, both caches are emptied so no partly read entries remain.
                mConditionsCache.Clear();
                mVariablesCache.Clear();
                read = false;
            }
            return read;
        }
        #endregion
    }
}
