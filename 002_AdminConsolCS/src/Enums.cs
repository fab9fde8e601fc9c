/*
 * Defines the enumerations the console uses for reader types and models, LLRP sessions, window
 * commands, connection kinds, managed services and tag edit modes. Description gives each member a
 * display name. Custom attributes attach defaults to some reader types, such as config file type,
 * antenna counts and default ports. On services they attach journal and config section names,
 * which other code reads by reflection.
 */
using System.ComponentModel;
using System;
using System.ServiceProcess;
using AdminConsolCS.Common;

namespace AdminConsolCS
{
    /// <summary>
    /// The numbers are not contiguous (0 to 13, then 100, 161, 1963 and up to 100000), so the
    /// values suit casting and storage but not use as array indexes.
    /// </summary>
    public enum ReaderTypeEnum
    {
        [Description("ZeroReader")]
        ZeroReader = 0,
        [Description("NullReader")]
        NullReader = 1,
        [Description("EmpressReader")]
        EmpressReader = 2,
        [Description("HIDOmnikeyReader")]
        HIDOmnikeyReader = 3,
        [Description("IERReader")]
        IERReader = 4,
        /// <summary>
        /// Only some reader types carry these defaults and the rest have just a Description, so
        /// code reading ReaderAntNum or ReaderDefaultPort must allow for them being absent. The
        /// port string holds semicolon-separated pairs of connection kind and port.
        /// </summary>
        [ReaderConifgFileType("ini"), ReaderAntNum("1"), ReaderDefaultPort("tcp:4333;com:-1")]
        [Description("NordicReader")]
        NordicReader = 5,
        [Description("NPortReader")]
        NPortReader = 6,
        [Description("MedioReader")]
        MedioReader = 7,
        [Description("RH3Reader")]
        RH3Reader = 8,
        [ReaderConifgFileType("ini"), ReaderAntNum("1"), ReaderDefaultPort("tcp:-1;com:-1")]
        [Description("RoyalRayReader")]
        RoyalRayReader = 9,
        [Description("TCPReader")]
        TCPReader = 10,
        [ReaderConifgFileType("ini"), ReaderAntNum("1"), ReaderDefaultPort("tcp:-1;com:-1")]
        [Description("ThingMagicReader")]
        ThingMagicReader = 11,
        [Description("ZebraReader")]
        ZebraReader = 12,
        [ReaderAntNum("1"), ReaderRxAntNum("0"), ReaderDefaultPort("tcp:5084")]
        [Description("XArrayReader")]
        XArrayReader = 13,
        [ReaderDefaultPort("tcp:5084")]
        [Description("ImpinjXPortalReader")]
        ImpinjXPortalReader = 100,
        [ReaderAntNum("4"), ReaderRxAntNum("0"), ReaderDefaultPort("tcp:5084")]
        [Description("MotorolaReader")]
        MotorolaReader = 161,
        [Description("IntermecReader")]
        IntermecReader = 1963,
        [Description("AlienReader")]
        AlienReader = 17996,
        [ReaderAntNum("4"), ReaderRxAntNum("4"), ReaderDefaultPort("tcp:5084")]
        [Description("ImpinjReader")]
        ImpinjReader = 25882,
        [Description("BELROROReader")]
        BELROROReader = 25883,
        [ReaderAntNum("1"), ReaderDefaultPort("tcp:-1;com:-1")]
        [Description("VanchReader")]
        VanchReader = 25884,
        [ReaderAntNum("4"), ReaderDefaultPort("tcp:5678")]
        [Description("KeytexReader")]
        KeytexReader = 25885,
        [ReaderAntNum("1"), ReaderRxAntNum("0"), ReaderDefaultPort("tcp:-1;com:-1")]
        [Description("WinnixReader")]
        WinnixReader = 25886,
        [ReaderAntNum("1"), ReaderDefaultPort("tcp:-1;com:-1")]
        [Description("FEIGReader")]
        FEIGReader = 25887,
        [ReaderAntNum("1"), ReaderDefaultPort("tcp:-1;com:-1")]
        [Description("PERCOReader")]
        PERCOReader = 25888,
        [ReaderAntNum("4"), ReaderRxAntNum("4"), ReaderDefaultPort("tcp:5084")]
        [Description("LLRPReader")]
        LLRPReader = 100000
    }

    /// <summary>
    /// Model values are large codes, not counts or indexes. NoModel is zero, so it is what an
    /// uninitialised Models field holds.
    /// </summary>
    public enum Models
    {
        NoModel = 0,
        Motorola_7400 = 7400,
        Motorola_9500 = 9500,
        Impinj_R = 9501,
        Impinj_R640_xPortal = 2001003,
        XArray = 2001007,
        Alien_ALR_9900 = 990014099,
        AR55 = 990014100,
        AR52 = 990014101,
    }

    /// <summary>
    /// Covers the four LLRP sessions, numbered 0 to 3.
    /// </summary>
    public enum LlrpSession
    {
        Session_0 = 0,
        Session_1 = 1,
        Session_2 = 2,
        Session_3 = 3
    }

    /// <summary>
    /// The values match the Win32 ShowWindow commands SW_SHOW (5) and SW_RESTORE (9), so a member
    /// can be cast to int and passed to that API.
    /// </summary>
    internal enum ShowWindowCommands : int
    {
        Show = 5,
        Restore = 9,
    }

    public enum ReaderConnectType
    {
        TCP = 0,
        COM = 1
    }

    /// <summary>
    /// Description holds the Russian display name, JournalName the journal name and SectionName a
    /// configuration key. NoService has an empty SectionName, so it has no section to look up.
    /// </summary>
    public enum ServiceType
    {  
        [Description("Консоль администратора"), JournalName("MELMERO Admin Console"), SectionName("")] 
        NoService = 0,
        [Description("Сервер коммуникаций"), JournalName("MELMERO Communication Server"), SectionName("ServiceName")]
        CommunicationServer = 1,
        [Description("Сервер приложений"), JournalName("WCFClientRFID"), SectionName("WCFClientServiceName")]
        WCFClientRFID = 2,
        [Description("Импорт/Экспорт"), JournalName("RFID_COMSynch"), SectionName("COMERFIDSyncName")]
        COMERFIDSync = 3,
    }  

    /// <summary>
    /// Description gives the Russian label shown for each mode.
    /// </summary>
    public enum TagEditMode
    {
        [Description("Чтение")]
        Read = 0,
        [Description("Запись")]
        Write = 1,
        [Description("Блокировка")]
        Lock = 2
    }
}
