using SyveTia.Common.Exceptions;

namespace SyveTia.Common.Xml
{
    
    /// <summary>
    /// Exception thrown when uris cannot be validated.
    /// </summary>
    public class ValidationException : WWException
    {

        /// <summary>
        /// Constructs the exception with a message.
        /// </summary>
        /// <param name="ParamMessage">Message to add to the exception.</param>
        public ValidationException(string ParamMessage)
            : base(ParamMessage)
        {
        }

        /// <summary>
        /// Constructs and inner exception.
        /// </summary>
        /// <param name="ParamInnerException">Exception to contain.</param>
        /// <param name="ParamMessage">Message to add to the exception.</param>
        public ValidationException(System.Exception ParamInnerException, string ParamMessage)
            : base(ParamInnerException, ParamMessage)
        {
        }
    }

}
