/*
 * Exception whose only data is a message handed straight to WWException.
 */
using SyveTia.Common.Exceptions;

namespace SyveTia.Publish.Core
{
    public class IncompatibleProjectException : WWException
    {
        public IncompatibleProjectException(string msg)
            : base(msg)
        { }
    }
}
