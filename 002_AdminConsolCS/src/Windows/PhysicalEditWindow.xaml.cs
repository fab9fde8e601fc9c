/*
 * Runs a WPF dialog in one of three modes: adding a physical reader, editing one, or editing the
 * description of several. Each constructor hands Init a reader list, or none, and the list's size
 * picks the mode. Init fills the type combos from two static lists built once from
 * ReaderController.AccessDic, and Window_Loaded then shows the fields for that mode. btnAdd_Click
 * checks the input, registers or updates readers through ReaderController, writes config files and
 * closes. Window_Closed undoes the xPortal remapping that Init made on the edited reader and
 * raises a change callback, while the selection handlers keep models, port and IP in step with the
 * chosen types.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MELMERO.CommunicationClient.Interfaces;
using AdminConsolCS.Common;
using MemBank = MELMERO.CommunicationClient.Interfaces.MemBank;

#endregion

namespace AdminConsolCS.Windows
{
    /// <summary>
    ///     Логика взаимодействия для PhysicalEditWindow.xaml
    /// </summary>
    public partial class PhysicalEditWindow : Window
    {
        /// <summary>
        /// The single reader being edited, set by Init only when it receives exactly one reader; it
        /// is null in add and group modes. Init and btnAdd_Click change this object in place.
        /// </summary>
        private PhysicalReader reader;
        /// <summary>
        /// Readers for group editing, set only when Init receives more than one; btnAdd_Click
        /// changes only their descriptions.
        /// </summary>
        private List<PhysicalReader> readers;
        /// <summary>
        /// True only when Init gets no list; it picks the add branch in btnAdd_Click and the add
        /// callback in Window_Closed.
        /// </summary>
        private bool isAdd;
        /// <summary>
        /// Display texts for cbxMemBank. Index 0 (bank1) and index 1 (bank2) map to readOpSpec1 and
        /// readOpSpec2 in cbxMemBank_SelectionChanged.
        /// </summary>
        private const string bank1 = "Банк памяти 1";
        private const string bank2 = "Банк памяти 2";

        /// <summary>
        /// Static, so every window instance shares these lists; SetTypeLists fills each one only
        /// while it is empty, which keeps repeated windows from adding duplicates. listAdapterTypes
        /// feeds cbxType and listTypes feeds cbxPhysicalType.
        /// </summary>
        private static List<ReaderTypeEnum> listAdapterTypes = new List<ReaderTypeEnum>();
        private static List<ReaderTypeEnum> listTypes = new List<ReaderTypeEnum>();

        /// <summary>
        /// Bound in Init to ExecutedCloseWindowCommand and CanExecuteCloseWindow, so running this
        /// command closes the window.
        /// </summary>
        public static RoutedUICommand CloseWindowRoutedCommand;

        /// <summary>
        /// Defaults to loopback. cbxType_SelectionChanged copies it into the IP box for TCPReader
        /// and IERReader, and warns while it is still 127.0.0.1.
        /// </summary>
        public System.Net.IPAddress CommServerIP = System.Net.IPAddress.Parse("127.0.0.1");

        /// <summary>
        ///     Иницилизируем окно для добавления
        /// </summary>
        public PhysicalEditWindow()
        {
            // With no list, Init takes the add branch.
            InitializeComponent();
            Init();
        }

        /// <summary>
        ///     Иницилизируем окно для редактирования одного считывателя
        /// </summary>
        /// <param name="reader">считываетель</param>
        public PhysicalEditWindow(PhysicalReader reader)
        {
            InitializeComponent();
            // Wrapping the reader in a one-item list sends Init into its single-edit branch.
            Init(new List<PhysicalReader> {reader});
        }

        /// <summary>
        ///     Иницилизируем для групового редактирования
        /// </summary>
        /// <param name="readers">считыватели</param>
        public PhysicalEditWindow(IEnumerable<PhysicalReader> readers)
        {
            InitializeComponent();
            // The sequence is copied into a new list, and its count decides the mode: one item
            // gives single editing, two or more give group editing.
            Init(new List<PhysicalReader>(readers));
        }

        /// <summary>
        /// Antenna count passed to ReaderController.AddConfigsFile. It starts at 4 and changes only
        /// when ant1_Checked parses a radio button's content.
        /// </summary>
        private int antNum = 4;

        /// <summary>
        /// Настраивает тип считывателей, которых можно настраивать.
        /// </summary>
        private bool isSetTypeLists = false;
        /// <summary>
        /// Splits the AccessDic keys into two lists. LLRPReader, when present, lands in both lists,
        /// and ImpinjXPortalReader lands in neither, so xPortal is reached only through a model
        /// choice.
        /// </summary>
        private void SetTypeLists()
        {
            if (listAdapterTypes.Count == 0)
            {
                foreach (var readerAccess in ReaderController.AccessDic)
                {
                    // Adapter types are every key except these five vendor types.
                    if (readerAccess.Key != ReaderTypeEnum.MotorolaReader
                        && readerAccess.Key != ReaderTypeEnum.ImpinjReader
                        && readerAccess.Key != ReaderTypeEnum.IntermecReader
                        && readerAccess.Key != ReaderTypeEnum.ImpinjXPortalReader
                        && readerAccess.Key != ReaderTypeEnum.AlienReader)
                    {
                        listAdapterTypes.Add(readerAccess.Key);
                    }
                }
            }
            
            if (listTypes.Count == 0)
            {
                foreach (var readerAccess in ReaderController.AccessDic)
                {
                    // Physical types are only these five keys, and only those that AccessDic
                    // actually contains.
                    if (readerAccess.Key == ReaderTypeEnum.MotorolaReader
                        || readerAccess.Key == ReaderTypeEnum.IntermecReader
                        || readerAccess.Key == ReaderTypeEnum.ImpinjReader
                        || readerAccess.Key == ReaderTypeEnum.LLRPReader
                        || readerAccess.Key == ReaderTypeEnum.AlienReader
                        )
                        listTypes.Add(readerAccess.Key);
                }
            }
            isSetTypeLists = true;
        }

        /// <summary>
        ///     Инициализирует окно при запуске
        /// </summary>
        /// <param name="readersList">список считывателей для редактирования</param>
        private void Init(List<PhysicalReader> readersList = null)
        {
            // register the close window command
            CommandBindings.Add(new CommandBinding(CloseWindowRoutedCommand, ExecutedCloseWindowCommand,
                CanExecuteCloseWindow));
            // Fills the shared type lists before any combo is bound to them.
            if (!isSetTypeLists) SetTypeLists();
            cbxType.DataContext = listAdapterTypes;
            try
            {
                // No list means add mode: the connection mode defaults to TCP, and the physical
                // type starts unselected.
                if (readersList == null)
                {
                    isAdd = true;
                    // An empty listAdapterTypes makes this index throw; the catch below reports it
                    // and the window stays open.
                    cbxType.SelectedItem = listAdapterTypes[0];
                    this.cbxTypeMode.DataContext = new List<ReaderConnectType>()
                    {
                        ReaderConnectType.TCP,
                        ReaderConnectType.COM
                    };
                    cbxTypeMode.SelectedIndex = 0;
                    cbxPhysicalType.DataContext = listTypes;
                    // Index -1 leaves no physical type chosen, so btnAdd_Click rejects an add
                    // until the user picks one while this combo is visible.
                    cbxPhysicalType.SelectedIndex = -1;

                    // The model combo stays hidden until cbxPhysicalType_SelectionChanged picks a
                    // type that has models.
                    cbxModels.Visibility = Visibility.Collapsed;
                    labelModels.Visibility = Visibility.Collapsed;
                }
                else if (readersList.Count == 1)
                {
                    reader = readersList[0];

                    /// Если считыватель при загрузке был настоящим Impinj xPortal
                    if (reader.AdapterType == ReaderTypeEnum.ImpinjXPortalReader)
                    {
                        reader.AdapterType = ReaderTypeEnum.LLRPReader;
                        reader.Type = ReaderTypeEnum.ImpinjReader;
                        reader.ModelName = Models.Impinj_R640_xPortal;

                        this.cbxModels.DataContext = new List<Models>()
                        {
                            Models.Impinj_R,
                            Models.Impinj_R640_xPortal,
                            Models.XArray
                        };
                        cbxModels.SelectedValue = reader.ModelName;
                    }

                    // выбор количества портов
                    if (reader.AdapterType == ReaderTypeEnum.LLRPReader)
                    {

                        if (reader.Type == ReaderTypeEnum.MotorolaReader)
                        {
                            this.cbxModels.DataContext = new List<Models>()
                            {
                                Models.Motorola_7400,
                                Models.Motorola_9500
                            };
                        }
                        else if (reader.Type == ReaderTypeEnum.ImpinjReader)
                        {
                            this.cbxModels.DataContext = new List<Models>()
                            {
                                Models.Impinj_R,
                                Models.Impinj_R640_xPortal,
                                Models.XArray
                            };
                        }
                        try
                        {
                            // Only 1, 2, 4, 8, 16 and 32 check a button; any other value leaves
                            // all of them unchecked and antNum at 4.
                            switch (reader.PowersNum)
                            {
                                case 1:
                                    ant1.IsChecked = true;
                                    break;
                                case 2:
                                    ant2.IsChecked = true;
                                    break;
                                case 4:
                                    ant4.IsChecked = true;
                                    break;
                                case 8:
                                    ant8.IsChecked = true;
                                    break;
                                case 16:
                                    ant16.IsChecked = true;
                                    break;
                                case 32:
                                    ant32.IsChecked = true;
                                    break;
                            }
                        }
                        catch
                        {
                        }
                    }

                    // Set after the model list is assigned, so the value can match an item; for a
                    // remapped xPortal reader this selects Impinj_R640_xPortal.
                    cbxModels.SelectedValue = reader.ModelName;
                    // reader is already set here, so cbxType_SelectionChanged, when it runs, fills
                    // the port from reader.Port and not from the type's default port.
                    cbxType.SelectedValue = reader.AdapterType;
                    // For Nordic the modes are plain strings, and COM is chosen when the reader
                    // name contains "COM" in any case. For example, a name of "com3" becomes
                    // "COM3", which selects index 1.
                    if (reader.AdapterType == ReaderTypeEnum.NordicReader)
                    {
                        this.cbxTypeMode.ItemsSource = new List<string>() { "TCP", "COM"};
                        if (reader.Name.ToUpper().Contains("COM"))
                        {
                            cbxTypeMode.SelectedIndex = 1;
                        }
                        else
                        {
                            cbxTypeMode.SelectedIndex = 0;
                        }
                    }
                    cbxPhysicalType.DataContext = listTypes;
                    cbxPhysicalType.SelectedValue = reader.Type;
                }
                else if (readersList.Count > 1)
                {
                    // Group mode binds no combos beyond cbxType; Window_Loaded hides the
                    // per-reader fields.
                    readers = readersList;
                }
            }
            catch (Exception ex)
            {
                // Any failure during setup is reported through MainWindow.ErrorMessage, and the
                // window still opens with what was set so far.
                MainWindow.ErrorMessage(ex, MethodInfo.GetCurrentMethod());
            }
        }

        /// <summary>
        ///     Инициализация полей в момент загрузки окна
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Memory bank controls start at bank 1, with status at "Выключен" (off).
            cbxMemBank.ItemsSource = new List<string>(){ bank1, bank2 };
            cbxMemBank.SelectedIndex = 0;

            mbStatus1.ItemsSource = new List<string> { "Выключен", "Включен" };
            mbStatus1.SelectedIndex = 0;

            mbs1.ItemsSource = Enum.GetValues(typeof(MemBank));
            // Selects the third value in the order Enum.GetValues returns for MemBank.
            mbs1.SelectedIndex = 2;

            if (!isAdd)
            {
                this.btnAdd.Content = "Изменить";
                this.Title = "Изменение физических считывателей...";
            }

            // Group mode hides the type, IP and port inputs and lists each non-null reader as one
            // "IP:Port" line in a read-only box.
            if (readers != null)
            {
                cbxType.Visibility = Visibility.Collapsed;
                label3.Visibility = Visibility.Collapsed;
                txbIPAddress.Visibility = Visibility.Collapsed;
                txbPort.Visibility = Visibility.Collapsed;

                tbxIPPortList.Visibility = Visibility.Visible;
                tbxIPPortList.IsReadOnly = true;

                var sb = new StringBuilder();
                for (var i = 0; i < readers.Count; i++)
                {
                    var radGeneral = readers[i];
                    if (radGeneral == null) continue;
                    sb.Append(string.Format("{0}:{1}\n", radGeneral.IP, radGeneral.Port));
                }
                tbxIPPortList.Text = sb.ToString();
            }
            else if (reader != null)
            {
                // Single edit locks the adapter type and the IP, so only the port and the
                // description can change there.
                cbxType.SelectedValue = reader.AdapterType;
                cbxType.IsEnabled = false;
                txbIPAddress.Text = reader.IP;
                txbIPAddress.IsEnabled = false;
                tbxDescription.Text = reader.Description;
                txbPort.Text = reader.Port.ToString();
            }
        }

        /// <summary>
        ///     Обработчик кнопки - Добавить/Изменить
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            var description = tbxDescription.Text;
            int? port = null;
            var adapterType = ReaderTypeEnum.NullReader;
            var model = Models.NoModel;
            // The port, type and model are checked only for add and single edit. Group edit keeps
            // port null, adapterType as NullReader and model as NoModel.
            if (isAdd || reader != null)
            {
                int temp;
                // Text that int.TryParse rejects, such as an empty box, stops the save with an
                // alert.
                if (!int.TryParse(txbPort.Text, out temp))
                {
                    AlertWindow.Show("Некорректный порт");
                    return;
                }
                port = temp;
                if (string.IsNullOrEmpty(cbxType.Text))
                {
                    AlertWindow.Show("Не выбран тип считывателя!");
                    return;
                }
                // A model is required only while the model combo is visible.
                if (cbxModels.Visibility == Visibility.Visible &&
                    string.IsNullOrWhiteSpace(cbxModels.Text))
                {
                    AlertWindow.Show("Не выбрана модель считывателя!");
                    return;
                }
                adapterType = (ReaderTypeEnum)cbxType.SelectedItem;
                /// Если мы сохраняем Impinj  xPortal
                if (reader != null && reader.AdapterType == ReaderTypeEnum.ImpinjXPortalReader)
                {
                    adapterType = ReaderTypeEnum.ImpinjXPortalReader;
                    reader.Type = adapterType;
                }
                
                // With no model selected, the reader is saved as NoModel, and the default branches
                // below apply.
                if (cbxModels != null && cbxModels.SelectedItem != null)
                    model = (Models) cbxModels.SelectedItem;
                else
                    model = Models.NoModel;
            }
            // Add mode also requires an IP, and a physical type whenever that combo is shown.
            if (isAdd)
            {
                if (string.IsNullOrEmpty(txbIPAddress.Text))
                {
                    AlertWindow.Show("Не задан IP.");
                    return;
                }
                if (cbxPhysicalType.Visibility == Visibility.Visible && cbxPhysicalType.SelectedValue == null)
                {
                    AlertWindow.Show("Не выбран физический тип считывателя!");
                    return;
                }
                var host = txbIPAddress.Text;

                // The registered type comes from the model first. For example, an LLRP adapter
                // with the XArray model registers XArrayReader, and with Impinj_R it registers
                // LLRPReader.
                var t = ReaderTypeEnum.ZeroReader;
                switch (model)
                {
                    case Models.Impinj_R640_xPortal:
                        t = ReaderTypeEnum.ImpinjXPortalReader;
                        break;
                    case Models.XArray:
                        t = ReaderTypeEnum.XArrayReader;
                        break;
                    default:
                        t = adapterType;
                        break;
                }

                // The reader is registered before its config files are written, and its host is
                // recorded as ReaderController.selectedIP.
                ReaderController.Instance.AddPhysicalReader(host, port, t, description);
                ReaderController.selectedIP = host;
                // в зависимости от выбранной модели создаем или не создаем конфигурационные xml
                if (cbxPhysicalType.Visibility == Visibility.Visible)
                {
                    var type = (ReaderTypeEnum) cbxPhysicalType.SelectedValue;
                    ReaderController.AddConfigsFile(type, model, host, antNum,
                        XMLDealer.GetIsReplaceConfig());
                }
                else
                {
                    /// если физический считыватель был выделен, то добавляем его в конфиг.ксмл 
                    if (cbxPhysicalType != null && cbxPhysicalType.SelectedValue != null)
                        adapterType = (ReaderTypeEnum) cbxPhysicalType.SelectedValue;
                    var dd = (ReaderTypeEnum) cbxType.SelectedItem;
                    switch (dd)
                    {
                        // These three adapter types receive the connection mode text ("TCP" or
                        // "COM") instead of a model.
                        case ReaderTypeEnum.NordicReader:
                        case ReaderTypeEnum.RoyalRayReader:
                        case ReaderTypeEnum.ThingMagicReader:
                            ReaderController.AddConfigFile(dd, cbxTypeMode.SelectedValue.ToString(), host,
                                XMLDealer.GetIsReplaceConfig());
                            break;
                        default:
                            ReaderController.AddConfigFile(dd, model, host, XMLDealer.GetIsReplaceConfig());
                            break;
                    }

                }
            }
            else if (readers != null)
            {
                // Group edit copies the one description to every non-null reader and updates each
                // one separately.
                for (var i = 0; i < readers.Count; i++)
                {
                    var rad = readers[i];
                    if (rad == null) continue;
                    rad.Description = description;
                    ReaderController.Instance.UpdatePhReader(rad);
                }
            }
            else if (reader != null)
            {
                // Single edit overwrites the description, port and model, then derives the adapter
                // type from the model in the same way as add mode.
                reader.Description = description;
                reader.Port = port;
                reader.ModelName = model;

                switch (reader.ModelName)
                {
                    case Models.Impinj_R640_xPortal:
                        reader.AdapterType = ReaderTypeEnum.ImpinjXPortalReader;
                        break;
                    case Models.XArray:
                        reader.AdapterType = ReaderTypeEnum.XArrayReader;
                        break;
                    default:
                        reader.AdapterType = (ReaderTypeEnum)cbxType.SelectedItem;
                        break;
                }

                // UpdatePhReader is called before reader.Type is changed below.
                ReaderController.Instance.UpdatePhReader(reader);

                // в зависимости от выбранной модели создаем или не создаем конфигурационные xml
                if (cbxPhysicalType.Visibility == Visibility.Visible)
                {
                    // The physical type is resolved like the add-mode type, but it falls back to
                    // the physical combo and not the adapter combo.
                    var type = ReaderTypeEnum.ZeroReader;
                    switch (model)
                    {
                        case Models.Impinj_R640_xPortal:
                            type = ReaderTypeEnum.ImpinjXPortalReader;
                            break;
                        case Models.XArray:
                            type = ReaderTypeEnum.XArrayReader;
                            break;
                        default:
                            type = (ReaderTypeEnum) cbxPhysicalType.SelectedValue;
                            break;
                    }

                    reader.Type = type;

                    // Configs are rewritten only when the resolved type differs from the adapter
                    // type. For example, LLRP with Impinj differs and is written, while LLRP with
                    // LLRP is not.
                    if (adapterType != type)
                        ReaderController.AddConfigsFile(type, model, reader.IP,
                            antNum, XMLDealer.GetIsReplaceConfig());
                }
            }
            // Closing leads to Window_Closed, which raises the refresh callback.
            Close();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Runs on every close, including Cancel, because Init may have remapped an xPortal reader
        /// in place even when nothing was saved.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            // если до сохранения изменений считыватеь был xPortal
            if (reader != null && reader.AdapterType == ReaderTypeEnum.LLRPReader &&
                reader.Type == ReaderTypeEnum.ImpinjReader && reader.ModelName == Models.Impinj_R640_xPortal)
            {
                reader.AdapterType = ReaderTypeEnum.ImpinjXPortalReader;
                reader.Type = ReaderTypeEnum.ImpinjXPortalReader;
            }

            // сообщаем компонентам, что данные о ридерах обновились
            if (isAdd)
            {
                AdminConsolCS.Common.CallBacks.callbackAddReaderEventHandler(true);
            }
            else
            {
                AdminConsolCS.Common.CallBacks.callbackPhReaderChangesEventHandler(true);
            }
        }

        private void ExecutedCloseWindowCommand(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        private void CanExecuteCloseWindow(object sender, CanExecuteRoutedEventArgs e)
        {
            // The close command is always available, and marking it handled stops the query from
            // bubbling further.
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// A new physical type clears and hides the model list. Only Motorola and Impinj show it
        /// again, each with its own models, so any other type leaves the model unset.
        /// </summary>
        private void cbxPhysicalType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count <= 0) return;
            cbxModels.DataContext = null;
            cbxModels.Visibility = Visibility.Collapsed;
            labelModels.Visibility = Visibility.Collapsed;
            switch ((ReaderTypeEnum) e.AddedItems[0])
            {
                case ReaderTypeEnum.MotorolaReader:
                    cbxModels.DataContext = new List<Models>()
                    {
                        Models.Motorola_7400,
                        Models.Motorola_9500
                    };
                    cbxModels.Visibility = Visibility.Visible;
                    labelModels.Visibility = Visibility.Visible;
                    break;
                case ReaderTypeEnum.ImpinjReader:
                    cbxModels.DataContext = new List<Models>()
                    {
                        Models.Impinj_R,
                        Models.Impinj_R640_xPortal,
                        Models.XArray
                    };
                    cbxModels.Visibility = Visibility.Visible;
                    labelModels.Visibility = Visibility.Visible;
                    break;
            }
        }


        /// <summary>
        /// A new adapter type hides the models and fills the port from the type's
        /// ReaderDefaultPortAttribute, which is keyed by connection type.
        /// </summary>
        private void cbxType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count <= 0) return;
            cbxModels.Visibility = Visibility.Collapsed;
            labelModels.Visibility = Visibility.Collapsed;
            var added = (ReaderTypeEnum) e.AddedItems[0];

            var axs = added.GetAttribute<ReaderDefaultPortAttribute>().Value;
            ReaderConnectType readerConnectType = ReaderConnectType.TCP;

            // The connection mode is read only while its combo is visible, otherwise TCP.
            // Enum.Parse on the text works both for enum items and for the "TCP"/"COM" strings
            // used for Nordic.
            if (this.cbxTypeMode!=null && this.cbxTypeMode.Visibility == Visibility.Visible)
              readerConnectType =  this.cbxTypeMode == null || this.cbxTypeMode.SelectedValue == null
                ? ReaderConnectType.TCP
                : (ReaderConnectType) Enum.Parse(typeof (ReaderConnectType), this.cbxTypeMode.SelectedValue.ToString());

            // When editing, the reader's own port wins over the type's default port.
            txbPort.Text = reader == null ? axs[readerConnectType].ToString() : reader.Port.ToString();

            // For LLRP, the models show only when Motorola or Impinj is already chosen as the
            // physical type.
            if (added == ReaderTypeEnum.LLRPReader)
            {
                if (cbxPhysicalType.SelectedItem != null)
                {
                    switch ((ReaderTypeEnum) cbxPhysicalType.SelectedItem)
                    {
                        case ReaderTypeEnum.MotorolaReader:
                            cbxModels.Visibility = Visibility.Visible;
                            labelModels.Visibility = Visibility.Visible;
                            break;
                        case ReaderTypeEnum.ImpinjReader:
                            cbxModels.Visibility = Visibility.Visible;
                            labelModels.Visibility = Visibility.Visible;
                            break;
                        default:
                            cbxModels.Visibility = Visibility.Collapsed;
                            labelModels.Visibility = Visibility.Collapsed;
                            break;
                    }
                }
            }
            else if (added == ReaderTypeEnum.TCPReader || added == ReaderTypeEnum.IERReader)
            {
                if (CommServerIP.ToString().Equals("127.0.0.1"))
                    AlertWindow.Show("Сервер коммуникаций должен иметь адрес отличный от localhost(127.0.0.1).",
                        "Внимание");
                txbIPAddress.Text = CommServerIP.ToString();
            }
        }

        /// <summary>
        /// Switching TCP and COM refills the port with the default for that mode, unless an
        /// existing reader is being edited.
        /// </summary>
        private void CbxTypeMode_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selected = (ReaderTypeEnum)cbxType.SelectedValue;
            var axs = selected.GetAttribute<ReaderDefaultPortAttribute>().Value;
            var readerConnectType =
                (ReaderConnectType)
                    Enum.Parse(typeof (ReaderConnectType), this.cbxTypeMode.SelectedValue.ToString());
            txbPort.Text = reader == null ? axs[readerConnectType].ToString() : reader.Port.ToString();
        }

        /// <summary>
        /// Lets through only Back, Delete and the top-row digit keys D0 to D9; every other key,
        /// numeric keypad digits included, is marked handled and dropped.
        /// </summary>
        private void tbxAntNum_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Back) return;
            if (e.Key == Key.Delete) return;
            if (e.Key != Key.D0 &&
                e.Key != Key.D1 &&
                e.Key != Key.D2 &&
                e.Key != Key.D3 &&
                e.Key != Key.D4 &&
                e.Key != Key.D5 &&
                e.Key != Key.D6 &&
                e.Key != Key.D7 &&
                e.Key != Key.D8 &&
                e.Key != Key.D9)
                e.Handled = true;
        }

        /// <summary>
        /// Takes the antenna count from the checked radio button's text, e.g. content "8" sets
        /// antNum to 8. Content that does not parse, or a sender that is not a RadioButton, leaves
        /// antNum unchanged.
        /// </summary>
        private void ant1_Checked(object sender, RoutedEventArgs e)
        {
            var rb = sender as RadioButton;
            try
            {
                antNum = int.Parse(rb.Content.ToString());
            }
            catch
            {
            }
        }

        /// <summary>
        /// Index 0 shows readOpSpec1 and index 1 shows readOpSpec2, each hiding the other; index -1
        /// changes neither.
        /// </summary>
        private void cbxMemBank_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbxMemBank.SelectedIndex == 0)
            {
                readOpSpec1.Visibility = Visibility.Visible;
                readOpSpec2.Visibility = Visibility.Collapsed;
            }
            if (cbxMemBank.SelectedIndex == 1)
            {
                readOpSpec2.Visibility = Visibility.Visible;
                readOpSpec1.Visibility = Visibility.Collapsed;
            }
            // обновляем интерфейс
            spMemBanks.UpdateLayout();
            readOpSpec1.UpdateLayout();
            readOpSpec2.UpdateLayout();
            mainGrid.UpdateLayout();
        }


    }
}
