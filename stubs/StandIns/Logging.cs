// Stand-in for Topshelf.Logging and Topshelf.NLog (not served here): a LogWriter writes to the console until the
// host's UseNLog() routes every writer to NLog.
using System;
using NLog;

namespace Topshelf.Logging
{
    public enum LoggingLevel { Info, Error }

    public static class HostLogger
    {
        internal static bool ToNLog;

        public static LogWriter Get<T>() { return new LogWriter(typeof(T).FullName); }
    }

    public class LogWriter
    {
        readonly string _name;

        internal LogWriter(string name) { _name = name; }

        public void LogFormat(LoggingLevel level, string format, params object[] args)
        {
            var message = args.Length == 0 ? format : string.Format(format, args);
            if (HostLogger.ToNLog)
                LogManager.GetLogger(_name).Log(level == LoggingLevel.Error ? LogLevel.Error : LogLevel.Info, message);
            else
                Console.WriteLine("{0} {1} {2}", level, _name, message);
        }
    }
}
