/*
 * Defines a serializable exception type that can carry an optional message and inner exception,
 * using the usual set of exception constructors.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace DRAVEVIO.TELRINIA.DRenviLia.Utilities
{
    [global::System.Serializable]
    public class XmlParameterNotFoundException : Exception
    {
        public XmlParameterNotFoundException() { }
        public XmlParameterNotFoundException(string message) : base(message) { }
        public XmlParameterNotFoundException(string message, Exception innerException) : base(message, innerException){ }
        /// <summary>
        /// Rebuilds the exception from serialized data; the base class reads back the stored
        /// message and inner exception.
        /// </summary>
        protected XmlParameterNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
