/*
 * Loads a message file through GetRootElement, which yields either a container or a single
 * message, and prints each message's header and the accounting objects of its lines.
 */
using System;
using System.IO;
using System.Linq;
using RFIDTools.SerializedObjects;

namespace Examples
{
    // exchange FILE.xml : parses an exchange message file (Контейнер or Сообщение) and prints its messages.
    static class ExchangeExample
    {
        public static int Run(string[] args)
        {
            string status;
            var root = SerializedZensarioObject.GetRootElement(new FileInfo(args[0]), out status);
            if (root == null)
            {
                Console.WriteLine("not an exchange message: " + status);
                return 1;
            }
            // Both root kinds are brought to one message array, a single message as an array of
            // one, so the same loop prints them.
            var messages = root is XMLCommandContainer
                ? ((XMLCommandContainer)root).CommandContainer.Сообщение
                : new[] { (типСообщение)root.SerializedObject };
            foreach (var message in messages)
            {
                // Optional values are printed only when their Specified flag is set, since an
                // unset enum field still holds its first member.
                Console.WriteLine("message " + message.НомерСообщения + ": " + message.ВидСообщения +
                    (message.КлассДокументаSpecified ? ", " + message.КлассДокумента : "") +
                    (string.IsNullOrEmpty(message.НомерДокумента) ? "" : ", document " + message.НомерДокумента) +
                    (message.СтатусSpecified ? ", " + message.Статус : ""));
                // Absent lines or objects become empty arrays so the loops simply skip them.
                foreach (var line in message.СтрокиДокумента ?? new Строка[0])
                    foreach (var unit in line.ОбъектУчета ?? new ОбъектУчета[0])
                        Console.WriteLine("  " + EmunSerializer.GetOperationTypeName(line.Операция) + " " + unit.ID + " " + unit.ИнвНомер +
                            (unit.СтатусSpecified ? " " + unit.Статус : ""));
            }
            return 0;
        }
    }
}
