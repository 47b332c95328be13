/*
 * Declares verifying a file's signature by path, under settings that can be replaced.
 */
using System;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Security
{
    public interface ISignatureVerifier
    {
        ISignatureVerifierSettings Settings { get; set; }

        VerifySignatureResult Verify(String filePath);
    }
}
