/*
 * Exposes two string keys and one fixed Guid as static fields for other code to read.
 */
using System;


namespace DRAVEVIO.Constants
{
    public static class DRAVEVIOLegacyPLCConfiguration
    {
        public static string DRAVEVIO_LegacyPLC_Configuration = "DRAVEVIOLegacyPLCConfiguration";
        public static string DAO_Factory_Guid = "DAO-Factory-Guid";
        /// <summary>
        /// Built from its braced text once, when the class is first used.
        /// </summary>
        public static Guid STANDARD_DAO_FACTORY = new Guid("{C1D5E3E3-F904-443A-99EE-436E7D341E10}");
    }
}
