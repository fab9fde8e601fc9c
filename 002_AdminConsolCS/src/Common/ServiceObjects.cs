using System.Collections.Generic;
using System.Net;

namespace AdminConsolCS.Common
{
    /// <summary>
    /// Адрес сервера коммуникаций и порты его служб публикации, подписки и команд
    /// </summary>
    public class NetObject
    {
        public IPAddress IPAddress { get; set; }

        public int PortPub { get; set; }

        public int PortSub { get; set; }

        public int PortCmd { get; set; }
    }

    /// <summary>
    /// Настройки почтовых уведомлений сервера коммуникаций
    /// </summary>
    public class MailObject
    {
        public bool SendMail { get; set; }

        public string MailServerName { get; set; }

        public string MailServerPort { get; set; }

        public string MailUser { get; set; }

        public string MailPassword { get; set; }

        public string MailFrom { get; set; }

        public List<string> MailTo { get; } = new List<string>();
    }
}
