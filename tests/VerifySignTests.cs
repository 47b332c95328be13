using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.Utilities.Security;
using Xunit;

namespace DRAVEVIO.Tests
{
    /// <summary>
    /// VerifySign (026) on the sample description, as Setup checks it at start: VerifySign.Certificate
    /// holds the certificate that signed the program (a throwaway one made here with Mono's makecert),
    /// and the description must carry an XML signature made with it.
    /// </summary>
    public class VerifySignTests : IDisposable
    {
        private static readonly string Description = Path.Combine(Path.GetDirectoryName(typeof(VersionCheckerTests).Assembly.Location), "SampleData", "VersionCheck.xml");
        private static readonly X509Certificate2 LocalCertificate = MakeCertificate(InstallerUtilities.localCertificateName);
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public VerifySignTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            VerifySign.Certificate = null;
            Directory.Delete(folder, true);
        }

        private string MakeFile(string name)
        {
            return Path.Combine(folder, name);
        }

        /// <summary>
        /// A self-signed certificate with its private key (makecert writes it as a .pfx). As in sign.sh, a new one is
        /// made when Mono loads the key without its private part (about one key in a hundred).
        /// </summary>
        private static X509Certificate2 MakeCertificate(string subject)
        {
            X509Certificate2 certificate;
            do
            {
                string pfx = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                using (Process makecert = Process.Start(new ProcessStartInfo("makecert", string.Format("-r -n \"{0}\" -p12 \"{1}\" pass", subject, pfx)) { UseShellExecute = false, RedirectStandardOutput = true }))
                {
                    makecert.StandardOutput.ReadToEnd();
                    makecert.WaitForExit();
                }

                certificate = new X509Certificate2(pfx, "pass", X509KeyStorageFlags.Exportable);
                File.Delete(pfx);
            }
            while (certificate.PrivateKey == null);
            return certificate;
        }

        /// <summary>Writes the description with an enveloped XML signature made with the certificate's key.</summary>
        private string Sign(X509Certificate2 certificate)
        {
            var document = new XmlDocument { PreserveWhitespace = true };
            document.Load(Description);
            var signedXml = new SignedXml(document) { SigningKey = certificate.PrivateKey };
            var reference = new Reference(string.Empty);
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            signedXml.AddReference(reference);
            signedXml.ComputeSignature();
            document.DocumentElement.AppendChild(document.ImportNode(signedXml.GetXml(), true));
            string file = MakeFile("signed.xml");
            document.Save(file);
            return file;
        }

        /// <summary>As Setup does: the signer of the program, then the description checked with the kind of certificate it is.</summary>
        private static VerifySignResult VerifyAsSetup(string file)
        {
            VerifySign.Certificate = new X509Certificate2(LocalCertificate.RawData);
            return VerifySign.VerifySignature(file, VerifySign.VerifyApplicationCertificate() == VerifySignCertificate.External);
        }

        [Fact]
        public void ADescriptionSignedByTheProgramsCertificateVerifies()
        {
            Assert.Equal(VerifySignResult.Success, VerifyAsSetup(Sign(LocalCertificate)));
        }

        [Fact]
        public void AnAlteredOrUnsignedDescriptionIsRefused()
        {
            string altered = MakeFile("altered.xml");
            File.WriteAllText(altered, File.ReadAllText(Sign(LocalCertificate)).Replace("<Version>1.0.0.0</Version>", "<Version>9.0.0.0</Version>"));

            Assert.Equal(VerifySignResult.InvalidSignature, VerifyAsSetup(altered));
            Assert.Equal(VerifySignResult.NotSigned, VerifyAsSetup(Description));
        }

        [Fact]
        public void ASignatureByAnotherKeyUnderTheSameNameIsRefused()
        {
            X509Certificate2 impostor = MakeCertificate(InstallerUtilities.localCertificateName);

            Assert.Equal(VerifySignResult.InvalidSignature, VerifyAsSetup(Sign(impostor)));
        }

        [Fact]
        public void NothingVerifiesWithACertificateOfAnotherKind()
        {
            string signed = Sign(LocalCertificate);
            VerifySign.Certificate = new X509Certificate2(LocalCertificate.RawData);
            Assert.Equal(VerifySignResult.InvalidCertificate, VerifySign.VerifySignature(signed, false));

            VerifySign.Certificate = MakeCertificate("CN=Someone Else");
            Assert.Equal(VerifySignCertificate.Unknown, VerifySign.VerifyApplicationCertificate());
            Assert.Equal(VerifySignResult.InvalidCertificate, VerifySign.VerifySignature(Sign(VerifySign.Certificate), true));
        }
    }
}
