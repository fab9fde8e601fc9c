/*
 * Describes a client that wraps a communication Client and subscribes by name. OnMessageEvent
 * feeds incoming RFIDMessage items into a thread-safe concurrent queue.
 */
using System.Collections.Concurrent;
using MELMERO.CommunicationClient;
using MELMERO.CommunicationClient.Interfaces;

namespace AdminConsolCS
{
    public interface IERFIDClient 
    {
        ConcurrentQueue<RFIDMessage> Messages { get; set; }
        Client ComClient { get; set; }

        void Subscribe(string name);

        void SubscribeEvent();

        void UnSubscribe();

        void OnMessageEvent(object sender, RFIDMessage e);

        void Close();
    }
}
