/*
 * Sorts signed files into Development or Release by the signer's subject name, and checks a given
 * certificate for a requested type. GetCertificateTypeOfApplication passes the running
 * application's path to GetCertifcateTypeFromSignedFile. That method first runs the Authenticode
 * check in SignatureVerifierHelper.VerifyAssemblySignature, then reads the signer certificate out
 * of the file. VerifyCertificate matches the subject and, for Release, maps the chain status flags
 * to a VerifyCertificateResult. GetCertificateFromResource loads a certificate embedded as a
 * manifest resource of this assembly.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using DRAVEVIO.TELRINIA.GAC.Utilities.IO;


namespace DRAVEVIO.TELRINIA.GAC.Utilities.Security
{
    /// <summary>
    /// Subject matching works by substring. A certificate matches a type only if its full subject
    /// name contains every fragment of that type's array, in any order.
    /// </summary>
    public static class CertificateUtil
    {
        #region MF field

        /// <summary>
        /// The release certificate subject name
        /// </summary>
        private static readonly string[] ReleaseCertificateSubjectNameKeyValues = new string[] { "CN=DRAVEVIO Fernhill Systems Ltd", "O=DRAVEVIO Fernhill Systems Ltd"};

        /// <summary>
        /// The development certificate sunject name
        /// </summary>
        private static readonly string[] DevelopmentCertificateSubjectNameKeyValues = new string[] { "CN=DRAVEVIO_TELRINIA_TestCert" };

        #endregion

        /// <summary>
        /// Retrieves SVN certificate information from the application's executable file.
        /// </summary>
        /// <returns></returns>
        public static CertificateType GetCertificateTypeOfApplication()
        {
            Log.Security.LogVerbose("Get certificate of '" + FileSystemUtil.GetApplicationFullPath() + "'");
            return GetCertifcateTypeFromSignedFile(FileSystemUtil.GetApplicationFullPath());
        }

        /// <summary>
        /// Verifies the specified certificate 
        /// </summary>
        /// <remarks>
        /// Note: This api should not be called if fileProperty.Certificateful is false. 
        /// Verification is designed on the premise that fileProperty.Certificateful is being used for signature verification.
        /// </remarks>
        /// <param name="certificateType"></param>
        /// <param name="certificate"></param>
        /// <returns></returns>
        public static VerifyCertificateResult VerifyCertificate(CertificateType certificateType, X509Certificate2 certificate)
        {
            // Starts as InvalidCertificate. A subject that does not match the requested type, or a
            // type that is neither Development nor Release, keeps this value.
            VerifyCertificateResult result = VerifyCertificateResult.InvalidCertificate;

            // Development certificates are accepted on subject name alone. No chain validation is
            // done for them.
            if (certificateType == CertificateType.Development &&
                DevelopmentCertificateSubjectNameKeyValues.All(x => certificate.SubjectName.Name.Contains(x)))
            {
                result = VerifyCertificateResult.Success;
            }
            else if (certificateType == CertificateType.Release &&
                ReleaseCertificateSubjectNameKeyValues.All(x => certificate.SubjectName.Name.Contains(x)))
            {
                // Release certificates also get chain validation. The returned flags can combine
                // several problems, so the checks below go in order and the first match wins.
                X509ChainStatusFlags chainResult = PackageDigitalSignatureManager.VerifyCertificate(certificate);

                if (chainResult == X509ChainStatusFlags.NoError)
                {
                    result = VerifyCertificateResult.Success;
                }
                else if (chainResult.HasFlag(X509ChainStatusFlags.NotTimeValid))
                {
                    // Time validity takes priority over the other flags. For example, NotTimeValid
                    // together with RevocationStatusUnknown yields Expired, not OfflineSuccess.
                    result = VerifyCertificateResult.Expired;
                }
                else if (chainResult.HasFlag(X509ChainStatusFlags.OfflineRevocation) ||
                   chainResult.HasFlag(X509ChainStatusFlags.RevocationStatusUnknown) ||
                   chainResult.HasFlag(X509ChainStatusFlags.PartialChain))
                {
                    // Revocation could not be determined or the chain is incomplete, while the
                    // subject did match. This gets its own result instead of InvalidCertificate,
                    // so callers can decide how to treat it.
                    result = VerifyCertificateResult.OfflineSuccess;
                }
                else
                {
                    // Any other chain flag, such as an untrusted root, is reported as an invalid
                    // certificate.
                    result = VerifyCertificateResult.InvalidCertificate;
                }
            }
            else
            {
                // Logs the requested type, not the certificate's actual subject.
                Log.Security.LogErrorWithoutException(string.Format("VerifyCertificate: 'SubjectName' of certificate '{0}' is not valid.", certificateType));
            }

            return result;
        }

        /// <summary>
        /// Gets the svn certificate type from the specified signed file.
        /// </summary>
        /// <param name="signedFile"></param>
        /// <returns></returns>
        internal static CertificateType GetCertifcateTypeFromSignedFile(string signedFile)
        {
            // A missing file throws CertificateException, and an unsigned file counts as
            // Development. A signed file whose subject matches neither known set also throws.
            CertificateType certificateType = CertificateType.Development;

            if (!string.IsNullOrEmpty(signedFile) && File.Exists(signedFile))
            {
                // Any result other than NotSigned, including InvalidSignature, still goes on to
                // read the signer certificate. A Development subject is therefore accepted
                // whatever the Authenticode outcome was.
                VerifySignatureResult signatureResult = SignatureVerifierHelper.VerifyAssemblySignature(signedFile);
                if (signatureResult != VerifySignatureResult.NotSigned)
                {
                    // CreateFromSignedFile takes the signer certificate from the file's
                    // Authenticode signature. Wrapping it in X509Certificate2 exposes SubjectName.
                    X509Certificate2 implementedCertificate = new X509Certificate2(X509Certificate.CreateFromSignedFile(signedFile));
                    String certificateSubjectName = implementedCertificate.SubjectName.Name;

                    // Development is tested before Release, so a subject containing both sets of
                    // fragments is classed as Development.
                    if (DevelopmentCertificateSubjectNameKeyValues.All(x => certificateSubjectName.Contains(x)))
                    {
                        certificateType = CertificateType.Development;
                    }
                    else if (signatureResult == VerifySignatureResult.Success &&
                        ReleaseCertificateSubjectNameKeyValues.All(x => certificateSubjectName.Contains(x)))
                    {
                        // Release needs both a fully successful signature check and a matching
                        // subject. A Release subject on a failed signature falls through to the
                        // exception below.
                        certificateType = CertificateType.Release;
                    }
                    else
                    {
                        throw new CertificateException("File contains unknown certificate '" + signedFile + "'");
                    }
                }
                else
                {
                    Log.Security.LogInformation("GetCertifcateTypeFromSignedFile: File not signed, set result to 'Development'");
                    certificateType = CertificateType.Development;
                }
            }
            else
            {
                throw new CertificateException("File does not exist '" + signedFile + "'");
            }

            // Logged only when classification succeeds; the throwing paths skip it.
            Log.Security.LogVerbose(String.Format("File '{0}' is signed with certificate '{1}'", signedFile, certificateType));
            return certificateType;
        }

        /// <summary>
        /// Gets certificate from the assembly resource
        /// </summary>
        /// <param name="resourceFullName"></param>
        /// <returns></returns>
        internal static X509Certificate2 GetCertificateFromResource(string resourceFullName)
        {
            // Stays null on any failure, for example a missing resource (a null stream) or bytes
            // that cannot be imported. The catch logs the error and does not rethrow.
            X509Certificate2 certificate = null;

            try
            {
                using (var stream = Assembly.GetExecutingAssembly()
                                    .GetManifestResourceStream(resourceFullName))
                {
                    // The buffer holds the whole resource, filled one byte at a time up to
                    // stream.Length.
                    byte[] buffer = new byte[stream.Length];
                    for (var counter = 0; counter < stream.Length; counter++)
                    {
                        buffer[counter] = (byte)stream.ReadByte();
                    }

                    certificate = new X509Certificate2();
                    // Import parses the raw bytes into this instance. The certificate is only
                    // assigned to the result if parsing gets this far.
                    certificate.Import(buffer);
                }
            }
            catch (Exception ex)
            {
                Log.Security.LogError(ex, "GetCertificateFromResource: failed to get certificate.");
            }

            return certificate;
        }
    }
}
