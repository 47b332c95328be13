using System;
using System.Collections.Generic;

namespace DRAVEVIO.Constants
{
    /// <summary>
    /// parameter ids
    /// </summary>
    public static class DRAVEVIO_ParameterIds
    {
        // Digital I/O parameter ID ranges
        public const int      Param_DigitalInput_Min        = 7000;
        /// <summary>
        /// Both bounds are inclusive, so the digital input block covers 500 ids, 7000 to 7499; the
        /// analog input block follows directly at 7500.
        /// </summary>
        public const int      Param_DigitalInput_Max        = 7499;

        /// <summary>
        /// The digital output block starts 1000 above the input block and keeps the same width of
        /// 500 ids, 8000 to 8499.
        /// </summary>
        public const int      Param_DigitalOutput_Min       = 8000;
        public const int      Param_DigitalOutput_Max       = 8499;

        // 16/32-bit Analog I/O parameter ID ranges
        public const int      Param_AnalogInput_Min         = 7500;
        /// <summary>
        /// The analog blocks are 400 wide (7500 to 7899 and 8500 to 8899), which leaves a gap of
        /// 100 ids below the next digital block.
        /// </summary>
        public const int      Param_AnalogInput_Max         = 7899;

        public const int      Param_AnalogOutput_Min        = 8500;
        public const int      Param_AnalogOutput_Max        = 8899;

        // other misc IDs
        public const int      Param_ModuleId                = 10601;
        /// <summary>
        /// Same value as IgnoreModule further down; both names resolve to 10600, so a change to one
        /// must be made to the other.
        /// </summary>
        public const int      Param_IgnoreModule            = 10600;
        public const int      Param_ParameterLength         = 10602;
        /// <summary>
        /// Small ids such as 35 to 43 belong to a different numbering than the 10600+ module
        /// parameters, so the ranges must not be compared with each other.
        /// </summary>
        public const int      Param_PM5xx_Txpe              = 37;
        public const int      Param_TB_Type                 =  38;
        public const int      Param_FM_Type                 =  39;
        public const int      Param_CoDeSysV23_Target       =  40;
        public const int      Param_CoDeSysV23_Target_Simulation = 43;
        public const int      Param_Number_Persistent_Segments   =  65;
        /// <summary>
        /// The persistent segment ids start here at 80, and Param_Number_Persistent_Segments (65)
        /// holds how many follow.
        /// </summary>
        public const int      Param_Id_Start_PersistentSegments  =  80;
        public const int      Param_MD5_Checksum             = 11900;
        public const int      Param_MD5_Checksum_PLC          = 11902;
        /// <summary>
        /// Same value 11905 as IEC_60870_EthernetInterface, so the two share one id.
        /// </summary>
        public const int      Param_OBE_AssignedInterface    = 11905;
        public const int      Param_OBE_InterfaceIndex       = 11906;
        // non safe protocols
        public const int      NonSafe_Cyclic_DataExchange    = 0x2C8A;
        public const int      NonSafe_Length_Receive_Data    =  0x2C8B;
        public const int      NonSafe_Length_Send_Data       =  0x2C8C;
        // Safe protocols
        public const int      Safety_Protocol_Type          = 0x2A8F;

        /// <summary>
        /// These reuse the digital range bounds with send and receive swapped: receive data is
        /// 8000, equal to Param_DigitalOutput_Min, and send data is 7000, equal to
        /// Param_DigitalInput_Min.
        /// </summary>
        public const int ByteArray_ReceiveData = 8000;
        public const int ByteArray_SendData = 7000;

        // 11100-  general protocol settings (except CI50x protocols)
        public const int RemoteItf_OperationMode= 11101;    // DString  Operation mode
        /// <summary>
        /// The ids from 11509 up lie outside the 11100 block that the heading names.
        /// </summary>
        public const int RemoteItf_OpeMode_Temp= 11509;    // DString  Temporary operation mode
        public const int RemoteItf_Index       =   11510;    // DString      Index of selected device
        public const int RemoteItf_FeatureSupp =   11511;    // DString      Supported features
        public const int RemoteItf_FeatureReq  =   11512;    // DString      Required features
        public const int RemoteItf_DeviceType  =   11513;    // DString      Device type
        public const int RemoteItf_DeviceSpecInfos = 11514; // DString      Device specific information
        public const int RemoteItf_Alias       = 11515;    // DString      Alias Device name

