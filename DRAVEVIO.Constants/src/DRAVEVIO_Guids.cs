/*
 * Holds fixed identifiers that the rest of the program uses to name object factories, commands and
 * command categories, plug-ins, services, DAO factories, update handlers and archive readers, plus
 * one string key. Nothing here computes or calls anything; consumers only read the values and
 * compare them. Guid cannot be a C# const, so each Guid entry is a static field built once by the
 * type initializer when the class is first used. Guid equality is by value, so the source strings'
 * mix of braced and unbraced, upper- and lower-case forms has no effect on matching.
 */
using System;

namespace DRAVEVIO.Constants
{
  /// <summary>
  /// The class is static, so it is never instantiated. If any Guid string below failed to parse,
  /// the first access to any member would throw a TypeInitializationException, and then no field of
  /// the class could be read.
  /// </summary>
  public static class DRAVEVIO_Guids
  {
        /// <summary>
        /// Guids are compared by their 128-bit content, so registering and matching must use these
        /// fields or the same digits; the field names play no part in a comparison.
        /// </summary>
        public static Guid ObjectFactory_Task_3S = new Guid("{ebbe0f73-c9ff-42e3-9df9-113ef094f267}");
        /// <summary>
        /// The 3S and DRAVEVIODrives variants are separate identifiers, so code matching one will
        /// not match the other.
        /// </summary>
        public static Guid ObjectFactory_Task_DRAVEVIODrives = new Guid("{64469f6b-acda-4991-8703-06bc0407f61d}");

        /// <summary>
        /// The task-configuration pair is split the same way as the task pair above: a lookup keyed
        /// on the 3S value never finds an entry registered under the DRAVEVIODrives value, and the
        /// reverse also holds.
        /// </summary>
        public static Guid ObjectFactory_TaskConfig_3S = new Guid("{977aaa11-ca74-4883-9815-218b43eee295}");
        public static Guid ObjectFactory_TaskConfig_DRAVEVIODrives = new Guid("{a85f4639-ddbe-47cc-ab2d-261337e48b04}");

        public static Guid ObjectFactory_VisualizationManager = new Guid("{03e744db-fa4e-4651-a932-0696d74d306e}");

        public static Guid ObjectFactory_STImplementation = new Guid("{cc393387-a21c-4f68-a3e3-84c36951965d}");

        /// <summary>
        /// This property identifier has a different value from
        /// ObjectFactory_TaskConfig_DRAVEVIODrives, although the two names overlap.
        /// </summary>
        public static Guid Property_TaskConfigDRAVEVIO = new Guid("{385b2ff3-b486-463b-9801-a4334d40bff5}");

        /// <summary>
        /// Factory_ApplicationObject, ApplicationObject and DRAVEVIOApplicationObject hold three
        /// different values. Use the one the consumer actually registers or compares against.
        /// </summary>
        public static Guid Factory_ApplicationObject = new Guid("{109DD45F-AD7C-43e2-A00C-F10085535207}");
        /// <summary>
        /// This value differs from the two other library-manager identifiers further down, so the
        /// three cannot stand in for one another.
        /// </summary>
        public static Guid Factory_V2LibManObject = new Guid("{DA934F0F-2125-4F0C-B792-DC6B76E60631}");

        public static Guid Factory_DeviceObject = new Guid("{84d12aa5-3225-473b-9df6-18af40889bdf}");

        public static Guid Factory_DeviceNavigator = new Guid("{d9b2b2cc-ea99-4c3b-aa42-1e5c49e65b84}");
        /// <summary>
        /// This line uses the fully qualified System.Guid, which is the same type as the Guid
        /// written elsewhere under the using System directive, so the style mix across the class
        /// changes nothing.
        /// </summary>
        public static Guid Factory_GlobalAddressNavigator = new System.Guid("{92998877-F1E5-4A1D-BBA1-8FDE8027DC20}");

