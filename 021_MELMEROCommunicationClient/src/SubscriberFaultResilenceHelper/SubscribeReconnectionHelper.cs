/*
 * Restores a broken subscription channel and tests whether a server can be reached. Reconnect
 * probes the current channel with KeepAlive(true). If the probe throws, it aborts the factory,
 * rebuilds the channel under its endpoint name and subscribes every reader in ReaderNames again.
 * IsServerUp and Connect test a TCP endpoint with a timed asynchronous connect. Connect and its
 * callback share a per-call event and exception field.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel.Description;
using System.Threading;
using MELMERO.CommunicationClient.Interfaces;
using ProtocolType = MELMERO.CommunicationClient.Interfaces.ProtocolType;

namespace MELMERO.CommunicationClient.SubscriberFaultResilenceHelper
{
    public class SubscribeReconnectionHelper
    {
        /// <summary>
        /// Returns true when the channel answered or was rebuilt and resubscribed. It returns false
        /// when the channel is null or any step fails.
        /// </summary>
        public static bool Reconnect(ISubscription br, Communicate communicate, ProtocolType protocoltype)
        {
            var receiverData = new ReceiverThreadParam
            {
                CommunicationObject = br,
                Communicate = communicate,
                ReceiverProtocolType = protocoltype
            };
            return TryToConnect(receiverData);
        }

        private static bool TryToConnect(object threadparam)
        {
            var comobject = ((ReceiverThreadParam)threadparam).CommunicationObject;
            var communicate = ((ReceiverThreadParam)threadparam).Communicate;
            var receiverProtocolType = ((ReceiverThreadParam)threadparam).ReceiverProtocolType;
            var endpoint = ((ReceiverThreadParam)threadparam).Communicate.ChannelFactorySub.Endpoint;
            return ReestablishConnectionWithServer(comobject, communicate, receiverProtocolType);
            
        }

        private static bool ReestablishConnectionWithServer(ISubscription communicationObject, Communicate communicate, ProtocolType receiverProtocolType)
        {
            try
            {
                if (communicationObject == null)
                    throw new ArgumentNullException("communicationObject");

                try
                {
                    communicate.ProxySub.KeepAlive(true);
                }
                catch (Exception ex)
                {
                    string ss = ex.Message;
                    communicate.ChannelFactorySub.Abort();
                    // Rebuilt under the endpoint name the client uses, local or remote.
                    communicate.ReconnectProxySub();
                    communicationObject = communicate.ProxySub;
                    return Resubscribe(communicationObject, communicate);
                }
            }
            catch 
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Subscribes every reader from a copy of ReaderNames and skips empty names. On the first
        /// failure it rewrites ReaderNames from the copy, sets IsSubscribed and returns false;
        /// later readers are not subscribed. After all succeed, it sends a final KeepAlive(true)
        /// whose failure is ignored. An empty list returns true without calling the server.
        /// </summary>
        public static bool Resubscribe(ISubscription communicationObject, Communicate communicate)
        {
            if (communicate.ReaderNames.Count > 0)
            {
                var arrReaders = new System.Collections.Generic.List<string>();
                // The loop runs over a copy, not the live list.
                arrReaders.AddRange(communicate.ReaderNames);
                foreach (var reader in arrReaders)
                {
                    if (!string.IsNullOrEmpty(reader))
                    {
                        try
                        {
                            communicationObject.Subscribe(reader);
                        }
                        catch (Exception)
                        {
                            communicate.IsSubscribed = true;
                            communicate.ReaderNames.Clear();
                            communicate.ReaderNames.AddRange(arrReaders);
                            return false;
                        }
                    }
                }
                try
                {
                    communicate.ProxySub.KeepAlive(true);
                }
                catch (Exception ex)
                {
                    string ss = ex.Message;
                }
            }
            return true;
        }

        /// <summary>
        /// Return the status of endpoint if server is up or not
        /// </summary>
        /// <param name="endpoint">Wcf Service uri</param>
        /// <returns> true if server is up and false if server is not up</returns>
        public static bool IsServerUp(string endpoint)
        {
            var str = endpoint.Split(new[] { ':' });
            if (str[0] != null)
            {
                if (str[0] == "net.pipe")
                    return true;
            }
            Uri uri;
            if (Uri.TryCreate(endpoint, UriKind.Absolute, out uri) && uri.Port > 0)
            {
                IPAddress ipAddress;
                if (!IPAddress.TryParse(uri.DnsSafeHost, out ipAddress))
                {
                    try
                    {
                        ipAddress = Array.Find(Dns.GetHostAddresses(uri.DnsSafeHost), a => a.AddressFamily == AddressFamily.InterNetwork);
                    }
                    catch (SocketException)
                    {
                        return false;
                    }
                    if (ipAddress == null)
                        return false;
                }
                var port = uri.Port;
                var remoteEndPoint = new IPEndPoint(ipAddress, port);

                var isSuccessfulConnection = Connect(remoteEndPoint, 4000);
                return isSuccessfulConnection;
            }
            return false;
        }

        /// <summary>
        /// Connect to remoteEndPoint with timeout ms
        /// </summary>
        /// <param name="remoteEndPoint">Endpoint to connect</param>
        /// <param name="timeoutMSec">timeout in ms</param>
        /// <returns>true if successfully connected to endpoint</returns>
        public static bool Connect(IPEndPoint remoteEndPoint, int timeoutMSec)
        {
            // Starts an asynchronous connect and waits up to timeoutMSec for the callback to
            // signal. It returns true only if the signal came in time with no recorded exception;
            // it closes the client in every case.
            var serverIP = Convert.ToString(remoteEndPoint.Address);
            var serverPort = remoteEndPoint.Port;
            // Each attempt has its own state so a signal left over from an earlier call is not
            // taken as this call's result.
            TcpClient tcpclient = new TcpClient();
            var state = new ConnectState { Client = tcpclient };
            tcpclient.BeginConnect(serverIP, serverPort, ConnectCallBack, state);
            if (state.Done.WaitOne(timeoutMSec, false))
            {
                tcpclient.Close();
                if (state.Error == null)
                {
                    return true;
                }
                return false;
            }
            tcpclient.Close();

            return false;
        }

        /// <summary>
        /// Completes the connect and records any failure in the call's state, including a client that
        /// is still not connected afterwards. The finally block always sets the call's event, so Connect
        /// wakes even on error.
        /// </summary>
        private static void ConnectCallBack(IAsyncResult ar)
        {
            var state = (ConnectState)ar.AsyncState;
            try
            {
                var tcp = state.Client;

                if (tcp != null)
                {
                    if (tcp.Client != null)
                    {
                        tcp.EndConnect(ar);
                    }
                    if (!tcp.Connected)
                    {
                        state.Error = new System.Exception();
                    }
                }
            }
            catch (System.Exception e)
            {
                state.Error = e;
            }
            finally
            {
                state.Done.Set();
            }
        }

        private sealed class ConnectState
        {
            public TcpClient Client;
            public readonly ManualResetEvent Done = new ManualResetEvent(false);
            public System.Exception Error;
        }
    }
}
