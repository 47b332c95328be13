using System;

namespace DRAVEVIO.Constants
{
    /// <summary>
    /// I/O bus modules type 
    /// </summary>
    public enum ConnectorType
    {
        /// <summary>
        /// 15 lies just below CT_CAN_MASTER (16), and the enum values are not in declaration order.
        /// </summary>
        CT_CAN_MASTER_CHILD = 15,
        /// <summary>
        /// 4096 and 8192 are single bits (0x1000 and 0x2000) set apart from the small bus type
        /// codes.
        /// </summary>
        CT_PROGRAMMABLE = 4096,
        CT_PARAMETRIZABLE = 8192,
        /// <summary>
        /// Bus families use blocks of 16: CAN from 16, PROFIBUS from 32, DeviceNet from 48,
        /// EtherCAT from 64 and PROFINET from 80.
        /// </summary>
        CT_CAN_MASTER = 16,
        CT_CAN_SLAVE = 17,
        CT_CAN_DEVICE = 18,
        CT_PROFIBUS_MASTER = 32,
        CT_PROFIBUS_SLAVE = 33,
        CT_PROFIBUS_DEVICE = 34,
        CT_PROFIBUS_MOD_MASTER = 35,
        CT_PROFIBUS_MOD_SLAVE = 36,
        CT_DEVICENET_MASTER = 48,
        CT_DEVICENET_SLAVE = 49,
        CT_DEVICENET_DEVICE = 50,
        CT_ETHERCAT_MASTER = 64,
        CT_ETHERCAT_SLAVE = 65,
        CT_ETHERCAT_DEVICE = 66,
        CT_PROFINET_MASTER = 80,
        CT_PROFINET_SLAVE = 81,
        CT_PROFINET_MODULE = 82,
        CT_PROFINET_SUBSLOT = 84,
        CT_PCI_MASTER = 256,
        CT_PCI_SLAVE = 257, ///<** Module connector typesreplaced CT_MASTER */
        CT_ABBFBPMODULE = 33260,
        CT_ABBFBPDC505 = 33230,
        CT_ABBPDPMODULEPARENT = 35950,
        CT_PDPDC505MODULE = 35951,
        CT_CI50x_PNIOMODULE = 35960, ///< ** CI50x_IO / CM589_PNIO  >  PROCESS data submodule
        CT_PNIOMODULE = 35961, ///<  **CI50x_IO / CM589_PNIO  >  submodule replaced CT_CI50x_PNIOMODULE */
        CT_CIPN50x_IOMODULE = 35962, ///<  ** CIPN50x_IO          >  device module   */
        CT_S500M_MODULE_PARENT = 35963,
        CT_ABBCOPMODULEPARENT = 35970,
        CT_COPDC505MODULE = 35971,
        CT_ABBDNMODULEPARENT = 35980,
        CT_DNDC505MODULE = 35981,
        CT_AI581S = 33810, ///< ** transformer input unit */
        CT_CI50X_IO_PARENT = 35942,
        CT_IOBUSMODULETYPE = 33020, ///<** IO bus parent module. */
        CT_CAN_CI_INTERFACE = 35631, ///<** Interface configuration for the field bus modules.  */
        CT_CI506_MODULE = 35941, ///<** Expansion module */
        CT_CI50X_COM1 = 34901,
        CT_CI50X_COM2 = 34902,
        CT_CI50X_COM3 = 34903,
        CT_CI50X_IOS = 34990, ///< ** CI-5xx, common IOS parent module */
        CT_PROFINET_CAN2_DUMMY = 34998,
        CT_PROFINET_PROT_DUMMY = 34999, ///<* protocol dummies */
        CT_COM1_ASCII = 34201,
        CT_COM2_ASCII = 34211,
        CT_COM1_MULTI = 34209,
        CT_COM2_MULTI = 34219,
        CT_COM3_ASCII = 34221,

        CT_COM1_MODBUS = 34202,
        CT_COM2_MODBUS = 34212, // included in the CM574 MODBUS firmware

        CT_COM1_SHARED = 34290,
        CT_COM2_SHARED = 34291,
        CT_COM1_PROT = 34200,
        CT_COM2_PROT = 34500,
        CT_FBP_PROT = 34800,

        ///< Module connector types -> Interfaces and ports
        CT_PLC_CPUPARAM = 32800, ///< parent module of CPU  Parameters */
        CT_PLC_IOBUS = 33000, ///<parent module  of IO Bus  Parameters */
        CT_PLC_ONBOARDIO = 32900, ///<* parent module of BOB  Parameters */
        CT_CI50X_COM = 34910,
        CT_COM_NONE = 34297,  ///< * COM Module without Firmware.  */
      
        CT_COUPLER_0 = 35100,
        CT_COUPLER_1 = 35101,
        CT_COUPLER_2 = 35102,
        CT_COUPLER_3 = 35103,
        CT_COUPLER_4 = 35104,
        CT_COUPLER_5 = 35105,
        CT_COUPLER_6 = 35106,
        CT_PROFIBUS_INTERFACE = 35302,
        CT_PROFINET_INTERFACE = 35311,
        CT_CAN_INTERFACE = 35308,
        CT_ETHERCAT_INTERFACE = 35319,
        CT_CAN2A_CHILD = 35632, ///< ** CAN Buffer Module Type CAN 2.0 A Child */
        CT_CAN2B_CHILD = 35635, ///<** CAN Buffer Module Type CAN 2.0 B Child */
        CT_CAN2A_BUFFER_PARENT = 35633,
        CT_CAN2A_BUFFER_CHILD = 35634,
        CT_CAN2B_BUFFER_PARENT = 35636, ///<* replaced CT_CAN2B_PARENT */
        CT_CAN2B_BUFFER_CHILD = 35637, ///<** CAN Buffer Module Type CAN 2.0 B Parent */


        /// ** @anchor PS_CompTPs @name Safety Communication Connector Types
        CT_CM574_CHANNEL1 = 35420,
        CT_CM574_CHANNEL2 = 35421,
        /// <summary>
        /// Same values as CT_COM1_PROT (34200) and CT_COM2_PROT (34500); enum aliases of this kind
        /// turn ToString and switch results ambiguous.
        /// </summary>
        CT_CM574_PLC_CHANNEL1 = 34200, 
        CT_CM574_PLC_CHANNEL2 = 34500, 

        CT_REMOTE_INTERFACE = 34213,
        CT_ETHERNET_CONNECTOR = 35151

    }
}