        // 10600+  general parameters
        public const int IgnoreModule           = 10600;    // List     ignore module


        // 11300- General parameters of all device- and field bus modules
        // 11370-  EtherCAT general settings
        public const int ECAT_BrokenSlaveBehaviour     = 11371;     // List Broken slave behaviour
        public const int ECAT_DistributedClocks        = 11372;     // List EtherCAT distributed clocks
        public const int ECAT_MaxEniFileSize           = 11376;     // List Max. ENI file size

        /// <summary>
        /// Sits between Param_MD5_Checksum_PLC (11902) and Param_OBE_AssignedInterface (11905), in
        /// the same 119xx group.
        /// </summary>
        public const int ProductVersion = 11903;

        /// <summary>
        /// These small ids share numbering with Param_PM5xx_Txpe (37) and the ids next to it.
        /// </summary>
        public const int OEMCipher = 35;
        public const int PLCWatchdogTime = 36;

        // 11100-  general protocol settings (except CI50x protocols)
        public const int RTS_Control       = 11111;    //− Activating RTS release
        /// <summary>
        /// COMTelEndSel (11115) and COM_TelegramEndingValue (11117) belong to the same telegram
        /// ending settings.
        /// </summary>
        public const int COMTelEndSel      = 11115;    // CM574 / AC500 communication: Termination of telegram
        // GSDML generator
        public const int LegacyCS31TimingSupport = 120; // legacy CS31 support for DP-slave

        // Safety protocol parameter ids
        public const long PROTOCOLTYPE = 10895;                 //List Protocol type
        // CIP Safety
        public const int PARAMETERID_PSDESTADDR_INIPAR = 10896;

        // CM574 / AC500
        public const int COM_CharacterTimeout = 11114;  // COM: Character timeout (RTU)
        /// <summary>
        /// Only used with user defined or RTU ending; the value itself is stored under this
        /// separate id.
        /// </summary>
        public const int COM_TelegramEndingValue = 11117;// COM: Value of ending character (RTU or user defined ending character)
        public const int COM_Checksum = 11118; // COM: Checksum types

        // 11600- CAN / CANopen Master
        public const int CAN_1000H                     = 0x1000000;  // Device type entry for slave devices of the active master
        /// <summary>
        /// Baud rate and network use local ids 0 and 2 and therefore overlap CAN_GeneralOptions (2)
        /// in a different id space.
        /// </summary>
        public const int CANbus_Baudrate = 0;           //Baud rate
        public const int CANbus_Network = 2;    //   CiA 301 network
        public const int CANbus_StopInError = 11600; //Stop bus system on error
        public const int CANbus_GlobalStartNode = 11601; //Global start node
        public const int CANbus_29bit11bit = 11602;     //Message format
        public const int CANbus_AcceptanceMask = 11603; // Message Acceptance Mask
        public const int CANbus_AcceptanceCode = 11604; //Message Acceptance Code
        public const int CANbus_EnforceCyclicRPDO = 11605; // Enforce cyclic RPDOs as mandatory
        /// <summary>
        /// Separate from CANbus_Baudrate (0); this id is only for the DRAVEVIO CAN field device
        /// profile.
        /// </summary>
        public const int CANbus_DRAVEVIO_Baudrate = 11606; // Baudrate of the DRAVEVIO CAN Field Device profile

        /// <summary>
        /// Falls in the 11300 general block, not in the 11600 CAN master block.
        /// </summary>
        public const int CAN2B_Identifier = 11315; // CANopen Manager identifier

        public const int CANSlave_StartupSequence = 11610;//  Startup sequence
        public const int CANSlave_NodeActive = 11611; //Slave devices active / passive


