namespace DRAVEVIO.Constants
{
    /// <summary>
    /// Type codes that identify connector nodes. Several codes share a value with another name here
    /// or in DRAVEVIO_DeviceTypes. Two names with the same value cannot both be case labels in one
    /// switch, because the compiler rejects duplicate case values.
    /// </summary>
    public static class DRAVEVIO_ConnectorTypes
    {
        /// <summary>
        /// Codes in the 35000 to 35900 band fall inside DRAVEVIO_DeviceTypes.MinType_CMModule to
        /// MaxType_CMModule.
        /// </summary>
        public const int CM589_PNIO_Interface = 35325;
        public const int CM589_PNIO_4_Interface = 35328;
        public const int CM582_DP_Interface = 35329;
        public const int CM578_Interface = 35308;
        public const int CI506_CAN_Interface = 35631;
        public const int CM588_Interface = 35321;
        public const int CM588_Slave = 35323;
        /// <summary>
        /// Same value, 15, as DRAVEVIO_DeviceTypes.Can_Bus.
        /// </summary>
        public const int CM578_Interface_Can_Bus = 15;
        /// <summary>
        /// Same value, 35311, as CM579PNIOConnector below.
        /// </summary>
        public const int PROFINET_Module = 35311;
        public const int EtherCAT_Module = 35319;
        public const int Ethernet_CM597_Module = 35331;
        public const int CM592_DP_Interface = 35326;
        /// <summary>
        /// The small codes 33, 36, 68, 81, 82 and 84 equal the matching Profibus, Profinet and
        /// EtherCAT slave or module codes in DRAVEVIO_DeviceTypes.
        /// </summary>
        public const int Profinet_Slave = 81;
        public const int Profinet_IO_Module = 82;
        public const int Profinet_SubModule = 84;
        public const int Profibus_IO_Module = 36;
        public const int Profibus_Slave = 33;

        public const int EtherCAT_IO_Module = 68;

        public const int CM572Connector = 35302;
        /// <summary>
        /// 35550 also appears in DRAVEVIO_DeviceTypes as the int CM572_DP_Device and as the string
        /// CM572_DP.
        /// </summary>
        public const int CM572Device = 35550;
        public const int CM592Device = 35551;

        public const int CM575Connector = 35305;
        public const int CM575Device = 35660;

        public const int CM577Connector = 35307;
        /// <summary>
        /// Same value, 35600, as DRAVEVIO_DeviceTypes.ETH_CM577.
        /// </summary>
        public const int CM577Device = 35600;

        /// <summary>
        /// Same value, 35630, as DRAVEVIO_DeviceTypes.CM578_Interface_Old.
        /// </summary>
        public const int CM578Device = 35630;

        public const int CM579PNIOConnector = 35311;
        /// <summary>
        /// 35690 equals DRAVEVIO_DeviceTypes.CM579_PNIO and CM589_PNIO. It differs from
        /// DRAVEVIO_DeviceTypes.Profinet_Device, which is 35695.
        /// </summary>
        public const int CM579PNIODevice = 35690;
        /// <summary>
        /// Same value, 35770, as DRAVEVIO_DeviceTypes.ECAT_Interface.
        /// </summary>
        public const int CM579ETHCATDevice = 35770;

        /// <summary>
        /// Same value, 35632, as DRAVEVIO_DeviceTypes.CM588.
        /// </summary>
        public const int CM588CANDevice = 35632;
        public const int CM597ETHDevice = 35601;

        /// <summary>
        /// Same value, 34800, as FBP_ParentConn.
        /// </summary>
        public const int FBP_PROT = 34800;
        /// <summary>
        /// 32800 is also CPU_Param_ParentConn and DRAVEVIO_DeviceTypes.Plc_Extensions.
        /// </summary>
        public const int PLC_CPUPARAM = 32800;
        public const int PLC_ONBOARDIO = 32900;

