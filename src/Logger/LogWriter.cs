/*
 * Buffers log messages in a static queue and appends them to per-date files. A flush happens once
 * the queue reaches queueSize entries or maxLogAge seconds have passed since the last timed flush.
 * The settings are read once, when the type is initialized, and WriteToLog locks the queue so that
 * enqueue and flush run for one caller at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Collections;

namespace CustomXmlConfiguration.Logger
{
    public class LogWriter
    {
        static string logDir = LogConfiguration.DirectoryName;

        static string logFile = LogConfiguration.LogFileName;

        static int maxLogAge = LogConfiguration.MaxLogAge;

        static int queueSize = LogConfiguration.QueueSize;

        static DateTime LastFlushed = DateTime.Now;

        private static LogWriter instance = null;

        static Queue<Log> logQueue = new Queue<Log>();

        LogWriter() { }

        public static LogWriter Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LogWriter();
                }
                return instance;
            }
        }

        public void WriteToLog(string message)
        {
            lock (logQueue)
            {
                logQueue.Enqueue(new Log(message));

                // Because || short-circuits, a flush triggered by size skips DoPeriodicFlush and
                // leaves LastFlushed unchanged. With queueSize 1, every message is written at
                // once.
                if ((logQueue.Count >= queueSize) || DoPeriodicFlush())
                {
                    FlushLog();
                }
            }
        }

        bool DoPeriodicFlush()
        {
            bool flush = false;
            TimeSpan logAge = DateTime.Now - LastFlushed;

            if (logAge.TotalSeconds >= maxLogAge)
            {
                flush = true;
                LastFlushed = DateTime.Now;
            }
            return flush;
        }

        void FlushLog()
        {
            while (logQueue.Count > 0)
            {
                Log log = logQueue.Dequeue();

                // logDir is prefixed as it is, so it needs its own trailing separator. For
                // example, logDir "logs/" and logFile "app.log" give "logs/<LogDate>_app.log".
                string fileName = string.Format("{0}{1}_{2}", logDir, log.LogDate, logFile);
                using (FileStream fs = File.Open(fileName, FileMode.Append, FileAccess.Write))
                using (StreamWriter s = new StreamWriter(fs))
                {
                    s.WriteLine(string.Format("{0}\t{1}\n\n", log.LogTime, log.Message));
                }
            }
        }

    }
}