        // 11700- CAN / CANopen Master (Slave device)
        public const int CANInterface_Baudrate = 11720;// CAN baud rate
        /// <summary>
        /// Declared long and overlapping other small ids such as CANbus_Network (2); they count as
        /// distinct only within their own module context.
        /// </summary>
        public const long CAN_NodeID = 1;// Node ID
        public const long CAN_GeneralOptions = 2;// General options
        /// <summary>
        /// Each PDO range covers 0x200 object indexes shifted by 12 bits, for example 0x01400000 to
        /// 0x015FF000 maps 0x1400 to 0x15FF.
        /// </summary>
        public const long CAN_RxPDO_Para_ID_Min = 0x01400000;// Reception parameters ID
        public const long CAN_RxPDO_Para_ID_Max = 0x015FF000;// Reception parameters ID
        /// <summary>
        /// The transmit range follows the same shift with 0x1800 to 0x19FF.
        /// </summary>
        public const long CAN_TxPDO_Para_ID_Min = 0x01800000;// Transmission parameters ID
        public const long CAN_TxPDO_Para_ID_Max = 0x019FF000;// Transmission parameters ID
        //Expert parameters
        public const long CAN_NumberOfSDOs = 0x20000000;
        public const long CAN_SDO_START_ADDRESS = 0x20001000;
        /// <summary>
        /// 512 is also PNIO_Master_Watchdog and PNIO_Slave_Parameters, so the owning module decides
        /// which one applies.
        /// </summary>
        public const long CAN_ExpertSettings = 512;// Expert mode (0= inactive, 1=active)

        // 11620- CM588
        public const int CM588_Baudrate = 11620;
        public const int CM588_NodeID = 11621;
        public const int CM588_Watchdog = 11622;


        // PN IO 
        // PROFINET module

        // 11760-  PNIO general settings for PROFINET modules and 
        // CM589_PNIO slaves
        public const UInt32            PNIO_Watchdog                    =  0x80001000;    // Watchdog time (in msec)
        /// <summary>
        /// Counted in cycle times, not in milliseconds.
        /// </summary>
        public const UInt32            PNIO_Datahold                    =  0x80001001; // Data hold after communication error (in a number of cycle times)
        public const UInt32            PNIO_Phase                       =  0x80001002; // Duration of the BlinkLED Phase
        /// <summary>
        /// Counted in units of 100 μs, so 10 means 1 ms.
        /// </summary>
        public const UInt32            PNIO_FrameSend                   =  0x80001003; //[in 100μs]
        public const UInt32            PNIO_APIList                     =  0x80001004; //IO/ consumer messages (to the device)
        public const UInt32            PNIO_ARUUID                      =  0x80001005;  //AR-UUID of the device
        /// <summary>
        /// Placed at 0x80001010, leaving 0x80001006 to 0x8000100F unused.
        /// </summary>
        public const UInt32            PNIO_DisableErrorLED             = 0x80001010;  // Deactivate diagnostics LED at diagnosis

        // 11770-  PNIO settings for PROFINET master modules and 
        // CM589_PNIO slaves
        public const int            PNIO_Master_StationName          =  130; //DString Device name
        /// <summary>
        /// The IP values are UDINT, which means one 32-bit number per address.
        /// </summary>
        public const int            PNIO_Master_IPAddress            =  256; // UDINT   IP Address
        public const int            PNIO_Master_SubnetMask           =  257; // UDINT   Subnet Mask
        public const int            PNIO_Master_GatewayAddress       =  258; // UDINT   Gateway
        /// <summary>
        /// 384 to 387 sit 128 above the 256 to 258 group and cover the slave address range.
        /// </summary>
        public const int            PNIO_Master_FirstIPAddress       =  384; // UDINT   First IP Address
        public const int            PNIO_Master_LastIPAddress        =  385; // UDINT   Last IP Address
        public const int            PNIO_Master_SlaveSubnetMask      =  386; //          Subnetmask (slave device)
        public const int            PNIO_Master_SlaveGatewayAddress  =  387; //          Gateway (slave device)
        public const int            PNIO_Master_Watchdog             =  512; //UDINT   Watchdog


        // 11780- PNIO settings for PROFINET slave devices
        public const int            PNIO_Slave_Parameters            =  512;     // Imported parameters
        public const int            PNIO_Slave_DAPInfo               =  1024; // String List (read-only)
        public const int            PNIO_Slave_SlaveOptions          =  1025; //General options of all PROFINET slave devices and CM589_PNIO slaves


        // 11790- PNIO settings for PROFINET module and PROFINET submodule
        public const int            PNIO_Module_Parameters           =           513;

        // 11800- PNIO - submodule settings
        // to be used by CM589_PNIO and PNIO modules
        public const int             PNIO_SubModuleID                 =           0x00011000;
        public const int             PNIO_SubModuleRange              =           0x00001000;
        public const int             PNIO_SubModuleBase               =           0x00010000;
        /// <summary>
        /// 0x12000 lies past the first 0x1000 submodule range above 0x11000.
        /// </summary>
        public const int             PNIO_ModuleParameterSet          =           0x00012000;



