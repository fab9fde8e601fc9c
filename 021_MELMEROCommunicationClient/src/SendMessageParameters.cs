/*
 * Holds an array of RFID messages as one batch parameter object.
 */
using System.Collections.Concurrent;
using MELMERO.CommunicationClient.Interfaces;

namespace MELMERO.CommunicationClient
{
    public class SendMessageParameters
    {
        public RFIDMessage[] msgToSent { get; set; }
    }
}
