using System;
using System.IO;
using System.ServiceModel;
using ALRITRA.TrayIconService.UpdateService;
using Stubs.Servers;
using Xunit;

namespace ALRITRA.Tests
{
    public class UpdateServiceTests
    {
        [Fact]
        public void ClientGetsTheNewestVersionAndAPathOnlyWhenOlder()
        {
            var releases = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            foreach (var folder in new[] { "1.2.0.0", "1.10.0.0", "2008/1.1.0.0" })
                Directory.CreateDirectory(Path.Combine(releases, folder));
            // A fixed loopback port, so the test needs port 8733 to be free.
            var address = new Uri("http://127.0.0.1:8733/UpdateService");
            using (var server = new ServiceHost(new UpdateServer(releases)))
            {
                server.AddServiceEndpoint(typeof(IUpdateService), new BasicHttpBinding(), address);
                server.Open();
                var update = new ChannelFactory<IUpdateService>(new BasicHttpBinding(), new EndpointAddress(address)).CreateChannel();
                Assert.Equal(new Version(1, 10, 0, 0), update.GetLatestVersion());
                Assert.Equal(Path.Combine(releases, "1.10.0.0"), update.GetLatestVersionPath(new Version(1, 2, 0, 0)));
                // The current version equal to the newest gives an empty path, because PathAfter
                // requires newest > vr.
                Assert.Equal("", update.GetLatestVersionPath(new Version(1, 10, 0, 0)));
                Assert.Equal(new Version(1, 1, 0, 0), update.GetLatestVersion2008());
                Assert.Equal(Path.Combine(releases, "2008", "1.1.0.0"), update.GetLatestVersionPath2008(new Version(1, 0, 0, 0)));
                Assert.Equal("", update.GetLatestVersionPath2008(new Version(1, 1, 0, 0)));
            }
            Directory.Delete(releases, true);
        }
    }
}