        // 11100-  general protocol settings (except CI50x protocols)
        public const int CM589_MaximumInputData =       11203; // (UDINT)  Maximum length of input data [bytes]
        public const int CM589_MaximumOutputData=       11204; // (UDINT)  Maximum length of output data [bytes]
        public const int CM589_ListAPIs=                11215; // (STRING(1000)) Application profiles

        // 11200- CM589-PNIO-4/OPC-UA-4 (DRAVEVIO module)
        public const int CM589_MappingInfo =            11217;  // (List) Application profile mapping

        // 11220- CM589_PNIO  (slaves) 
        public const int CM589_IO_API =                 11230;  // (STRING) Application profile (CM589_PNIO)
        /// <summary>
        /// The CM589 slave ids are not in sorted order: the API is at 11230 while slot and lengths
        /// start at 11222.
        /// </summary>
        public const int CM589_IO_SlotNumber =          11222;  // (UDINT)  Slot number (CM589_PNIO)
        public const int CM589_IO_ProviderDataLength =  11224;  // (UDINT) Provider data length (CM589_PNIO)
        public const int CM589_IO_ConsumerDataLength =  11225;  // (UDINT) Consumer data length (CM589_PNIO)
        /// <summary>
        /// The offsets are UINT, 16 bits, unlike the UDINT lengths above.
        /// </summary>
        public const int CM589_IO_OffsetDPMInputs =     11226;  // (UINT) Offset of provider data (= IO slave inputs) in DPM (CM589_PNIO)
        public const int CM589_IO_OffsetDPMOutputs =    11227;  // (UINT) Offset of consumer data (= IO slave outputs) in DPM (CM589_PNIO)
        public const int CM589_IO_ProfisafeModule =     11231;  // (Bool) Profisafe module (CM589_PNIO)

        // DRAVEVIO   PROFIBUS modules
        //PROFIBUS
        public const int DP_Master_DpParameter =        327680;  // DP Master Standard Parameter
        /// <summary>
        /// Master and slave ids overlap here: 327680 and 327681 each have two meanings, and
        /// DP_Module_PrmData is also 327681.
        /// </summary>
        public const int DP_Master_Autostart =          327681;
        /// <summary>
        /// 327680 is 0x50000, and the baud rate group at 458752 is 0x70000.
        /// </summary>
        public const int DP_Slave_PrmData =             327680;
        public const int DP_Slave_StationAddress =      327681;
        public const int DP_Slave_PrmSet =              327682;

        /// <summary>
        /// Output ids sit 0x10000 above input ids: the first input is 0x1 and the first output is
        /// 0x10001.
        /// </summary>
        public const int DP_NumberOfInputs =            0;
        public const int DP_NumberOfOutputs =           0x10000;
        /// <summary>
        /// 0x080000 is 524288, a single bit above the input and output id ranges.
        /// </summary>
        public const int DP_UseDefault =                (0x01*0x080000);
        public const int DP_MinInputID =                0x00000001;
        public const int DP_MinOutputID =               0x00010001;
        public const int DP_Module_PrmData =            327681;
        /// <summary>
        /// Tset and MaxTsd (458756 and 458757) follow Tsdi; 458754 is skipped.
        /// </summary>
        public const int DP_Master_Baudrate =           458752;      //  Baud Rate
        public const int DP_Master_Tqui =               458753;      //  Tqui
        public const int DP_Master_Tsdi =               458755;      //  Tsdi
        public const int DP_Master_Tset =               458756;      //  Tset
        public const int DP_Master_MaxTsd =             458757;      //  MaxTsd

        // Communication Modules CM582 / CM582-FD
        // Parameter CM582
        //11250- CM582 and DP Slaves
        public const int CM582_ConfigDataLength   =     11255;   //  length of data in configuration parameter (bytes)
        public const int CM582_ConfigData =             11256;   //  configuration data

        //11260-  CANopen/DeviceNet slaves and EtherCAT slaves         
        public const int CM582_IO_InputOffset =         11260;  //  Bit offset of the process data send (process input data) in the CAN Master 
        public const int CM582_IO_OutputOffset=         11261;  //  Bit offset of the process data received (process output data) in the CAN Master
        public const int CM582_IO_InputSize=            11262;  //Bit length of the process data send (process input data) in the CAN Master
        public const int CM582_IO_OutputSize =          11263;  // Bit length of the process data received (process output data) in the CAN Master
        public const int CM582_IO_ConfigData =          11264;  // CANopen configuration parameter

