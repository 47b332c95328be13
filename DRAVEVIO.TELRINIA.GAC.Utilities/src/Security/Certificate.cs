/*
 * Pairs an X509 certificate with the CertificateType it was classified as; both are fixed at
 * construction because the setters are private.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography.X509Certificates;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Security
{
    [DebuggerDisplay("Type={Type}, SubjectName={X509Certificate.SubjectName.Name}")]
    public class Certificate
    {
        /// <summary>
        /// No checks are made, so a null certificate or any type value is stored as given.
        /// </summary>
        public Certificate(CertificateType type, X509Certificate2 certificate)
        {
            Type = type;
            X509Certificate = certificate;
        }

        /// <summary>
        /// Gets the certificate type.
        /// </summary>
        public CertificateType Type { get; private set; }

        /// <summary>
        /// Gets the X509 certificate.
        /// </summary>
        public X509Certificate2 X509Certificate { get; private set; }
    }
}
