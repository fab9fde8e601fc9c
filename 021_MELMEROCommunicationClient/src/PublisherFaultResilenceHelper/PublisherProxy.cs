/*
 * Typed WCF client for the IEvent contract that forwards batches of RFID messages to an endpoint
 * named in configuration. Communicate creates it with a name such as tcpPub and stores the
 * protocol in SubscriptionProtocol for the reconnect code to read.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using MELMERO.CommunicationClient.Interfaces;

namespace MELMERO.CommunicationClient.PublisherFaultResilenceHelper
{
    /// <summary>
    /// Callbacks run on WCF threads without a synchronization context and may run at the same time.
    /// </summary>
    [CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]

    public class PublisherProxy : ClientBase<IEvent>, IEvent
    {
        public PublisherProxy()
        {
        }

        public PublisherProxy(string endpointConfigurationName)
            : base(endpointConfigurationName)
        {
        }

        public PublisherProxy(string endpointConfigurationName, string remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public PublisherProxy(string endpointConfigurationName, EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public PublisherProxy(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }
        public string ComServerID { get; set; }
        public ProtocolType SubscriptionProtocol { get; set; }
        public bool UseRFIDMessageTagDataList { get; set; }

        #region IEvent Members

        /// <summary>
        /// Forwards the batch through the underlying channel when one exists. Any exception from
        /// the call reaches the caller.
        /// </summary>
        public void OnEvent(RFIDMessage[] e)
        {
            try
            {
                if (Channel != null)
                {
                        Channel.OnEvent(e);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    
        #endregion
    }

}
