/*
 * Gathers the strings the user interface shares: captions, file dialog filters, icon file names
 * and a pack URI format for images.
 */
namespace AdapterConsole
{
    using System;
    using System.Management;

    public class Utils
    {
        public const string str_driverCaption = "Универсальный драйвер RFID";

        public const string str_start = "Старт";

        public const string str_stop = "Стоп";

        public const string str_open = "Открыть";

        public const string str_cancel = "Отмена";

        public const string str_exit = "Выход";

        public const string str_help = "Справка";

        public const string str_menuCaption = "Драйвер RFID";

        /// <summary>
        /// Filter pairs are description|pattern: the first pair lists only .key files, the second
        /// lists all files.
        /// </summary>
        public const string str_keyFileDlg = "key files (*.key)|*.key|All files (*.*)|*.*";

        public const string str_txtFileDlg = "txt files (*.txt)|*.txt|All files (*.*)|*.*";

        public const string icoStopFile = "ERFIDred.ico";

        public const string icoStartFile = "ERFIDgreen.ico";

        public const string icoFile = "MELMERO.ico";

        /// <summary>
        /// The {0} slot takes an icon name such as icoFile, giving a resource URI inside the pics
        /// folder of the AdapterManager assembly.
        /// </summary>
        public const string resourcePicsUriString = "pack://application:,,,/AdapterManager;component/pics/{0}";
        /// <summary>
        /// Static rather than const, because a method call builds its value and a const cannot hold
        /// one.
        /// </summary>
        public static string str_company = "Компания \"RALTAZA\"" + System.Char.ConvertFromUtf32(169);
    }
}
