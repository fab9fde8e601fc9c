/*
 * Helpers for reaching network hosts and listing Windows devices. PingHost tries up to four ICMP
 * echoes. GetMACAddress uses PingHost as a reachability check and then reads the host's line from
 * the output of arp -a. The two WMI methods query serial ports and Plug and Play entities and wrap
 * each row in a USBDeviceInfo. Ping work and arp work each run under their own shared lock object,
 * so only one caller at a time does each.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Diagnostics;
using System.Net;
using System.IO;
using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace CommonClasses
{
    public static class Common
    {

        /// <summary>
        /// Returns true on the first successful echo, or false with returnMessage taken from the
        /// last of the four attempts. readerName must be a literal IP address, because
        /// IPAddress.Parse throws FormatException for anything else before any ping is sent.
        /// </summary>
        public static bool PingHost(string readerName, out string returnMessage)
        {
            IPAddress address = System.Net.IPAddress.Parse(readerName);
            PingOptions po = new PingOptions(255, true);
            byte[] buffer = new byte[32];

            // The lock is held for the whole sequence, which can last up to four 2500 ms timeouts
            // (about ten seconds), so other callers locking LockObjects.LockPing wait that long.
            using (Ping pingSender = new Ping())
            lock (LockObjects.LockPing)
            {
                returnMessage = String.Empty;

                for (int i = 0; i < 4; i++)
                {
                    PingReply reply;
                    try
                    {
                        reply = pingSender.Send(address, 2500, buffer, po);

                        if (reply != null)
                        {
                            switch (reply.Status)
                            {
                                case IPStatus.Success:
                                    returnMessage = String.Empty;
                                    return true;
                                case IPStatus.TimedOut:
                                    returnMessage = "Connection has timed out...";
                                    break;
                                default:
                                    returnMessage = String.Format("Ping failed: {0}",
                                    reply.Status.ToString());
                                    break;
                            }
                        }
                        else
                            returnMessage = "Connection failed for an unknown reason...";
                    }
                    catch (PingException ex)
                    {
                        // Exceptions are caught per attempt, so the remaining attempts still run.
                        returnMessage = String.Format("Connection Error: {0}", ex.Message);
                    }
                    catch (SocketException ex)
                    {
                        returnMessage = String.Format("Connection Error: {0}", ex.Message);
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Returns null both when the host does not answer and when arp -a lists no matching entry.
        /// </summary>
        public static String GetMACAddress(String ipAddress)
        {
            String error;
            if (PingHost(ipAddress, out error))
                return GetMACAddressInternal(ipAddress);
            else
                return null;
        }

        private static String GetMACAddressInternal(String ipAddress)
        {
            // arp -a prints the local ARP cache, and its output is redirected so it can be parsed
            // here instead of shown.
            ProcessStartInfo psi = new ProcessStartInfo() { Arguments = "-a", FileName = "arp.exe", RedirectStandardOutput = true, UseShellExecute = false, CreateNoWindow = true };
            lock (LockObjects.LockCmd)
            {
                using (Process p = Process.Start(psi))
                using (StreamReader sr = p.StandardOutput)
                {
                    String readLine;
                    while (true)
                    {
                        readLine = sr.ReadLine();
                        if (readLine != null)
                        {
                            // Entry lines split into exactly three tokens (IP, physical address,
                            // type). Header lines have other token counts and are skipped.
                            String[] trimmedLines = readLine.Split(new Char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            if (trimmedLines.Length == 3)
                            {
                                if (ipAddress.Trim() == trimmedLines[0].Trim())
                                {
                                    // The IP must match the first token exactly as a string. For
                                    // example, 00-1a-2b-3c-4d-5e is returned as 00:1A:2B:3C:4D:5E.
                                    return trimmedLines[1].Trim().ToUpper().Replace('-', ':');
                                }
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                // Reached when the output ends with no matching line.
                return null;
            }
        }

        /// <summary>
        /// Returns serial ports as (DeviceID, Description) pairs, or an empty list when WMI returns
        /// none.
        /// </summary>
        public static List<USBDeviceInfo> GetCOMDevices()
        {
            List<USBDeviceInfo> devices = new List<USBDeviceInfo>();
            ManagementObjectCollection objs;
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * From Win32_SerialPort"))
            {
                objs = searcher.Get();
            }
            foreach (ManagementBaseObject obj in objs)
            {
                devices.Add(new USBDeviceInfo((string)obj.GetPropertyValue("DeviceID"), (string)obj.GetPropertyValue("Description")));
            }
            objs.Dispose();
            return devices;
        }

        /// <summary>
        /// Uses the same query pattern over all Plug and Play entities, but pairs DeviceID with
        /// Name.
        /// </summary>
        public static List<USBDeviceInfo> GetPnPEntityObjects()
        {
            List<USBDeviceInfo> devices = new List<USBDeviceInfo>();
            ManagementObjectCollection objs;
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * From Win32_PnPEntity"))
            {
                objs = searcher.Get();
            }
            foreach (ManagementBaseObject obj in objs)
            {
                devices.Add(new USBDeviceInfo((string)obj.GetPropertyValue("DeviceID"), (string)obj.GetPropertyValue("Name")));
            }
            objs.Dispose();
            return devices;
        }
    }
}
