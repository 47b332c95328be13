/*
 * Checks three kinds of signed content and reports a VerifySignatureResult: packages against a
 * supplied certificate, executable files through WinTrust Authenticode checks, and XML files
 * containing a Signature element. Each method throws for a missing file, or for a null certificate
 * where one is required, before any verification starts. VerifyPackage opens the package with
 * retry through PackageUtil. It then requires every signature to verify against the given
 * certificate and compares part counts with the archive's file list and the package relationships,
 * to catch added or removed files. VerifyAssemblySignature wraps the WinTrust call in RetryHelper
 * and reduces its outcome to Success, NotSigned or InvalidSignature.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using DRAVEVIO.TELRINIA.GAC.Utilities.Packaging;
using DRAVEVIO.TELRINIA.GAC.Utilities.Retry;
using System.IO.Packaging;

// The program's VerifySign (SolbeBex Utilities) verifies its files through this helper.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("DRAVEVIO.SolbeBex.Installer.Utilities")]

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Security
{
    internal static class SignatureVerifierHelper
    {
        /// <summary>
        /// Found with GetElementsByTagName, so a Signature element at any depth in the document
        /// counts.
        /// </summary>
        private const string XML_SIGNATURE_ELEMENT = "Signature";

        /// <summary>
        /// Verify the package signature using the specified svn certificate.
        /// </summary>
        /// <param name="packagePath"></param>
        /// <param name="certificate"></param>
        /// <returns></returns>
        internal static VerifySignatureResult VerifyPackage(string packagePath, X509Certificate2 certificate)
        {
            if (string.IsNullOrEmpty(packagePath) ||
                !File.Exists(packagePath))
                throw new FileNotFoundException("Package does not exist '" + packagePath);

            if (certificate == null)
                throw new ArgumentNullException("'certificate' is null");

            // Any exception in here, including a failure to open the package, is logged and
            // returned as FileCorrupt instead of being thrown. Only the argument checks above
            // throw.
            try
            {
                using (Package package = PackageUtil.OpenPackageWithRetry(packagePath))
                {
                    PackageDigitalSignatureManager signatureManager = new PackageDigitalSignatureManager(package);
                    if (signatureManager.IsSigned)
                    {
                        // VerifySignatures(false) checks every signature without stopping at the
                        // first failure. CertificateRequired means the signatures do not embed
                        // their certificate. That is the only accepted case, because the supplied
                        // certificate can then be applied to each signature.
                        VerifyResult verifyResult = signatureManager.VerifySignatures(false);
                        if (verifyResult == VerifyResult.CertificateRequired)
                        {
                            foreach (PackageDigitalSignature signature in signatureManager.Signatures)
                            {
                                // Every signature must pass against the supplied certificate. The
                                // first non-Success result decides the return value, and Success
                                // moves on to the next signature.
                                verifyResult = signature.Verify(certificate);
                                switch (verifyResult)
                                {
                                    case VerifyResult.InvalidCertificate:
                                        return VerifySignatureResult.InvalidCertificate;
                                    case VerifyResult.ReferenceNotFound:
                                        return VerifySignatureResult.FileCorrupt;
                                    case VerifyResult.NotSigned:
                                        return VerifySignatureResult.NotSigned;
                                    case VerifyResult.Success:
                                        continue;
                                    default:
                                        return VerifySignatureResult.InvalidSignature;
                                }
                            }

                            // Signatures alone do not cover files added to the archive, so part
                            // counts are compared next.
                            PackagePartCollection packageParts = package.GetParts();
                            // One archive file more than the number of parts is tolerated. For
                            // example, 5 parts allow up to 6 files, while 7 files return
                            // FileCorrupt.
                            var packageFiles = PackageUtil.GetPackageFiles(packagePath);

                            // package has extra files
                            if (packageFiles.Count - 1 > packageParts.Count())
                            {
                                Console.WriteLine(string.Format("Package {0} is corrupt. Additional files found", packagePath));
                                return VerifySignatureResult.FileCorrupt;
                            }

                            var parts = new List<PackagePart>();
                            foreach (var packagePart in packageParts)
                            {
                                // Relationship and signature parts are skipped, so only content
                                // parts are counted.
                                if (packagePart.ContentType == "application/vnd.openxmlformats-package.relationships+xml" ||
                                    packagePart.ContentType == "application/vnd.openxmlformats-package.digital-signature-origin" ||
                                    packagePart.ContentType == "application/vnd.openxmlformats-package.digital-signature-xmlsignature+xml")
                                    continue;
                                parts.Add(packagePart);
                            }
                            // Package-level relationships must number exactly one more than the
                            // content parts. For example, 4 content parts need 5 relationships; 3
                            // relationships report missing files and 7 report extra ones.
                            var packageRelationships = package.GetRelationships();
                            if (parts.Count() != packageRelationships.Count() - 1)
                            {
                                // parts are already identified using GetFiles and first condition will satisfy
                                if (parts.Count() > packageRelationships.Count() - 1)
                                {
                                    Log.Security.LogErrorWithoutException(String.Format("Package '{0}' is corrupt. Additional files found.", packagePath));
                                    return VerifySignatureResult.FileCorrupt;
                                }
                                else if (parts.Count() < packageRelationships.Count() - 1)
                                {
                                    Log.Security.LogErrorWithoutException(String.Format("Package '{0}' is corrupt. Some files are missing.", packagePath));
                                    return VerifySignatureResult.FileCorrupt;
                                }
                            }
                        }
                        // Embedded certificates not allowed
                        else
                        {
                            // Any VerifySignatures result other than CertificateRequired lands
                            // here and is rejected, including Success with embedded certificates.
                            Log.Security.LogErrorWithoutException(String.Format("Package '{0}' is corrupt. An embedded certificate is found.", packagePath));
                            return VerifySignatureResult.FileCorrupt;
                        }
                    }
                    else
                    {
                        Log.Security.LogErrorWithoutException("Package is not signed '" + packagePath + "'");
                        return VerifySignatureResult.NotSigned;
                    }
                }
                // Reached only when every signature verified and the part counts matched.
                return VerifySignatureResult.Success;
            }
            catch (Exception ex)
            {
                Log.Security.LogError(ex, "Package verification encountered an exception '" + packagePath + "'");
                return VerifySignatureResult.FileCorrupt;
            }
        }

        /// <summary>
        /// Verify the specified assembly with the default svn certificate.
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns>The result of the signature verification.</returns>
        internal static VerifySignatureResult VerifyAssemblySignature(string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                throw new FileNotFoundException("File does not exist '" + filePath);

            VerifySignatureResult result = VerifySignatureResult.InvalidSignature;

            // RetryHelper runs the lambda, which writes the WinTrust outcome into this captured
            // variable.
            WinTrust.WinVerifyTrustResult winTrustResult = WinTrust.WinVerifyTrustResult.FileNotSigned;
            RetryHelper.DoWithRetry(() => { winTrustResult = WinTrust.VerifySignature(filePath); });


            // Only Success and FileNotSigned are told apart. Every other WinTrust outcome becomes
            // InvalidSignature.
            switch (winTrustResult)
            {
                case WinTrust.WinVerifyTrustResult.Success:
                    result = VerifySignatureResult.Success;
                    break;
                case WinTrust.WinVerifyTrustResult.FileNotSigned:
                    result = VerifySignatureResult.NotSigned;
                    break;
                default:
                    result = VerifySignatureResult.InvalidSignature;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Verifies xml file with given certificate
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="certificate"></param>
        /// <returns></returns>
        internal static VerifySignatureResult VerifyXmlSingature(string filePath, X509Certificate2 certificate)
        {
            if (string.IsNullOrEmpty(filePath) ||
              !File.Exists(filePath))
                throw new FileNotFoundException("File does not exist '" + filePath);

            if (certificate == null)
                throw new ArgumentNullException("'certificate' is null");

            var result = VerifySignatureResult.InvalidSignature;
            // PreserveWhitespace keeps the signed text unchanged so digests can match. A null
            // XmlResolver stops external resources from being fetched while loading.
            XmlDocument doc = new XmlDocument
            {
                PreserveWhitespace = true,
                XmlResolver = null,
            };
            doc.Load(filePath);
            if (doc != null)
            {
                var nodeList = doc.GetElementsByTagName(XML_SIGNATURE_ELEMENT);
                // Exactly one Signature element is required. None means NotSigned, and two or more
                // mean InvalidSignature.
                if (nodeList.Count == 1)
                {
                    SignedXml signedXml = new SignedXml(doc);
                    signedXml.LoadXml((XmlElement)nodeList[0]);
                    // With true as the second argument, only the signature is checked against the
                    // certificate's key. The certificate chain is not validated.
                    if (signedXml.CheckSignature(certificate, true))
                    {
                        result = VerifySignatureResult.Success;
                    }
                    else {
                        result = VerifySignatureResult.InvalidSignature;
                    }
                }
                else if (nodeList.Count == 0)
                {
                    result = VerifySignatureResult.NotSigned;
                }
                else {
                    result = VerifySignatureResult.InvalidSignature;
                }
            }
            else {
                throw new ArgumentNullException("File not valid '" + filePath);
            }
            return result;

        }
    }
}
