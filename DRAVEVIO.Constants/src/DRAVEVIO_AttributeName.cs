namespace DRAVEVIO.Constants
{
    /// <summary>
    /// This class holds the non-display or name attribute names
    /// </summary>
    public static class DRAVEVIO_AttributeName
    {
        #region DP word parameters names
        /// <summary>
        /// Baud rate attribute name for DP Master
        /// </summary>
        public const string DP_Master_DpParameter_Baudrate = "Baudrate";

        /// <summary>
        /// Station address attribute name for DP Master
        /// </summary>
        public const string DP_Master_DpParameter_StationAddress = "Station address";

        /// <summary>
        /// Highest station address attribute name for DP Master
        /// </summary>
        public const string DP_Master_DpParameter_HighestStationAddress = "Highest station address";

        /// <summary>
        /// Slot time attribute name for DP Master
        /// </summary>
        public const string DP_Master_DpParameter_SlotTime = "Slot time";

        /// <summary>
        /// Minimun TS dr attribute name for DP Master
        /// </summary>
        public const string DP_Master_DpParameter_MinTSDR = "Min. TSDR";

        /// <summary>
        /// Maximum TS dr attribute name for DP Master
        /// </summary>
        public const string DP_Master_DpParameter_MaxTSDR = "Max. TSDR";

        /// <summary>
        /// Quite time attribute name for DP Master
        /// </summary>
        public const string DP_Master_DpParameter_QuiteTime = "Quite time";

        /// <summary>
        /// Target token rotation time attribute name for DP Master
        /// </summary>
        public const string DP_Master_DpParameter_TTR = "Target rotation time";

        /// <summary>
        /// Setup time attribute name for DP Master
        /// </summary>
        public const string DP_Master_DpParameter_SetupTime = "Setup time";

        /// <summary>
        /// GAP update factor attribute name for DP Master
        /// </summary>
        public const string DP_Master_DpParameter_GAPUpdateFactor = "GAP update factor";

        /// <summary>
        /// Maximum retry limit attribute name for DP Master
        /// </summary>
        public const string DP_Master_DpParameter_MaxRetryLimit = "Max. retyr limit";

        /// <summary>
        /// DataControlTime attribute name for DP Master
        /// </summary>
        public const string DP_Master_DpParameter_DataControlTime = "DataControlTime";

        /// <summary>
        /// Minimum slave interval attribute name for DP Master
        /// </summary>
        public const string DP_Master_DpParameter_MinSlaveInterval = "Min slave interval";

        /// <summary>
        /// Poll time out attribute name for DP Master
        /// </summary>
        public const string DP_Master_DpParameter_PollTimeout = "Poll time out";
        #endregion
    }
}
