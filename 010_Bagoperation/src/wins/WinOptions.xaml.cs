/*
 * Shows and edits the reader and server connection options that live in static fields of
 * MainWindow. Window_Loaded fills the combo boxes from MainWindow's option lists and turns the
 * stored values into selections. SaveConfig turns the selections back into stored form, writes
 * them to MainWindow, persists most of them through Common.SetAppSetting and closes the window.
 * Stored models carry a "Reader" suffix and stored timeouts are in milliseconds, while the lists
 * show bare model names and seconds, so each direction converts.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Bagoperation.common;

namespace Bagoperation.wins
{
    public partial class WinOptions : Window
    {
        public WinOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Item sources are set first because the IndexOf lookups below select positions in these
        /// same lists. A value missing from its list yields -1, which leaves that box with no
        /// selection.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            cmbReaderModel.ItemsSource = MainWindow.readerModels;
            cmbReaderPower.ItemsSource = MainWindow.readerPowers;
            cmbReaderRSSI.ItemsSource = MainWindow.readerRSSIs;
            cmbReaderTimeout.ItemsSource = MainWindow.readerTimeouts;
            if (!String.IsNullOrWhiteSpace(MainWindow.readerName))
            {
                tbReaderAddress.Text = MainWindow.readerName;
            }
            if (!String.IsNullOrWhiteSpace(MainWindow.readerModel))
            {
                string readerModel = MainWindow.readerModel;
                // Maps the stored internal name to its display entry: "TCPReader" becomes the
                // mobile-terminal label, and for example "NordicReader" becomes "Nordic".
                if (readerModel == "TCPReader")
                    readerModel = "Moбильный терминал";
                else
                    readerModel = readerModel.Replace("Reader", String.Empty);
                int device = MainWindow.readerModels.IndexOf(readerModel);
                cmbReaderModel.SelectedIndex = device;
            }
            if (!String.IsNullOrWhiteSpace(MainWindow.readerPower))
            {
                int power = MainWindow.readerPowers.IndexOf(MainWindow.readerPower);
                cmbReaderPower.SelectedIndex = power;
            }
            if (!String.IsNullOrWhiteSpace(MainWindow.readerRSSI))
            {
                int rssi = MainWindow.readerRSSIs.IndexOf(MainWindow.readerRSSI);
                cmbReaderRSSI.SelectedIndex = rssi;
            }
            if (!String.IsNullOrWhiteSpace(MainWindow.readerTimeout))
            {
                int timeout;
                // The stored timeout is in milliseconds and the list holds seconds, so "5000"
                // parses to 5000, divides to 5 and selects the entry "5". Integer division drops
                // the remainder, so "1500" looks for "1". A non-numeric value selects the first
                // entry.
                if (Int32.TryParse(MainWindow.readerTimeout, out timeout))
                {
                    timeout /= 1000;
                    int t = MainWindow.readerTimeouts.IndexOf(timeout.ToString());
                    cmbReaderTimeout.SelectedIndex = t;
                }
                else
                    cmbReaderTimeout.SelectedIndex = 0;
            }
            if (!String.IsNullOrWhiteSpace(MainWindow.serverIP))
            {
                tbServerIP.Text = MainWindow.serverIP;
            }
            if (!String.IsNullOrWhiteSpace(MainWindow.serverPort))
            {
                tbServerPort.Text = MainWindow.serverPort;
            }
            if (!String.IsNullOrWhiteSpace(MainWindow.serverLogin))
            {
                tbServerLogin.Text = MainWindow.serverLogin;
            }
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            SaveConfig();
        }

        private void SaveConfig()
        {
            MainWindow.readerName = tbReaderAddress.Text;

            // With nothing selected, or a non-string value, the previous power and RSSI values are
            // kept.
            MainWindow.readerPower = cmbReaderPower.SelectedValue as string ?? MainWindow.readerPower;
            MainWindow.readerRSSI = cmbReaderRSSI.SelectedValue as string ?? MainWindow.readerRSSI;
            object timeout = cmbReaderTimeout.SelectedValue;
            // Turns seconds back into milliseconds by appending three zeros, so "5" is stored as
            // "5000". With no selection the timeout becomes "1000".
            if (timeout == null || String.IsNullOrWhiteSpace(timeout.ToString()))
                MainWindow.readerTimeout = "1000";
            else
                MainWindow.readerTimeout = "" + timeout + "000";

            object device = cmbReaderModel.SelectedValue;
            // Reverses the mapping in Window_Loaded: no selection stores "NordicReader", the
            // mobile-terminal label stores "TCPReader", and any other entry gets "Reader"
            // appended. The label literal must match the list entry character for character for
            // the comparison to succeed.
            if (device == null || String.IsNullOrWhiteSpace(device.ToString()))
                MainWindow.readerModel = "NordicReader";
            else
            {
                string readerModel = device.ToString();
                if (readerModel == "Moбильный терминал")
                {
                    MainWindow.readerModel = "TCPReader";
                }
                else
                    MainWindow.readerModel = device + "Reader";
            }

            MainWindow.serverIP = tbServerIP.Text;
            MainWindow.serverPort = tbServerPort.Text;
            MainWindow.serverLogin = tbServerLogin.Text;
            // The password is kept only in MainWindow.serverPassword; unlike the other values, it
            // is not passed to SetAppSetting below.
            MainWindow.serverPassword = tbServerPassword.Password;
            Common.SetAppSetting("Reader", MainWindow.readerName);
            Common.SetAppSetting("ReaderModel", MainWindow.readerModel);
            Common.SetAppSetting("Power", MainWindow.readerPower);
            Common.SetAppSetting("RSSI", MainWindow.readerRSSI);
            Common.SetAppSetting("Timeout", MainWindow.readerTimeout);

            Common.SetAppSetting("ServerIP", MainWindow.serverIP);
            Common.SetAppSetting("ServerPort", MainWindow.serverPort);
            Common.SetAppSetting("ServerLogin", MainWindow.serverLogin);

            this.Close();
        }

        /// <summary>
        /// Normalises a model name to the internal form with a "Reader" suffix. Null or whitespace
        /// is returned unchanged, names already ending in "Reader" pass through, the
        /// mobile-terminal label maps to "TCPReader", and "Nordic" becomes "NordicReader".
        /// </summary>
        public static string GetReaderType(string readerModel)
        {
            if (string.IsNullOrWhiteSpace(readerModel))
                return readerModel;
            else if (readerModel.EndsWith("Reader"))
                return readerModel;
            else if (readerModel.Equals("Moбильный терминал"))
                return "TCPReader";
            else
                return readerModel + "Reader";
        }
        
    }
}
