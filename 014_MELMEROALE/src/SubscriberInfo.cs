/*
 * Describes one report destination: a notification URI, the Uri parsed from it and the ECSpec
 * whose report specs decide whether empty results are sent. Notify first checks whether the
 * reports hold any grouped data and returns unless data is present or a report spec asks for empty
 * reports. It then delivers by URI scheme: file destinations are rewritten through a temporary
 * copy, TCP destinations get a fresh connection per call and HTTP destinations use a SOAP callback
 * client. Delivery errors are swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using MELMERO.ALE.AL;
using MELMERO.TCP;

namespace MELMERO.ALE
{
    public class SubscriberInfo
    {
        private ECSpec _SpecInfo = null;
        private String _NotificationURI;        
        /// <summary>
        /// Derived only by the NotificationURI setter; null when the URI is blank or cannot be
        /// parsed, and Notify then sends nothing.
        /// </summary>
        private Uri PubUri = null;

        public SubscriberInfo()
        { 
        }

        public ECSpec SpecInfo
        {
            get
            {
                return _SpecInfo;
            }
            set
            {
                _SpecInfo = value;
            }
        }

        public String NotificationURI 
        {
            get 
            { 
                return _NotificationURI; 
            }
            // Parsing happens on every assignment so PubUri always matches the stored string; an
            // invalid string is kept while PubUri becomes null.
            set 
            { 
                _NotificationURI = value;
                if (String.IsNullOrWhiteSpace(_NotificationURI))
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

        /// <summary>
        /// Copies through the NotificationURI setter so PubUri is parsed again; the ECSpec
        /// reference is shared, not duplicated.
        /// </summary>
        public void CopyDataFrom(SubscriberInfo SrcObject)
        {
            if (SrcObject == null) return;
            NotificationURI = SrcObject.NotificationURI;
            SpecInfo = SrcObject.SpecInfo;
        }

        public ChannelType NotificationType 
        {
            get 
            {
                return SpecProcessingInfo.GetSubscriptionTypeByUri(PubUri);
            }
        }

        
        /// <summary>
        /// Returns without sending when there is no usable URI, no data, or only empty data and no
        /// report spec flagged reportIfEmpty. A null SpecInfo throws inside the check, and the
        /// catch then returns, so nothing is sent.
        /// </summary>
        public void Notify(ECReports DataToSend)
        {
            if (PubUri == null) return;
            if (DataToSend == null) return;

            String result = String.Empty;
            try
            {
                if (DataToSend.reports == null)
                {
                    // empty report
                    if (!SpecInfo.reportSpecs.Any(item => item.reportIfEmpty)) return;
                }
                else
                {
                    bool HasGroup=false;
                    try
                    {
                        // A report counts as data only if it is non-null and has a non-empty group
                        // array.
                        HasGroup=DataToSend.reports.Any(item => item != null && item.group != null && item.group.Length > 0);
                    }
                    catch { }
                    if (!HasGroup)
                    {
                        // empty report
                        if (!SpecInfo.reportSpecs.Any(item => item.reportIfEmpty)) return;
                    }
                }
            }
            catch
            {
                return;
            }
            // Do Notification
            try
            {
                switch (NotificationType)
                {
                    case ChannelType.FILE:

                      FileInfo newFile = new FileInfo(new Uri(PubUri.AbsoluteUri).LocalPath+".tmp");
                        FileInfo ALiveFIle = new FileInfo(new Uri(PubUri.AbsoluteUri).LocalPath);
                        if (ALiveFIle.Exists) ALiveFIle.CopyTo(newFile.FullName, true);
                        else if (newFile.Exists) newFile.Delete();

                        if (!newFile.Exists) newFile.Create().Close();
                        using (StreamWriter sw = newFile.AppendText())
                        {
                            sw.WriteLine(ALTypeInformer.Serialize(DataToSend)); 
                            sw.Flush();
                            sw.Close();
                        }
                        System.Threading.Thread.Sleep(50);
                        if (ALiveFIle.Exists) ALiveFIle.Delete();
                        newFile.Refresh();
                        newFile.MoveTo(ALiveFIle.FullName);
                        System.Threading.Thread.Sleep(50);
                        break;
                    case ChannelType.TCP:
                        // A new connection is opened for each notification, and data is sent and
                        // the connection stopped only if Start reports success.
                        TCPClient _TCPChannel = new TCPClient(PubUri.Host, PubUri.Port, System.Text.Encoding.UTF8, 0);
                        if (_TCPChannel.Start(out result))
                        {
                            _TCPChannel.SendData(ALTypeInformer.Serialize(DataToSend), out result);
                            _TCPChannel.Stop(out result);
                        }
                        break;
                    case ChannelType.HTTP:
                        // The binding name comes from configuration key "ALEECBindingName",
                        // defaulting to "ALEECCallbackSoap", and the endpoint is the notification
                        // URI itself. On failure the client is aborted, and the rethrown exception
                        // is swallowed by the outer catch.
                        ALEBase.ALEECCallback.ALEECCallbackSoapClient ALEECCallbackSoapClient = new ALEBase.ALEECCallback.ALEECCallbackSoapClient(CommonClasses.ProgramConfiguration.GetString("ALEECBindingName", "ALEECCallbackSoap"), PubUri.AbsoluteUri);
                        try
                        {
                            ALEECCallbackSoapClient.callbackResults(DataToSend);
                            ALEECCallbackSoapClient.Close();
                        }
                        catch
                        {
                            ALEECCallbackSoapClient.Abort();
                            throw;
                        }
                        break;
                    default:
                        break;
                }
            }
            catch { }
        }
    }
}
