// Local test signing tool (stand-in for the release build's XML signing step): signs each XML file given
// in place with an enveloped XmlDsig signature made with the certificate of a .pfx file, the form that
// SignatureVerifierHelper.VerifyXmlSingature checks (one Signature element, checked against the
// certificate that signed Setup.exe). An earlier signature of the file is replaced.
// Usage: SignXml.exe <certificate.pfx> <password file> <file.xml> [<file.xml> ...]
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace SignXml
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("Usage: SignXml.exe <certificate.pfx> <password file> <file.xml> [<file.xml> ...]");
                return 2;
            }

            string password = File.ReadAllText(args[1]).Trim();
            X509Certificate2 certificate = new X509Certificate2(args[0], password, X509KeyStorageFlags.Exportable);

            for (int i = 2; i < args.Length; i++)
            {
                XmlDocument doc = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
                doc.Load(args[i]);

                // Drop an earlier signature, so signing twice leaves one Signature element.
                foreach (XmlNode old in doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl))
                {
                    old.ParentNode.RemoveChild(old);
                    break;
                }

                SignedXml signedXml = new SignedXml(doc) { SigningKey = certificate.PrivateKey };
                Reference reference = new Reference(string.Empty);
                reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                signedXml.AddReference(reference);
                KeyInfo keyInfo = new KeyInfo();
                keyInfo.AddClause(new KeyInfoX509Data(certificate));
                signedXml.KeyInfo = keyInfo;
                signedXml.ComputeSignature();

                doc.DocumentElement.AppendChild(doc.ImportNode(signedXml.GetXml(), true));
                doc.Save(args[i]);
                Console.WriteLine("Signed " + args[i]);
            }

            return 0;
        }
    }
}
