using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace DRAVEVIO.Constants
{
    ///<summary>
    ///
    /// Different useful constanst in DRAVEVIO String format.
    /// Text may not be not same as actual variable name or value.
    ///</summary>
    public static class DRAVEVIO_Strings
    {
        /// <summary>
        /// Product name
        /// </summary>
        public const string ProductName = "Automation Builder";
        /// <summary>
        /// "Control Builder Plus " (with space).
        /// </summary>
        public const string CBP_String = "Control Builder Plus ";
        /// <summary>
        /// "Automation Builder " (with space).
        /// </summary>
        public const string AB_String = "Automation Builder ";
        /// <summary>
        /// The process name of the CBP or AB
        /// </summary>
        public const string CBP_ProcessName = "AutomationBuilder";
        /// <summary>
        /// The application name of the CBP or AB
        /// </summary>
        public const string CBP_ApplicationName = "AutomationBuilder.exe";
        /// <summary>
        /// By default, Development Description spring is extended with profile's spring. 
        /// If this method is to be called before changing the profile, make sure that only last two characters are modified with this ?.
        /// </summary>
        public const string CBP_ProfileToDevDescExtension = ".0.0";

        /// <summary>
        /// "OBIO"
        /// </summary>
        /// <remarks>The string to be used when we need to specify that the missing device description file is of OBIO</remarks>
        public const string DefaultName_OBIO = "OBIO";
        /// <summary>
        /// Returns the default name of 'Channel_1'
        /// </summary>
        public const string DefaultName_Channel1 = "Channel_1";
        /// <summary>
        /// Returns the default name of 'Channel_2'
        /// </summary>
        public const string DefaultName_Channel2 = "Channel_2";
        /// <summary>
        /// Returns the name of the COM1 OnlineAccess node
        /// </summary>
        public const string DefaultName_COM1_OnlineAccess = "COM1_Online_Access";
        /// <summary>
        /// Returns the name of the COM2 OnlineAccess node
        /// </summary>
        public const string DefaultName_COM2_OnlineAccess = "COM2_Online_Access";

        /// <summary>
        /// the default value (th e string "0") to be used for gvl initialization for OBE
        /// </summary>
        public const string DefautValue_SendTimeout_OBE = "0";
        /// <summary>
        /// the default value (th e string "31000") to be used for gvl initialization for CM577
        /// </summary>
        public const string DefautValue_SendTimeout_CM577 = "31000";
        /// <summary>
        /// the default value (th e string "18000") to be used for gvl initialization for OBE
        /// </summary>
        public const string DefautValue_ConnectTimeout_OBE = "18000";
        /// <summary>
        /// the default value (th e string "31000") to be used for gvl initialization for CM577
        /// </summary>
        public const string DefautValue_ConnectTimeout_CM577 = "31000";
        /// <summary>
        /// the default value (th e string "0") to be used for gvl initialization for OBE
        /// </summary>
        public const string DefautValue_CloseTimeout_OBE = "0";
        /// <summary>
        /// the default value (th e string "13000") to be used for gvl initialization for CM577
        /// </summary>
        public const string DefautValue_CloseTimeout_CM577 = "13000";

        /// <summary>
        /// The interface name of cs31 module interface type = ®DRAVEVIO.CS31_Module
        /// </summary>
        public const string Interface_CS31_Module = "DRAVEVIO." + "CS31_Module";
        /// <summary>
        /// The interface name of cs31 module interface type = ®DRAVEVIO.CS31_IO
        /// </summary>
        public const string Interface_CS31_IO = "DRAVEVIO." + "CS31_IO";
        /// <summary>
        /// The interface name of FBP module interface type = ®DRAVEVIO.FBP_Module
        /// </summary>
        public const string Interface_FBP_Module = "DRAVEVIO." + "FBP_Module";
        /// <summary>
        /// The interface name of PNIO2 module= Common.PNIO2
        /// </summary>
        public const string Interface_PNIO2 = "Common." + "PNIO2";
        /// <summary>
        /// The interface name of PROFIBUS module = Common.DP
        /// </summary>
        public const string Interface_ProfibusDP = "Common." + "DP";
        /// <summary>
        /// The interace name of IEC_60870 module = DRAVEVIO.IEC_60870
        /// </summary>
        public const string Interface_IEC60870 = "DRAVEVIO." + "IEC_60870";


        /// <summary>
        /// The interface name of ETH_IP Settings interface type = ®DRAVEVIO.Eth_IP_Settings
        /// </summary>
        public const string Interface_ETH_IpSettings = "DRAVEVIO." + "Eth_IP_Settings";
        /// <summary>
        /// The interface name of ETH_IP Settings interface type = ®DRAVEVIO.Eth_IP_Settings_Web for OBE
        /// </summary>
        public const string Interface_ETH_IpSettings_OBE = "DRAVEVIO." + "Eth_IP_Settings_Web";
        /// <summary>
        /// The interface name of PCI interface = DRAVEVIO.PCI
        /// </summary>
        public const string Interface_DRAVEVIO_PCI = "DRAVEVIO." + "PCI";
        /// <summary>
        /// The interface name of coupler1 interface = DRAVEVIO.Coupler1_None
        /// </summary>
        public const string Interface_DRAVEVIO_Coupler1 = "DRAVEVIO." + "Coupler1_None";
        /// <summary>
        /// The interface name of coupler2 interface = DRAVEVIO.Coupler2_None
        /// </summary>
        public const string Interface_DRAVEVIO_Coupler2 = "DRAVEVIO." + "Coupler2_None";
        /// <summary>
        /// The interface name of coupler3 interface = DRAVEVIO.Coupler3_None
        /// </summary>
        public const string Interface_DRAVEVIO_Coupler3 = "DRAVEVIO." + "Coupler3_None";
        /// <summary>
        /// The interface name of coupler4 interface = DRAVEVIO.Coupler4_None
        /// </summary>
        public const string Interface_DRAVEVIO_Coupler4 = "DRAVEVIO." + "Coupler4_None";
        /// <summary>
        /// The interface name of OBE protocols interface = DRAVEVIO.OBE_Protocols
        /// </summary>
        public const string Interface_DRAVEVIO_OBE_Protocols = "DRAVEVIO." + "OBE_Protocols";
        /// <summary>
        /// The interface name of IO bus updates on the IEC bus interface = DRAVEVIO.IOBus
        /// </summary>
        public const string Interface_DRAVEVIO_IOBus = "DRAVEVIO." + "IOBus";
        /// <summary>
        /// The interface name of IO bus updates on the IEC bus Module interface = DRAVEVIO.IOBus_Module
        /// </summary>
        public const string Interface_DRAVEVIO_IOBus_Module = "DRAVEVIO." + "IOBus_Module";
        /// <summary>
        /// The interface name of PSDIO interface = DRAVEVIO.SafetyPlc
        /// </summary>
        public const string Interface_DRAVEVIO_SafetyPlc = "DRAVEVIO." + "SafetyPlc";
        /// <summary>
        /// The interface name of SafetyPlc interface = DRAVEVIO.CommunicationModule.SafetyPlc
        /// </summary>
        public const string Interface_DRAVEVIO_V3_CommunicationModule_SafetyPlc = "DRAVEVIO." + "CommunicationModule.SafetyPlc";
        /// <summary>
        /// The interface name of CM582 interface = DRAVEVIO.PROFIBUS.Slave
        /// </summary>
        public const string Interface_DRAVEVIO_CM582 = "DRAVEVIO." + "PROFIBUS.Slave";
        /// <summary>
        /// The interface name of CM589 interface = DRAVEVIO.CM589_IO
        /// </summary>
        public const string Interface_DRAVEVIO_CM589 = "DRAVEVIO." + "CM589_IO";
        /// <summary>
        /// The interface name of CM589_VirtualSubmodules interface = DRAVEVIO.CM589_IO_VirtualSubmodules
        /// </summary>
        public const string Interface_DRAVEVIO_CM589_VirtualSubmodules = "DRAVEVIO." + "CM589_IO_VirtualSubmodules";
        /// <summary>
        /// The interface name of Profinet Controller = DRAVEVIO.PROFINET.Controller
        /// </summary>
        public const string Interface_DRAVEVIO_PROFINET_Controller = "DRAVEVIO." + "PROFINET.Controller";
        /// <summary>
        /// The interface name of PnMasterRoot interface = DRAVEVIO.PCI_PROFINET_Master
        /// </summary>
        public const string Interface_DRAVEVIO_PCI_PROFINET_Master = "DRAVEVIO." + "PCI_PROFINET_Master";        
        /// <summary>
        /// The interface name of Profinet IOModule = DRAVEVIO.PROFINET.Device.IOModule
        /// </summary>
        public const string Interface_DRAVEVIO_PROFINET_Device_IOModule = "DRAVEVIO." + "PROFINET.Device.IOModule";


        /// <summary>
        /// The interface name for DRAVEVIO.MODBUS_RTU.OPEN_DEVICE = DRAVEVIO.MODBUS_RTU.OPEN_DEVICE
        /// </summary>
        public const string Interface_DRAVEVIO_ModbusRtuOpenDevice = "DRAVEVIO." + "MODBUS_RTU.OPEN_DEVICE";
        /// <summary>
        /// The interface name for DRAVEVIO.MODBUS_TCP.OPEN_DEVICE = DRAVEVIO.MODBUS_TCP.OPEN_DEVICE
        /// </summary>
        public const string Interface_DRAVEVIO_ModbusTcpOpenDevice = "DRAVEVIO." + "MODBUS_TCP.OPEN_DEVICE";
        /// <summary>
        /// The interface name for DRAVEVIO.OPEN_DEVICE = DRAVEVIO.OPEN_DEVICE
        /// </summary>
        public const string Interface_DRAVEVIO_OpenDevice = "DRAVEVIO." + "OPEN_DEVICE";
        /// <summary>
        /// The interface name of COM1 Modbus = DRAVEVIO.COM1_MODBUS
        /// </summary>
        public const string Interface_DRAVEVIO_COM1_Modbus = "DRAVEVIO." + "COM1_MODBUS";
        /// <summary>
        /// The interface name of COM2 Modbus = DRAVEVIO.COM2_MODBUS
        /// </summary>
        public const string Interface_DRAVEVIO_COM2_Modbus = "DRAVEVIO." + "COM2_MODBUS";
        /// <summary>
        /// The interface name of Modbus TCP Server = DRAVEVIO.Modbus_TCP_Server
        /// </summary>
        public const string Interface_DRAVEVIO_Modbus_TCP_Server = "DRAVEVIO." + @"Modbus_TCP_Server";
        /// <summary>
        /// The interface name of CM589 Modbus TCP = DRAVEVIO.CI52x_MODTCP
        /// </summary>
        public const string Interface_DRAVEVIO_Modbus_CI52x = "DRAVEVIO." + @"CI52x_MODTCP";


        /// <summary>
        /// DRAVEVIO.CI5xx_Module
        /// </summary>
        public const string Interface_DRAVEVIO_CI5xx_Module = "DRAVEVIO." + "CI5xx_Module";

        /// <summary>
        /// The interface name of IO bus updates for AC500 V3 = DRAVEVIO.IOBus.Module
        /// </summary>
        public const string Interface_DRAVEVIO_V3_IOBus_Module = Interface_DRAVEVIO_IOBus + "." + "Module";
        
        /// <summary>
        /// The interface name of IO bus updates for AC500 V3 = DRAVEVIO.CommunicationModule
        /// </summary>
        public const string Interface_DRAVEVIO_V3_CommunicationModule = "DRAVEVIO." + "CommunicationModule";

        /// <summary>
        /// DRAVEVIO.ExtensionBus.Slot1
        /// </summary>
        public const string Interface_DRAVEVIO_V3_Slot1 = "DRAVEVIO." + "ExtensionBus.Slot1";

        /// <summary>
        /// DRAVEVIO.ExtensionBus.Slot2
        /// </summary>
        public const string Interface_DRAVEVIO_V3_Slot2 = "DRAVEVIO." + "ExtensionBus.Slot2";

        /// <summary>
        /// DRAVEVIO.ExtensionBus.Slot3
        /// </summary>
        public const string Interface_DRAVEVIO_V3_Slot3 = "DRAVEVIO." + "ExtensionBus.Slot3";

        /// <summary>
        /// DRAVEVIO.ExtensionBus.Slot4
        /// </summary>
        public const string Interface_DRAVEVIO_V3_Slot4 = "DRAVEVIO." + "ExtensionBus.Slot4";

        /// <summary>
        /// DRAVEVIO.ExtensionBus.Slot5
        /// </summary>
        public const string Interface_DRAVEVIO_V3_Slot5 = "DRAVEVIO." + "ExtensionBus.Slot5";

        /// <summary>
        /// DRAVEVIO.ExtensionBus.Slot6
        /// </summary>
        public const string Interface_DRAVEVIO_V3_Slot6 = "DRAVEVIO." + "ExtensionBus.Slot6";

        #region Global Variable List - all variables

        /// <summary>
        /// The name of the COM_PORT GVL in GlobalVariableListing.Defaultname?
        /// </summary>
        public const string RemoteInterface_GVLName = "COM_PORT";
        /// <summary>
        /// The name of the GVL where the Diag structure global variables for CM574 devices
        /// </summary>
        public const string WorkingCounterStates_GVLName = "Slot_{0}_WorkingCounterStates";
        #endregion

        /// <summary>
        /// COM1, Interface identifier for COM1 channel.
        /// </summary>
        public const string InterfaceName_Ident_COM1 = "COM1";
        /// <summary>
        /// COM2, Interface identifier for COM2 channel.
        /// </summary>
        public const string InterfaceName_Ident_COM2 = "COM2";
        /// <summary>
        /// CS31, Interface identifier for CS31 channel.
        /// </summary>
        public const string InterfaceName_Ident_CS31 = "CS31";
        /// <summary>
        /// Channel_1, Interface identifier for Channel 1 in OpcDeviceChannel.
        /// </summary>
        public const string InterfaceName_Ident_CommChannel1 = "Comm_Ch1";
        /// <summary>
        /// Channel_2, Interface identifier for Channel 2 in OpcDeviceChannel.
        /// </summary>
        public const string InterfaceName_Ident_CommChannel2 = "Comm_Ch2";

        #region ManualOnlineDiagConstants
        /// <summary>
        /// Acyclic command to be sent to PLC via PlcBrowser for date
        /// </summary>
        public const string PLC_Browser_Command_Date = "date";

        /// <summary>
        /// Acyclic command to be sent to PLC via PlcBrowser for time
        /// </summary>
        public const string PLC_Browser_Command_Time = "time";

        /// <summary>
        /// Acyclic command to be sent to PLC via PlcBrowser for battery
        /// </summary>
        public const string PLC_Browser_Command_Battery = "batt";

        /// <summary>
        /// Acyclic command to be sent to PLC via PlcBrowser for CPU Load 
        /// </summary>
        public const string PLC_Browser_Command_CPU_Load = "cpuload";

        /// <summary>
        /// Acyclic command to be sent to PLC via PlcBrowser for program status
        /// </summary>
        [Obsolete("Use IOnlineApplication Instead", true)]
        public const string PLC_Browser_Command_Prg_Stat = "getprgstat";

        /// <summary>
        /// Acyclic command to be sent to PLC via PlcBrowser for tasks 
        /// </summary>
        public const string PLC_Browser_Command_Tasks = "tsk";

        /// <summary>
        /// Acyclic command to be sent to PLC via PlcBrowser for io bus description
        /// </summary>
        public const string PLC_Browser_Command_IO_Bus_Desc = "io-bus desc";

        /// <summary>
        /// Acyclic command to be sent to PLC via PlcBrowser for io bus status
        /// </summary>
        public const string PLC_Browser_Command_IO_Bus_Stat = "io-bus stat";

        /// <summary>
        /// Acyclic command to be sent to PLC to clear and restart the collection of logged CPU load statistics.
        /// </summary>
        public const string PLC_Browser_Command_CPU_Load_Clear = "cpuload clear";

        /// <summary>
        /// Acyclic command to be sent to PLC via PlcBrowser for rts info
        /// </summary>
        public const string PLC_Browser_Command_RTS_Info = "rtsinfo";

        /// <summary>
        /// Acyclic command to be sent to PLC via PlcBrowser for coupler description
        /// </summary>
        public const string PLC_Browser_Command_Coupler_Desc = "coupler desc";

        /// <summary>
        /// Acyclic command to be sent to PLC via PlcBrowser for coupler statistics
        /// </summary>
        public const string PLC_Browser_Command_Coupler_Stats = "coupler stats";

        /// <summary>
        /// Acyclic command to be sent to PLC via PlcBrowser for flashdisk information
        /// </summary>
        public const string PLC_Browser_Command_Disk_Cfg_Flashdisk = "diskcfg settings flashdisk";

        /// <summary>
        /// Acyclic command to be sent to PLC via PlcBrowser for ramdisk information
        /// </summary>
        public const string PLC_Browser_Command_Disk_Cfg_Ramdisk = "diskcfg desc ramdisk";

        /// <summary>
        /// Acyclic command to be sent to PLC via PlcBrowser for ramdisk information
        /// </summary>
        [Obsolete("Use IOnlineApplication Instead", true)]
        public const string PLC_Browser_Command_Fdir_Ramdisk = "fdir ramdisk";

        /// <summary>
        /// Text reported as the result of a PLC Browser command that the controller does not
        /// support, kept with the command strings above so that all of this diagnostic text stays
        /// in one place. It is a const, so its value is compiled into every assembly that
        /// references it, and a change only takes effect in those assemblies once they are rebuilt.
        /// The Invalid_PLC_Browser_Command pattern further down matches the controller's own "not
        /// implemented" and "keyword not found" replies, not this value.
        /// </summary>
        public const string Unsupported_PLC_Browser_Command_Result = "n/a";
        #endregion

        #region OutputManager constants
        /// <summary>
        /// a string that can be used as a message category for messages that are about pre-commpiling.
        /// </summary>
        public const string MsgCategory_PreCompileMessage = "PreCompileMessageCategory";

        /// <summary>
        /// the string for 'all message categories'
        /// </summary>
        public const string MsgCategory_AllMessages = "AllMessagesCategory";
        #endregion

        #region Source Upload Constants
        /// <summary>
        /// The precompiled project file name in the controller.
        /// </summary>
        public const string Source_Upload_File = "Archive.prj";

        /// <summary>
        /// The precompiled archive project file name in the controller.
        /// </summary>
        public const string Source_Upload_File_Archive = "ArchiveUpload.prj";
        #endregion

        /// <summary>
        /// The name of the ®AppObjectName object.
        /// </summary>
        public const string AppObjectName = "App";

        /// <summary>
        /// The name of the 'dummy' V2LibMan Object server (for the time being)
        /// </summary>
        public const string DummyV2LibManObject = "V2LibMan";

        /// <summary>
        /// The is the key to be using to retrieve the device guid the device upon which the device repository handler will run for a given repostiory extension
        /// </summary>
        public const string DeviceUpdateHandlerTag = "DeviceUpdateHandlerGuid";

        /// <summary>
        /// the extension of the projects created using CodeSys V2.3
        /// </summary>
        public const string ExtensionCoDeSysV23Project = ".AC500PRO";

        /// <summary>
        /// the standard first line that should appear at the top of a csv pou file
        /// </summary>
        public const string CCode_POU_CSV_FirstLine = "Scope;Name;DataType;InitValue;Comment";

        /// <summary>
        /// the first expected line of a C Code App CSV file
        /// </summary>
        public const string CCode_CCodeApp_CSV_FirstLine = "POU_Name;POU_Type;Scope;Name;DataType;InitValue;Comment";

        /// <summary>
        /// To be used while parsing the c(pou) file. Determining type of the pou to be function
        /// </summary>
        public const string CCode_Type_Function = "FUNCTION";

        /// <summary>
        /// To be used while parsing the c(pou) file. Determining type of the pou to be FB
        /// </summary>
        public const string CCode_Type_FunctionBlock = "FUNCTION_BLOCK";

        /// <summary>
        /// To be used while parsing the c(pou) file. Determining type of the pou to be struct
        /// </summary>
        public const string CCode_Type_Struct = "STRUCT";

        /// <summary>
        /// The text added to the function pou names in the application tree
        /// </summary>
        public const string CCode_TreeType_Function = " (C-FUN)";

        /// <summary>
        /// The text added to the function block pou names in the application tree
        /// </summary>
        public const string CCode_TreeType_FunctionBlock = " (C-FB)";

        /// <summary>
        /// The text added to the struct names in the application tree
        /// </summary>
        public const string CCode_TreeType_Struct = " (STRUCT)";

        /// <summary>
        /// the text added to the function pou names in the CSV file
        /// </summary>
        public const string CCode_CSVType_Function = "FUN";

        /// <summary>
        /// the text added to the function block pou names in the CSV file
        /// </summary>
        public const string CCode_CSVType_FunctionBlock = "FB";

        /// <summary>
        /// name of the interface in the V23 project file where the CCode project information is located
        /// </summary>
        public const string V23_CInterfaceName = "C interface";

        /// <summary>
        /// the directory where the icons for the C-FBs, Variables, TYPE USER AND FUNCTIONS are located
        /// </summary>
        public const string Dir_CCodeIcons = @"\DRAVEVIOSettings\Icons\";

        /// <summary>
        /// the directory where custom compiler settings are located
        /// </summary>
        public const string Dir_CCodeSettings = @"\DRAVEVIOSettings\CCode\";        

        /// <summary>
        /// the directory where custom compiler settings are located V23
        /// </summary>
        public const string Dir_CCodeSettingsNewAfterV23 = @"\CCodeToolchain\Settings\";

        /// <summary>
        /// the  directory where FWAPI Libraries.xml file can be found
        /// </summary>
        public const string Dir_FWAPI = @"%CommonProgramFiles%\CAA-Targets\DRAVEVIO_AC500\AC500_FWAPI\";

        /// <summary>
        /// the  directory where V2*.lib libraries can be found
        /// </summary>
        public const string Dir_SysLibPath = @"\CAA-Targets\DRAVEVIO_AC500\AC500_V12\Library\SysLibs\";

        /// <summary>
        /// the name of the compiler settings file for custom settings
        /// </summary>
        public const string File_CompilerSettings = @"compilersettings.xml";
        /// <summary>
        /// name of the FWAPI Library file
        /// </summary>
        public const string File_FWAPI = @"FWAPI_Libraries.xml";
        /// <summary>
        /// the name of the SysLibInit library file
        /// </summary>
        public const string File_SysLibInit = @"SysLibInitLibrary.lib";

        /// <summary>
        /// the extension of the C Code App Object file - now no need to append an underscore 
        /// SUPPORTED compilers vc8/platform windows
        /// </summary>
        public const string C_Code_App_ObjectExtension = @".obj";

        /// <summary>
        /// the extension of the C Code App Object file - need to append an underscore 
        /// CURRENTLY only supported compilers - gcc7/windows and vc8/linux and linux32-gcc7
        /// </summary>
        public const string C_Code_App_ObjectLinkerExtension = @".o";

        /// <summary>
        /// The log file that the pre-build move vs libs log is output to.
        /// </summary>
        public const string Compiler_Log_FileName = "Compiler.log";

        /// <summary>
        /// Used for search in environment variable 
        /// </summary>
        public const string TEMP_VAR = "TEMP";

        /// <summary>
        /// Used for search in environment variable 
        /// </summary>
        public const string SYSTEM_DRIVE = "SystemDrive";

        /// <summary>
        /// Used for search in environment variable 
        /// </summary>
        public const string ROOT_DIR = "SystemRoot";

        /// <summary>
        /// To be used while updating CFiles for -- no edit below
        /// </summary>
        public const string CFile_DoNotChangeCodeBelow =
                    "/* Do Not Change Code Below; Automatically Generated   \r\n ------------------------------------------------------------------------ */";

        /// <summary>
        /// To be used while updating CFiles for -- no edit above
        /// </summary>
        public const string CFile_DoNotChangeCodeAbove =
                    "/* Do Not Change Code Above; Automatically Generated   \r\n ------------------------------------------------------------------------ */";

        /// <summary>
        /// To be used while updating CFiles for -- no edit inside
        /// </summary>
        public const string CFile_DoNotChangeCodeAutoUpdated =
                    "/* Do not change code, it is generated and updated automatically */\r\n";

        /// <summary>
        /// To be used while updating CFiles for-- implementation templates comments below
        /// </summary>
        public const string CFile_CommentImplementationTemplate =
            "/* The implementation templates */";

        /// <summary>
        /// To be used while updating CFiles for-- comments for system include starts
        /// </summary>
        public const string CFile_CommentStartSystemIncludes =
                    "/* System includes */\r\n";

        /// <summary>
        /// To be used while updating CFiles for-- comments for system include ends
        /// </summary>
        public const string CFile_CommentEndSystemIncludes =
                            "/* End of system includes */\r\n";

        /// <summary>
        /// To be used while updating CFiles for-- comments for additional include starts
        /// </summary>
        public const string CFile_CommentStartAdditionalIncludes =
                    "/* Additional includes */\r\n";

        /// <summary>
        /// To be used while updating CFiles for-- comments for additional include ends
        /// </summary>
        public const string CFile_CommentEndAdditionalIncludes =
                            "/* End of additional includes */\r\n";

        /// <summary>
        /// To be used while updating CFiles for-- comments for additional C Files include starts
        /// </summary>
        public const string CFile_CommentStartAdditionalCFilesIncludes =
                    "/* Additional C-files includes */\r\n";

        /// <summary>
        /// To be used while updating CFiles for-- comments for additional C files include ends
        /// </summary>
        public const string CFile_CommentEndAdditionalCFilesIncludes =
                            "/* End of additional C-files includes */\r\n";

        /// <summary>
        /// To be used while updating CFiles for-- comments for implementation include starts
        /// </summary>
        public const string CFile_CommentStartImplementationIncludes =
                    "/* Implementation includes */\r\n";

        /// <summary>
        /// To be used while updating CFiles for-- comments for implementation include ends
        /// </summary>
        public const string CFile_CommentEndImplementationIncludes =
                            "/* End of implementation includes */\r\n";

        /// <summary>
        /// To be used while updating CFiles for-- comments for additional user include starts
        /// </summary>
        public const string CFile_CommentStartAdditionalUserIncludes =
                    "/* Additional user includes */\r\n";

        /// <summary>
        /// To be used while updating CFiles for-- comments for additional user include ends
        /// </summary>
        public const string CFile_CommentEndAdditionalUserIncludes =
                            "/* End of additional user includes */\r\n";
        /// <summary>
        /// To be used while updating CFiles for-- default additional user  comments
        /// </summary>
        public const string CFile_CommentIncludeYourHeaderFile =
                            "\t/* #include \"Your_Additional_Header_File.h\" */\r\n";

        /// <summary>
        /// To be used while updating CFiles for -- comments for additional initialization code  starts
        /// </summary>
        public const string CFile_CommentStartAdditionalInitialization =
                    "\t/* Additional initialization */\r\n";

        /// <summary>
        /// To be used while updating CFiles for -- comments for additional initialization code  ends
        /// </summary>
        public const string CFile_CommentEndAdditionalInitialization =
                            "\t/* End of additional initialization*/\r\n";

        /// <summary>
        /// To be used while updating CFiles for -- default additional initialization code  comments
        /// </summary>
        public const string CFile_CommentCallAdditionalInitialization =
                            "\t\t/* Call your additional initialization here */\r\n";

        /// <summary>
        /// To be used while updating CFiles for -- comments for additional user initialization code starts
        /// </summary>
        public const string CFile_CommentStartAdditionalUserInitializationIncludes =
                    "/* Additional user initialization includes */\r\n";

        /// <summary>
        /// To be used while updating CFiles for -- comments for additional user initialization code
        /// </summary>
        public const string CFile_CommentEndAdditionalUserInitializationIncludes =
                            "/* End of additional user initialization includes */\r\n";

        /// <summary>
        /// To be used while updating CFiles for --- default additional user initialization code comments
        /// </summary>
        public const string CFile_CommentIncludeYourAdditionalInitializationCode =
                            "\t/*#include \"Your_Additional_Initialization_Code.c\" */\r\n";

        /// <summary>
        /// To be used while updating CFiles for - initialization includes starts
        /// </summary>
        public const string CFile_CommentStartInitializationIncludes =
                    "/* Initialization includes */\r\n";

        /// <summary>
        /// ///To be used while updating CFiles for - initialization includes ends
        /// </summary>
        public const string CFile_CommentEndInitializationIncludes =
                            "/* End of initialization includes */\r\n";
        /// <summary>
        /// To be used for searching the "bRetain" in init function for POUs
        /// </summary>
        public const string CFile_RetainTextSearchedInInitForPOUs =
                "if (bRetain)";

        /// <summary>
        /// To be used for searching the text that "should" exist at the end of the init function in DUTs
        /// </summary>
        public const string CFile_RetainTextSearchedInInitForDUTs =
                "return bRetain;";

        /// <summary>
        /// the string used to represent the down arrow showing the sort order of the column
        /// </summary>
        public const string TableViewSortOrder_ArrowDescending = "\u2193";

        /// <summary>
        /// the string used to represent the up arrow showing the sort order of the column
        /// </summary>
        public const string TableViewSortOrder_ArrowAscending = "\u2191";

        #region hyperlinks
        /// <summary>
        /// URL for Plc web page
        /// </summary>
        public const string PLC_Link = "www.vendor.example/plc";

        /// <summary>
        /// URL for Drives web page
        /// </summary>
        public const string drives_Link = "www.vendor.example/drives";

        /// <summary>
        /// URL for Robotics web page
        /// </summary>
        public const string robotics_Link = "www.vendor.example/robotics";

        /// <summary>
        /// URL for Online Release Notes 
        /// </summary>
        public const string onlineReleaseNotes_Link = "https://releasenotes.example/AB_ReleaseNotes/";

        /// <summary>
        /// URL for the page used for returning AB licenses 
        /// </summary>
        public const string Return_AB_License_Link = "http://lc.codemeter.com/FIRM_CODE/depot-return/index.php";

        /// <summary>
        /// URL for Application Example Web Page.
        /// </summary>
        public const string Online_Application_Examples_WebPage_Link = "https://new.vendor.example/plc/application-examples";
        #endregion

        /// <summary>
        /// Robot Studio Name
        /// </summary>
        public const string Robot_Studio_Object = "Robot Studio Object";

        /// <summary>
        /// Firmware Update device
        /// </summary>
        public const string FWUpdateDeviceNameDummyCoupler = "Dummy Coupler Module";

        /// <summary>
        /// DCPro key in registry for Tool version
        /// </summary>
        public const string DriveComposerProToolVersion = "DriveComProToolVersion";

        /// <summary>
        /// DCPro key in registry for Tool unique option key
        /// </summary>
        public const string OptionKey = "{DC7462D9-CE31-459B-835D-81C6D8230302}";

        /// <summary>
        /// External program name when shown in Launch Manager dialog
        /// </summary>
        public const string ExternalProgramDisplayName = "Drive Composer Pro";

        /// <summary>
        /// The folder containing the xml for the features that can be mapped to 
        /// new functionality.
        /// </summary>
        public const string SunsetFeaturesMappingDirectory = "Settings";
        /// <summary>
        /// The file name for the xml file for features that can be mapped to
        /// new functionality.
        /// </summary>
        public const string SunsetFeaturesMappingFileName = "SunsetFeatures.xml";

        /// <summary>
        /// The name of the folder containing the samples.
        /// </summary>
        public const string ExamplesFolderName = "Examples";

        /// <summary>
        /// Holds supported languages.
        /// </summary>
        public static string[] CBP_SupportedLanguages = new string[] { "en", "de", "fr", "es", "zh" };
        /// <summary>
        /// Holds supported Languages LCIDs.
        /// </summary>
        public static string[] CBP_LcId_SupportedLanguages = new string[] { "1033", "1031", "1036", "1034", "1028" };

        #region RegularExpressions that are used in CBPManualOnlineDiag
        /// <summary>
        /// use to parse the results of cpu load command
        /// </summary>
        public static readonly Regex PLC_Browser_Result_CPU_Load =
                             new Regex(@"^\D*(?<CurrCpu>\d+\.\d+%)\D+(?<MinCpu>\d+\.\d+%)\D+(?<MaxCpu>\d+\.\d+%)\D+(?<AvgCpu>\d+\.\d+%)", RegexOptions.None);

        /// <summary>
        /// use to parse the results of getting program status
        /// </summary>
        [Obsolete("Use IOnlineApplication Instead", true)]
        public static readonly Regex PLC_Browser_Result_Prg_Stat =
                                             new Regex(@"^[\s\w]*:\s*(?<State>\w+)", RegexOptions.None);

        /// <summary>
        /// matches any string
        /// </summary>
        public static readonly Regex Pattern_Any_String = new Regex(@".*", RegexOptions.None);

        /// <summary>
        /// matches any string starting whitespace followed by AC500
        /// </summary>
        public static readonly Regex Pattern_AC500 = new Regex(@"^\s*AC500", RegexOptions.None);

        /// <summary>
        /// matches any string starting whitespace followed by FW Date:
        /// </summary>
        public static readonly Regex Pattern_Firmware_Date = new Regex(@"^\s*FW Date:", RegexOptions.None);

        /// <summary>
        /// use to check if the given command is invalid because it is not implemented or keyword not found.
        /// </summary>
        public static readonly Regex Invalid_PLC_Browser_Command =
                    new Regex(@"([Nn]ot implemented|[Kk]eyword not found)", RegexOptions.None);
        /// <summary>
        /// used as delimiter for splitting a string containing PLC Browser command's result
        /// </summary>
        public static readonly string[] PLC_Browser_Line_Delimiter = new string[] { "\r\n" };
        #endregion

        /// <summary>
        /// the OBJ file extension of the C Code App Object file can be either _FPU.obj or _VEC.obj or.obj
        /// </summary>
        public static readonly string[] arCCode_ObjExtension = new string[] { "_FPU.obj", "_VEC.obj", ".obj" };
    }
}
