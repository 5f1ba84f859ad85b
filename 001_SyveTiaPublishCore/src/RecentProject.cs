using System;
using System.IO;
using System.Xml.Serialization;
using System.ComponentModel;
using SyveTia.Common;

namespace SyveTia.Publish.Core
{
	/// <summary>
	/// An entry in the recent project list.
	/// </summary>
	[Serializable]
	[XmlRootAttribute()]
	[XmlType(TypeName="RecentProject", Namespace="urn:SyveTia-Publisher-RecentProjects")]
	public class RecentProject 
	{
        /// <summary>
        /// Per-entry lock that keeps Path and its derived Name consistent with each other.
        /// </summary>
        private object mSyncRoot = new object();

	    /// <summary>
	    /// The parameterless constructor is needed by XmlSerializer when it rebuilds entries from
	    /// the file.
	    /// </summary>
	    public RecentProject ()
		{
		}

        public RecentProject(string path)
        {
            Path = path;
        }

        private string mPath = null;

        /// <summary>
        /// Recent Project's location.
        /// </summary>
        [ XmlElement(ElementName="Path", 
             IsNullable=false, 
             Form=System.Xml.Schema.XmlSchemaForm.Qualified, 
             Namespace="urn:SyveTia-Publisher-RecentProjects", 
             DataType="string" )]
        [EditorBrowsable( EditorBrowsableState.Advanced )]
        public string Path
        {
            get
            {
                lock (mSyncRoot)
                {
                    return mPath;
                }
            }
            set
            {
                lock (mSyncRoot)
                {
                    mPath = value;
                    // Name is derived only here. For "C:\docs\Guide.wep" it becomes "Guide". A
                    // null path gives a null Name.
                    mName = System.IO.Path.GetFileNameWithoutExtension(mPath);
                }
            }
        }

        private string mName;
        
        /// <summary>
        /// Get the file name from the project's path.
        /// </summary>
        [XmlIgnore]
        public string Name
        {
            get
            {
                lock (mSyncRoot)
                {
                    return mName;
                }
            }
        }


        /// <summary>
        /// returns true if the Project Exists, false otherwise
        /// </summary>
        [XmlIgnore]
        public bool Exists
        {
            get
            {
                lock (mSyncRoot)
                {
                    bool success = false;
                    try
                    {
                        // A null or empty path makes this report false, so Update removes such
                        // entries.
                        success = LongPathIO.FileExists(mPath);
                    }
                    catch
                    {
                        // This catch is to cover exceptions which should not happen.
                        // Specifically, if the path is not valid for FileExists, PathTooLongException
                        // or other argument exceptions could be thrown.
                        // Fall through and return false.
                    }
                    return success;
                }
            }
        }

	} // class RecentProject
}
