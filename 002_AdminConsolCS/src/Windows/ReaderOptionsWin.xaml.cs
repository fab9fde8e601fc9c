/*
 * Loads a reader's antenna settings into the window's combo boxes and queues a memory-bank command
 * to the reader manager when Save is pressed. SetData reads two XML documents from the reader and
 * merges their per-antenna power units, giving the rospec entry precedence over the config entry
 * for the same antenna. It then fills the power, sensitivity, session and antenna lists and
 * selects the antenna with the highest transmit power. Selecting an antenna makes
 * cbxAnt_SelectionChanged look up that antenna's unit and select its power, sensitivity and
 * session, so units and powers must be filled before any antenna is selected. SetData and SaveData
 * need Reader, which only the PhysicalReader constructor sets.
 */
using MELMERO.CommunicationClient.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace AdminConsolCS.Windows
{
    /// <summary>
    /// Interaction logic for ReaderOptionsWin.xaml
    /// </summary>
    public partial class ReaderOptionsWin : Window
    {
        private string configFile;
        private string rospecFile;
        /// <summary>
        /// One entry per antenna in the config file; each entry comes from the rospec file when it
        /// has that antenna.
        /// </summary>
        private PowerUnit[] units;
        /// <summary>
        /// Items of cbxPower, matched by key against a unit's Power.
        /// </summary>
        private Dictionary<int, int> powers;
        private Dictionary<int, int> sensitivities;
        private List<AntennaInfo> antennasInfo;

        private PhysicalReader _reader;
        public PhysicalReader Reader
        {
            get { return _reader; }
            set { _reader = value; }

        }

        private string _readerName;
        public string ReaderName
        {
            get { return _readerName; }
            set { _readerName = value; }

        }

        public ReaderOptionsWin()
        {
            InitializeComponent();
        }

        public ReaderOptionsWin(string readerName)
        {
            InitializeComponent();
            _readerName = readerName;
        }

        public ReaderOptionsWin(PhysicalReader reader)
        {
            InitializeComponent();
            _readerName = reader.Name;
            Reader = reader;
            // Sets the reader as the window's DataContext.
            this.DataContext = reader;
        }

        public void SetData()
        {
            configFile = Reader.GetConfigFile();
            rospecFile = Reader.GetRospecFile();
            PowerUnit[] puR = XMLDealer.GetPowerUnits(rospecFile);
            PowerUnit[] puC = XMLDealer.GetPowerUnits(configFile);

            units = new PowerUnit[puC.Length];
            for (int i = 0; i < puC.Length; i++)
            {
                // For example, config antennas 1 and 2 with rospec antenna 2 give units[0] from
                // config and units[1] from rospec.
                PowerUnit puWithPower = puR.Where(a => a.Antenna == puC[i].Antenna).FirstOrDefault() ?? puC[i];
                units [i] = puWithPower;
            }

            uint maxAntennasCount = Reader.GetMaxAntennas();
            // Antenna numbers run from 1 to the reader's maximum, whatever antennas the XML lists.
            var antList = new uint[maxAntennasCount];
            for (int i = 0; i < antList.Length; i++)
            {
                antList[i] = (uint)i + 1;
            }

            antennasInfo = new List<AntennaInfo>((int)maxAntennasCount);
            for (int i = 0; i < units.Length; i++)
            {
                antennasInfo.Add(new AntennaInfo()
                {
                    Antenna = units[i].Antenna,
                    Tx = units[i].Power,
                    Rx = units[i].PowerRx,
                    ChannelIndex = units[i].ChannelIndex,
                    Session = units[i].Session
                });
            }

            // If a lookup throws, an empty dictionary is used so the window still loads, with an
            // empty list.
            try
            {
                powers = Reader.GetTransmitPowerIndexes();
            }
            catch
            {
                powers = new Dictionary<int, int>();
            }
            
            try
            {
                sensitivities = Reader.GetReceiverSensitivityIndexes();
            }
            catch
            {
                sensitivities = new Dictionary<int, int>();
            }
            

            cbxPower.ItemsSource = powers;
            cbxSens.ItemsSource = sensitivities.Keys.Select(x => x);
            // Each session name loses its first eight characters, the same trim
            // cbxAnt_SelectionChanged applies, so the strings match.
            cbxSession.ItemsSource = Enum.GetNames(typeof(LlrpSession)).Select(x => x.Substring(8));
            cbxAnt.ItemsSource = antList;
            // Max throws when no units were read. Ties go to the first unit: powers 20, 30, 30
            // select the second unit's antenna.
            int maxpower = units.Select(x => x.Power).Max();
            var maxpu = units.FirstOrDefault(y => y.Power == maxpower);
            // Setting the selection raises cbxAnt_SelectionChanged, which fills the other three
            // combo boxes.
            cbxAnt.SelectedItem = antList.SingleOrDefault(z => z == maxpu.Antenna);

            Title = string.Format("{0}  {1}:{2}", Reader.AdapterType.ToString(), Reader.IP, Reader.Port);
            txbName.Text = string.Format("{0}:{1}", Reader.IP, Reader.Port);
            txbDescr.Text = string.Format("{0}", Reader.Description);
            txbType.Text = Reader.AdapterType.ToString();
        }

        public void SaveData()
        {
            // The command is only queued on the reader; the reader manager picks it up by
            // ReceiverName.
            var command = new RFIDCommandSetActiveMemBanks()
            {
                MemBanks = new List<MemBank> { (MemBank)2 },

                ComandReceiver = RFIDComandReceiver.RFIDPhysicalReader,
                ReceiverName = Reader.Name
            };
            Reader.CommandQueue.Enqueue(command);
        }

        private void cbxAnt_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ComboBox)
            {
                var cbx = sender as ComboBox;
                if(cbx != null)
                {
                    // A null selection converts to 0, which matches no unit.
                    int ant = Convert.ToInt32(cbx.SelectedItem);
                    var pwu = units.SingleOrDefault(x => x.Antenna == ant);
                    try
                    {
                        // powers keys are unique, so at most one pair matches; with none, the
                        // default pair is selected. A missing unit makes pwu null, and the empty
                        // catch leaves the selection as it was.
                        var p = powers.SingleOrDefault(y => y.Key == pwu.Power);
                        cbxPower.SelectedItem = p;
                    }
                    catch { }
                    try
                    {
                        var s = sensitivities.Keys.SingleOrDefault(z => z == pwu.PowerRx);
                        cbxSens.SelectedItem = s;
                    }
                    catch { }

                    try
                    {
                        // Enum.GetName returns null for an undefined session, so Substring throws
                        // and the catch keeps the previous selection.
                        string session = Enum.GetName(typeof(LlrpSession), pwu.Session).Substring(8);
                        cbxSession.SelectedItem = session;
                    }
                    catch { }

                }
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnConfig_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void cbxSession_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void cbxPower_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void cbxSens_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
           SaveData();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // After closing, SetData and SaveData would throw, because Reader and the lists are
            // cleared.
            Reader = null;
            units = null;
            powers = null;
            sensitivities = null;
            antennasInfo = null;
        }
    }
}
