using System;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Security
{
    /// <summary>
    /// A file's certificate is missing or is neither the development nor the release certificate.
    /// </summary>
    public class CertificateException : Exception
    {
        public CertificateException(string message)
            : base(message)
        { }
    }
}
