using System;

namespace DRAVEVIO.Constants
{
    /// <summary>
    /// Static class containing the DRAVEVIO Device Types
    /// </summary>
    public static class DRAVEVIO_DeviceTypes
    {
        #region CPU types

        /// <summary>
        /// PC-side type number of the PLC
        /// </summary>
        public const int PLC = 4096;

        /// <summary>
        /// PC-side type number of the SafetyPLC
        /// </summary>
        public const int SAFETY_PLC = 4098;

        #endregion CPU types

        #region Buscoupler Types
        /// <summary>
        /// Internal IO-Bus
        /// </summary>
        public const int Internal = 35100;

        /// <summary>
        /// External1 IO-Bus
        /// </summary>
        public const int External1 = 35100 + 1;

        /// <summary>
        /// External2 IO-Bus
        /// </summary>
        public const int External2 = 35100 + 2;

        /// <summary>
        /// External3 IO-Bus
        /// </summary>
        public const int External3 = 35100 + 3;

        /// <summary>
        /// External4 IO-Bus
        /// </summary>
        public const int External4 = 35100 + 4;

        /// <summary>
        /// External5 IO-Bus
        /// </summary>      
        public static int External5 = 35100 + 5;

        /// <summary>
        /// External6 IO-Bus
        /// </summary>
        public static int External6 = 35100 + 6;

        ///<summary> CM569 Cluster Interface 3 </summary>
        public static int PM595_ETH3 = 35100 + 15;

        ///<summary> CM569 Cluster Interface 4 </summary>
        public static int PM595_ETH4 = 35100 + 16;

        #endregion

        #region COM1

        /// <summary> MinimumType of COM1 Protocols</summary>
        public const int MinType_COM1 = 34200;

        /// <summary> MaximumType of COM1 Protocols</summary>
        public const int MaxType_COM1 = 34200 + 9;

        #endregion COM1

        #region COM2

        /// <summary> MinimumType of COM2 Protocols</summary>
        public const int MinType_COM2 = 34210;

        /// <summary> MaximumType of COM2 Protocols</summary>
        public const int MaxType_COM2 = 34210 + 9;

        /// <summary> MinType of COM-Protocols </summary>
        public const int MinType_COM_Protocol = 34200;

        /// <summary> MaxType of COM-Protocols (reserved)</summary>
        public const int MaxType_COM_Protocol = 34299;

        /// <summary> COM2 with RS485 separation unit</summary>
        public const int COM2_PORT = 34500;

        /// <summary> use as place holder </summary>
        public const int FBP_None = 34298;

        /// <summary> OnlineAccess Protocol Type on COM1-Port</summary>
        public const int COM1_OnlineAccess = 34200;

        /// <summary> OnlineAccess Protocol Type on COM2-Port</summary>
        public const int COM2_OnlineAccess = 34210;

        /// <summary> ASCII Protocol Type on COM1-Port</summary>
        public const int COM1_ASCII = 34201;

        /// <summary> ASCII Protocol Type on COM2-Port</summary>
        public const int COM2_ASCII = 34211;

        /// <summary> Modbus Protocol Type on COM1-Port</summary>
        public const int COM1_MODBUS = 34202;

        /// <summary> Modbus Protocol Type on COM2-Port</summary>
        public const int COM2_MODBUS = 34212;

        /// <summary> CS31 Bus Protocol Type on COM1-Port</summary>
        public const int COM1_CS31 = 34204;

        /// <summary> CS31 Bus Protocol Type on COM2-Port</summary>
        public const int COM2_CS31 = 34214;

        /// <summary> Shared COMx Port, parent folder </summary>
        public const int COMx_SHARED = 34290;

        /// <summary> PLC acts as a FBP-Slave </summary>
        public const int FBP_Slave = 34225;

        /// <summary> CNTR Protocol Type on COM2-Port</summary>
        public const int RemoteInterface = 34213;

        /// <summary> CI50x COM-PORT </summary>
        public const int CI50x_COM_ASCII = 34910;
        /// <summary>
        /// 34990 lies outside the COM protocol range 34200 to 34299, so range checks against that
        /// range do not match this parent.
        /// </summary>
        public const int CI50x_COM_ASCII_Parent = 34990;
        #endregion COM2

        #region Fiber Optic Bus

        /// <summary> DC551-FBP Type </summary>
        public const int DC551 = 34321;

        /// <summary> DC551-FBP as FBP-Controller Type </summary>
        public const int DC551_FC = 34324;

        /// <summary> CI590 Fiber Optic Adapter type.  </summary>
        public const int CI590 = 34300;

        /// <summary> Controller module CI590. </summary>
        public const int CI590_FC = 34302;

        /// <summary> Ethernet Interface CI592-FBP Type  </summary>
        public const int CI592 = 34310;