        public static Guid Factory_POUsNavigator = new Guid("{21af5390-2942-461a-bf89-951aaf6999f1}");
        public static Guid Factory_MessageView = new Guid("{0eabd42c-7e07-400b-a13f-644ed86551bc}");
        public static Guid Factory_IpConfigView = new Guid("{66B562B4-01F7-41b2-A74F-07992ED5135C}");
        public static Guid Factory_DiffView = new Guid("{d88d5b21-a5a3-44be-9a00-a0c03dab7e84}");
        public static Guid Namespace_POU = new Guid("{E5B60C93-5445-4e40-ADA9-CD9C005549B4}");
        /// <summary>
        /// Namespace_POU and Namespace_CCode are two different namespace identifiers, so an object
        /// matched against one is not matched by the other.
        /// </summary>
        public static Guid Namespace_CCode = new Guid("{93F81303-D9BD-4d9f-AFCB-E2D43D9E54B1}");

        public static Guid Command_RunStaticAnalysisForProject = new Guid("{AE97B6F4-DC9A-480E-AAC8-6061E684F3C0}");
        public static Guid Command_SvnWorkInOffline = new Guid("{4F781FF8-0B2D-47f5-A606-585F927ED1DD}");
        public static Guid Command_ExtractArchive = new Guid("{82cfec92-88b8-4c43-803d-839d2905e589}");
        public static Guid Command_SaveSendArchive = new Guid("{8184767E-1AE4-4071-A04D-A7E9D5A678F1}");
        public static Guid Command_EditDeclarationHeader = new Guid("{b40d9966-fab5-4b1f-9f87-087d8fcac68c}");
        public static Guid Command_CreateConfigData = new Guid("{A765CF96-ABC1-45b7-BEAC-0C18DFD224AB}");

        public static Guid Command_EditCopy = new Guid("{e76b8e0b-9247-41e7-93d5-80fe36af9449}");
        /// <summary>
        /// This string has no braces. The Guid(string) constructor accepts the hyphenated digits
        /// with or without braces and ignores the case of hex letters, so this value equals one
        /// built from the same digits in braces or in upper case.
        /// </summary>
        public static Guid Command_EditCut = new System.Guid("586fb001-60ca-4dd1-a2f9-f9319ee13c95");
        public static Guid Command_EditDelete = new System.Guid("c5aaecf0-f55a-4864-871e-4584d1ccc9af");
        public static Guid Command_EditPaste = new System.Guid("73a7678b-2707-44f6-963b-8a4b3c05a331");
        public static Guid Command_EditSelectAll = new Guid("{1c36ca5e-e26d-4edc-9ab7-c7d87690c328}");
        public static Guid Command_EditUndo = new System.Guid("9eccaf22-3293-4165-943e-88c2c40b4a58");
        public static Guid Command_EditRedo = new System.Guid("871b29a1-9e9f-47f9-a5ce-d56c40976743");
        public static Guid Command_EditObject = new Guid("42f6acb9-bd6e-42e7-94bb-6e2a03973b83");

        //device related commands
        public static Guid Command_DisableDevice = new Guid("{53bb412d-8007-4439-9af9-5708da68aa48}");
        /// <summary>
        /// Command_ExportEthercatXML and Command_DRAVEVIO_ExportEthercatXML are two separate
        /// command identifiers.
        /// </summary>
        public static Guid Command_ExportEthercatXML = new System.Guid("4f4611ee-4a7f-4d83-b59b-ad0469b2e32b");
        /// <summary>
        /// These CSV mapping commands have values separate from Command_CSVIOMappingsExport and
        /// Command_CSVIOMappingsImport in the tools group, even though the names are alike.
        /// </summary>
        public static Guid Command_ExportMappingCSV = new Guid("{e898828e-47a5-4e5c-bc0f-4008ff1999eb}");
        public static Guid Command_ImportMappingCSV = new Guid("{6aa1fb55-612d-4295-af34-77ffd904fa44}");

