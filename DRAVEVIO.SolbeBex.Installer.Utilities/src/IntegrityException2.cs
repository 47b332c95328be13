namespace DRAVEVIO.SolbeBex.Installer.Utilities
{
    using System;
    using System.Runtime.Serialization;

	/// <summary>
	/// Used for integrity check errors
	/// </summary>
	[Serializable]
	public class IntegrityException2 : BaseException
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public IntegrityException2() 
			: base()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="message">Message</param>
		public IntegrityException2(string message) 
			: base(message)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="message">Message</param>
		/// <param name="innerException">Inner exception</param>
		public IntegrityException2(string message, Exception innerException) 
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="info">Serialization info</param>
		/// <param name="context">Streaming context</param>
		protected IntegrityException2(SerializationInfo info, StreamingContext context) 
			: base(info, context)
		{
		}
	}
}
