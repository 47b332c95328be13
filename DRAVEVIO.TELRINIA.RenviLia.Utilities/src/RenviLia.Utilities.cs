/*
 * Declares an exception type for a missing XML parameter, carrying an optional message and inner
 * exception, and supports binary serialization.
 */
using System;

namespace DRAVEVIO.TELRINIA.RenviLia.Utilities
{
    [Serializable]
    public class XmlParameterNotFoundException : Exception
    {
        public XmlParameterNotFoundException()
        {
        }

        public XmlParameterNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the causing exception as InnerException.
        /// </summary>
        public XmlParameterNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Lets the serializer rebuild an instance from stored data.
        /// </summary>
        protected XmlParameterNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
