/*
 * Holds one subscriber's notification address and delivers a report set to it. Setting
 * NotificationURI also parses the text into a private Uri, which is left null when the text is
 * blank or does not parse, and Notify does nothing while it is null. Notify picks a channel from
 * that Uri: it appends to a local file, sends serialized text over a new TCP connection, or calls
 * a SOAP callback. Any exception raised during delivery is caught and discarded, so callers get no
 * result back.
 */
using System;
using System.Text;

namespace MELMERO.ALE
{
    public class CCSubscriberInfo
    {
        private MELMERO.ALE.CC.CCSpec _SpecInfo = null;
        private System.Uri PubUri = null; 
        private string _NotificationURI; 

        public MELMERO.ALE.CC.CCSpec SpecInfo { get { return _SpecInfo; } }


        public string NotificationURI
        {
            get { return _NotificationURI; }
            set 
            {
                _NotificationURI = value;
                if(string.IsNullOrWhiteSpace(_NotificationURI))
                {
                    PubUri = null;
                }
                else
                {
                    try
                    {
                        PubUri = new Uri(value);
                    }
                    catch
                    {
                        PubUri = null;
                    }
                }
                
                    
                
            }
        }

        public ChannelType NotificationType { get { return MELMERO.ALE.SpecProcessingInfo.GetSubscriptionTypeByUri(PubUri); } }

        public void CopyDataFrom(CCSubscriberInfo SrcObject)
        {
            if (SrcObject == null) return;
            // Assigning through the property rather than the field also re-parses PubUri.
            NotificationURI = SrcObject.NotificationURI;
        }

        public void Notify(MELMERO.ALE.CC.CCReports DataToSend)
        {
            if (PubUri == null) return;
            if (DataToSend == null) return;
            string err = string.Empty;
            try
            { 
                switch(NotificationType)
                {
                    case ChannelType.FILE:

                        // LocalPath turns a file URI into a filesystem path; the file is created
                        // empty first if missing, then each notification is appended as a new
                        // line.
                        System.IO.FileInfo nfile = new System.IO.FileInfo(PubUri.LocalPath);
                        if (!nfile.Exists ) nfile.Create().Close();
                        using (System.IO.StreamWriter sw = nfile.AppendText())
                        {
                            // WriteLine on an object writes its ToString text.
                            sw.WriteLine(DataToSend);
                        }
                        break;
                    case ChannelType.TCP:
                        // A fresh connection is opened for each notification and stopped right
                        // after sending; if Start fails, nothing is sent and err is not looked at.
                        MELMERO.TCP.TCPClient client = new MELMERO.TCP.TCPClient(PubUri.Host, PubUri.Port, System.Text.Encoding.UTF8, 0);
                        if (client.Start(out err))
                        {
                            client.SendData(MELMERO.ALE.CCTypeInformer.Serialize(DataToSend), out err);
                            client.Stop(out err);
                        }
                        break;
                    case ChannelType.HTTP:
                        // The binding name comes from configuration and falls back to
                        // "ALECCCallbackSoap"; the endpoint is the subscriber's full absolute URI.
                        ALEBase.ALECCCallback.ALECCCallbackSoapClient cc_client = new ALEBase.ALECCCallback.ALECCCallbackSoapClient(CommonClasses.ProgramConfiguration.GetString("ALECCBindingName", "ALECCCallbackSoap"), PubUri.AbsoluteUri);
                        try
                        {
                            cc_client.callbackResults(DataToSend);
                            cc_client.Close();
                        }
                        catch
                        {
                            // After a failed call the client is aborted rather than closed, and
                            // the rethrow lands in the outer catch, which drops it.
                            cc_client.Abort();
                            throw;
                        }
                         break;
                }

            }
            catch
            { 
            }
        }

    }
}