        public static Guid Command_Import = new Guid("{97f08523-ff6e-4c15-a0c3-c0084fc5fe55}");
        /// <summary>
        /// Command_Import and Command_Import2 are separate values, so a handler that matches one
        /// does not react to the other.
        /// </summary>
        public static Guid Command_Import2 = new Guid("{10d76368-2418-4935-b52e-4eea72cedbe8}");
        public static Guid Command_DRAVEVIOProjectImport = new Guid("{393DEDCA-61D0-4D99-B031-59BA39C36837}");
        public static Guid Command_ImportInfoObjs = new Guid("{E838A4D4-1690-4728-B81E-576A77C7D979}");
        public static Guid Command_Export = new Guid("{2B5CA59B-BA1D-457D-8F49-0016A3F0E4D7}");
        /// <summary>
        /// The XML export and import commands here have their own values, apart from the generic
        /// Command_Export and Command_Import above.
        /// </summary>
        public static Guid Command_ExportPLCopenXML = new Guid("{b1550f09-29a6-4547-b460-f5619f66b82c}");
        public static Guid Command_ImportPLCopenXML = new Guid("{9d207f52-78c1-4325-9e6a-1ba7cef5c42a}");

        public static Guid Command_FileOpen = new Guid("{9d09e965-6254-46fd-9c21-b27fd2e97b52}");
        public static Guid Command_FileClose = new Guid("{7b7d5056-5cd3-4132-9e49-d64781bf4a7c}");
        public static Guid Command_FileExit = new Guid("{caa0ef1f-6563-49ae-b0e0-80095fb233ef}");

        /// <summary>
        /// This is the command identifier for the pick list. Service_FilePickList in the services
        /// group has a different value, so the command and the service are matched separately.
        /// </summary>
        public static Guid Command_FilePickList = new Guid("{6cd635de-b047-4402-8ef2-973aa9c415df}");
        public static Guid Command_FileNew = new Guid("{142063ff-039a-46ff-afd8-16c0c4afaacd}");
        public static Guid Command_FileSave = new System.Guid("0E1415D3-E28C-46ec-93B1-10A1D470F9DF");
        public static Guid Command_FileSaveAs = new Guid("{6d0d9cc5-67a2-46fd-9d29-fdfa326321e5}");


        public static Guid Command_ToolsCustomize = new Guid("{98f9e1bd-125f-4590-96a9-24150e53c5bf}");

        //device management
        public static Guid Command_UpdateDevice = new Guid("{361c88a2-559e-4893-9fc5-c2fc635dcbc4}");
        public static Guid Command_DeviceRepository = new Guid("{9790ad8b-5ecd-4840-8cce-be68aaf1d5e9}");
        public static Guid Command_LibraryRepository = new Guid("{c748310a-0784-46c2-8475-0439c495869b}");
        /// <summary>
        /// The add, insert and plug device commands each have their own value, so code that
        /// dispatches on them can tell the three apart.
        /// </summary>
        public static Guid Command_AddDevice = new Guid("{b3ffc7be-394a-4e9c-8e85-2fe445849ef6}");
        public static Guid Command_InsertDevice = new Guid("{99c26731-71f6-42cd-8184-434991a5bbc2}");
        public static Guid Command_PlugDevice = new Guid("{3c9bacd6-cc7d-4ae7-90a6-d35fe7685028}");

        //POUs
        public static Guid Command_AddObjectList = new Guid("{a960311a-5fd0-4db6-8368-bd1caf82e967}");

        /* From V2.0 ADF no more used, replaced by Command_SourceUpload */
        [Obsolete("No more supported as from V2.0, please use 'Command_SourceUpload'")]
        public static Guid Command_DRAVEVIO_SourceCodeUpload = new Guid("{00DFCCBD-F28A-4519-9672-058C8AF052C2}");
        /* From V2.0 ADF no more used, replaced by Command_SourceDownload */
        [Obsolete("No more supported as from V2.0, please use 'Command_SourceDownload'")]
        public static Guid Command_DRAVEVIO_SourceCodeDownload = new Guid("{E6CBA7A7-6CDC-49a1-9AD1-23BCC5B7C981}");

