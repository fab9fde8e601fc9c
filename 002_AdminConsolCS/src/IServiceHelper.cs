/*
 * Describes a wrapper for one Windows service: its name, type, ServiceControllerStatus state,
 * configuration location, event journal and description, plus Start and Stop.
 */
using System.ServiceProcess;
using AdminConsolCS.Common;

namespace AdminConsolCS
{
    public interface IServiceHelper 
    {
        bool IsXMLConfig { get; }

        string Name { get; set; }

        bool IsInstalled { get; set; }

        string ConfigDirectory { get; set; }

        string ConfigFile { get; set; }

        ServiceType SType { get; set; }

        ServiceControllerStatus State { get; set; }

        string JournalEventsName { get; set; }

        EventLogViewer EventLog { get; set; }

        string Description { get; set; }

        void Start();

        void Stop();    
    }
}
