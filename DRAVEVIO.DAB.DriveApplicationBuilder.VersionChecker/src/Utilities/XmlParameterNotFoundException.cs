/*
 * Declares a distinct exception type with only the standard message and inner-exception data, so
 * callers can catch this failure separately from other exceptions.
 */
using System;
using System.Runtime.Serialization;

// ReSharper disable CheckNamespace

namespace DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.Utilities
// ReSharper restore CheckNamespace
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

    public XmlParameterNotFoundException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    /// <summary>
    /// Deserialization constructor used with the Serializable attribute; the base restores the
    /// message and inner exception.
    /// </summary>
    protected XmlParameterNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
}
