// Example: for the current version given on the command line, asks the update server (the endpoint in this
// program's config) for the latest version and the path to take, for both builds.
using System;
using System.ServiceModel;

namespace ALRITRA.TrayIconService.UpdateService.Example
{
    static class Program
    {
        static void Main(string[] args)
        {
            var current = Version.Parse(args[0]);
            var factory = new ChannelFactory<IUpdateService>("*");
            var update = factory.CreateChannel();
            Console.WriteLine("latest: {0}, path: {1}", update.GetLatestVersion(), update.GetLatestVersionPath(current));
            Console.WriteLine("2008 build, latest: {0}, path: {1}", update.GetLatestVersion2008(), update.GetLatestVersionPath2008(current));
            factory.Close();
        }
    }
}
