namespace DRAVEVIO.Constants
{
    /// <summary>
    /// Constants for device ids
    /// </summary>
    public static class DRAVEVIO_DeviceIds
    {
        #region Vendor Ids

        /// <summary>
        /// DRAVEVIO SA AC500/APR
        /// </summary>
        public const string VendorId_DRAVEVIO_APR = "1020";

        /// <summary>
        /// AC500/eCo/V3
        /// </summary>
        public const string VendorId_DRAVEVIO_Oy = "1612";
        #endregion

        #region PLC Ids

        /// <summary>
        /// Id of an eCo PLC CPU device without interfaces,ie eCo_PSx_CPU_Empty. Call it the 'new' because of 32 bit subsequent 16 bit.
        /// </summary>
        public const string CM574_PLC_New = "1020 0208";

        /// <summary>
        /// Id of an eCo PLC CPU device with interface
        /// </summary>
        public const string CM574_PLC_Interfaces = "1020 0008";

        /// <summary>
        /// AC500 PLC V3 X10 External
        /// </summary>
        public const string AC500VirtualV3 = "1020 07ff";

        /// <summary>
        /// AC500 PLC V3 X10 External
        /// </summary>
        public const int eCo_PLC_DeviceId_Min = 256;
        /// <summary>
        /// AC500 PLC V3 X10 External
        /// </summary>
        public const int eCo_PLC_DeviceId_Max = 409;

        /// <summary>
        /// AC500 PLC V3 X20 External Base Value
        /// </summary>
        public const int AC500_NextGeneration_Min = 1536;
        /// <summary>
        /// AC500 PLC V3 X20 External Base Value
        /// </summary>
        public const int AC500_NextGeneration_Max = 2559;

        /// <summary>
        /// AC500 PLC V3 X20 External eCo
        /// </summary>
        public const int AC500_NextGeneration_eCo_Min = 1824;

        /// <summary>
        /// AC500 PLC V3 X20 External eCo
        /// </summary>
        public const int AC500_NextGeneration_eCo_Max = 1855;

        /// <summary>
        /// AC500 PLC V3 External For Development Purposes
        /// </summary>
        public const int AC500_NextGeneration_Develop_Min = 61440;
        /// <summary>
        /// AC500 PLC V3 External For Development Purposes
        /// </summary>
        public const int AC500_NextGeneration_Develop_Max = 65535;



        /// <summary>
        /// AC500 PLC CPU Id
        /// </summary>
        public const string CM574_PLC = "1020 5D22";

        /// <summary>
        /// AC500 PLC PM554 Id
        /// </summary>
        public const string PM554 = "1020 5D23";

        /// <summary>
        /// AC500 PLC PM554 Ethernet Id
        /// </summary>
        public const string PM554_ETH = "1020 5D24";

        /// <summary>
        /// AC500 PLC PM564 Id
        /// </summary>
        public const string PM564 = "1020 5D25";

        /// <summary>
        /// AC500 PLC PM564 Ethernet Id
        /// </summary>
        public const string PM564_ETH = "1020 5D26";

        /// <summary>
        /// AC500 PLC PM554 Ethernet Id
        /// </summary>
        public const string PM556_ETH = "1020 5D29";

        /// <summary>
        /// AC500 PLC PM564 Ethernet Id
        /// </summary>
        public const string PM566_ETH = "1020 5D2A";

        /// <summary>
        /// AC500 PLC PM564 Ethernet Id
        /// </summary>
        public const string PM592_ETH = "1020 5D3F";

        /// <summary>
        /// SM560-S Y Variant.
        /// </summary>
        public const string DeviceId_SM560_FD_4 = "1020 0252";

        /// <summary>
        /// SM560-S 1 Y Variant.
        /// </summary>
        public const string DeviceId_SM560_FD_1 = "1020 0251";

