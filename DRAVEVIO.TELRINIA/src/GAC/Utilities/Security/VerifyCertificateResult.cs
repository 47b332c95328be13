/*
 * Outcomes of checking a certificate: success, invalid, expired, or success while offline.
 */
namespace DRAVEVIO.TELRINIA.GAC.Utilities.Security
{
    public enum VerifyCertificateResult
    {
        Success,
        InvalidCertificate,
        Expired,
        OfflineSuccess,
    }
}
