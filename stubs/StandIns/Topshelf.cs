// Stand-in for Topshelf, the Windows-service host, which the registry here does not serve: only the members that
// Program.cs calls. No argument or `run` runs the service in the console until Ctrl+C; `install` and `uninstall`
// only log what the Windows service manager, which this machine lacks, would register or remove.
using System;
using System.Threading;
using Topshelf.Logging;

namespace Topshelf
{
    public static class HostFactory
    {
        /// <summary>
        /// Unlike Topshelf's HostFactory.Run, which returns a TopshelfExitCode, this stub returns
        /// nothing and reports failure only by setting Environment.ExitCode.
        /// </summary>
        public static void Run(Action<HostConfigurator> configure)
        {
            var host = new HostConfigurator();
            configure(host);
            var args = Environment.GetCommandLineArgs();
            // Only the first argument is read, lower-cased. Topshelf's other commands, such as
            // start, stop or help, and its options all end in the unknown-command branch here.
            host.Run(args.Length > 1 ? args[1].ToLowerInvariant() : "run");
        }
    }

    public class HostConfigurator
    {
        static readonly LogWriter Log = HostLogger.Get<HostConfigurator>();
        string _name, _displayName, _description;
        bool _automatic, _prompt;
        Func<string, object> _construct;
        Func<object, bool> _start;
        Action<object> _stop;

        public void UseNLog() { HostLogger.ToNLog = true; }
        public void RunAsPrompt() { _prompt = true; }
        public void SetServiceName(string name) { _name = name; }
        public void SetDisplayName(string name) { _displayName = name; }
        public void SetDescription(string description) { _description = description; }
        public void StartAutomatically() { _automatic = true; }

        public void Service<T>(Action<ServiceConfigurator<T>> configure)
        {
            var service = new ServiceConfigurator<T>();
            configure(service);
            _construct = name => service.Factory(name);
            _start = s => service.Start((T)s);
            _stop = s => service.Stop((T)s);
        }

        internal void Run(string command)
        {
            if (command == "install")
                Log.LogFormat(LoggingLevel.Info, "Install (stand-in, no service manager here): service {0}, display name {1}, description {2}, start {3}, account {4}",
                    _name, _displayName, _description, _automatic ? "automatic" : "manual", _prompt ? "asked at install" : "LocalSystem");
            else if (command == "uninstall")
                Log.LogFormat(LoggingLevel.Info, "Uninstall (stand-in, no service manager here): service {0} removed", _name);
            else if (command == "run")
                RunConsole();
            else
            {
                Log.LogFormat(LoggingLevel.Error, "Unknown command: {0}", command);
                Environment.ExitCode = 1;
            }
        }

        void RunConsole()
        {
            object service = null;
            bool started;
            try
            {
                service = _construct(_name);
                started = _start(service);
            }
            catch (Exception e)
            {
                Log.LogFormat(LoggingLevel.Error, "{0}", e);
                started = false;
            }
            if (!started)
            {
                Log.LogFormat(LoggingLevel.Error, "The {0} service did not start", _name);
                Environment.ExitCode = 1;
                return;
            }
            var stopping = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopping.Set(); };
            Log.LogFormat(LoggingLevel.Info, "The {0} service is running, press Control+C to stop it", _name);
            stopping.WaitOne();
            _stop(service);
            Log.LogFormat(LoggingLevel.Info, "The {0} service has stopped", _name);
        }
    }

    public class ServiceConfigurator<T>
    {
        internal Func<string, T> Factory;
        internal Func<T, bool> Start;
        internal Action<T> Stop;

        public void ConstructUsing(Func<string, T> factory) { Factory = factory; }
        public void WhenStarted(Func<T, bool> start) { Start = start; }
        public void WhenStopped(Action<T> stop) { Stop = stop; }
    }
}
