/*
 * Exception type that carries only a message, passed to Exception.
 */
using System;

namespace SyveTia.Publish.UserInterface.Internal
{
    class UnregisterSuccessException : Exception
    {
        public UnregisterSuccessException(string message)
            :base(message)
        {
        }
    }
}
