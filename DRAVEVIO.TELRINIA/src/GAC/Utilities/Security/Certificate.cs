using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Security
{
    /// <summary>
    /// Container class representing a certificate.
    /// </summary>
    [DebuggerDisplay("Type={Type}, SubjectName={X509Certificate.SubjectName.Name}")]
    public class Certificate
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Certificate"/> class.
        /// </summary>
        /// <param name="type">The certificate type.</param>
        /// <param name="certificate">The certificate.</param>
        public Certificate(CertificateType type, X509Certificate2 certificate)
        {
            Type = type;
            X509Certificate = certificate;
        }
        /// <summary>
        /// Gets the type of the certificate.
        /// </summary>
        public CertificateType Type { get; private set; }
        /// <summary>
        /// Gets the X509 certificate.
        /// </summary>
        public X509Certificate2 X509Certificate { get; private set; }
    }

}
