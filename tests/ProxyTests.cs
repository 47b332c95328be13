using DRAVEVIO.SolbeBex.Installer.ProxyConfigurationManager;
using Xunit;

namespace DRAVEVIO.Tests
{
    /// <summary>
    /// Proxy login (017): the login form keeps the user name, password and domain encrypted, and the
    /// download reads each back into its network credential.
    /// </summary>
    public class ProxyTests
    {
        [Fact]
        public void LoginDataIsKeptEncryptedAndReadBack()
        {
            byte[] name = CryptographyAlgorithm.Encrypt("proxyuser");
            byte[] password = CryptographyAlgorithm.Encrypt("pässword");
            byte[] domain = CryptographyAlgorithm.Encrypt("EXAMPLE");

            Assert.Equal("proxyuser", CryptographyAlgorithm.Decrypt(name));
            Assert.Equal("pässword", CryptographyAlgorithm.Decrypt(password));
            Assert.Equal("EXAMPLE", CryptographyAlgorithm.Decrypt(domain));
        }
    }
}
