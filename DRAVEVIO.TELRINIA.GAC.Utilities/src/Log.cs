/*
 * Declares two named log sources as static fields. The other utility classes here write through
 * Log.GacUtilities or Log.Security.
 */
using System.Security.Permissions;
using DRAVEVIO.TELRINIA.GAC.Utilities.Logging;
using System.Runtime.ExceptionServices;
using System.Security;

namespace DRAVEVIO.TELRINIA.GAC.Utilities
{
    class Log : ILogSourceProvider
    {
        public static LogSource GacUtilities = new LogSource("GacUtilities", "Common GAC Utility logging.");
        public static LogSource Security = new LogSource("Gac.Util.Security", "GAC utility security logging");
    }
}
