/*
 * Describes the configuration store for physical readers, keyed by IP address, and logical
 * readers, keyed by name. Each logical reader is linked to antennas of physical readers, and
 * callers add, remove, read and update both kinds and these links through the members.
 */
using System.Collections.Generic;

namespace AdminConsolCS
{
    public interface IDataConfigurable
    {
        /// <summary>
        /// Unlike AddLReader this returns a bool. The port is nullable, as in GetPort and
        /// UpdatePhReader, so a physical reader may have no port.
        /// </summary>
        bool AddPhReader(string ip, int? port, string devReaderType);
        void AddLReader(string ipaddress, int antennaNum, string lReaderName, string filter, string description, bool isWriteToDB);
        void RemovePhReader(string ip);
        void RemoveLReader(string name);
        void SuspendPhReader(string ip);
        /// <summary>
        /// выдать перечень всех IP физических считывателей
        /// </summary>
        List<string> GetPhysicalReadersIPs();
        List<string> GetLogicalReadersNames();
        /// <summary>
        /// коллекция всех антенн для логических считывателей
        /// </summary>
        string[,] GetAntennas();

        int? GetPort(string ip);
        string GetType(string ip);
        string GetFilter(string lreaderName);
        bool GetIsWriteToDB(string lReaderName);
        string GetLReaderDescription(string lReaderName);
        string GetPhReaderDescription(string phReaderIP);

        void UpdateLDescription(string lReaderName, string description);
        void UpdateFilter(string lReaderName, string filterName);
        void UpdateIsWriteToDB(string lReaderName, bool isWriteToDB);
        void UpdatePhDescription(string ip, string description);
        void UpdatePhReader(string ip, int? port, string type, string description);

        void UpdateAntennas(string lReaderName, List<KeyValuePair<int, string>> ants);

        /// <summary>
        /// A link is a triple of logical reader name, physical reader IP and antenna. Here the
        /// antenna is a string, while AddLReader and UpdateAntennas use int antenna numbers.
        /// </summary>
        void AddPhReaderRelation(string lReaderName, string ip, string ant);
        void RemovePhReaderRelation(string lReaderName, string ip, string ant);
    }
}
