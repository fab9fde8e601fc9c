/*
 * Exposes a subscriber's name, description, subscription state, antennas and queued messages as
 * read-only properties.
 */
using MELMERO.CommunicationClient.Interfaces;
using System.Collections.Generic;

namespace AdminConsolCS
{
    public interface IERFIDSubscriber
    {
        string Name { get; }

        string Description { get; }

        List<MsgForQueue> Messages { get; }

        bool IsSubscribe { get; }

        List<Antenna> Ants { get; }
    }
}
