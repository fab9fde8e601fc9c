/*
 * Appends messages to a log file off the caller's thread. Write queues each message and starts a
 * worker task when none is running, and the worker drains the shared queue into the file. Text is
 * appended as given, with no separator added.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace CommonClasses
{
    public static class FileLog
    {
        private static object lockWrite = new object();
        private static ConcurrentQueue<string> messageQueue = new ConcurrentQueue<string>();
        private static Task task=null;
        public static string FilePath = String.Empty;
        public static void Write(string message)
        {
            messageQueue.Enqueue(message);

            lock (lockWrite)
            {
                if (task == null || task.IsCompleted)
                {
                    task = new Task(() => { WriteAsync(); });
                    task.Start();
                }
            }
        }

        private static void WriteAsync()
        {
            string outItem;
            while (true)
            {
                if (!messageQueue.TryDequeue(out outItem))
                {
                    // The empty queue is checked again under the lock that Write also takes. A
                    // message queued just before the worker quits is therefore either picked up
                    // here, or its Write finds the task cleared and starts a new worker.
                    lock (lockWrite)
                    {
                        if (!messageQueue.TryDequeue(out outItem))
                        {
                            task = null;
                            return;
                        }
                    }
                }

                if (String.IsNullOrWhiteSpace(FilePath))
                {
                    DateTime d = DateTime.Now;
                    // The default name is error, then fourteen digits of local year, month, day,
                    // hour, minute and second, then .log; it is kept for all later writes.
                    FilePath = Path.Combine(Directory.GetCurrentDirectory(), "error" + d.Year.ToString("D4") + d.Month.ToString("D2") + d.Day.ToString("D2") + d.Hour.ToString("D2") + d.Minute.ToString("D2") + d.Second.ToString("D2") + ".log");
                }

                lock (lockWrite) File.AppendAllText(FilePath, outItem);
                Thread.Sleep(100);
            }
        }
    }

}
