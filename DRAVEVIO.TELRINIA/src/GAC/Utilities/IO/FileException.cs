/*
 * Exception for file operations that can carry a map of per-item inner exceptions;
 * ExternalFileManager joins that map's keys into its zip error message.
 */
using System;
using System.Collections.Generic;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.IO
{
	public class FileException : Exception
	{
		public FileException()
		{ }
		public FileException(string message)
			: base(message)
		{ }
		public FileException(string message, Exception innerException)
			: base(message, innerException)
		{ }

		public FileException(string message, Exception inner, Dictionary<string, Exception> exceptions)
			: base(message, inner)
		{
			Exceptions = exceptions;
		}
		public Dictionary<string, Exception> Exceptions { get; set; }
	}
}
