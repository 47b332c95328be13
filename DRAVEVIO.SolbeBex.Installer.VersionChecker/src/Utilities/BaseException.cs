/*
 * Defines a serializable exception type with no members of its own; each of its four constructors
 * passes its arguments straight to the matching Exception constructor.
 */
using System;
using System.Runtime.Serialization;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities
{
    [Serializable]
    public class BaseException : Exception
    {
        public BaseException() { }

        public BaseException(string message) : base(message) { }

        public BaseException(string message, Exception innerException) : base(message, innerException) { }

        protected BaseException(SerializationInfo info, StreamingContext context) : base(info, context) { }    
    }
}