        /// <summary> CI592-FBP as Controller </summary>
        public const int CI592_FC = 34312;

        #endregion Fiber Optics

        #region Ethernet Ports

        /// <summary> ETHERNET </summary>
        public const int ETH_Ethernet = 35217;

        /// <summary> ETH Protocols </summary>
        public const int ETH_Protocols = 35148;

        /// <summary> IP-Settings for a PLC without fixed LAN interface</summary>
        public const int ETH_IpSettings = 35150;

        /// <summary> IP-Settings for a PLC without second OBE</summary>
        public const int ETH_IpSettings_2OBE = 35151;

        /// <summary> Ethernet-Parameter </summary>
        public const int ETH_NetConfig = 35915;

        /// <summary> Simple Network Time Protocol </summary>
        public const int ETH_SNTP = 35916;

        /// <summary> SMTP </summary>
        public const int ETH_SMTP = 35917;

        /// <summary> CM577 - Ethernet card</summary>
        public const int ETH_CM577 = 35600;

        /// <summary> CM597 - Ethernet card</summary>
        public const int ETH_CM597 = 35601;

        /// <summary> FTP Server </summary>
        public const int ETH_FTPServer = 35918;

        /// <summary> Internal Interface </summary>
        public const int ETH_Internal = 35200;

        /// <summary> IEC60870 </summary>
        public const int ETH_IEC60870 = 35914;

        /// <summary> Rule DeviceAddress and Type are BACnet OnETH.</summary>
        public const int BACnetOnETHx = 200 + 12;

        /// <summary> Rule  Type is BACnet Device Folder.   DeviceAddress is Device number.  DeviceAddress of > 4194303 is illegal.</summary>
        public const int BACnetFolderType = 200 + 11;

        /// <summary> Fieldbus On Ethernet, Profibus </summary>
        public const int Fieldbus_ETH3 = 35115;
        /// <summary>
        /// 35115 and 35116 are also PM595_ETH3 and PM595_ETH4, and Type_Coupler5_None and
        /// Type_Coupler6_None.
        /// </summary>
        public const int Fieldbus_ETH4 = 35116;

        #endregion Ethernet Ports

        #region Fieldbus and CAN-Bus Types

        /// <summary> Generic Device Type </summary>
        public const int EmptyDevice = 0;

        /// <summary> Profibus-DP master </summary>
        public const int Profibus_Master = 32;

        /// <summary> Profibus-DP slave </summary>
        public const int Profibus_Slave = 32 + 1;

        /// <summary> Profibus-DP slave, connectors are below device</summary>
        public const int Profibus_Device = 32 + 2;

        /// <summary> Profibus-DP module </summary>
        public const int Profibus_Module = 32 + 4;

        /// <summary> Profibus-DP Protocol </summary>
        public const int Profibus_Protocol = 35000 + 555 + 1;

        /// <summary> Profinet-IO master </summary>
        public const int Profinet_Master = 64 + 16;

        /// <summary> Profinet-IO slave </summary>
        public const int Profinet_Slave = 64 + 16 + 1;

        /// <summary> Profinet-IO module </summary>
        public const int Profinet_Module = 64 + 16 + 2;

        /// <summary> Device on Profinet CM579 </summary>
        public const int Profinet_IO_Device = 64 + 16 + 3;

        /// <summary> Profinet CM579 </summary>
        public const int Profinet_Device = 35000 + 690 + 5;

        /// <summary> Profinet Protocol </summary>
        public const int Profinet_Protocol = 35000 + 690 + 6;

        /// <summary> Profinet-IO submodule </summary>
        public const int Profinet_SubModule = 64 + 16 + 4;

        /// <summary> CAN bus </summary>
        public const int Can_Bus = 15;

        /// <summary> CANOpenManager </summary>
        public const int Can_OpenManager = 16;

        /// <summary> Slave on CAN bus </summary>
        public const int Can_Slave = 18;

        /// <summary> Module on CAN bus </summary>
        public const int Can_Module = 19;

        /// <summary> CAN bus master CM588</summary>
        public const int CM588 = 35000 + 600 + 32;

        /// <summary> EtherCAT master </summary>
        public const int EtherCAT_Master = 32 + 32;

        /// <summary> EtherCAT slave </summary>
        public const int EtherCAT_Slave = 32 + 32 + 1;

        /// <summary> Device on EtherCAT CM579 </summary>
        public const int EtherCAT_Device = 32 + 32 + 2;

        /// <summary> EtherCAT Module </summary>
        public const int EtherCAT_Module = 32 + 32 + 4;

        /// <summary> EtherCAT Protocol</summary>
        public const int EtherCAT_Protocol = 35000 + 690 + 7;

        /// <summary> which type is this?? </summary>  
        public const int CM578_Interface_Old = 35630;