        /// <summary>
        /// CM574 channel codes 35420 and 35422 reappear below as the SM560 channel parent and
        /// child.
        /// </summary>
        public const int CM574_Channel1 = 35420;
        public const int CM574_Channel2 = 35421;
        public const int CM574_PLC_Channel1 = 32855;
        public const int CM574_PLC_Channel2 = 32857;
        public const int CM574_PLC_Channel1_ParentConn = 32852;
        public const int CM574_PLC_Channel2_ParentConn = 32853;
        public const int CM574_Coupler_Channel1 = 35422;
        public const int CM574_Coupler_Channel2 = 35424;


        public const int COM1_Shared = 34290;
        public const int COM2_Shared = 34291;

        public const int SM560_Channel1_Parent = 35420;
        public const int SM560_Channel1_Child = 35422;
        public const int SM560_Channel1_IOs = 35423;

        public const int Cyclic_DataExchange_Inputs = 35425;
        public const int Cyclic_DataExchange_Outputs = 35426;


        /// <summary>
        /// This Internal is 35000. DRAVEVIO_DeviceTypes.Internal is 35100, so always qualify the
        /// name with its class.
        /// </summary>
        public const int Internal = 35000;
        /// <summary>
        /// Coupler_n is 35100 + n, which gives 35100 to 35106. Coupler_0 to Coupler_6 line up with
        /// DRAVEVIO_DeviceTypes.Internal and External1 to External6.
        /// </summary>
        public const int Coupler_0 = 35100;
        public const int Coupler_1 = 35100 + 1;
        public const int Coupler_2 = 35100 + 2;
        public const int Coupler_3 = 35100 + 3;
        public const int Coupler_4 = 35100 + 4;
        public const int Coupler_5 = 35100 + 5;
        public const int Coupler_6 = 35100 + 6;
        public const int Coupler_DummyModule = 35300;

        /// <summary>
        /// 33000 equals DRAVEVIO_DeviceTypes.MinType_IOModule.
        /// </summary>
        public const int IO_Bus_ParentConn = 33000;
        public const int IO_Bus = 33010;

        /// <summary>
        /// 32800 + 10 gives 32810, while its parent connector is the base 32800.
        /// </summary>
        public const int CPU_Param = 32800 + 10;
        public const int CPU_Param_ParentConn = 32800 + 0;

        public const int Safety_CPU_Param = 35390;
        public const int Safety_CPU_FD1_Param = 35391;
        public const int Safety_CPU_FD4_Param = 35392;

        public const int DI581_S_IO_Bus = 33800;
        public const int DX581_S_IO_Bus = 33805;
        public const int AI581_S_IO_Bus = 33810;


        /// <summary>
        /// 35150, and the Web variant is 35151.
        /// </summary>
        public const int ETH_IpSettings = 35100 + 50;
        public const int ETH_IpSettings_Web = 35100 + 50 + 1;
        public const int ETH_WebServer = 35160;

        /// <summary>
        /// 35200 + 17 gives 35217, equal to DRAVEVIO_DeviceTypes.ETH_Ethernet.
        /// </summary>
        public const int ETH_OBE_Param = 35200 + 17;

        public const int ETH_NetConfigParam = 35915;

        /// <summary>
        /// 35149. The 35148 below equals DRAVEVIO_DeviceTypes.ETH_Protocols.
        /// </summary>
        public const int ETH_IPParameters_ParentConn = 35100 + 49;
        /// <summary>
        /// 35520 + 100 gives 35620.
        /// </summary>
        public const int ETH_CM5xxProtocols_ParentConn = 35520 + 100;
        public const int ETH_Protocols_ParentConn = 35100 + 48;

        /// <summary>
        /// Gives 35151, the same as ETH_IpSettings_Web.
        /// </summary>
        public const int ETH_IPParameters_ConnectorType = ETH_IpSettings + 1;

        /// <summary>
        /// The single-OBE parent and the multi-OBE child are both 35202.
        /// </summary>
        public const int ETH_Protocols_SingleOBE_ParentConn = 35200 + 02;
        public const int ETH_Protocols_MultiOBE_ChildConn = 35200 + 02;
        /// <summary>
        /// Offsets from 35202 give 35210 for the parent, 35211 for the child and 35230 for the
        /// protocol parent.
        /// </summary>
        public const int ETH_ProtocolsInterface_MultiOBE_ParentConn = ETH_Protocols_SingleOBE_ParentConn + 8;
        public const int ETH_ProtocolsInterface_MultiOBE_ChildConn = ETH_Protocols_SingleOBE_ParentConn + 9;
        public const int ETH_ProtocolsInterface_MultiOBE_Protocol_ParentConn = ETH_Protocols_SingleOBE_ParentConn + 8 + 20;

