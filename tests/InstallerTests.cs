using System;
using System.Diagnostics;
using System.IO;
using ALRITRA.CustomAction;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ALRITRA.Tests
{
    // Installer1 in its real host, Mono's installutil. Its fixed Windows path is, without MONO_IOMAP,
    // one file name in the working folder.
    public class InstallerTests : IDisposable
    {
        readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        string SysXml => Path.Combine(_dir, @"C:\Program Files\CryptoStopper\sys.xml");

        public void Dispose() { Directory.Delete(_dir, true); }

        void Install()
        {
            // installutil takes a leading '/' for an option, so the assembly goes by a relative name
            File.Copy(typeof(Installer1).Assembly.Location, Path.Combine(_dir, "ALRITRA.CustomAction.dll"), true);
            var info = new ProcessStartInfo("mono", "/usr/lib/mono/4.5/installutil.exe ALRITRA.CustomAction.dll")
            { WorkingDirectory = _dir, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var p = Process.Start(info))
            {
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd());
            }
        }

        [Fact]
        public void InstallRemovesVersionAndKeepsTheRest()
        {
            File.WriteAllText(SysXml, "<SYSINFO><SLkey>K1</SLkey><syskey>S1</syskey><Version>1.0</Version></SYSINFO>");
            Install();
            var text = File.ReadAllText(SysXml);
            Assert.DoesNotContain("Version", text);
            Assert.Contains("<SLkey>K1</SLkey>", text);
            Assert.Contains("<syskey>S1</syskey>", text);
        }

        [Fact]
        public void MissingOrMalformedSysXmlDoesNotBlockInstall()
        {
            Install();
            Assert.False(File.Exists(SysXml));
            File.WriteAllText(SysXml, "<SYSINFO><Version>");
            Install();
            Assert.Equal("<SYSINFO><Version>", File.ReadAllText(SysXml));
        }
    }
}
