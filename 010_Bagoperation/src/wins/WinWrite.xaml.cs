/*
 * Rewrites the EPC code of one RFID tag through a logical reader on the communication server. The
 * caller supplies the current tag code, a ServiceManager whose IsStart flag gates each attempt,
 * the antenna count and the reader name. The window prefills the old code; on Write it builds a
 * write-tag command, sends it through a lazily created HTTP client and reports the outcome in
 * tbMessage.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Bagoperation.common;
using MELMERO.CommunicationClient.Interfaces;
using MELMERO.CommunicationClient;

namespace Bagoperation.wins
{
    /// <summary>
    /// Логика взаимодействия для WinWrite.xaml
    /// </summary>
    public partial class WinWrite : Window
    {
        private string rfid;
        private ServiceManager manager;
        private uint ants;
        private string readerName;
        /// <summary>
        /// Holds antenna numbers 1 through ants and is filled by the four-argument constructor, so
        /// for ants = 3 it is {1, 2, 3}. With ants equal to 0 it stays empty.
        /// </summary>
        private List<ushort> antList = new List<ushort>();
        public WinWrite()
        {
            InitializeComponent();
        }
        public WinWrite(string rfid, ServiceManager manager, uint ants, string readerName)
        {
            InitializeComponent();
            this.rfid = rfid;
            this.manager = manager;
            this.ants = ants;
            this.readerName = readerName;
            for (int i = 1; i <= ants; i++)
            {
                antList.Add((ushort)i);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            tbxRfid.Text = rfid;
        }

        private void btnWrite_Click(object sender, RoutedEventArgs e)
        {
            tbMessage.Dispatcher.Invoke(new Action(() => { tbMessage.Text = "Запись..."; }));
            WriteClick();
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        MELMERO.CommunicationClient.Client client;
        /// <summary>
        /// The checks run in order: server running, new code entered, old code entered. The first
        /// one that fails shows its message and stops before any command is sent.
        /// </summary>
        private void WriteClick()
        {
            if (!manager.IsStart)
            {
                tbMessage.Dispatcher.Invoke(new Action(() => { tbMessage.Text = "Нет связи с сервером"; }));
                return;
            }
            string hex = null;
            tbxNewRfid.Dispatcher.Invoke(new Action(() => { hex = tbxNewRfid.Text; }));
            if (String.IsNullOrWhiteSpace(hex))
            {
                tbMessage.Dispatcher.Invoke(new Action(() => { tbMessage.Text = "Необходимо укзать новый код метки"; }));
                return;
            }
            string rfid_ = null;
            tbxNewRfid.Dispatcher.Invoke(new Action(() => { rfid_ = tbxRfid.Text; }));
            if (String.IsNullOrWhiteSpace(rfid_))
            {
                tbMessage.Dispatcher.Invoke(new Action(() => { tbMessage.Text = "Необходимо укзать код метки для записи"; }));
                return;
            }
            // Targets the tag whose current code is rfid_ and writes hex into its EPC bank, on
            // every listed antenna of the named logical reader.
            RFIDCommandWriteTag cmd = new RFIDCommandWriteTag()
            {
                ReaderAntennas = antList,
                HEXData = hex,
                ReceiverName = readerName,
                ComandReceiver = RFIDComandReceiver.RFIDLogicalReader,
                TagBank = MemBank.EPC,
                RfidTagToSeek = rfid_
            };
            // The client is created on the first write and reused for later writes from this
            // window.
            if(client == null)
                client = new MELMERO.CommunicationClient.Client(ProtocolType.HTTP);
            RFIDCommandResult res = client.ExecCommand(this, cmd);

            // A null result is reported as a possible loss of contact with the reader. A non-null
            // result with IsOK false shows its Status.
            if (res != null)
            {
                if (res.IsOK)
                {
                    tbMessage.Dispatcher.Invoke(new Action(() => { tbMessage.Text = "Метка успешно перезаписана"; }));
                }
                else
                {
                    tbMessage.Dispatcher.Invoke(new Action(() => { tbMessage.Text = "Не удалось записать. " + res.Status; }));
                }
            }
            else
            {
                tbMessage.Dispatcher.Invoke(new Action(() => { tbMessage.Text = "Не удалось записать. Возможно нет связи со считывателем."; }));
            }
        }
    }
}
