/*
 * Holds module, channel and telecontrol codes as digit strings for text comparison. The const
 * members are copied into each consuming assembly when that assembly is built, while the members
 * in the TeleContol region are static fields read at run time.
 */
namespace DRAVEVIO.Constants
{
    public static class DRAVEVIO_ModuleIds
    {
        public const string CM574_PLC_Channel1 = "311";
        public const string CM574_PLC_Channel2 = "312";
        public const string CM574_SerialInterface_Channel1 = "320";
        public const string CM574_SerialInterface_Channel2 = "321";

        public const string CPU_Parameter = "20";
        public const string IO_Bus = "100";
        public const string Interfaces = "299";
        public const string OBIO_PM554 = "5500";
        public const string OBIO_PM564 = "5501";
        public const string CouplerDeviceId = "300";

        public const string CM578_CAN2A = "3711";
        public const string CM578_CAN2B = "3729";
        public const string CAN2B_Buffer = "11313";

        public const string TeleControlIec60870SinglePoint = "4";
        public const string TeleControlIec60870DoublePoint = "5";
        public const string TeleControlIec60870IntegratedTotals = "6";
        public const string TeleControlIec60870MeasuredValue = "7";
        public const string TeleControlIec60870SingleCommand = "8";
        public const string TeleControlIec60870DoubleCommand = "9";
        public const string TeleControlIec60870SetPointCommand = "10";

        public const string CS31_OtherModule = "2700";

        /// <summary>
        /// This is the only code here that is not made of digits, so int.Parse would throw on it.
        /// </summary>
        public const string NonSafeIOMapping = "NonSafeIOMappingModule";

        #region TeleContol
        public static string TeleControlUndefined = "0";
        public static string TeleControlIec60870Substation = "1";
        public static string TeleControlIec60870ControlStation = "2";
        public static string TeleControlIec60870GlobalAddress = "3";
        public static string TeleControlMinIec60870Command = "4";
        /// <summary>
        /// Because the codes are strings, an ordinal comparison sorts "10" before "4". A range
        /// check therefore has to parse both limits to numbers first, which gives 4 to 10, the same
        /// span as the TeleControlIec60870 codes above.
        /// </summary>
        public static string TeleControlMaxIec60870Command = "10";
        public static string TeleControlDataPoint = "11";
        public static string TeleControlDataPointOnlyIAs = "12";
        public static string TeleControlDataPointNamePrefix = "Data_Point_";

        /// <summary>
        /// ETH1 shares the text "2" with TeleControlIec60870ControlStation, so the value "2" on its
        /// own does not show which one was meant.
        /// </summary>
        public static string ETH1 = "2";
        public static string ETH2 = "3";
        #endregion TeleContol
    }
}
