using System;
using System.Collections.Generic;
using System.Reflection;
using AdminConsolCS.Common;
using AdminConsolCS.Windows;

namespace AdminConsolCS
{
    /// <summary>
    /// Общее для окон консоли: ее настройки и вывод ошибок (в журнал и окном сообщения)
    /// </summary>
    internal static class MainWindow
    {
        /// <summary>
        /// Настройки консоли (раздел MELMERO.CommunicationServer.Properties.Settings ее файла конфигурации)
        /// </summary>
        internal static Dictionary<string, List<string>> options = new Dictionary<string, List<string>>();

        internal static void ErrorMessage(Exception ex, MethodBase method)
        {
            ErrorMessageLog(ex, method);
            AlertWindow.Show(ex.Message, "Ошибка");
        }

        internal static void ErrorMessage(string message)
        {
            Helpers.WriteLog(message);
            AlertWindow.Show(message, "Ошибка");
        }

        internal static void ErrorMessageLog(Exception ex, MethodBase method)
        {
            Helpers.WriteLog(string.Format("{0}.{1}: {2}", method == null || method.DeclaringType == null ? "" : method.DeclaringType.Name, method == null ? "" : method.Name, ex));
        }
    }
}
