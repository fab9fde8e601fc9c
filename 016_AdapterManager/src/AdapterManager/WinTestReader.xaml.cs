/*
 * Dialog that checks one reader through the running adapter service. The user picks a model loaded
 * from the ConnectOptions settings and an address, and the Test button asks
 * ServiceManager.TestReaderAsync for a status. The window keeps a static SettingsOptions,
 * recreated on every load. Its string properties feed the test, and its ReaderModel list gets a
 * placeholder at index 0 that blocks testing. Results appear in tbMessage in colour. When the
 * reader responds, the serial number from ServiceManager.curReaderLicense can be appended to a
 * text file. Closing the dialog also closes and clears the static ServiceManager.client.
 */
using AdapterConsole;
using AsyncStatus = Bagoperation.common.AsyncStatus;
using System;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;

namespace AdapterManager
{
    /// <summary>
    /// Окно для проверки считывателя
    /// </summary>
    public partial class WinTestReader : Window
    {
        /// <summary>
        /// параметры подключения считывателя
        /// </summary>
        public static SettingsOptions settings;

        /// <summary>
        /// Null when the parameterless constructor is used; btnTest_Click calls TestReaderAsync on
        /// it.
        /// </summary>
        private ServiceManager manager;

        /// <summary>
        /// Конструктор
        /// </summary>
        public WinTestReader()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Конструктор
        /// </summary>
        public WinTestReader(ServiceManager manager)
        {
            InitializeComponent();
            this.manager = manager;
        }


        /// <summary>
        /// Окно загружено
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Recreated on each load, so the model list is read again from the config.
            settings = new SettingsOptions();
            settings.Load();
            // Insert edits the loaded ReaderModel list in place, putting the placeholder at index
            // 0, which btnTest_Click rejects. If ReaderModel is absent from the config, the insert
            // goes into a list that is thrown away.
            settings.ReaderModel.Insert(0, "Модель...");
            // Clearing DataContext first forces the bindings to re-evaluate against the new
            // instance, even when the same object is assigned.
            cmbReaderModel.DataContext = null;
            cmbReaderModel.DataContext = settings;
            cmbReaderModel.SelectedIndex = 0;
            // Set before the rebinding below, because ReaderAddressStr raises no PropertyChanged
            // and the text box would not pick up a later assignment.
            settings.ReaderAddressStr = "AUTO";
            tbReaderAddress.DataContext = null;
            tbReaderAddress.DataContext = settings;
        }


        /// <summary>
        /// кнопка Закрыть
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Releases the shared service client. Any error while closing it is ignored, so
                // the window still closes.
                if (AdapterConsole.ServiceManager.client != null)
                {
                    AdapterConsole.ServiceManager.client.Close();
                    AdapterConsole.ServiceManager.client = null;
                }
            }
            catch
            {

            }
            this.Close();
        }

        /// <summary>
        /// Изменение выбранного в списке значения
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbReaderModel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }


        /// <summary>
        /// индикация запроса
        /// </summary>
        /// <param name="v"></param>
        private void WaitBar(bool v)
        {
            this.IsEnabled = !v;
            Mouse.OverrideCursor = v ? Cursors.Wait : Cursors.Arrow;
        }

        /// <summary>
        /// Кнопка "Проверка"
        /// Проверка работоспособности выбранного считывателя
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void btnTest_Click(object sender, RoutedEventArgs e)
        {
            // Index 0 is the placeholder inserted on load, so nothing is tested until a real model
            // is chosen.
            if (cmbReaderModel.SelectedIndex == 0)
            {
                return;
            }

            // The handler already runs on the UI thread, so Invoke applies this update at once,
            // before the await below.
            tbMessage.Dispatcher.Invoke(new Action(() =>
                {
                    tbMessage.Foreground = new SolidColorBrush
                        (Colors.Black);
                    tbMessage.Text = "Проверка считывателя...";
                })
            );

            // Model names become reader types, e.g. "Nordic" gives "NordicReader". The address is
            // "AUTO" from load unless the user edited it.
            string readerType = Common.GetReaderType(settings.ReaderModelStr);
            string readerAddressStr = settings.ReaderAddressStr;

            AsyncStatus status;
            // Disables the window while awaiting. The finally block re-enables it even when
            // TestReaderAsync throws; the exception then leaves this async void handler.
            WaitBar(true);
            try
            {
                status = await manager.TestReaderAsync(readerType, readerAddressStr);
            }
            finally
            {
                WaitBar(false);
            }

            // OK and NoLicenseForReader both mean the reader responded, so in either case the name
            // and serial from curReaderLicense are shown in green.
            if (status == AsyncStatus.OK || status == AsyncStatus.NoLicenseForReader)
            {
                tbMessage.Dispatcher.Invoke(new Action(() =>
                    {
                        tbMessage.Foreground = new SolidColorBrush
                            (Colors.Green);
                        tbMessage.Text = string.Format("Считыватель {0} {1}.{2}Серийный номер {3}.",
                                                        readerType,
                                                        AdapterConsole.ServiceManager.curReaderLicense.Name,
                                                        Environment.NewLine,
                                                        AdapterConsole.ServiceManager.curReaderLicense.Serial);
                    }));

                // The save prompt appears only when the reported license name equals the address
                // string from the dialog.
                if (AdapterConsole.ServiceManager.curReaderLicense.Name.Equals(readerAddressStr))
                {
                    var mbr = System.Windows.MessageBox.Show("Сохранить данные для лицензии в файл?",
                                                    "Универсальный драйвер RFID",
                                                    MessageBoxButton.YesNo);
                    if (mbr == MessageBoxResult.Yes)
                    {
                        System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
                        dlg.InitialDirectory = Directory.GetCurrentDirectory();
                        dlg.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
                        // There is no overwrite prompt because the serial is appended.
                        // AppendAllText creates the file if it is absent, and each serial starts
                        // on a new line.
                        dlg.OverwritePrompt = false;
                        dlg.FileName = System.IO.Path.Combine(dlg.InitialDirectory, "SerialNumbersRFID.txt");
                        if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            string strFile = dlg.FileName;
                            File.AppendAllText(strFile, Environment.NewLine + AdapterConsole.ServiceManager.curReaderLicense.Serial);
                            strFile = null;
                        }
                        dlg = null;
                    }
                }

            }
            else if (status == AsyncStatus.ReaderFailed)
            {
                tbMessage.Dispatcher.Invoke(new Action(() =>
                {
                    tbMessage.Foreground = new SolidColorBrush
                        (Colors.Red);
                    tbMessage.Text = "Нет данных для лицензии. " + Environment.NewLine + 
                                        "Не удалось запустить считыватель.";
                }));
            }
            else if (status == AsyncStatus.ServerFailed)
            {
                // Any status not matched by these branches leaves the in-progress message showing.
                tbMessage.Dispatcher.Invoke(new Action(() =>
                {
                    tbMessage.Foreground = new SolidColorBrush
                        (Colors.Red);
                    tbMessage.Text = "Нет данных для лицензии. " + Environment.NewLine + 
                                        "Адаптер MELMERO не запущен.";
                }));
            }
        }
    }
}
