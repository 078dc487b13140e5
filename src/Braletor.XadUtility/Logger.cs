/*
 * Appends one timestamped line per call to ExportXad.log in the application base directory; Info
 * and Error differ only in the level tag they pass to the shared Write.
 */
using System;
using System.IO;

namespace Braletor.XadUtility
{
    /// <summary>
    /// 日志，写入程序所在目录的ExportXad.log
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Serializes appends from threads of this process so lines do not interleave; it does
        /// nothing across processes.
        /// </summary>
        private static readonly object locker = new object();

        /// <summary>
        /// 记录信息日志
        /// </summary>
        /// <param name="message">日志内容</param>
        public static void Info(string message)
        {
            Write("INFO", message);
        }

        /// <summary>
        /// 记录错误日志
        /// </summary>
        /// <param name="message">日志内容</param>
        public static void Error(string message)
        {
            Write("ERROR", message);
        }

        private static void Write(string level, string message)
        {
            string logPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExportXad.log");
            lock (locker)
            {
                // Each line is local time as yyyy-MM-dd HH:mm:ss, the level in brackets, the
                // message, then a newline; AppendAllText creates the file when it is absent.
                File.AppendAllText(logPath, string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}{3}", DateTime.Now, level, message, Environment.NewLine));
            }
        }
    }
}
