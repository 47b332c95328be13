namespace DRAVEVIO.SolbeBex.Installer.Utilities.Security
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Security.Cryptography.X509Certificates;
    using System.Xml;
    using DRAVEVIO.TELRINIA.GAC.Utilities.Packaging;
    using DRAVEVIO.TELRINIA.GAC.Utilities.Security;

    /// <summary>
    /// Verifies the signatures of packages and description XMLs, and extracts packages.
    /// The only key is the certificate that signed the running application (its Authenticode
    /// signature), or the one Setup stored in Certificate after checking it. Its subject tells
    /// whether it is the local or the end user certificate; a file is verified against the kind
    /// the caller asks for, and with no certificate of that kind nothing verifies.
    /// </summary>
    public static class VerifySign
    {
        /// <summary>
        /// First bytes of a zip file: packages are zip (OPC) files, everything else is read as XML.
        /// </summary>
        private static readonly byte[] ZipSignature = new byte[] { 0x50, 0x4B, 0x03, 0x04 };

        /// <summary>
        /// Gets or sets the certificate of the application. Setup sets it to the signer of its
        /// executable once that signer has been checked. While it is null, the signer of the
        /// entry assembly is read on each call.
        /// </summary>
        public static X509Certificate2 Certificate { get; set; }

        /// <summary>
        /// Gets the certificate the last signature check ran with; null before any check ran.
        /// </summary>
        public static X509Certificate2 LastUsedCertificate { get; private set; }

        /// <summary>
        /// Tells which certificate signed the running application.
        /// </summary>
        /// <returns>External for the local certificate, Internal for the end user certificate, else Unknown.</returns>
        public static VerifySignCertificate VerifyApplicationCertificate()
        {
            X509Certificate2 certificate = GetApplicationCertificate();
            if (certificate == null)
            {
                return VerifySignCertificate.Unknown;
            }

            if (certificate.Subject.Equals(InstallerUtilities.localCertificateName))
            {
                return VerifySignCertificate.External;
            }

            if (certificate.Subject.Equals(InstallerUtilities.endUserCertificateName))
            {
                return VerifySignCertificate.Internal;
            }

            Log.Detailed.LogInformation("The application is signed with an unknown certificate {0}.", certificate.Subject);
            return VerifySignCertificate.Unknown;
        }

        /// <summary>
        /// Verifies the signature of a package (signed OPC package) or of an XML file (signed XML).
        /// </summary>
        /// <param name="file">The file to verify.</param>
        /// <param name="isExternalCertificate">True to verify with the local (external) certificate, false with the end user one.</param>
        /// <returns>Success (0) when the file is signed with that certificate.</returns>
        public static VerifySignResult VerifySignature(string file, bool isExternalCertificate = false)
        {
            X509Certificate2 certificate = GetApplicationCertificate();
            VerifySignCertificate wanted = isExternalCertificate ? VerifySignCertificate.External : VerifySignCertificate.Internal;
            if (certificate == null || VerifyApplicationCertificate() != wanted)
            {
                Log.Detailed.LogInformation("{0} cannot be verified: the application is not signed with the {1} certificate.", file, isExternalCertificate ? "local" : "end user");
                return VerifySignResult.InvalidCertificate;
            }

            LastUsedCertificate = certificate;
            VerifySignatureResult result;
            try
            {
                result = IsPackage(file) ? SignatureVerifierHelper.VerifyPackage(file, certificate) : SignatureVerifierHelper.VerifyXmlSingature(file, certificate);
            }
            catch (XmlException ex)
            {
                Log.Detailed.LogInformation("{0} is neither a package nor an XML file. {1}", file, ex.Message);
                result = VerifySignatureResult.FileTypeNotSupported;
            }

            Log.Detailed.LogInformation("Signature of {0} verified with the certificate {1}: {2}", file, certificate.Subject, result);
            switch (result)
            {
                case VerifySignatureResult.Success:
                    return VerifySignResult.Success;
                case VerifySignatureResult.NotSigned:
                    return VerifySignResult.NotSigned;
                case VerifySignatureResult.FileCorrupt:
                    return VerifySignResult.Corrupted;
                case VerifySignatureResult.InvalidCertificate:
                    return VerifySignResult.InvalidCertificate;
                case VerifySignatureResult.FileTypeNotSupported:
                    return VerifySignResult.FileTypeNotSupported;
                default:
                    return VerifySignResult.InvalidSignature;
            }
        }

        /// <summary>
        /// Extracts a package into a folder named after the package inside the given folder,
        /// after checking that its files match the parts it lists.
        /// </summary>
        /// <param name="package">The package file.</param>
        /// <param name="folder">The folder to extract into.</param>
        /// <returns>Success, MissingFiles, or AdditionalFilesFound for any other corrupt package.</returns>
        public static VerifySignResult ExtractFiles(string package, string folder)
        {
            switch (PackageUtil.ExtractFiles(package, folder))
            {
                case ExtractPackageResult.Success:
                    return VerifySignResult.Success;
                case ExtractPackageResult.PackageCorruptFilesMissing:
                    return VerifySignResult.MissingFiles;
                default:
                    return VerifySignResult.AdditionalFilesFound;
            }
        }

        /// <summary>
        /// Gets Certificate, else the Authenticode signer of the entry assembly; null when unsigned.
        /// </summary>
        private static X509Certificate2 GetApplicationCertificate()
        {
            if (Certificate != null)
            {
                return Certificate;
            }

            try
            {
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                if (entryAssembly == null)
                {
                    return null;
                }

                return new X509Certificate2(X509Certificate.CreateFromSignedFile(entryAssembly.Location));
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("The application certificate could not be read. {0}", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// True when the file starts like a zip file.
        /// </summary>
        private static bool IsPackage(string file)
        {
            byte[] head = new byte[ZipSignature.Length];
            using (FileStream stream = File.OpenRead(file))
            {
                if (stream.Read(head, 0, head.Length) != head.Length)
                {
                    return false;
                }
            }

            for (int i = 0; i < head.Length; i++)
            {
                if (head[i] != ZipSignature[i])
                {
                    return false;
                }
            }

            return true;
        }
    }
}