        /// <summary>
        /// This value differs from Service_InputAssistant, so the command identifier and the
        /// service identifier are matched separately.
        /// </summary>
        public static Guid Command_InputAssistant = new Guid("{1c74f00c-6a9b-47b9-99be-e74b1d767545}");

        //build
        public static Guid Command_BuildActiveApplication = new System.Guid("{a0da4287-64ed-459e-81f0-98ab3667a58f}");
        public static Guid Command_RebuildActiveApplication = new Guid("{50dc8f97-9e21-4b15-a504-ea2549ab61e0}");

        /* Internally used DRAVEVIO commands */
        public static Guid Command_DRAVEVIO_TargetChange = new Guid("{EB9ABEE9-4D5F-455a-A0A5-40967F2AA19D}");
        /// <summary>
        /// V23 export and import form a pair of distinct values, and the update-project and
        /// update-objects commands below are also distinct from each other.
        /// </summary>
        public static Guid Command_ExportV23Files = new Guid("{B608A310-CEFB-4999-AB1B-62CA1162D6CB}");
        public static Guid Command_ImportV23Files = new Guid("{CB3DCE24-11DA-4ab3-A9FF-83B32DCEFD42}");
        /// <summary>
        /// This value is distinct from Command_AddObjectList in the POUs group.
        /// </summary>
        public static Guid Command_DRAVEVIO_AddObject = new Guid("{9D5B5D59-0B4A-4BA2-A882-EF7E7E30BD1C}");
        public static Guid Command_DRAVEVIO_UpdateProject = new Guid("{33DC1056-BAA1-452C-B4F5-1DD4DFB5A847}");
        public static Guid Command_DRAVEVIO_UpdateObjects = new Guid("{8F290058-A0DB-49D5-9767-9406ED8A8118}");
        /// <summary>
        /// Command_SourceUpload and Command_SourceDownload are the replacements named by the
        /// Obsolete attributes on the DRAVEVIO_SourceCode pair, and those attributes flag any code
        /// that still uses the old fields.
        /// </summary>
        public static Guid Command_SourceUpload = new System.Guid("{5637CD44-CB3D-4F7C-BA9A-80E81482CD7B}");
        public static Guid Command_SourceDownload = new System.Guid("{9904594c-7a74-4da7-9efb-1918cad98b3f}");

        public static Guid Command_AddFolder = new Guid("{10de7ed7-34fe-4ac3-97d1-97ed66e7874e}");
        public static Guid Command_Replace = new Guid("{1b03871f-4700-48c4-904f-adcaa4a5bc6d}");

        //Svn
        public static Guid Command_SvnProjectRevertToRevision = new System.Guid("51A1E30D-5248-42D4-8B27-E876A0A06961");

        //Device scanning
        public static Guid Command_ResetOriginDevice = new Guid("ec20a2f0-fa6f-488d-8b1b-3fe5fafac6b5");
        public static Guid Command_DeviceScan = new Guid("{73b2ca6f-8b4e-45cb-9533-eaa108aaf7f7}");
        public static Guid Command_ScanProfinetSlave = new System.Guid("{18e1ec9d-b571-4cfb-9e3d-d94dd05b3f7f}");

        //Login command and scripting
        public static Guid Command_LoginActiveApplicationCommand = new System.Guid("c7a2dcea-d175-45b1-a85b-4d589bcdbcbe");

        //MapPool - SUP
        public static Guid Command_MapPoolDevice = new System.Guid("{B4B627AC-E05A-46D2-8E67-0D9116D1DAFA}");

