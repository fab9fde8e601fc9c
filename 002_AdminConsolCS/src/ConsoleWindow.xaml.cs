/*
 * Drives the console's main window. On load it reads the console settings, wraps the communication
 * service, shows its state and event log, and opens the RFID client's XML configuration in the
 * editor. When the server's configuration file is known, it also lists the physical readers,
 * subscribes to every logical reader and inserts incoming tags at the top of the list. Server
 * callbacks refresh the reader list or the state text, and buttons start or stop the service and
 * open the database, reader and tag windows. On close the edited configuration is saved and the
 * service helper disposed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using AdminConsolCS.Common;
using AdminConsolCS.UserControls;
using AdminConsolCS.Windows;
using MELMERO.CommunicationClient.Interfaces;
using RFIDTools.XMLConfig;

namespace AdminConsolCS
{
    /// <summary>
    /// Окно консоли: служба сервера коммуникаций и его база данных, редактор конфигурации,
    /// физические считыватели, метки от считывателей, фильтры и журнал событий
    /// </summary>
    public partial class ConsoleWindow : Window
    {
        private CommServiceHelper server;
        private XMLConfigParameters config;
        private readonly ObservableCollection<RFIDMessageTagData> tags = new ObservableCollection<RFIDMessageTagData>();

        public ConsoleWindow()
        {
            InitializeComponent();
            // The close command is a static shared by every PhysicalEditWindow, so it is set here,
            // before any such window is opened from a button; Escape triggers it.
            PhysicalEditWindow.CloseWindowRoutedCommand = new RoutedUICommand("Закрыть", "CloseWindow", typeof(PhysicalEditWindow), new InputGestureCollection { new KeyGesture(Key.Escape) });
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Helpers.GetAppSettings("MELMERO.CommunicationServer.Properties.Settings", ref MainWindow.options);
            server = new CommServiceHelper();
            ShowState();
            lvEventLog.ItemsSource = server.EventLog.Entries;

            var client = new ServiceHelper(ServiceType.WCFClientRFID);
            // Without the RFID client's configuration file the editor gets no data context, and
            // config stays null, so nothing is saved on close.
            if (File.Exists(client.ConfigFile))
            {
                config = new XMLConfigParameters(new FileInfo(client.ConfigFile));
                configEditor.DataContext = config.ConfigurationObject;
            }

            // Both reader-change callbacks reload the whole list, whatever changed; the subscribe
            // callback rereads the service state through the dispatcher.
            CallBacks.callbackAddReaderEventHandler = changed => RefreshReaders();
            CallBacks.callbackPhReaderChangesEventHandler = changed => RefreshReaders();
            CallBacks.callbackSubscribeEventHandler = started => Dispatcher.Invoke(new Action(ShowState));
            // Without a server configuration file there are no readers to list, so the reader list
            // and tag subscription are skipped.
            if (string.IsNullOrEmpty(CommServiceHelper.ConfigFile)) return;

            RefreshReaders();
            lvTags.ItemsSource = tags;
            try
            {
                var readerClient = ReaderController.Instance.Client;
                readerClient.OnMessageEvent += (s, message) =>
                {
                    var tag = message as RFIDMessageTagData;
                    // Non-tag messages are ignored; each tag insert is queued to the dispatcher
                    // because the collection is bound to lvTags, and index 0 keeps the newest tag
                    // on top.
                    if (tag != null) Dispatcher.BeginInvoke(new Action(() => tags.Insert(0, tag)));
                };
                // Several antennas can belong to one logical reader, so names are de-duplicated
                // and each is subscribed once; for example, antennas 1 and 2 of reader A give one
                // Subscribe("A").
                foreach (string reader in ReaderController.Instance.Antennas.Select(antenna => antenna.LogicalName).Distinct())
                    readerClient.Subscribe(reader);
            }
            catch (Exception ex)
            {
                MainWindow.ErrorMessageLog(ex, MethodBase.GetCurrentMethod());
            }
        }

        // State holds what was last assigned, so it is read from the service before it is used
        private void ShowState()
        {
            if (server.IsInstalled) server.State = server.GetCommunicationServiceStatus();
            txbServiceState.Text = server.Description + ": " + server.State;
        }

        private void RefreshReaders()
        {
            ReaderController.Instance.Load();
            lbReaders.ItemsSource = ReaderController.Instance.PhysicalReaders;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (config != null) config.Save();
            if (server != null) server.Dispose();
        }

        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            // State is refreshed before and after Start, so the text shows what the service
            // reports at each step.
            ShowState();
            server.Start();
            ShowState();
        }

        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            ShowState();
            server.Stop();
            ShowState();
        }

        private void btnDBSettings_Click(object sender, RoutedEventArgs e)
        {
            var settings = new DBSettings(CommServiceHelper.DBObj);
            var window = new Window { Title = "База данных", Content = settings, Owner = this, SizeToContent = SizeToContent.WidthAndHeight };
            settings.ConnectionEvent += (s, isCreate) => AlertWindow.Show(settings.Result, "База данных");
            settings.CloseEvent += (s, isClose) => window.Close();
            window.ShowDialog();
        }

        private void btnAddReader_Click(object sender, RoutedEventArgs e)
        {
            new PhysicalEditWindow { Owner = this }.ShowDialog();
        }

        private void btnEditReader_Click(object sender, RoutedEventArgs e)
        {
            // One selected reader opens the editor for that reader, and several open it for the
            // whole list; with none selected nothing happens.
            var selected = lbReaders.SelectedItems.Cast<PhysicalReader>().ToList();
            if (selected.Count == 0) return;
            (selected.Count == 1 ? new PhysicalEditWindow(selected[0]) : new PhysicalEditWindow(selected)).ShowDialog();
        }

        private void btnReaderOptions_Click(object sender, RoutedEventArgs e)
        {
            var reader = lbReaders.SelectedItem as PhysicalReader;
            if (reader == null) return;
            try
            {
                // Errors from creating, filling or showing the window are logged and shown in a
                // message window.
                var window = new ReaderOptionsWin(reader) { Owner = this };
                window.SetData();
                window.ShowDialog();
            }
            catch (Exception ex)
            {
                MainWindow.ErrorMessage(ex, MethodBase.GetCurrentMethod());
            }
        }

        private void btnEditTag_Click(object sender, RoutedEventArgs e)
        {
            var tag = lvTags.SelectedItem as RFIDMessageTagData;
            if (tag != null) new EditTagWin(tag, ReaderController.Instance.Client) { Owner = this }.Show();
        }
    }
}
