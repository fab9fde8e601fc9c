/*
 * A single service instance serves every call on multiple threads. The subscriber table and the
 * store of received tags are therefore shared, and each is locked on its own. Both endpoints sit
 * on one net.tcp binding without security under the given port. Dispose gives the host two seconds
 * to close before aborting it, so the next server can reuse the port.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELMERO.CommunicationClient.Interfaces;

namespace CommunicationClient.Tests
{
    // The smallest server the client needs: subscriptions with callbacks, fan-out of published
    // messages by reader, and a command that answers with the tags it was sent. Test code only.
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class TestServer : ISubscription, IERFIDCommand, IDisposable
    {
        /// <summary>
        /// Maps each topic (a reader name) to its callback channels; subscribing twice adds the
        /// same callback twice.
        /// </summary>
        private readonly Dictionary<string, List<IEvent>> subscribers = new Dictionary<string, List<IEvent>>();
        /// <summary>
        /// Keeps every tag ever published, so ExecCommand can answer GetTags.
        /// </summary>
        private readonly List<RFIDMessageTagData> received = new List<RFIDMessageTagData>();
        private readonly ServiceHost host;

        public TestServer(int port)
        {
            host = new ServiceHost(this);
            var binding = new NetTcpBinding(SecurityMode.None);
            string address = "net.tcp://127.0.0.1:" + port + "/";
            host.AddServiceEndpoint(typeof(ISubscription), binding, address + "Subscription");
            // The command endpoint is given the known types, so derived commands and results can
            // be read and written.
            CommandProxy.AddKnownTypes(host.AddServiceEndpoint(typeof(IERFIDCommand), binding, address + "Command"));
            host.Open();
        }

        public void Subscribe(string topicName)
        {
            // The callback channel of the calling session is what later receives events for the
            // topic.
            var callback = OperationContext.Current.GetCallbackChannel<IEvent>();
            lock (subscribers)
            {
                if (!subscribers.ContainsKey(topicName)) subscribers[topicName] = new List<IEvent>();
                subscribers[topicName].Add(callback);
            }
        }

        public void UnSubscribe(string topicName)
        {
            var callback = OperationContext.Current.GetCallbackChannel<IEvent>();
            // Removes one entry for this callback. An unknown topic or callback is ignored without
            // error.
            lock (subscribers)
                if (subscribers.ContainsKey(topicName)) subscribers[topicName].Remove(callback);
        }

        public void SendMessage(RFIDMessage[] e)
        {
            // Tags are stored before fan-out, so GetTags can see a tag even when no one subscribes
            // to its reader.
            lock (received) received.AddRange(e.OfType<RFIDMessageTagData>());
            foreach (var group in e.GroupBy(m => m.Reader))
            {
                List<IEvent> targets;
                // Callbacks are copied under the lock and called outside it, so a slow subscriber
                // does not block Subscribe or UnSubscribe.
                lock (subscribers)
                    targets = subscribers.ContainsKey(group.Key) ? subscribers[group.Key].ToList() : new List<IEvent>();
                foreach (var target in targets)
                {
                    // A callback that throws is removed from its topic, so a dead client stops
                    // getting events.
                    try { target.OnEvent(group.ToArray()); }
                    catch (Exception) { lock (subscribers) subscribers[group.Key].Remove(target); }
                }
            }
        }

        public void KeepAlive(bool requestAnswer)
        {
            // An empty event array is sent back to show the callback channel still works.
            if (requestAnswer) OperationContext.Current.GetCallbackChannel<IEvent>().OnEvent(new RFIDMessage[0]);
        }

        public RFIDCommandResult ExecCommand(RFIDCommand command)
        {
            // Only GetTags is answered. Every other command gets a general error with status
            // "unknown command".
            if (!(command is RFIDCommandGetTags))
                return new RFIDCommandGeneralErrorResult { IsOK = false, Status = "unknown command" };
            lock (received)
                return new RFIDCommandGetTagsResult
                {
                    IsOK = true,
                    Status = "OK",
                    TagsList = received.Where(t => t.Reader == command.ReceiverName).ToList()
                };
        }

        public void Dispose()
        {
            try { host.Close(TimeSpan.FromSeconds(2)); } catch { host.Abort(); }
        }
    }
}