        /// <summary>
        /// SM560-S Y or 2 Y Variants.
        /// </summary>
        public const string DeviceId_SM560 = "1020 0250";
        #endregion

        #region Communication module device ids

        /// <summary>
        /// CI541_DP Id
        /// </summary>
        public const string CI541_DP = "1020 0010";
        /// <summary>
        /// CI542_DP Id
        /// </summary>
        public const string CI542_DP = "1020 0011";
        /// <summary>
        /// CM574_APC Id
        /// </summary>
        public const string CI501 = "1020 1001";
        /// <summary>
        /// CM574_MFC Id
        /// </summary>
        public const string CI502 = "1020 1002";
        /// <summary>
        /// CM574_LON Id
        /// </summary>
        public const string CI504 = "1020 0004";
        /// <summary>
        /// CM574_RS232_RS485 Id
        /// </summary>
        public const string CI506 = "1020 0006";
        /// <summary>
        /// CM589_PNIO Fixed Module IO
        /// </summary>
        public const string CM589_PNIO_FHost = "1020 0009";
        /// <summary>
        /// CM589_PNIO Fixed Module IO
        /// </summary>
        public const string CM589_PNIO_4_FHost = "1020 1009";
        /// <summary>
        /// CM589_PNIO Fixed Module IO
        /// </summary>
        public const string CM582_DP = "1020 0030";
        #endregion

        #region Device Ids used in OBIO.

        /// <summary>
        /// CM574_PLC Core basic CPU device module.
        /// </summary>
        public const string DRAVEVIO_Device0001 = "1020 0001";
        /// <summary>
        /// CM574_PLC Core basic CPU device module along with SlotPrimaryVirtual module device description.
        /// </summary>
        public const string DRAVEVIO_Device0002 = "1020 0002";
        /// <summary>
        /// CM574_PLC Core basic CPU device module along with SlotPrimaryVirtual module device description
        /// having an Ethernet interface.
        /// </summary>
        public const string DRAVEVIO_Device0003 = "1020 0003";
        /// <summary>
        /// External I/O-Bus
        /// </summary>
        public const string DRAVEVIO_Device0004 = "1020 0004";
        /// <summary>
        /// Ext. Communications
        /// </summary>
        public const string DRAVEVIO_Device0009 = "1020 0009";
        /// <summary>
        /// CM574_PLC Core basic CPU device module along with SlotPrimaryVirtual module device description
        /// having an Ethernet interface.
        /// </summary>
        public const string DRAVEVIO_Device0012 = "1020 0012";
        /// <summary>
        /// CM574_PLC Core basic CPU device module along with SlotPrimaryVirtual module device description
        /// having an Ethernet interface.
        /// </summary>
        public const string DRAVEVIO_Device0013 = "1020 0013";
        /// <summary>
        /// External Extension Bus
        /// </summary>
        public const string DRAVEVIO_Device0022 = "1020 0022";
        /// <summary>
        /// Online Configuration
        /// </summary>
        public const string DRAVEVIO_Device0023 = "1020 0023";
        /// <summary>
        /// eCo_PLC_P052 Core basic CPU device module along with SlotPrimaryVirtual module device description
        /// having an Ethernet interface.
        /// </summary>
        public const string DRAVEVIO_Device1000 = "1020 1000";
        /// <summary>
        /// C-code library target id.
        /// </summary>
        public const string C_CodeLibTarget = @"23891";
        #endregion

        #region External device ids which are describe external interfaces.

