/*
 * Declares a serializable exception type with the usual constructors: none, a message, or a
 * message plus inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities
{
        [Serializable]
        public class XmlParameterNotFoundException : Exception
        {
            public XmlParameterNotFoundException() { }
            public XmlParameterNotFoundException(string message) : base(message) { }
            public XmlParameterNotFoundException(string message, Exception innerException) : base(message, innerException) { }
            /// <summary>
            /// Rebuilds the exception from stored serialization data, so the Serializable attribute
            /// can round-trip it.
            /// </summary>
            protected XmlParameterNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        }
}
