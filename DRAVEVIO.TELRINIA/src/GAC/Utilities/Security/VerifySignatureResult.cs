/*
 * Outcomes of verifying a file signature: success, invalid signature, not signed, file corrupt,
 * invalid certificate, or unsupported file type.
 */
namespace DRAVEVIO.TELRINIA.GAC.Utilities.Security
{
    public enum VerifySignatureResult
    {
        Success,
        InvalidSignature,
        NotSigned,
        FileCorrupt,
        InvalidCertificate,
        FileTypeNotSupported,
    }
}