        //11130- COM ports A to E
        public const int COM_DisableWriteStartSeg0        =        11140;           // COM: Write disable segment 1: start
        public const int COM_DisableWriteEndSeg0 =  11141 ;         // COM: Write disable segment 1: end
        public const int COM_DisableReadStartSeg0 =  11142 ;        // COM: Read disable segment 1: start
        public const int COM_DisableReadEndSeg0 =  11143 ;          // COM: Read disable segment 1: end
        public const int COM_DisableWriteStartSeg1 =  11144 ;       // COM: Write disable segment 2: start
        public const int COM_DisableWriteEndSeg1 =  11145 ;         // COM Write disable segment 2: end
        public const int COM_DisableReadStartSeg1 =  11146 ;        // COM: Read disable segment 2: start
        public const int COM_DisableReadEndSeg1 =  11147 ;          // COM: Read disable segment 2: end
        /// <summary>
        /// Refers to read/write disable segment 1, which is the Seg0 ids here.
        /// </summary>
        public const int COM_ChangeSeg_MB_to_RB =  11148;           // COM: Swap uint32 and int32 variables around read/write disable segment1

        // Ethernet
        public const int ETH_IpDataValid =                    11330;   // (UDINT) Are all IP settings valid (customer parameters valid)
        /// <summary>
        /// 0 means manual settings using IpAddress, Netmask and Gateway, and 1 means DHCP, where
        /// those three are not used.
        /// </summary>
        public const int ETH_IpMode =                         11331;   // (UDINT) Mode ( 0=manual / via customer parameter IP-Addr, net mask, ...
                                                                       //                1=Automatically via DHCP client )
        public const int ETH_LinkMode =                       11332;   // (UDINT) LinkMode (0=Autonegotiate / 1=10MBit Half duplex / 2=10MBit full duplex,
                                                                       //                   3=100MBit Half duplex / 4=100MBit full duplex)
        public const int ETH_IpAddress =                      11333;   // (UDINT) IP address (IP mode=manual)
        /// <summary>
        /// Netmask and gateway only apply while IpMode is 0.
        /// </summary>
        public const int ETH_Netmask =                        11334;   // (UDINT) network mask (IP mode=manual)
        public const int ETH_Gateway =                        11335;   // (UDINT) gateway (IP mode=manual)
        public const int ETH_WebServerActive =                11336;   // (UDINT) Web server / Activate
        public const int ETH_Port =                           11337;   // (UDINT) Port
        public const int ETH_WebConnections =                 11338;   // (UDINT) Simultaneous connections
        public const int ETH_ProtNetConfigActive =            11340;   // (UDINT) Net configuration via Ethernet / Activate
        public const int ETH_ProtNetIdentActive =             11341;   // (UDINT) DRAVEVIO protocol Net_Ident / Activate
        public const int ETH_NetConfigAuthentication =        11342;   // (UDINT) Net configuration via Ethernet / Activation of authentification
        public const int ETH_NetConfigReserve =               11343;   // (UDINT) Net configuration via Ethernet / Restart only possible via connection X3
        public const int ETH_NetConfigPassword =              11344;   // (STRING) Net configuration via Ethernet / Password

        // Ethernet Protocol settings
        public const int ETH_ProtSNTP_ClientActive =          11360;   // (UDINT) SNTP Client / Activate
        public const int ETH_ProtSNTP_Server =                11361;   // (STRING)   SNTP Client / Server name
        public const int ETH_ProtSNTP_BackupServer=           11362;   // (STRING)   SNTP Client / Backup server name
        public const int ETH_ProtSNTP_Interval=               11363;   // (UDINT)    SNTP Client / Update interval (s)
        /// <summary>
        /// Server ids follow the client ids in the same 1136x block; the time jump threshold jumps
        /// to 11379 because 11370 to 11376 are EtherCAT.
        /// </summary>
        public const int ETH_ProtSNTP_ServerActive=          11364;   // (UDINT)    SNTP Server / Activate
        public const int ETH_ProtSNTP_AccessControlIP=       11365;   // (STRING)   SNTP Server / Access control IPs
        public const int ETH_ProtSNTP_AccessControlCount=    11366;   // (UDINT)    SNTP Server / Count
        public const int ETH_ProtSNTP_WaitForSync=           11367;   // (BOOL)     SNTP Client / Wait for SNTP synchronization
        public const int ETH_ProtSNTP_TimeToWaitForSync=     11368;  //  (UDINT)    SNTP Client / Time to wait for SNTP synchronization
        public const int ETH_ProtSNTP_AllowTimeJumps =       11369;   // (BOOL)     SNTP Client / Allow time jumps
        /// <summary>
        /// Unit is milliseconds, unlike the update interval, which is in seconds.
        /// </summary>
        public const int ETH_ProtSNTP_ThresholdTimeJumps =   11379;  //  (UDINT)    SNTP Client / Threshold for time jumps [ms]

