/*
 * Bundles a sender and a received message into the single object that MessageProcessor accepts.
 */
using MELMERO.CommunicationClient.Interfaces;

namespace MELMERO.CommunicationClient
{
    public class HandleMessageParameters
    {
        public object Sender { get; set; }

        public RFIDMessage msgToProcess { get; set; }
    }
}
