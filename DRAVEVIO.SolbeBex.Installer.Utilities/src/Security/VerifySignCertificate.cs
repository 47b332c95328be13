namespace DRAVEVIO.SolbeBex.Installer.Utilities.Security
{
    /// <summary>
    /// Kind of certificate that signed the running application, from
    /// VerifySign.VerifyApplicationCertificate. The callers read some values under more than one
    /// name; those names are aliases of the same value.
    /// </summary>
    public enum VerifySignCertificate
    {
        /// <summary>
        /// The application is not signed, or signed with a certificate of neither kind.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Signed with the end user certificate (InstallerUtilities.endUserCertificateName).
        /// </summary>
        Internal,

        /// <summary>
        /// Signed with the local certificate (InstallerUtilities.localCertificateName).
        /// </summary>
        External,

        MicrosoftCertificate = Internal,
        NonMicrosoftCertificate = External,
        Local = External,
        SignedWithLocalCertificate = External,
        AVCertificate = External
    }
}