        // Engineering Tools Interface
        public static Guid Command_EPlanImport = new Guid("{7AFDCC85-8261-444A-9667-09B911AE7B11}");
        /// <summary>
        /// The import and export pair here has values separate from the CSV device-list and
        /// I/O-mapping commands that follow.
        /// </summary>
        public static Guid Command_EPlanExport = new Guid("{D55E0CA3-D165-4790-9B29-C8F1945389C7}");
        public static Guid Command_CSVDeviceListImport = new Guid("{0FEAEBC5-51D7-4C90-AA58-6969B3CD84E1}");
        public static Guid Command_CSVDeviceListExport = new Guid("{85953EA2-E00B-4CE4-BFA8-36F87A9D3B91}");
        public static Guid Command_CSVDeviceListTemplate = new Guid("{8F752E26-F4D9-4AA6-9DB1-E170AD388ED6}");
        public static Guid Command_CSVIOMappingsExport = new Guid("{11B0512F-3F8F-4A49-A12C-3650087376B0}");
        public static Guid Command_CSVIOMappingsImport = new Guid("{69675A5F-7BEF-4B17-9E88-62BB789BBADC}");

        public static Guid Command_ProjectCompare = new System.Guid("{2aca1cfd-c5b0-420f-904e-96ee3754d8f4}");
        public static Guid Command_ExecutePythonScript = new System.Guid("{974e36d0-d2ed-4dcc-9505-2e4f2fb9c70d}");

        // AC500V3 V2 Commands
        public static Guid Command_DRAVEVIO_SimulationMode = new System.Guid("{146AD1B1-7E5F-4DF8-A769-BCDACDCEBB12}");
        public static Guid Command_CheckIntegrity = new System.Guid("{1A58342E-116B-4274-AAD6-8D0B4611B5FC}");

        public static Guid Command_CheckModuleConfiguration = new System.Guid("{C68B26DB-A901-4F9B-BFB4-01A81F6BD97F}");

        //EtherCAT commands
        public static Guid Command_DRAVEVIO_ExportEthercatXML = new System.Guid("{9F514CEF-DB94-4CAA-BA35-062E526FA2C3}");
        public static Guid Command_DRAVEVIO_ShowMemoryUsage = new System.Guid("{712EF921-3B29-4C73-A5C2-4BB9525132AF}");

        //Set active application
        public static Guid Command_SetActiveApplication = new System.Guid("{7e8c3a96-bbf1-441a-b6a2-aa0a08954a76}");

        //SVN Repository
        //SVN Checkout
        public static Guid Command_SvnCheckout = new System.Guid("{232705F5-2CCF-4eb7-975A-DB1B70000AA8}");

        ///Command Category
        public static Guid CommandCategory_DRAVEVIO_Help = new Guid("{7D76F9C3-7817-4993-BDDB-5827DCB99DAB}");

        /// <summary>
        /// Counting CommandCategory_DRAVEVIO_Help above, the class holds six command-category
        /// identifiers.
        /// </summary>
        public static Guid CommandCategory_AC500Config = new System.Guid("{47DC6A8C-6E8D-4df1-8FB9-FE6D500CC0E6}");
        public static Guid CommandCategory_DRAVEVIOCommands = new Guid("{E874C07B-CF1E-497a-AAD8-93107BB3DFE1}");
        public static Guid CommandCategory_DRAVEVIOOnline = new Guid("{B88992C0-7D0B-410d-935D-16440A3026F9}");
        public static Guid CommandCategory_DRAVEVIOExportImportInterfaces = new Guid("{371FED48-AED0-49DD-A5E1-E35D6B4571FC}");
        public static Guid CommandCategory_DRAVEVIO_EtherCATCommands = new Guid("{9BE7BC36-7C1B-4a19-817F-312AD3E6D931}");
        

        // new AB 2.0 Customization GUIDs
        public static Guid PlugIn_OnlineDiagnostics = new Guid ("{7573F759-52C0-4562-993B-0FC91B1903BA}");
        public static Guid PlugIn_VersionSupport = new Guid ("{35a96465-8121-4609-872f-5b7402e77a72}");
        public static Guid PlugIn_Customization = new Guid ("{83367CA6-5F1F-4d52-946F-C594A59428BC}");
        public static Guid PlugIn_AC500Firmware = new Guid ("{0248FB79-08AF-4320-8BC3-19DEBDD4ADA9}");

