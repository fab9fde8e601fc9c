/*
 * Defines the WPF application class, the code-behind part of a partial class that handles
 * dispatcher exceptions.
 */
namespace AdapterConsole
{
    using System.Windows;
    using System.Windows.Threading;

    /// <summary>
    /// Логика взаимодействия для App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
        }
    }
}
