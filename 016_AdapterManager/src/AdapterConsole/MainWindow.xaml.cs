/*
 * The window mostly lives as a tray icon. Loading builds the icon's menu, creates the
 * ServiceManager around the icon and hides the window. Closing only hides it again unless the Exit
 * item set the exit flag first; then the icon and manager are disposed and the application shuts
 * down. The two buttons open modal dialogs owned by this window that share the same manager.
 */
namespace AdapterConsole
{
    using System.ComponentModel;
    using System.Windows;
    using AdapterManager;
    using Forms = System.Windows.Forms;

    /// <summary>
    /// Окно драйвера в трее: значок с меню Старт, Стоп, Открыть, Выход, Справка управляет службой
    /// сервера через ServiceManager; окно открывает проверку считывателя и данные клиента
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The icon is visible from construction, before Window_Loaded gives it a menu.
        /// </summary>
        private readonly Forms.NotifyIcon notifyIcon = new Forms.NotifyIcon { Text = Utils.str_menuCaption, Visible = true };
        /// <summary>
        /// Null until Window_Loaded. The menu handlers read it only when clicked, after it has been
        /// assigned.
        /// </summary>
        private ServiceManager manager;
        private bool exit;

        public MainWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            notifyIcon.ContextMenu = new Forms.ContextMenu(new[]
            {
                new Forms.MenuItem(Utils.str_start, async (s, a) => await manager.Start()),
                new Forms.MenuItem(Utils.str_stop, async (s, a) => await manager.Stop()),
                new Forms.MenuItem(Utils.str_open, (s, a) => Show()),
                new Forms.MenuItem(Utils.str_exit, (s, a) => { exit = true; Close(); }),
                new Forms.MenuItem(Utils.str_help, (s, a) => MessageBox.Show(Utils.str_driverCaption + "\n" + Utils.str_company, Utils.str_help))
            });
            notifyIcon.DoubleClick += (s, a) => Show();
            manager = new ServiceManager(notifyIcon);
            manager.ChangeNotifyIcon();
            Hide();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Only the Exit menu item sets exit, so the title-bar close button and other close
            // requests just hide the window.
            if (!exit)
            {
                // закрытое окно остается в трее
                e.Cancel = true;
                Hide();
                return;
            }
            // The icon is disposed so it disappears from the tray before shutdown.
            notifyIcon.Dispose();
            manager.Dispose();
            Application.Current.Shutdown();
        }

        private void btnTestReader_Click(object sender, RoutedEventArgs e)
        {
            new WinTestReader(manager) { Owner = this }.ShowDialog();
        }

        private void btnClientID_Click(object sender, RoutedEventArgs e)
        {
            new WinClientID(manager) { Owner = this }.ShowDialog();
        }
    }
}
