/*
 * Holds numeric limits, protocol and parameter codes and defaults, plus one read-only array. Const
 * values are copied into consuming assemblies at build time, so a change reaches those assemblies
 * only after they are rebuilt.
 */
namespace DRAVEVIO.Constants
{
    public static class DRAVEVIO_Numbers
    {
        public const int ServicePackVersion = 0;

        public const int PDP22_MaxAI = 122;
        public const int PDP22_MaxAO = 122;
        public const int PDP22_MaxDI = 32;
        public const int PDP22_MaxDO = 32;
        /// <summary>
        /// 244 equals PDP22_MaxAI plus PDP22_MaxAO (122 + 122), but nothing here derives one value
        /// from the others, so each one has to be edited separately.
        /// </summary>
        public const int PDP22_MaxParams = 244;
        public const int PDP22_MaxInputs = 244;
        public const int PDP22_MaxOutputs = 244;

        public const int DP_Slave_MaxParams = 244;
        public const int DP_Slave_MaxInputs = 244;
        public const int DP_Slave_MaxOutputs = 244;

        public const int CS31_MaxAI = 8;
        public const int CS31_MaxAO = 8;
        public const int CS31_MaxDI = 15;
        public const int CS31_MaxDO = 15;

        public const int CS31_MaxModules = 31;
        public const int CS31_MaxCycleTime = 75000;
        public const int CS31_NewTB = 220;
        public const int CS31_ByteTB = 64;
        public const int CS31_RespInt = 10;
        public const int CS31_DiagTime = 1700;
        public const int CS31_FrameTime = 320;

        public const int CM574_MaxInputs = 500;
        public const int CM574_MaxOutputs = 500;

        public const int CM588_MaxCountBytesForPDOIndex = 128;
        public const int CM588_MaxCountBytesForAllPDOs = 512;
        public const int CM588_InputsPDOIndex = 0x2200;
        /// <summary>
        /// In decimal, 0x2200 is 8704 and 0x2000 is 8192, so the input PDO index is 0x200 above the
        /// output index.
        /// </summary>
        public const int CM588_OutputsPDOIndex = 0x2000;

        public const long CI506_Max_Inputs_Bytes = 1024;
        public const long CI506_Max_Outputs_Bytes = 1024;
        public const long CI506_Max_RPDOs = 512;
        public const long CI506_Max_TPDOs = 512;
        public const long CI506_Max_SDOs = 2000;

        public const long PNIO_Min_FrameSendOffset = 0;
        public const long PNIO_Max_FrameSendOffset = 3999999;
        /// <summary>
        /// 4294967295 is uint.MaxValue (2^32 - 1), which lies far outside the Min to Max range of 0
        /// to 3999999, so a bounds check using those two limits would not accept this default.
        /// </summary>
        public const long PNIO_Default_FrameSendOffset = 4294967295;
        public const uint ETH_ProtSNTP_TimeToWaitForSync_Min = 1;
        public const uint ETH_ProtSNTP_TimeToWaitForSync_Max = 120;
        public const uint ETH_ProtSNTP_ThresholdTimeJumps_Min = 1;
        public const uint ETH_ProtSNTP_ThresholdTimeJumps_Max = 43200;

        /// <summary>
        /// This is a constant expression equal to 20000.
        /// </summary>
        public const int Ping_Coupler_Timeout = 20 * 1000;

        public const int NetworkScanDefaultPort = 11740;

        public const int ProtocolID_CS31_S_Module = 273;

        // NonSafe_IORelay
        public const int ProtocolID_NonSafe_DataExchange = 289;

        /// <summary>
        /// 0x40000000 is 1073741824, a single set bit (bit 30), so it can be combined into a long
        /// with bitwise OR or tested with bitwise AND.
        /// </summary>
        public const long EditorPositionIdValueFlag = 0x40000000;

        public const int SM560_DPRAM_MaxBytesPerDirection = 2048;

        public const int Maximum_Messages_Limit_Default = 500;
        public const int Maximum_Messages_Limit = 9999;
        public const int Minimum_Messages_Limit = 20;

        /// <summary>
        /// readonly fixes only the array reference; the five elements can still be assigned, and
        /// any change is seen by every reader of the field.
        /// </summary>
        public static readonly int[] AB_SupportedLanguages_LCID = { 9, 7, 12, 10, 4 };
    }
}
