using System.Runtime.InteropServices;
using System.Text;

namespace DRAVEVIO.TELRINIA.GAC.Utilities
{
    /// <summary>
    /// Windows Installer functions used by this library.
    /// </summary>
    internal static class NativeMethods
    {
        /// <returns>An MSI_ERROR code; on ERROR_MORE_DATA the length holds the size needed.</returns>
        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        internal static extern int MsiGetProductInfo(string product, string property, StringBuilder valueBuf, ref int len);
    }
}
