/*
 * Probes network readers and lists local devices. PingHost sends up to four ICMP echoes to an
 * address given as an IP string and reports either success or the text of the last failure.
 * GetMACAddress looks up a host only after it answers that ping, then reads the output of arp -a
 * to find the matching hardware address. Ping attempts and arp runs each hold a shared lock from
 * LockObjects, so concurrent callers wait rather than overlap. The two WMI queries turn serial
 * ports and plug-and-play entities into USBDeviceInfo lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace CommonClasses
{
    public static class Common
    {
        /// <summary>
        /// Returns true on the first successful reply; otherwise it returns false, and
        /// returnMessage holds the text from the last attempt. readerName must be a literal IP
        /// address, because IPAddress.Parse throws FormatException for a host name and that
        /// exception is not caught here.
        /// </summary>
        public static bool PingHost(string readerName, out string returnMessage)
        {
            returnMessage = String.Empty;
            IPAddress ipAdresse = IPAddress.Parse(readerName);
            // The TTL is 255 with the don't-fragment flag set, and the 32-byte zero buffer is the
            // echo payload.
            var pingOptions = new PingOptions(255, true);
            var buffer = new byte[32];
            // Only one caller pings at a time. With four 2500 ms timeouts, a host that never
            // answers holds the lock for about ten seconds.
            using (var pingSender = new Ping())
            lock (LockObjects.LockPing)
            {
                // There are up to four attempts, and success returns at once, so a host that
                // answers on the second try costs one failed attempt plus one reply.
                for (int i = 0; i < 4; i++)
                    try
                    {
                        PingReply reply = pingSender.Send(ipAdresse, 2500, buffer, pingOptions);
                        if (reply == null)
                            returnMessage = "Connection failed for an unknown reason...";
                        else
                        {
                            // Any status other than Success or TimedOut is reported by name, for
                            // example "Ping failed: DestinationHostUnreachable".
                            switch (reply.Status)
                            {
                                case IPStatus.Success:
                                    returnMessage = string.Empty;
                                    return true;
                                case IPStatus.TimedOut:
                                    returnMessage = "Connection has timed out...";
                                    break;
                                default:
                                    returnMessage = string.Format("Ping failed: {0}", reply.Status.ToString());
                                    break;
                            }
                        }
                    }
                    catch (PingException pingException)
                    {
                        // Ping and socket errors do not end the loop; the next attempt still runs
                        // and may overwrite this message.
                        returnMessage = string.Format("Connection Error: {0}", pingException.Message);
                    }
                    catch (SocketException socketException)
                    {
                        returnMessage = string.Format("Connection Error: {0}", socketException.Message);
                    }
            }
            // Reached only after all four attempts have failed.
            return false;
        }

        /// <summary>
        /// Returns null when the host does not answer or when arp has no matching row; the ping's
        /// failure message is discarded.
        /// </summary>
        public static string GetMACAddress(string ipAddress)
        {
            string resMessage;
            return PingHost(ipAddress,out resMessage) ? GetMACAddressInternal(ipAddress) : null;
        }

        private static string GetMACAddressInternal(string ipAddress)
        {
            // Runs arp -a with no window and with standard output redirected, so the table can be
            // read line by line. The lock keeps only one arp process running at a time.
            var ipInfo = new ProcessStartInfo {Arguments = "-a", FileName = "arp.exe", RedirectStandardOutput = true, UseShellExecute = false, CreateNoWindow = true};
            lock (LockObjects.LockCmd)
            {
                using (var ipProcess = Process.Start(ipInfo))
                {
                    using (var output = ipProcess.StandardOutput)
                    {
                        string line = output.ReadLine();
                        while (line != null)
                        {
                            // A table row splits on spaces into exactly three fields (address,
                            // physical address, type). Header and interface lines have other field
                            // counts and are skipped.
                            string[] strArray = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            if (strArray.Length == 3)
                            {
                                // This is an exact string comparison after trimming, so the
                                // address must be written the same way arp prints it.
                                if (ipAddress.Trim() == strArray[0].Trim())
                                {
                                    // Letters are upper-cased and dashes become colons, so
                                    // 'aa-bb-…' is returned as 'AA:BB:…'.
                                    return strArray[1].Trim().ToUpper().Replace('-', ':');
                                }
                            }
                            line = output.ReadLine();
                        }
                    }
                }
            }
            // Also reached when the arp output is empty.
            return null;
        }

        /// <summary>
        /// Queries WMI Win32_SerialPort and pairs each port's DeviceID with its Description; the
        /// list is empty when there are no ports.
        /// </summary>
        public static List<USBDeviceInfo> GetCOMDevices()
        {
            var devices = new List<USBDeviceInfo>();

            ManagementObjectCollection collection;
            // The searcher is disposed as soon as Get returns; the collection is enumerated
            // afterwards and disposed explicitly once the list is built.
            using (var searcher = new ManagementObjectSearcher(@"Select * From Win32_SerialPort"))
                collection = searcher.Get();

            foreach (var device in collection)
                devices.Add(new USBDeviceInfo((string)device.GetPropertyValue("DeviceID"), (string)device.GetPropertyValue("Description")));

            collection.Dispose();
            return devices;
        }

        /// <summary>
        /// Follows the same pattern over Win32_PnPEntity but uses Name instead of Description; this
        /// covers every plug-and-play entity WMI reports.
        /// </summary>
        public static List<USBDeviceInfo> GetPnPEntityObjects()
        {
            var devices = new List<USBDeviceInfo>();

            ManagementObjectCollection collection;
            using (var searcher = new ManagementObjectSearcher(@"Select * From Win32_PnPEntity"))
                collection = searcher.Get();

            foreach (var device in collection)
                devices.Add(new USBDeviceInfo((string)device.GetPropertyValue("DeviceID"), (string)device.GetPropertyValue("Name")));

            collection.Dispose();
            return devices;
        }
    }
}