        public const int ETH_ProtSMTP_Server =                11380;   // (STRING)   SMTP Client / SMTP server / Server name
        public const int ETH_ProtSMTP_Port =                  11381;   // (UDINT)    SMTP Client / SMTP server / Port No
        public const int ETH_ProtSMTP_Mail_Address =          11382;   // (STRING)   SMTP Client / EMAIL sender / EMAIL address
        public const int ETH_ProtSMTP_User_Name =             11383;   // (STRING)   SMTP Client / Access data / User name
        public const int ETH_ProtSMTP_Password =              11384;   // (STRING)   SMTP Client / Access data / Password
        public const int ETH_ProtSMTP_Domain =                11385;   // (STRING)   SMTP Client / Access data / Domain
        public const int ETH_ProtSMTP_Sender_Name =           11386;   // (STRING)   SMTP Client / EMAIL sender / Sender name
        public const int ETH_ProtSMTP_Auth_Scheme =           11387;   // (BOOL)     SMTP Client / Authentication on server login


        // Ethernet FTP server
        public const int ETH_FTPServer_Enable =              	11650;   	//(UDINT)    FTP Server/ Activate
        public const int ETH_FTPServer_Port =                	11651;   	//(UDINT)    FTP Server/ Port
        public const int ETH_FTPServer_Sessions =            	11652;   	//(UDINT)    FTP Server/ Simultaneous user
        public const int ETH_FTPServer_PWD_Root =            	11653;   	//(STRING)   FTP Server/ Password ('Root')
        public const int ETH_FTPServer_PWD_User =            	11654;   	//(STRING)   FTP Server/ Password ('User')
        public const int ETH_FTPServer_PWD_SDCard =          	11655;   	//(STRING)   FTP Server/ Password ('SDCard')
        public const int ETH_FTPServer_PWD_System =          	11656;   	//(STRING)   FTP Server/ Password ('System')
        public const int ETH_FTPServer_PWD_Intms =           	11657;   	//(STRING)   FTP Server/ Password ('IntMS')
        public const int ETH_FTPServer_Allow_FWUpdate  =     	11658;   	//(BOOL)     FTP Server/ Allow Firmware update
        public const int ETH_FTPServer_PWD_SRamDisk =        	11659;   	//(STRING)   FTP Server/ Password (/sramdisk)

        // Ethernet FTP server (secure)
        public const int ETH_FTPServer_Security_Salt =          	11660;		//(STRING)   FTP Server (secure) / Cryptographic salt
        public const int ETH_FTPServer_Security_PWD_Root =      	11661;		//(DWORD)    FTP Server (secure) / Password ('Root') hashed
        public const int ETH_FTPServer_Security_PWD_User =      	11662;		//(DWORD)    FTP Server (secure) / Password ('User') hashed
        public const int ETH_FTPServer_Security_PWD_SDCard =    	11663;		//(DWORD)    FTP Server (secure) / Password ('SDCard') hashed
        public const int ETH_FTPServer_Security_PWD_System =    	11664;		//(DWORD)    FTP Server (secure) / Password ('System') hashed
        public const int ETH_FTPServer_Security_PWD_Intms =     	11665;		//(DWORD)    FTP Server (secure) / Password ('Intms') hashed
        public const int ETH_FTPServer_Security_PWD_SRamDisk =  	11666;		//(DWORD)    FTP Server (secure) / Password ('SRamDisk') hashed

        // Ethernet Modbus
        public const int ETH_Modbus_ServerConnections =       11350;
        public const int ETH_Modbus_TaskTimeout =             11351;
        public const int ETH_Modbus_OmbTime =                 11352;
        public const int ETH_Modbus_SendTimeout =             11353;
        public const int ETH_Modbus_ConnectTimeout =          11354;
        public const int ETH_Modbus_CloseTimeout =            11355;
        public const int ETH_Modbus_SwapType =                11356;