        /// <summary>
        /// Ethernet web server extension device id.
        /// </summary>
        public const string ETH_FTP_Server = @"1020 0001";
        /// <summary>
        /// Ethernet control station.
        /// </summary>
        public const string ETH_IEC_Controlstation = @"1020 0002";
        /// <summary>
        /// Ethernet substation.
        /// </summary>
        public const string ETH_IEC_Substation = @"1020 0003";
        /// <summary>
        /// Ethernet global addressing.
        /// </summary>
        public const string ETH_IEC_Globaladdresses = @"1020 0004";
        /// <summary>
        /// Ethernet Modbus Client.
        /// </summary>
        public const string ETH_Modbus_Client = @"1020 0005";
        /// <summary>
        /// Ethernet Modbus Client for CI52x
        /// </summary>
        public const string ETH_Modbus_Client_LineMode = @"1020 0015";
        /// <summary>
        /// Ethernet Modbus Server.
        /// </summary>
        public const string ETH_Modbus_Server = @"1020 0006";
        /// <summary>
        /// Ethernet SMTP Client.
        /// </summary>
        public const string ETH_SMTP_Client = @"1020 0007";
        /// <summary>
        /// Ethernet SNTP Client.
        /// </summary>
        public const string ETH_SNTP_Client = @"1020 0008";
        /// <summary>
        /// Ethernet SNTP Server.
        /// </summary>
        public const string ETH_SNTP_Server = @"1020 0009";
        /// <summary>
        /// Ethernet UDP Data Exchange.
        /// </summary>
        public const string ETH_UDP_DataExchange = @"1020 0010";
        /// <summary>
        /// Ethernet UDP No AC31 Header.
        /// </summary>
        public const string ETH_UDP_NoAC31Header = @"1020 0011";
        /// <summary>
        /// Ethernet Webserver.
        /// </summary>
        public const string ETH_Webserver = @"1020 0012";
        /// <summary>
        /// Ethernet Configuration
        /// </summary> 
        public const string ETH_NetConfig = @"1020 0013";
        /// <summary>
        /// Ethernet OPCUA Server
        /// </summary>
        public const string ETH_OPCUAServer = @"1020 0014";
        #endregion

        #region PLC Extension devices

        /// <summary>
        /// Support for EP5111 on the IO-Bus
        /// </summary>
        public const string PLC_Ext_IOBus = @"1020 0001";
        /// <summary>
        /// Extended interfaces
        /// </summary>
        public const string PLC_Ext_Interfaces = @"1020 0002";
        /// <summary>
        /// Extended CM57x/CM59x interfaces (Ethernet, RS-232, RS-485 interfaces)
        /// </summary>
        public const string PLC_Ext_ExtensionBus = @"1020 0003";
        /// <summary>
        /// Additional Ethernet interface for AC500 eco V3
        /// </summary>
        public const string PLC_Ext_Ethernet = @"1020 0004";
        /// <summary>
        /// PLC_Ext_IPSettingsOnBoard
        /// </summary>
        public const string PLC_Ext_IPSettingsOnBoard = @"1020 0005";
        /// <summary>
        /// Extended interface devices with 0 slots available
        /// </summary>
        public const string PLC_Ext_ExtensionBus_0_Slot = @"1020 0006";
        /// <summary>
        /// Extended interface devices with 1 slot available
        /// </summary>
        public const string PLC_Ext_ExtensionBus_1_Slot = @"1020 0007";
        /// <summary>
        /// Extended interface devices with 2 slots available
        /// </summary>
        public const string PLC_Ext_ExtensionBus_2_Slots = @"1020 0003";
        /// <summary>
        /// Extended interface devices with 4 slots available
        /// </summary>
        public const string PLC_Ext_ExtensionBus_4_Slots = @"1020 0008";
        /// <summary>
        /// Extended interface devices with 6 slots available
        /// </summary>
        public const string PLC_Ext_ExtensionBus_6_Slots = @"1020 0009";

        /// <summary>
        /// AC500 PLC V3 X20 Second Ethernet
        /// </summary>
        public const string PLC_Ext_Ethernet_PM5012 = @"1020 0111";

        /// <summary>
        /// AC500 PLC V3 X20 Second Ethernet
        /// </summary>
        public const string PLC_Ext_Ethernet_PM5032 = @"1020 0112";

