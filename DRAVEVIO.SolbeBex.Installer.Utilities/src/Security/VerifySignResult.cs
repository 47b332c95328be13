namespace DRAVEVIO.SolbeBex.Installer.Utilities.Security
{
    /// <summary>
    /// Result of VerifySign.VerifySignature and VerifySign.ExtractFiles.
    /// Success is zero, so a caller may test the result against 0. The callers read some values
    /// under more than one name; those names are aliases of the same value.
    /// </summary>
    public enum VerifySignResult
    {
        /// <summary>
        /// The signature is valid for the certificate, or the package was extracted.
        /// </summary>
        Success = 0,

        /// <summary>
        /// The signature does not match the content or the certificate.
        /// </summary>
        InvalidSignature,

        /// <summary>
        /// The file carries no signature.
        /// </summary>
        NotSigned,

        /// <summary>
        /// The file could not be read as a signed package or signed XML, or its parts do not
        /// match its signature.
        /// </summary>
        Corrupted,

        /// <summary>
        /// No certificate of the requested kind signed the running application, so nothing can be
        /// verified with it.
        /// </summary>
        InvalidCertificate,

        /// <summary>
        /// The file is neither a package nor an XML file.
        /// </summary>
        FileTypeNotSupported,

        /// <summary>
        /// The package holds fewer files than it lists.
        /// </summary>
        MissingFiles,

        /// <summary>
        /// The package holds files it does not list.
        /// </summary>
        AdditionalFilesFound,

        /// <summary>
        /// Start value before any check ran; never returned.
        /// </summary>
        None,

        /// <summary>
        /// Start value before any check ran; never returned.
        /// </summary>
        AxInvokeNotSupported,

        Valid = Success,
        NoSignature = NotSigned,
        CorruptedPackage = Corrupted,
        FileListDoesNotMatch = MissingFiles,
        FilesMissing = MissingFiles,
        FILESMISSING = MissingFiles,
        CorruptedFilesMissed = MissingFiles,
        UnkownFilesExist = AdditionalFilesFound,
        ADDITIONALFILE = AdditionalFilesFound,
        CorruptedFilesAdded = AdditionalFilesFound
    }
}
