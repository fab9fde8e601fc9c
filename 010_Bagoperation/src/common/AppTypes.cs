/*
 * Shared types for the bag-operation window: the values of its state machine, the outcomes of a
 * reader check, a base for XAML value converters, Win32 imports for finding a window and bringing
 * it forward, and a helper that posts an operator tag and a bag tag over HTTP. HttpHelper reads
 * the server address, port, login and password from static fields of MainWindow, so those fields
 * must be filled before SendPost is called.
 */
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Data;
using System.Windows.Markup;

namespace Bagoperation.common
{
    /// <summary>
    /// Состояния автомата приложения: ожидание метки оператора, считывание мешка, отправка в АС УМСИ
    /// </summary>
    internal enum AppState
    {
        Default,
        WaitRead,
        Read,
        Send
    }

    /// <summary>
    /// Результат проверки считывателя
    /// </summary>
    public enum AsyncStatus
    {
        OK,
        ServerFailed,
        ReaderFailed,
        NoLicenseForReader
    }

    /// <summary>
    /// Конвертер, который XAML берет как расширение разметки: один экземпляр на тип
    /// </summary>
    public abstract class ConverterBase<T> : MarkupExtension, IValueConverter where T : class, new()
    {
        /// <summary>
        /// Held per closed type: a static field of a generic class is separate for each T, so every
        /// XAML use of one converter type shares one instance.
        /// </summary>
        private static T converter;

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Creates T on the first call and hands back that same object on every later call.
            return converter ?? (converter = new T());
        }

        public abstract object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);

        public virtual object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converters built on this base convert one way only: a two-way binding that reaches
            // ConvertBack throws unless the subclass overrides it.
            throw new NotSupportedException();
        }
    }

    internal enum ShowWindowCommands : int
    {
        /// <summary>
        /// The numbers are the nCmdShow codes that ShowWindow takes, so they cannot be renumbered.
        /// </summary>
        Show = 5,
        Restore = 9,
    }

    internal static class NativeMethods
    {
        /// <summary>
        /// FindWindow imported under another name, with its class-name argument typed as IntPtr so
        /// callers can pass IntPtr.Zero and match on the caption alone.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
        internal static extern IntPtr FindWindowByCaption(IntPtr zeroOnly, string lpWindowName);

        [DllImport("user32.dll")]
        internal static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// Returns the id of the thread that created the window; passing IntPtr.Zero as processId
        /// skips the process id.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern uint GetWindowThreadProcessId(IntPtr hWnd, IntPtr processId);

        [DllImport("user32.dll")]
        internal static extern bool AttachThreadInput(uint idAttach, uint idAttachTo, bool fAttach);

        [DllImport("user32.dll")]
        internal static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        internal static extern bool ShowWindow(IntPtr hWnd, ShowWindowCommands nCmdShow);

        [DllImport("user32.dll")]
        internal static extern bool IsIconic(IntPtr hWnd);
    }

    /// <summary>
    /// Отправка выдачи/приема мешка в АС УМСИ: POST на http://ServerIP:ServerPort/ с метками оператора
    /// и мешка, под логином и паролем из настроек
    /// </summary>
    internal class HttpHelper
    {
        /// <summary>
        /// On success returns true with the server's response body in status; on any exception
        /// returns false with the exception message in status, so the caller always gets text to
        /// show.
        /// </summary>
        internal bool SendPost(string operatorTag, string bagTag, ref string status)
        {
            try
            {
                using (var web = new WebClient { Encoding = Encoding.UTF8 })
                {
                    web.Credentials = new NetworkCredential(MainWindow.serverLogin, MainWindow.serverPassword);
                    web.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    // Builds the body as a form: tags "A 1" and "B&2" become
                    // "operator=A%201&bag=B%262", and a null tag is sent as an empty value.
                    status = web.UploadString("http://" + MainWindow.serverIP + ":" + MainWindow.serverPort + "/",
                        "operator=" + Uri.EscapeDataString(operatorTag ?? "") + "&bag=" + Uri.EscapeDataString(bagTag ?? ""));
                }
                return true;
            }
            catch (Exception ex)
            {
                status = ex.Message;
                return false;
            }
        }
    }
}
