using System;
using System.IO;

namespace Us.Standard.UsTools
{
    /// <summary>
    /// 文件日志, 写到程序目录下的 uslog/uslog.txt
    /// </summary>
    public class UsKFileLogTools
    {
        // Location of the log file under the application base directory.
        private static readonly string logpath = "/uslog/uslog.txt";
        private static readonly object _lock = new object();

        /// <summary>
        /// 写一行日志
        /// </summary>
        /// <param name="message"></param>
        /// <param name="type"></param>
        public static void AddLog(string message, LogType type)
        {
            WriteLine(type + " " + message);
        }

        /// <summary>
        /// 写一行异常日志
        /// </summary>
        /// <param name="message"></param>
        /// <param name="e"></param>
        public static void AddLog(string message, Exception e)
        {
            WriteLine(message + " " + e);
        }

        private static void WriteLine(string text)
        {
            var filePath = UsKMapPath.UsPathCombine(AppContext.BaseDirectory, logpath);
            lock (_lock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                File.AppendAllText(filePath,
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text + Environment.NewLine);
            }
        }
    }
}
