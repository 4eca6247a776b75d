using System;

namespace CustomXmlConfiguration.Logger
{
    /// <summary>
    /// One queued log entry; LogDate goes into the log file name, so it holds no slash.
    /// </summary>
    public class Log
    {
        public string LogDate { get; private set; }

        public string LogTime { get; private set; }

        public string Message { get; private set; }

        public Log(string message)
        {
            DateTime now = DateTime.Now;
            LogDate = now.ToString("yyyy-MM-dd");
            LogTime = now.ToString("HH:mm:ss.fff");
            Message = message;
        }
    }
}
