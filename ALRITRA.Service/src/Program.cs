/*
 * Hosts ServPS as a Windows service through Topshelf, logging through NLog. The host builds one
 * instance, calls start when the service starts and stop when it stops, and registers the service
 * to start automatically.
 */
using Topshelf;


namespace ALRITRA.Service
{
    class Program
    {
        static void Main(string[] args)
        {
            // Do not change the details of the service in the lambdas below
            HostFactory.Run(serviceConfig =>
            {
                serviceConfig.UseNLog();
                serviceConfig.Service<ServPS>(servInstance =>
                        {
                            servInstance.ConstructUsing(ex => new ServPS());
                            servInstance.WhenStarted(ex => ex.start());
                            servInstance.WhenStopped(ex => ex.stop());
                        });
                // Asks for the account the service runs under when it is installed, rather than
                // fixing an account here.
                serviceConfig.RunAsPrompt();
                serviceConfig.SetServiceName("NorriRiaCryptoStopper");
                serviceConfig.SetDisplayName("NorriRiaCryptoStopper");
                serviceConfig.SetDescription("NorriRiaCryptoStopper");

                serviceConfig.StartAutomatically();
            });
        }
    }
}
