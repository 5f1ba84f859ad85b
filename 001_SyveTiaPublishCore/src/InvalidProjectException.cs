/*
 * Exception that carries a message plus the project file path, readable later through ProjectFile,
 * and can wrap the exception that caused it.
 */
using System;
using SyveTia.Common.Exceptions;

namespace SyveTia.Publish.Core
{
    public class InvalidProjectException : WWException
    {
        private string m_ProjectFile;

        public string ProjectFile
        {
            get { return m_ProjectFile; }
        }

        public InvalidProjectException(string msg, string projectFile)
            : base(msg)
        {
            m_ProjectFile = projectFile;
        }

        /// <summary>
        /// The base constructor takes the inner exception before the message.
        /// </summary>
        public InvalidProjectException(string msg, string projectFile, Exception innerException)
            : base(innerException, msg)
        {
            m_ProjectFile = projectFile;
        }
    }
}