        /// <summary>
        /// These input-assistant category identifiers sit beside Service_InputAssistant and
        /// Command_InputAssistant, but each has a different value.
        /// </summary>
        public static Guid Category_StandardTypesInputAssistant = new Guid("{6922267C-ED90-4ab7-B273-8DA493EA6541}");
        public static Guid Category_StructuredTypesInputAssistant = new Guid("{4AB2883E-BB1C-481b-99D3-6358597AE9CF}");
        public static Guid Category_STImplementationKeywordsInputAssistant = new Guid("{8ce8ae5c-8702-49e1-b826-77e806a95c31}");
        public static Guid Category_CCodeDataTypes = new System.Guid("{01CE39FB-4925-46F2-BC1F-38D80F1876B9}");
        /// <summary>
        /// Category_ProjectArchive and Service_ProjectArchive are separate values.
        /// </summary>
        public static Guid Category_ProjectArchive = new System.Guid("{9a035d59-e636-4a81-af5d-b193334740a9}");
        
        public static Guid Service_InputAssistant = new Guid("{D2F02EDB-8505-46aa-A9FA-C12B12910F74}");
        public static Guid Service_ProjectArchive = new System.Guid("{f23b52ad-f5ec-4785-bc13-f1fb7f998db5}");
        public static Guid Service_OnlineHelp = new System.Guid("{ef0330ce-5108-4f66-ba7a-100f9d4af87d}");
        public static Guid Service_FilePickList = new Guid("{860231D4-1E86-47a0-9ACF-5C3A60AF7ED7}");
        
        // GUIDs for available Iec60870DAOs
        public static Guid DAOFactory_TelecontrolSubstation = new Guid("{3C4A29DF-D8A4-417B-9B4D-1DF81D241F22}");
        public static Guid DAOFactory_TelecontrolControlstation = new Guid("{56AF8830-CC42-4CEE-952D-559CF7C343FF}");
        public static Guid DAOFactory_ABBPNIOSlaves = new Guid("{DBCC018B-542E-4E91-8D43-64DFA76C6B27}");

        public static Guid DAOFactory_CI506_ABBPNIOSlave = new Guid("{F1D3F26C-5ACE-4393-9819-639F3B12E6C3}");
        /// <summary>
        /// GvlObject and RemoteInterface_GVL are distinct, so matching one does not cover the
        /// other.
        /// </summary>
        public static Guid GvlObject = new Guid("{FFBFA93A-B94D-45fc-A329-229860183B1D}");
        
        public static Guid RemoteInterface_GVL = new Guid("{8EB6FDB6-EA0B-43c8-9421-869504ED95BC}");
        
        public static Guid ApplicationObject = new System.Guid("{639B491F-5557-464c-AF91-1471BAC9F549}");
        public static Guid SwitchableDeclarationEditor = new System.Guid("{24CB8130-E4D8-411d-82DB-ACBCDD8CDA8C}");
        public static Guid VarDeclObject = new System.Guid("{A9ED5B7E-75C5-4651-AF16-D2C27E98CB94}");
        
        // Paths to DAOs that are created in ServiceFactory_CreateTelecontrolSlaveObjects
        public static Guid TeleControl = new Guid("{CB6785CA-9924-48f8-9AB1-9FE632A3BF54}");
        public static Guid StandardDAOType = new Guid("{6B408400-5FD9-4E1B-A737-513B452267E9}");
        
        // Paths to CCODE DAOs used for mapping
        public static Guid SimpleParameterDAO = new Guid("{8AABCE95-FA8E-43a7-813D-8F3CC7A0A5FD}");
        public static Guid SimplePointerParameterDAO = new Guid("{73D82085-5E67-4DF1-A67B-8501246ED70F}");

        public static Guid CoDeSysV23ObjectXmlCreator = new System.Guid("{B7AC7EFC-2A48-4FB7-BCDE-C6AF0690EDDE}");
        public static Guid CreateCCFTypeGuid = new System.Guid("{4A5F680D-ADD7-46B6-8982-56FF6B1731AA}");

