namespace DRAVEVIO.Constants
{
    /// <summary>
    /// Safety messases used by the safety communication modules
    /// </summary>
    public static class DRAVEVIO_SafetyMessages
    {
        /// <summary>
        /// The f-parameter received by the target is corrupt. Download the project with all modules again.
        /// </summary>
        public const long InvalidFParameterCRC = (1L << 32);
    }
}