        /// <summary>
        /// Same value, 35307, as CM577Connector.
        /// </summary>
        public const int ETH_CM577_Connector = 35307;

        public const int FieldBusOnEth = 35401;

        public const int ETH_IEC60870 = 35914;
        public const int ETH_SNTP = 35916;
        public const int ETH_SMTP = 35917;

        public const int Modbus_TCP = 35902;
        public const int Modbus_TCP_Client = 35903;
        /// <summary>
        /// 35902 + 10 gives 35912.
        /// </summary>
        public const int Modbus_TCP_Config = Modbus_TCP + 10;

        /// <summary>
        /// Equal to DRAVEVIO_DeviceTypes.COM1_MODBUS (34202) and COM2_MODBUS (34212).
        /// </summary>
        public const int Modbus_COM1 = 34202;
        public const int Modbus_COM2 = 34212;

        public const int Modbus_Arcnet = 35802;

        /// <summary>
        /// COM1's parent connector and COM1_OnlineAccess share 34200.
        /// </summary>
        public const int COM1_ParentConn = 34200;
        public const int COM2_ParentConn = 34500;
        public const int FBP_ParentConn = 34800;

        public const int COM1_OnlineAccess = 34200;
        /// <summary>
        /// 34210 is the first code of the COM2 protocol block.
        /// </summary>
        public const int COM2_OnlineAccess = 34200 + 10;

        /// <summary>
        /// 34297 and 34298 sit at the top of the COM protocol range 34200 to 34299.
        /// </summary>
        public const int COM2_None = 34297;
        public const int FBP_None = 34298;

        /// <summary>
        /// COM2 codes are the COM1 codes plus 10, for example 34204 and 34214.
        /// </summary>
        public const int COM1_CS31_Bus = 34200 + 4;
        public const int COM2_CS31_Bus = 34200 + 14;

        /// <summary>
        /// 34209 and 34219 equal DRAVEVIO_DeviceTypes.MaxType_COM1 and MaxType_COM2.
        /// </summary>
        public const int COM1_Multi = 34200 + 9;
        public const int COM2_Multi = 34200 + 19;

        public const int OBIO_PM55x = 35500;
        public const int OBIO_PM56x = 35501;
        /// <summary>
        /// 32901, one above PLC_ONBOARDIO.
        /// </summary>
        public const int OBIO_NewStructure = 32900 + 1;

        public const int OptionBoard_TA5120 = 34606;
        public const int OptionBoard_TA5122 = 34612;
        public const int OptionBoard_TA5123 = 34607;
        public const int OptionBoard_TA5126 = 34608;

        public const int OptionBoard_TA5101 = 34609;
        public const int OptionBoard_TA5105 = 34610;
        public const int OptionBoard_TA5110 = 34611;

        /// <summary>
        /// The telecontrol codes step by 2 from 36610 up to 36630.
        /// </summary>
        public const int TcParentSubstation = 36600;
        public const int TcParentControlStation = 36601;
        public const int TcSubstation = 36610;
        public const int TcControlStation = 36612;
        public const int TcGlobalAddress = 36614;
        public const int TcSinglePoint = 36616;
        public const int TcDoublePoint = 36618;
        public const int TcIntegratedTotals = 36620;
        public const int TcMeasuredValue = 36622;
        public const int TcSingleCommand = 36624;
        public const int TcDoubleCommand = 36626;
        public const int TcSetPointCommand = 36628;
        /// <summary>
        /// This is static readonly, not const, so it is read at runtime. It cannot be used as a
        /// case label, an attribute argument or another constant's initializer.
        /// </summary>
        public static readonly int TcDataPoint = 36630;

        /// <summary>
        /// 32770 lies inside the 0x8000 block, just above DevicePool (32768).
        /// </summary>
        public const int CP600_Conn = 32770;
    }
}
