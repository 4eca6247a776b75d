/*
 * Reads the logger settings from the appSettings keys dir, logFile, maxLogAge and queueSize on
 * every access. A missing key throws on ToString, and a non-numeric value throws in
 * Convert.ToInt32.
 */
using System;
using System.Configuration;

namespace CustomXmlConfiguration.Logger
{
    sealed class LogConfiguration
    {
        public static string DirectoryName
        {
            get { return ConfigurationManager.AppSettings["dir"].ToString(); }
        }

        public static string LogFileName
        {
            get { return ConfigurationManager.AppSettings["logFile"].ToString(); }
        }

        public static int MaxLogAge
        {
            // The value is in seconds, as LogWriter.DoPeriodicFlush compares it against
            // TotalSeconds.
            get { return Convert.ToInt32(ConfigurationManager.AppSettings["maxLogAge"].ToString()); }
        }

        public static int QueueSize
        {
            get
            {
                return Convert.ToInt32(ConfigurationManager.AppSettings["queueSize"].ToString());
            }
        }
    }
}
