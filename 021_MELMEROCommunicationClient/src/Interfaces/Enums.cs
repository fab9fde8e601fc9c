/*
 * Enumerations shared by commands and messages, and the name lookups that rebuild them from the
 * strings that commands carry. A name that is unknown gives the first (default) member.
 */
using System;

namespace MELMERO.CommunicationClient.Interfaces
{
    /// <summary>
    /// Области памяти метки (номера банков Gen2)
    /// </summary>
    public enum MemBank
    {
        KillPassword = 0,
        EPC = 1,
        TID = 2,
        User = 3,
        All = 4,
        Undefined = 5
    }

    public enum LockDataField
    {
        KillPassword,
        AccessPassword,
        EPC,
        TID,
        UserData
    }

    public enum LockPrivilege
    {
        Unlock,
        Lock,
        Permalock,
        Permaunlock
    }

    /// <summary>
    /// Получатель команды: сервер, физический или логический ридер
    /// </summary>
    public enum RFIDComandReceiver
    {
        RFIDSystem,
        RFIDPhysicalReader,
        RFIDLogicalReader
    }

    /// <summary>
    /// Протокол подключения к серверу (имена конечных точек http*, pipe*, tcp*)
    /// </summary>
    public enum ProtocolType
    {
        HTTP,
        IPC,
        TCP
    }

    public enum TemperatureTag
    {
        DefaultType = 0,
        CAENRT0005 = 1,
        CAENA927Z = 2
    }

    public static class EnumConverter
    {
        public static MemBank GetMemBankByName(string name)
        {
            return GetByName<MemBank>(name);
        }

        public static RFIDComandReceiver GetRFIDComandReceiverByName(string name)
        {
            return GetByName<RFIDComandReceiver>(name);
        }

        public static LockPrivilege GetLockPrivilegeByName(string name)
        {
            return GetByName<LockPrivilege>(name);
        }

        private static T GetByName<T>(string name) where T : struct
        {
            T value;
            return Enum.TryParse(name, true, out value) ? value : default(T);
        }
    }
}
