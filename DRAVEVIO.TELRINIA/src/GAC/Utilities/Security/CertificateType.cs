/*
 * Distinguishes development from release certificates, as used for the primary certificate type in
 * the verifier settings.
 */
namespace DRAVEVIO.TELRINIA.GAC.Utilities.Security
{
    public enum CertificateType
    {
        Development,
        Release
    }
}