        // EtherCAT master
        public const int ETHCAT_BusCycleTime =                   11370;         //   (ULINT)  Bus cycle time
        /// <summary>
        /// The master cycle time and expert mode use a separate 0x3000xxxx space instead of the
        /// 11xxx numbering.
        /// </summary>
        public const int ETHCAT_MasterCycleTime =        0x30005000;        //   (ULINT) Master cycle time
        public const int ETHCAT_ExpertMode =             0x30000000;
        public const int ETHCAT_LatestPossibleSDO =      0x61001FFF;   //  Latest possible SDO

        // 20600- Application specific enhanced parameters
        // 20600- DRAVEVIO Process module
        // 20610- Paramter of non-safe process data exchange
        public const int NonSafeIOMapping_PreventAutomaticModification =     0x0000000B;   // Prevent automatic IO mapping modification (FALSE)


        // IEC-60870-5-104
        // General settings
        public const long IEC_60870_TimeoutT1 =                  1;
        public const long IEC_60870_TimeoutT2 =                  2;
        public const long IEC_60870_TimeoutT3 =                  3;
        public const long IEC_60870_SendBuffer =                 4;
        public const long IEC_60870_ReceiveBuffer =              5;
        public const long IEC_60870_UseACTTERM =                 6;
        public const long IEC_60870_GenInquiry =                 7;
        public const long IEC_60870_TimeSync =                   8;
        public const long IEC_60870_SendInitEnd =                9;
        public const long IEC_60870_WithoutIntegrated =         10;
        public const long IEC_60870_Gadu1 =                     11;
        public const long IEC_60870_Gadu2 =                     12;
        public const long IEC_60870_AppTimeout =                13;
        public const long IEC_60870_GroupCounter =              14;
        public const long IEC_60870_WithReset =                 15;
        public const long IEC_60870_WithStore =                 16;
        /// <summary>
        /// WithParams uses 25 and IpRedEnabled uses 26, after the IP byte ids 17 to 24 in the
        /// sequence.
        /// </summary>
        public const long IEC_60870_WithParams =                25;
        // IP-Settings Master
        public const long IEC_60870_IpByte1 =                   17;
        public const long IEC_60870_IpByte2 =                   18;
        public const long IEC_60870_IpByte3 =                   19;
        public const long IEC_60870_IpByte4 =                   20;
        // Redundant IP-Settings Master
        public const long IEC_60870_IpRedByte1 =                21;
        public const long IEC_60870_IpRedByte2 =                22;
        public const long IEC_60870_IpRedByte3 =                23;
        public const long IEC_60870_IpRedByte4 =                24;
        public const long IEC_60870_IpRedEnabled =              26;
        // Advanced settings
        public const long IEC_60870_EthernetInterface =         11905;
        public const long IEC_60870_LateAcknowledge =           28;

        // IEC-60780-5-104 GI Groups

        public enum IEC_60870_5_104_DataGroup_Ids
        {
            ASDUTimestampIndex =1,
            ASDUTypeOrGroupIndex = 2,
            ASDUClassIndex = 3
        };

        public enum IEC_60870_5_104_DataPoint_Ids
        {
            /// <summary>
            /// Three address byte positions make up the information object address.
            /// </summary>
            InfoObjAddrByte1Index = 1,
            InfoObjAddrByte2Index = 2,
            InfoObjAddrByte3Index = 3,
            InfoObjNormStartIndex = 4,
            InfoObjNormEndIndex = 5,
            InfoObjThresholdIndex = 6
        };

        public enum IEC_60870_5_104_GlobalAddress_Ids
        {
            CommonAddressByte1Index = 1,
            CommonAddressByte2Index = 2,
        };

        /// <summary>
        /// Sections start at position 3 or later.
        /// </summary>
        public const int IEC_60870_5_104_MinSectionPosition = 3;
        /// <summary>
        /// -1 means that no parameter id applies.
        /// </summary>
        public const int IEC_60870_5_104_InvalidParameterId = -1;
        //dynamically generated Parameters will be saved with this Values as minimum plus row index
        public const long IEC_60870_5_104_MinGeneratedParameterId = 10000;
        //adding 9999 from Link Layer position
        public const long IEC_60870_5_104_LinkLayerPosition = IEC_60870_5_104_MinGeneratedParameterId - 1;
    };
}
