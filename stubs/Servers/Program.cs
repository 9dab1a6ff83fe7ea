// The stand-in servers' program: they listen at the addresses in this program's config until Ctrl+C.
using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading;

namespace Stubs.Servers
{
    static class Program
    {
        static void Main()
        {
            using (var license = new ServiceHost(typeof(LicenseServer)))
            using (var update = new ServiceHost(new UpdateServer(ConfigurationManager.AppSettings["releases"])))
            {
                foreach (var host in new[] { license, update })
                {
                    host.Open();
                    Console.WriteLine("Listening at {0}", host.Description.Endpoints[0].Address);
                }
                var stopping = new ManualResetEvent(false);
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopping.Set(); };
                stopping.WaitOne();
            }
        }
    }
}