        /// <summary> CanSlaveExtension </summary>
        public const int ExtensionBus = 35001 + 9;

        #endregion Fieldbus and CAN-Bus Types

        #region Others

        /// <summary> Logical controller device </summary>
        public const int LogicalDevice = 151;

        /// <summary>IO-Bus (Couplers)</summary>
        public const int IO_Bus = 33010;

        /// <summary> Minimum PC-side type number of any IO module </summary>
        public const int MinType_IOModule = 33000;

        /// <summary> Maximum PC-side type number of any IO module </summary>
        public const int MaxType_IOModule = 34000;

        /// <summary> Safety IOs in S500 as a ParentConnector </summary>
        public const int Safety_IOs_S500_S = 33002;

        /// <summary> Minimum PC-side type number of any communication module (CIs and CMs) </summary>
        public const int MinType_CMModule = 35000;

        /// <summary> Maximum PC-side type number of any communication module (CIs and CMs) </summary>
        public const int MaxType_CMModule = 35900;

        /// <summary> PC-side type number of the interfaces </summary>
        public const int Interfaces = 34010;

        /// <summary> the same as Profinet_Device</summary>
        public const int CM579_PNIO = 35690;

        /// <summary> the same as Profinet_Device</summary> 
        public const int CM589_PNIO = 35690;

        /// <summary> for the attributes only</summary>
        public const int CM589_FHost_Device = 35691;

        /// <summary> for  attributes only</summary>
        public const int CM589_FDevice_Device = 35692;

        #endregion Others

        #region CM572 Interface

        ///<summary> Connector:</summary> 
        public const string CM572_DP = "35550";

        ///<summary> Device:</summary> 
        public const int CM572_DP_Device = 35550;

        ///<summary> Device:</summary> 
        public const int CM592_DP_Device = 35551;

        /// <summary> Device on Profibus CM582</summary>
        public const int CM582_DP_Slave = 35552;

        /// <summary> CM572 master </summary>
        public const string CM572_Master = "32";
        #endregion

        public const string DSQC_352B_PROI_02 = "";
        public const string DSQC_352B_PROI_01 = "";

        /// <summary>
        /// 35304 lies inside MinType_CMModule to MaxType_CMModule.
        /// </summary>
        public const int CM574_Serial = 35000 + 304;

        /// <summary> ECAT_Interface </summary>
        public const int ECAT_Interface = 35770;

        /// <summary> SM560 Channel 1 </summary>
        public const int SM560_Channel1 = 35422;

        /// <summary> Internal PLC channels parent folder for CM574</summary>
        public const int CM574_Channels = 32800 + 50;

        /// <summary>Device Pool/Library </summary>
        public const int DevicePool = 32768;

        /// <summary>Open Devices </summary>
        public const int OpenDevice = 36300;

        /// <summary>Open Devices </summary>
        public const int OpenDevice_Custom = 36301;

        /// <summary> FM502 interface </summary>
        public const int FM502 = 35000 + 303;

        /// <summary> COM Protocol and IP Protocol Folders parent folders for CM574</summary>
        public const int COM_Protocols = 32800 + 1;

        /// <summary>
        /// Gives 32802. COM_Protocols is 32801, and CM574_Channels is 32850.
        /// </summary>
        public const int Ethernet_Protocols = 32800 + 2;

        /// <summary>
        /// 32800 is shared with DRAVEVIO_ConnectorTypes.PLC_CPUPARAM and CPU_Param_ParentConn.
        /// </summary>
        public const int Plc_Extensions = 32800;

        /// <summary> Category of GMC_PTA Single Loop servo Drives</summary>
        public const int Modbus_ServoDrive = DRAVEVIO_ConnectorTypes.Modbus_TCP_Client;

        /// <summary> Category of Devices on Modbus</summary>
        public const int Modbus_Devices_TopLevel = 32768; //0x8000

        /// <summary> Category for CI520/CI521/CI53x devices</summary>
        public const int Modbus_CI52x_Device = 32768 + 1;

        /// <summary> Fixed value of offset for coupler configuration</summary>
        public const int OffsetType_CouplerNone = 35110;

        /// <summary> Type when no coupler is configured in position1 </summary>
        public const int Type_Coupler1_None = 35111;

        /// <summary> Type when no coupler is configured in position2 </summary>
        public const int Type_Coupler2_None = 35112;

        /// <summary> Type when no coupler is configured in position3 </summary>
        public const int Type_Coupler3_None = 35113;

        /// <summary> Type when no coupler is configured in position4 </summary>
        public const int Type_Coupler4_None = 35114;

        /// <summary> Type when no coupler is configured in position5 </summary>
        public const int Type_Coupler5_None = 35115;

        /// <summary> Type when no coupler is configured in position6 </summary>
        public const int Type_Coupler6_None = 35116;
    }
}
