/*
 * Runs one synchronous keep-alive check for a Communicate instance by packing the arguments into a
 * ReceiverThreadParam and testing it. The check stops when the subscription object is null or the
 * server is offline. Otherwise it calls KeepAlive once the last send or last receive is older than
 * KEEP_ALIVE_TIME seconds.
 */
using System;
using System.ServiceModel;
using MELMERO.CommunicationClient.Interfaces;

namespace MELMERO.CommunicationClient.SubscriberFaultResilenceHelper
{
    public class SubscriberActiveHelper
    {
        /// <summary>
        /// Seconds of silence after which a ping is due. The field is static and writable, so a
        /// change affects every Communicate instance.
        /// </summary>
        public static int KEEP_ALIVE_TIME = 10;
        private static void LiveTest(object threadparam)
        {
            var comobject = ((ReceiverThreadParam)threadparam).CommunicationObject;
            var communicate = ((ReceiverThreadParam)threadparam).Communicate;
            
            var receiverProtocolType = ((ReceiverThreadParam)threadparam).ReceiverProtocolType;
            var commandObject = ((ReceiverThreadParam) threadparam).CommandObject;
                if (comobject == null)
                    return;
                // isServerOnline may itself rebuild the command channel before this check returns.
                if (!communicate.isServerOnline) return;
                // KeepAlive re-checks both timestamps and picks which ping to send.
                if (DateTime.Now.CompareTo(communicate.LastSendEvent.AddSeconds(KEEP_ALIVE_TIME)) > 0 || DateTime.Now.CompareTo(communicate.LastReceiveEvent.AddSeconds(KEEP_ALIVE_TIME)) > 0) communicate.KeepAlive();
            
        }


        public static void KeepactiveClients(ISubscription communicationObject, IERFIDCommand commandObject, Communicate communicate, ProtocolType receiverProtocolType)
        {
            var receiverData = new ReceiverThreadParam
                                   {
                                       CommunicationObject = communicationObject,
                                       ReceiverProtocolType = receiverProtocolType,
                                       Communicate = communicate,
                                       CommandObject = commandObject
                                   };
                LiveTest(receiverData);
        }
    }

    internal class ReceiverThreadParam
    {
        public ISubscription CommunicationObject { get; set; }
        public Communicate Communicate { get; set; }
        public ProtocolType ReceiverProtocolType { get; set; }
        public IERFIDCommand CommandObject { get; set; }

    }
}
