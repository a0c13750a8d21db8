using System;
using System.IO;
using Torritix.Services.PHome.Setting;

namespace Torritix.Services.PHome.Log
{
    /// <summary>
    /// Writes the events of the service, one line each, to the log file in the install folder.
    /// </summary>
    public class Logger
    {
        private static Logger m_Logger = null;
        private readonly string m_LogFile = Path.Combine(Settings.GetInstance().InstallDir, "phome.log");

        private Logger()
        {
        }

        /// <summary>
        /// Gets the single instance of the logger.
        /// </summary>
        /// <returns>The logger</returns>
        public static Logger GetInstance()
        {
            lock (typeof(Logger))
            {
                if (m_Logger == null)
                {
                    m_Logger = new Logger();
                }
            }
            return m_Logger;
        }

        /// <summary>
        /// Writes an event to the log file.
        /// </summary>
        /// <param name="source">Name of the source of the event</param>
        /// <param name="level">Level of the event</param>
        /// <param name="message">The message</param>
        public void LogEvent(string source, LogLevel level, string message)
        {
            lock (this)
            {
                File.AppendAllText(m_LogFile, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}\t{1}\t{2}\t{3}{4}", DateTime.Now, level, source, message, Environment.NewLine));
            }
        }
    }
}
