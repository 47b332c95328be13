/*
 * Holds the signature verifier settings: a certificate list, a primary certificate type, whether
 * to use only that type, and whether an embedded certificate may verify.
 */
using System.Collections.Generic;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Security
{
    public interface ISignatureVerifierSettings
    {
        List<Certificate> Certificates { get; set; }
        CertificateType PrimaryCertificateType { get; set; }
        bool UseOnlyPrimaryCertifacteTypes { get; set; }
        bool AllowVerificationWithEmbeddedCertificate { get; set; }
    }
}
