/*
 * Fixed byte sizes of header, parameter and connector records, each counted in four-byte fields.
 */
namespace DRAVEVIO.Constants
{
    public static class FileSizeConst
    {
        public const int HEADERVERSION = 10000;
        public const int PARAMETERSIZE = 4 * 4;
        /// <summary>
        /// Six four-byte fields, so 24 bytes.
        /// </summary>
        public const int HEADERSIZE = 6 * 4;
        public const int CONNECTORSIZE = 5 * 4;
    }
}
