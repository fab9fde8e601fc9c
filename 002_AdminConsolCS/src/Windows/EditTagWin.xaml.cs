/*
 * Runs a WPF dialog that reads, writes or locks one RFID tag through a physical reader, using the
 * tag data it is given and its own communication client. Window_Loaded fills the mode,
 * memory-bank, lock-state and reader lists and shows the tag and antenna. btnExecute_Click turns
 * the chosen mode description back into a TagEditMode and calls ReadClick, WriteClick or
 * LockClick. Each of these checks that the server is online, builds a command from the current
 * control values, runs it with client.ExecCommand and puts the outcome in the result box. The
 * inMBank value set at construction decides whether the tag box shows the TID or the EPC, and how
 * the target tag is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MELMERO.CommunicationClient;
using System.ComponentModel;
using MELMERO.CommunicationClient.Interfaces;

namespace AdminConsolCS.Windows
{
    public partial class EditTagWin : Window
    {
        #region ' FIELDS '

        /// <summary>
        /// Tag data the dialog works on; Window_Loaded and the command builders read its TID,
        /// RfidTag, Antenna and Reader, and Window_Closing sets it to null.
        /// </summary>
        internal RFIDMessageTagData message;
        /// <summary>
        /// Client that sends the commands; the window creates it, and Window_Closing closes it and
        /// clears it.
        /// </summary>
        internal Client client;

        /// <summary>
        /// Bank the tag is identified by; EPC unless the three-argument constructor passes another
        /// one, and TID switches the tag box and the search key.
        /// </summary>
        MemBank inMBank = MemBank.EPC;

        #endregion

        #region ' CONSTRUCTORS '
        public EditTagWin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ' Конструктор
        /// </summary>
        /// <param name="message"></param>
        /// <param name="client"></param>
        public EditTagWin(RFIDMessageTagData message, Client client)
        {
            InitializeComponent();

            this.message = message;
            // The window uses a Client it creates itself over HTTP, which is why Window_Closing
            // can close it.
            this.client = new Client(ProtocolType.HTTP);
        }

        public EditTagWin(RFIDMessageTagData message, Client client, MemBank mbank)
        {
            InitializeComponent();
            this.message = message;
            this.client = new Client(ProtocolType.HTTP);
            inMBank = mbank;

            // Only the TID case changes the label; every other bank keeps the label from the XAML.
            if (mbank == MemBank.TID)
            {
                tagName.Text = "Метка (TID)";
            }

        }


        #endregion

        #region ' METHODS '

        /// <summary>
        /// ' При загрузке окна
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Mode list items are the Description texts of TagEditMode, in enum order, so
            // cmbMode_SelectionChanged and btnExecute_Click must match on these texts to recover
            // the mode.
            List<string> modesDesc = new List<string>();
            foreach (TagEditMode t in Enum.GetValues(typeof(TagEditMode)))
            {
                string descr = ((System.ComponentModel.DescriptionAttribute)Common.Helpers.GetAttribute<DescriptionAttribute>(t))
                    .Description;
                modesDesc.Add(descr);
            }
            this.cmbMode.DataContext = modesDesc;
            this.cmbMode.SelectedIndex = 0;

            // Memory-bank items are the MemBank values themselves; later code turns SelectedValue
            // back into a MemBank with Enum.Parse on its string form.
            this.membank.DataContext = Enum.GetValues(typeof(MemBank));
            this.membank.SelectedIndex = 0;

            // A leading placeholder puts LockPrivilege names from index 1 on, so LockClick can
            // treat index 0 (or -1, nothing selected) as no lock type chosen.
            List<string> lst = new List<string> { "Отсутствует" };

            string[] items = Enum.GetNames(typeof(LockPrivilege));
            foreach (var s in items) lst.Add(s);
            this.lockstate.DataContext = lst;
            this.lockstate.SelectedIndex = 0;

            // In TID mode the tag box shows the TID, otherwise the EPC held in RfidTag.
            tag.Text = inMBank == MemBank.TID ? message.TID : message.RfidTag;
            antenna.Text = message.Antenna;
            // Reader choices are the distinct IPs of every antenna whose LogicalName equals the
            // message's reader name, for example two antennas on one IP give a single entry.
            var result = ReaderController.Instance.Antennas
                  .Where(x => x.LogicalName.Equals(message.Reader))
                  .Select(y => y.IP).Distinct();
            if (result != null)
            {
                this.phreader.DataContext = result;
                this.phreader.SelectedIndex = 0;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void cmbMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Finds the enum value whose Description equals the selected text; if none matches,
            // the mode stays Read.
            var names = Enum.GetValues(typeof(TagEditMode));
            TagEditMode mode = TagEditMode.Read;
            foreach (TagEditMode t in names)
            {
                string descr = ((System.ComponentModel.DescriptionAttribute)Common.Helpers.GetAttribute<DescriptionAttribute>(t))
                    .Description;
                if (descr.Equals(this.cmbMode.SelectedValue))
                    mode = t;
            }
            // The window's DataContext becomes the bare TagEditMode value each time the mode
            // changes.
            DataContext = mode;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Closing the client here ends its connection when the dialog closes; both references
            // are then cleared.
            if (client != null)
                client.Close();
            client = null;
            message = null;
        }
        /// <summary>
        /// ' Получить сообщение для записи
        /// </summary>
        /// <param name="message"></param>
        internal void SetMessage(RFIDMessageTagData message)
        {
            this.message = message;

            // A null message is stored, but the tag and antenna boxes keep their earlier text.
            if (message == null) return;
            tag.Text = inMBank == MemBank.TID ? message.TID : message.RfidTag;
            antenna.Text = message.Antenna;
        }

        /// <summary>
        /// ' Щелчок по кнопке "Выполнить"
        /// </summary>
        private void btnExecute_Click(object sender, RoutedEventArgs e)
        {
            // Same description-to-mode lookup as cmbMode_SelectionChanged; it is repeated here so
            // the action always follows the current combo text.
            var names = Enum.GetValues(typeof(TagEditMode));
            TagEditMode mode = TagEditMode.Read;
            foreach (TagEditMode t in names)
            {
                string descr = ((System.ComponentModel.DescriptionAttribute)Common.Helpers.GetAttribute<DescriptionAttribute>(t))
                    .Description;
                if (descr.Equals(this.cmbMode.SelectedValue))
                    mode = t;
            }

            // A mode that matches none of the three cases does nothing.
            switch (mode)
            {
                case TagEditMode.Read:
                    ReadClick();
                    break;
                case TagEditMode.Write:
                    WriteClick();
                    break;
                case TagEditMode.Lock:
                    LockClick();
                    break;
            }
        }

        /// <summary>
        /// ' Выполнить блокировку метки
        /// </summary>
        private void LockClick()
        {
            // Without a server connection, no command is sent and only a message is shown.
            if (!client.isServerOnline)
            {
                result.Text = "Нет связи с сервером";
                return;
            }

            // Index 0 is the placeholder and -1 means no selection, so both stop here before
            // Enum.Parse could fail on the placeholder text.
            int typelock = lockstate.SelectedIndex;
            if (typelock <= 0)
            {
                result.Text = "Не указан тип блокировки";
                return;
            }

            // Maps the chosen bank to the lock field: KillPassword and any bank not listed (such
            // as All) lock the access password, while EPC, TID and User lock their own fields.
            MemBank bank = (MemBank)Enum.Parse(typeof(MemBank), membank.SelectedValue.ToString());
            LockDataField payload = LockDataField.AccessPassword;
            switch (bank)
            {
                case MemBank.KillPassword:
                    payload = LockDataField.AccessPassword;
                    break;
                case MemBank.EPC:
                    payload = LockDataField.EPC;
                    break;
                case MemBank.TID:
                    payload = LockDataField.TID;
                    break;
                case MemBank.User:
                    payload = LockDataField.UserData;
                    break;
            }

            // The selected text is a LockPrivilege name taken from Enum.GetNames, so parsing it
            // gives back the same enum value.
            LockPrivilege lockPrivilege =
                (LockPrivilege)Enum.Parse(typeof(LockPrivilege), lockstate.SelectedValue.ToString());

            // In TID mode the tag box holds the TID, so the tag is searched by the message's EPC;
            // otherwise by whatever EPC text is in the tag box.
            RFIDCommandLockTag command = new RFIDCommandLockTag
            {
                ReceiverName = phreader.SelectedValue.ToString(),
                ComandReceiver = RFIDComandReceiver.RFIDPhysicalReader,
                RfidTagToSeek = inMBank == MemBank.TID ? message.RfidTag : tag.Text,
                LockPassword = lockpass.Text.Trim(),
                ReaderAntenna = antenna.Text.Trim(),
                Payloads =
                                new List<LockPayload>
                                {
                                    new LockPayload { DataField = payload, Privilege = lockPrivilege }
                                }
            };

            // ExecCommand is given the window as its first argument; a null result is reported as
            // a likely loss of the reader connection.
            RFIDCommandResult rslt = client.ExecCommand(this, command);

            if (rslt != null)
            {
                // A result that is not OK shows its Status, or "N/A" when Status is null.
                result.Text = rslt.IsOK
                                  ? "Блокировка успешно выполнена"
                                  : "Возникли ошибки - " + (rslt.Status ?? "N/A");
            }

            else
            {
                result.Text = "Не удалось выполнить блокировку. Возможно нет связи со считывателем.";
            }
        }

        /// <summary>
        /// ' Выполнить запись в метку
        /// </summary>
        private void WriteClick()
        {
            if (!client.isServerOnline)
            {
                this.result.Text = "Нет связи с сервером.";
                return;
            }

            RFIDCommand command = null;
            // In TID mode the tag is addressed by its TID through a write-list command, because
            // the tag box then shows the TID and not an EPC.
            if (inMBank == MemBank.TID)
            {
                command = new RFIDCommandWriteListTags
                {
                    ReaderAntenna = antenna.Text,
                    ReceiverName = phreader.SelectedValue.ToString(),
                    ComandReceiver = RFIDComandReceiver.RFIDPhysicalReader,
                    AccessPassword = string.IsNullOrWhiteSpace(lockpass.Text) ? "00000000" : lockpass.Text,
                    Tags = new List<WriteData>
                {
                    new WriteData
                    {
                        // ushort.Parse throws when the antenna text is not a whole number from 0
                        // to 65535, so a bad antenna value stops the write with an exception.
                        Antenna = ushort.Parse(antenna.Text),
                        Target = new TagMemBankInfo
                        {
                            MemBank =inMBank,
                            HEXData = message.TID
                        },
                        Data = new TagMemBankInfo
                        {
                            MemBank = (MemBank)Enum.Parse(typeof(MemBank), this.membank.SelectedValue.ToString()),
                            HEXData = hex.Text
                        }
                    }
                }
                };

            }

            else
            {
                // Otherwise the tag is sought by the EPC in the tag box, and the hex text is
                // written to the selected bank on the one given antenna.
                command = new RFIDCommandWriteTag()
                                     {
                                         ReaderAntennas = new List<ushort> { ushort.Parse(antenna.Text) },
                                         ReaderAntenna = antenna.Text.Trim(),
                                         HEXData = hex.Text,
                                         ReceiverName = phreader.SelectedValue.ToString(),
                                         ComandReceiver = RFIDComandReceiver.RFIDPhysicalReader,
                                         TagBank = (MemBank)Enum.Parse(typeof(MemBank), membank.SelectedValue.ToString()),
                                         RfidTagToSeek = tag.Text
                                     };
            }

            // The local result hides the result text box field, so this.result is used below for
            // the UI.
            RFIDCommandResult result = client.ExecCommand(this, command);
            if (result != null)

            {

                if (result is RFIDCommandGeneralErrorResult)
                {
                    // Status is shown when present; a null Status is reported as an unknown error,
                    // probably a reader timeout.
                    this.result.Text = result.Status ?? "Неизвестная ошибка, вероятно истекло время ожидания ответа от считывателя";
                }
                else
                {
                    this.result.Text = result.Status ?? "Неизвестная ошибка, вероятно истекло время ожидания ответа от считывателя";

                }

            }

            else
            {
                this.result.Text = "Не удалось записать. Возможно нет связи со считывателем.";
            }
        }

        /// <summary>
        /// ' Выполнить чтение метки
        /// </summary>
        private void ReadClick()
        {
            if (!client.isServerOnline)
            {
                result.Text = "Нет связи с сервером.";
                return;
            }

            // The tag is found the same way as in LockClick: the message's EPC in TID mode, the
            // tag-box text otherwise.
            RFIDCommandReadTag rfidCommand = new RFIDCommandReadTag()
                                                 {
                                                     ReceiverName = phreader.SelectedValue.ToString(),
                                                     ComandReceiver = RFIDComandReceiver.RFIDPhysicalReader,
                                                     TagBank = (MemBank)Enum.Parse(typeof(MemBank), membank.SelectedValue.ToString()),
                                                     RfidTagToSeek = inMBank == MemBank.TID ? message.RfidTag : tag.Text,
                                                     ReaderAntenna = antenna.Text.Trim()
                                                 };


            // Worked values: EPC bank gives AddressRead 2 and ByteCount 0; KillPassword gives
            // AddressRead 0 and ByteCount 8; every other bank gives 0 and 0.
            rfidCommand.AddressRead = rfidCommand.TagBank == MemBank.EPC ? 2 : 0;
            rfidCommand.ByteCount = rfidCommand.TagBank == MemBank.KillPassword ? 8 : 0;
            RFIDCommandResult rslt = client.ExecCommand(this, rfidCommand);
            if (rslt != null)
            {

                // A general-error result only carries Status, so it is shown before any cast to
                // RFIDCommandReadTagResult.
                if (rslt is RFIDCommandGeneralErrorResult)
                {
                    result.Text = rslt.Status;
                }
                else if (rfidCommand.TagBank == MemBank.All)
                {
                    // Reading All lists one line for each memory bank (name and hex), then one
                    // line for each business data entry (name and value).
                    RFIDCommandReadTagResult rdata = (RFIDCommandReadTagResult)rslt;
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    foreach (TagMemBankInfo memBank in rdata.AllMemBanks.MemBankData)
                    {
                        sb.Append(string.Format("Банк памяти: {0} HEX: {1}{2}", memBank.MemBank.ToString(),
                                                memBank.HEXData, Environment.NewLine));
                    }
                    foreach (BusinessDataInfo bData in rdata.BusinessData.MemBankData)
                    {
                        sb.Append(string.Format("{0}: {1}{2}", bData.Name,
                                                bData.Data, Environment.NewLine));
                    }
                    result.Text = sb.ToString();
                }
                else
                {
                    // A single-bank read shows the status, the bank name and the returned hex on
                    // separate lines.
                    result.Text = string.Format("{0}\nБанк памяти: {1}\nHEX: {2}", rslt.Status,
                                                    rfidCommand.TagBank.ToString(),
                                                    ((RFIDCommandReadTagResult)rslt).HEXData);
                }
            }
            else
            {
                // A null result means no reply came back through the client.
                result.Text = "Не удалось прочитать. Возможно нет связи со считывателем.";
            }


        }

        #endregion
    }
}
