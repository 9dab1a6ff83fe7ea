/*
 * Runs the Installer1 custom action through Mono's installutil in a fresh temporary folder for
 * each test, and seeds and reads back sys.xml there. Install copies the assembly under test and a
 * shell script into that folder, runs the script and requires exit code 0. The two facts check two
 * things: installing removes the Version element but keeps the keys, and a missing or malformed
 * sys.xml still lets the install succeed and is left as it was. Test parallelization is switched
 * off for the whole assembly, so ServiceTests' changes to the current folder and Console.Out
 * cannot overlap other tests.
 */
using System;
using System.Diagnostics;
using System.IO;
using ALRITRA.CustomAction;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ALRITRA.Tests
{
    // Installer1 in its real host, Mono's installutil, run without MONO_IOMAP: its fixed Windows path is then one file
    // name in the working folder. The tests run with MONO_IOMAP=all, so a shell moves sys.xml to that name and back.
    public class InstallerTests : IDisposable
    {
        /// <summary>
        /// A sys.xml that is present is moved to the literal Windows name before installutil runs
        /// and moved back afterwards only if it still exists. So a file the installer never creates
        /// stays absent. A failing installutil exits 1, which fails the assertion in Install.
        /// </summary>
        const string Script = @"unset MONO_IOMAP
F='C:\Program Files\CryptoStopper\sys.xml'
[ -f sys.xml ] && mv sys.xml ""$F""
mono /usr/lib/mono/4.5/installutil.exe ALRITRA.CustomAction.dll || exit 1
[ -f ""$F"" ] && mv ""$F"" sys.xml
exit 0
";
        /// <summary>
        /// xUnit builds one instance per test, so each test gets its own folder, which Dispose
        /// deletes with everything in it.
        /// </summary>
        readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        string SysXml => Path.Combine(_dir, "sys.xml");

        public void Dispose() { Directory.Delete(_dir, true); }

        void Install()
        {
            // The third argument overwrites any copy left in the folder, because
            // MissingOrMalformedSysXmlDoesNotBlockInstall calls Install twice.
            File.Copy(typeof(Installer1).Assembly.Location, Path.Combine(_dir, "ALRITRA.CustomAction.dll"), true);
            File.WriteAllText(Path.Combine(_dir, "install.sh"), Script);
            var info = new ProcessStartInfo("sh", "install.sh") { WorkingDirectory = _dir, UseShellExecute = false };
            using (var p = Process.Start(info))
            {
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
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
            // With no sys.xml before the install there is none after it, so the installer does not
            // create one.
            Assert.False(File.Exists(SysXml));
            File.WriteAllText(SysXml, "<SYSINFO><Version>");
            Install();
            // A malformed file survives byte for byte, so a parse failure leaves the file
            // untouched rather than failing the install.
            Assert.Equal("<SYSINFO><Version>", File.ReadAllText(SysXml));
        }
    }
}