        //Update device
        public static Guid ProgressTrackerGuid = new System.Guid("{9237A804-438E-4714-B425-B08E859080FB}");
        public static Guid GenericDeviceHandlerGuid = new System.Guid("{65f11385-b2b6-4221-a6a6-823409e0f56a}");
        //Update Handlers
        public static Guid UpdateHandler_EtherCATSlaves = new System.Guid("{82448F19-6A13-407E-8D59-F4C7560035E4}");
        /// <summary>
        /// There are four update-handler identifiers, each with its own value.
        /// </summary>
        public static Guid UpdateHandler_ProfinetSlaves_3rdParty = new System.Guid("{CCB58918-7CE9-4B02-BF7B-53E8305DEA82}");
        public static Guid UpdateHandler_Ethernet_V3 = new System.Guid("{44EF0BFA-0C70-48EC-A9D9-DE5452D97043}");
        public static Guid UpdateHandler_COM1_V3 = new System.Guid("{B6069EF7-44E8-419A-823E-3C7DE6D4CC4E}");

        //Project Diff
        public static Guid ObjectDiffViewer = new System.Guid("{cf744db7-4073-48d6-98ef-b4adda9363cb}");

        //Invisible Parameter Handler
        public static Guid InvisibleParameterHandlerGuid = new System.Guid("{49A80E9B-6A36-4CBB-8C7B-2A96DDCFB364}");
        public static Guid AsyncOperation = new System.Guid("{EE560EE1-2DF9-4644-A62E-9381487BF0C6}");

        //The IArchiveReader services
        public static Guid BinaryArchiveReader = new System.Guid("{fc219efa-ad09-425e-9f61-dd7d291245d0}");
        /// <summary>
        /// This field sits under the archive-reader heading, but it is the third application-object
        /// value mentioned at Factory_ApplicationObject and is not an archive reader.
        /// </summary>
        public static Guid DRAVEVIOApplicationObject = new System.Guid("{6C7F8E6C-1B54-4321-B5D0-B7D842851124}");
        public static Guid XmlArchiveReader= new System.Guid("{0062bbb3-1cc2-4e64-b515-cab76c9f7ebb}");
        /// <summary>
        /// XmlArchiveReader and Compact_XmlArchiveReader differ in value, and both differ from
        /// BinaryArchiveReader, so choosing a reader by Guid selects exactly one of the three.
        /// </summary>
        public static Guid Compact_XmlArchiveReader = new System.Guid("{6f129f88-6420-403f-b776-7752427bd61f}");
        public static Guid Guid_DRAVEVIO_DeviceObjectManager = new Guid("{CD493200-0B6B-4c2f-B2F0-BA5679EC4DB0}");
        public static Guid PouObject = new Guid("{6f9dac99-8de1-4efc-8465-68ac443b7d08}");

        // CoDeSys sp15 new structure
        public static Guid NewBinaryArchiveWriter = new Guid("{0ac4fa61-b0f0-45ad-ac61-149faa314427}");

        //Dravevio Project
        public static Guid ABBV2LibManObject = new Guid("{82DE3ADD-A321-4F3E-8154-6F62EAF17F0E}");

        public static Guid LibManObject3S = new Guid("{adb5cb65-8e1d-4a00-b70a-375ea27582f3}");
        /// <summary>
        /// This is the only String member. Unlike the Guid fields, its braces and letter case are
        /// part of the value, and string == or Equals without options compares ordinally and
        /// case-sensitively, so a lower-case copy of the same digits would not match.
        /// </summary>
        public static String Key_AutomationBuilder = "{DAC87803-2718-4a84-AF67-11563AE09ED6}";
        public static Guid InstallDeviceDescriptionCommandGuid = new Guid("{93636104-BA78-4365-A502-9D95692D0AC9}");

        /// <summary>
        /// This string has no braces, like several command values; parsing makes that form equal to
        /// the braced one.
        /// </summary>
        public static Guid PlatformCompilerMessageCategory = new Guid("97f48d64-a2a3-4856-b640-75c046e37ea9");
    }
}
