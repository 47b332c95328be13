using System;
using System.Collections;

namespace DRAVEVIO.Constants
{
    public class DRAVEVIO_SafetyConst
    {
        public readonly static String PREFIX_COMMON = "Common";
        public readonly static String FILEID_SAFETYDESCRIPTION = "SafetyDescription";
        /// <summary>
        /// Static readonly fields initialize in textual order, so the two parts must stay above
        /// this line. If moved below, they would still be null here and the key would become
        /// ".File." instead of "Common.File.SafetyDescription".
        /// </summary>
        public readonly static String FILEKEY_COMMON_SAFETYDESCRIPTION = PREFIX_COMMON + ".File." + FILEID_SAFETYDESCRIPTION;

        public const String SAFETYVERSION_MAPPING_FILENAME = "SafetyVersionMapping.xml";
        public const String SAFETYVERSION_MAPPING_DIRECTORY = "Safety";
    }

    public static class ParameterID
    {
        public const int PNNEWSTRUCTURE = 16;
        public const int FPARAMETERID = 0x11010;

        /// <summary>
        /// ID of the ST5 SafetyModule Firmware - this parameter is always 0x1002
        /// </summary>
        public const int SAFETY_PLC = 0x1002;

        public const int ETHERCATPARAMETER_OFFSET_TO_FILE = 0x00000001;
        public const int ETHERCATPARAMETER_LENGTH_OF_FILE = 0x00000002;
        public const int PNMODULEPARAMETER = 513;
        public const int PNSLAVEPARAMEX = 514;
        public const int PBEXTPRMDATA = 0x50001;
        public const int PBCONFIGDATA = 0x50000;
        /// <summary>
        /// Same value, 513, as PNMODULEPARAMETER, so a check on either constant matches both.
        /// </summary>
        public const int PN_MODULEPARAMETER = 513; // V3.10.0.0 - PNMODULEPARAMETER Not available at AC500V2 - used shared PN_MODULEPARAMETER 
        public const int PN_NUMBERINPUTSOUTPUTS = 768;  // V3.10.0.0 - Not available at AC500V2 - used shared PN_MODULEPARAMETER 

        public const int IGNOREMODULE = 10600;
        public const int ERRORLED = 61;
        public const int FAILSAFE = 600;
        /// <summary>
        /// 0x80005000 (2147504128) exceeds int.MaxValue, so this must stay long; as const int the
        /// literal would not compile. The same holds for 0x80005001 and 0x90000000 below.
        /// </summary>
        public const long PARAMETERID_HOTSWAP_TU_REQUIRED = 0x80005000;
        public const long PARAMETERID_HOTSWAP_STARTUP_WITH_MISSING_MODULE = 0x80005001;
        public const int PARAMETERID_HOTSWAP_STARTUP_BYTE0 = 0x3E95;
        public const int PARAMETERID_HOTSWAP_STARTUP_BYTE1 = 0x3E96;
        public const int PARAMETERID_HOTSWAP_STARTUP_BYTE2 = 0x3E97;

        /// <summary>
        /// HotSwap is now using a modbus authorization (90000110)
        /// instead of a CoDeSys authorization (800105FF).
        /// The key value (encoded with the first byte 90)
        /// is stored in PARAMETERID_HOTSWAP_STARTUP_MODBUS (0x2F4E).
        /// </summary>
        public const int PARAMETERID_HOTSWAP_STARTUP_MODBUS = 0x2F4E;
        public const long PARAMETERID_DIAG_TEXT_LIST_NAME = 0x90000000;
        public const long SAFETYMODULE = 10894;
        public const long PROTOCOLTYPE = 10895;
        public const int PARAMETERID_PSDESTADDR_INIPAR = 10896;
        public const long PARAMETERID_PSFLAG1 = 10900;
        public const long PARAMETERID_PSFLAG2 = 10901;
        public const long PARAMETERID_PSSOURCEADD = 10902;
        public const long PARAMETERID_PSDESTADD = 10903;
        public const long PARAMETERID_PSWDTIME = 10904;
        public const long PARAMETERID_PSIPARCRC = 10905;
        public const long PARAMETERID_PSFPARCRC = 10906;

        /// <summary>
        /// The input and output invisible spans each cover 50 IDs when both bounds count: 7600–7649
        /// and 8600–8649.
        /// </summary>
        public const int Param_Min_Input_Invisible = 7600;
        public const int Param_Max_Input_Invisible = 7649;
        public const int Param_Min_Output_Invisible = 8600;
        public const int Param_Max_Output_Invisible = 8649;

        public const int Param_COM_EnableLogin = 11110;
        public const int Param_COM_RunConfigFault = 11150;
        public const int Param_COM_HandShake = 11119;

        // 11900	Checksum (CRC32) on all device configuration
        public const int Param_MD5_Checksum = 11900;

        /// <summary>
        /// This parameter is set on the PLC
        /// and if it is 0 (= not set) we use the value of Param_MD5_Checksum.
        /// On PLC load (download/source download) or INFO command
        /// we read the MD5 in the PLC and if the parameter is OK we use the value otherwise
        /// the build value.
        /// </summary>
        public const int Param_MD5_Checksum_PLC = 11902;

        public const int Param_RemoteItf_OperationMode = 11101;
        public const int Param_RemoteItf_OpeMode_Temp = 11509;
        public const int Param_RemoteItf_Index = 11510;
        public const int Param_RemoteItf_FeatureSupp = 11511;
        public const int Param_RemoteItf_FeatureReq = 11512;
        public const int Param_RemoteItf_DeviceType = 11513;
        public const int Param_RemoteItf_DeviceSpecInfos = 11514;
        public const int Param_RemoteItf_Alias = 11515;

        // Parameters for TCP-VPN RemoteInterface - AC500_WebServer_Config
        public const int Param_WebServer_Enabled = 11336;

        /// <summary>
        /// This is a membership test over SAFETYPARAMETER, not a range check. 10900–10906 return
        /// true, while SAFETYMODULE (10894), PROTOCOLTYPE (10895) and PARAMETERID_PSDESTADDR_INIPAR
        /// (10896) return false.
        /// </summary>
        public static bool IsSafetyParaemter(long nParameterId)
        {
            // ArrayList.Contains compares boxed values with Equals, which needs matching types.
            // This works because both the array elements and the argument are long. If the array
            // held int, the boxed Int32 elements would never equal the boxed Int64 argument, and
            // every call would return false.
            return new ArrayList(SAFETYPARAMETER).Contains(nParameterId);
        }

        /// <summary>
        /// The field is set before any static member reads it, so the method above may use it
        /// although it is declared first.
        /// </summary>
        private static long[] SAFETYPARAMETER = new long[]
        {
            PARAMETERID_PSFLAG1, PARAMETERID_PSFLAG2, PARAMETERID_PSSOURCEADD,
            PARAMETERID_PSDESTADD, PARAMETERID_PSWDTIME, PARAMETERID_PSIPARCRC, 
            PARAMETERID_PSFPARCRC
        };
    }
}