        /// <summary>
        /// AC500 PLC V3 X20 Second Ethernet
        /// </summary>
        public const string PLC_Ext_Ethernet_PM5052 = @"1020 0113";

        /// <summary>
        /// AC500 PLC V3 X20 Second Ethernet
        /// </summary>
        public const string PLC_Ext_Ethernet_PM5072 = @"1020 0114";

        /// <summary>
        /// TA5123 module on AOB.
        /// </summary>
        public const string PLC_Ext_Interfaces_AOB_TA5123 = @"1020 0207";

        #endregion

        #region Base PLC Interfaces
        /// <summary>
        /// COM1 online access
        /// </summary>
        public const string COM1_OnlineAccess = @"1020 0001";
        /// <summary>
        /// COM2 online access
        /// </summary>
        public const string COM2_OnlineAccess = @"1020 0101";
        /// <summary>
        /// COM1 Communication on PLC - point to point (Protocol ASCII-driver) or internal PLC_PRG call
        /// </summary>
        public const string COM1_ASCII = @"1020 0002";
        /// <summary>
        /// Communication on PLC COM2 - point to point (Protocol ASCII-driver) or internal PLC_PRG call
        /// </summary>
        public const string COM2_ASCII = @"1020 0102";
        /// <summary>
        /// Communication on COM1 with Modbus
        /// </summary>
        public const string COM1_MODBUS = @"1020 0004";
        /// <summary>
        /// Communication on COM2 with Modbus
        /// </summary>
        public const string COM2_MODBUS = @"1020 0104";
        /// <summary>
        /// Communication on COM1 with CS31
        /// </summary>
        public const string COM1_CS31 = @"1020 0003";
        /// <summary>
        /// Communication on COM2 with CS31
        /// </summary>
        public const string COM2_CS31 = @"1020 0103";
        /// <summary>
        /// COM1 shared configuration
        /// </summary>
        public const string COM1_Shared = @"1020 0008";
        /// <summary>
        /// COM2 shared configuration
        /// </summary>
        public const string COM2_Shared = @"1020 0108";

        /// <summary>
        /// COM1 device id range minimum
        /// </summary>
        public const int COM1_DeviceId_Min = 0;
        /// <summary>
        /// COM1 device id range Maximum
        /// </summary>
        public const int COM1_DeviceId_Max = 153;
        /// <summary>
        /// COM2 device id range minimum
        /// </summary>
        public const int COM2_DeviceId_Min = 256;
        /// <summary>
        /// COM2 device id range Maximum
        /// </summary>
        public const int COM2_DeviceId_Max = 409;
        #endregion

        #region Non DRAVEVIO manufactured device Ids.
        /// <summary>
        /// MicroFlex e150 Device ID 
        /// </summary>
        public const string MicroFlex_e150_Old = @"B7_000002BC00000000";
        /// <summary>
        /// MotiFlex e180 Device ID 
        /// </summary>
        public const string MotiFlex_e180_Old = @"B7_000002C000000000";
        /// <summary>
        /// MicroFlex e150 Device ID 
        /// </summary>
        public const string MicroFlex_e150 = VendorId_DRAVEVIO_Oy + " 02BC";
        /// <summary>
        /// MotiFlex e180 Device ID 
        /// </summary>
        public const string MotiFlex_e180 = VendorId_DRAVEVIO_Oy + " 02C0";

        /// <summary>
        /// MicroFlex e190 Device ID 
        /// </summary>
        public const string MicroFlex_e190 = VendorId_DRAVEVIO_Oy + " 02C1";
        #endregion

        /// <summary>
        /// bacnet ip device id
        /// </summary>
        public const string BACnetIPDatalink = @"FFFF 0001";

        /// <summary>
        /// generic empty device id
        /// </summary>
        public const string EmptyDevice = @"0000 0000";

        /// <summary>
        /// dummy slot device ids.
        /// </summary>
        public const string DummySlotDevice = @"1020 0001";
    }
}
