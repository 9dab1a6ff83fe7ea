// Stand-in for the update server, which is not to be had here: the project's own IUpdateService contract, serving a
// releases folder with one subfolder per version (named like 1.2.0.0) and a subfolder 2008 laid out the same way
// for the 2008 build. It prints each call with its answer.
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using ALRITRA.TrayIconService.UpdateService;

namespace Stubs.Servers
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class UpdateServer : IUpdateService
    {
        readonly string _releases;

        public UpdateServer(string releases) { _releases = Path.GetFullPath(releases); }

        public Version GetLatestVersion() => Latest(_releases, "GetLatestVersion");

        public Version GetLatestVersion2008() => Latest(Path.Combine(_releases, "2008"), "GetLatestVersion2008");

        public string GetLatestVersionPath(Version vr) => PathAfter(_releases, vr, "GetLatestVersionPath");

        public string GetLatestVersionPath2008(Version vr) => PathAfter(Path.Combine(_releases, "2008"), vr, "GetLatestVersionPath2008");

        // The newest version's folder in dir, or null where there is none.
        static DirectoryInfo Newest(string dir)
        {
            Version version;
            return new DirectoryInfo(dir).GetDirectories().Where(d => Version.TryParse(d.Name, out version))
                .OrderByDescending(d => Version.Parse(d.Name)).FirstOrDefault();
        }

        static Version Latest(string dir, string call)
        {
            var newest = Newest(dir);
            var version = newest == null ? null : Version.Parse(newest.Name);
            Console.WriteLine("{0}(): {1}", call, version);
            return version;
        }

        static string PathAfter(string dir, Version vr, string call)
        {
            var newest = Newest(dir);
            var path = newest != null && Version.Parse(newest.Name) > vr ? newest.FullName : "";
            Console.WriteLine("{0}({1}): {2}", call, vr, path);
            return path;
        }
    }
}
