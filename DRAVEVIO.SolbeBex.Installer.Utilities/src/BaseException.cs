namespace DRAVEVIO.SolbeBex.Installer.Utilities
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Base exception for all exceptions in the DAS framework
    /// </summary>
    [Serializable]
    public class BaseException : Exception
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public BaseException()
            : base()
	    {
	    }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Message</param>
        public BaseException(string message)
		: base(message)
	    {
	    }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="innerException">Inner exception</param>
        public BaseException(string message, Exception innerException)
		: base(message, innerException)
	    {
	    }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected BaseException(SerializationInfo info, StreamingContext context)
		: base(info, context)
	    {
	    }
    }
}
