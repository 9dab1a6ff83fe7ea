using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Xml;
using ALRITRA.Service;
using ALRITRA.Service.LicenseServer;
using Stubs.Servers;
using Xunit;

namespace ALRITRA.Tests
{
    // ServPS with a working folder that stands for the install folder. Its paths (folder + "\\name") need MONO_IOMAP=all,
    // as when the service runs.
    public class ServiceTests : IDisposable
    {
        readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        readonly string _oldDir = Directory.GetCurrentDirectory();
        readonly TextWriter _oldOut = Console.Out;
        readonly StringWriter _log = new StringWriter();
        readonly ServPS _service = new ServPS();
        bool _started;

        public ServiceTests()
        {
            Directory.SetCurrentDirectory(_dir);
            Console.SetOut(_log);
        }

        public void Dispose()
        {
            // A test can fail before Start completes, and stop is only called on a service that
            // start has returned true for.
            if (_started) _service.stop();
            Console.SetOut(_oldOut);
            Directory.SetCurrentDirectory(_oldDir);
            Directory.Delete(_dir, true);
        }

        void Start()
        {
            File.WriteAllText("in.ps1", "Write-Output 'hello'");
            new StringCipher().EncryptFile("in.ps1", "pqv13_12.dat");
            Assert.True(_service.start());
            _started = true;
        }

        /// <summary>
        /// Looks up a non-public instance method by name and invokes it with the given arguments.
        /// The timer handlers get null for both sender and event args. Exceptions thrown inside
        /// arrive wrapped in TargetInvocationException.
        /// </summary>
        object Call(string method, params object[] args) =>
            typeof(ServPS).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_service, args);

        void WriteSysXml(string slKey, string sysKey) =>
            File.WriteAllText("sys.xml", "<SYSINFO><SLkey>" + slKey + "</SLkey><syskey>" + sysKey + "</syskey></SYSINFO>");

        /// <summary>
        /// Standard output is read to its end before WaitForExit, so a child that fills the pipe
        /// cannot block. A non-zero exit code fails the test.
        /// </summary>
        static string Run(string args)
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ALRITRA.Service.EXE") + "\" " + args)
            { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(info))
            {
                var output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
                return output;
            }
        }

        [Fact]
        public void StartNeedsTheEncryptedScript()
        {
            Assert.Throws<FileNotFoundException>(() => _service.start());
            Start();
            Assert.Contains("service Started", _log.ToString());
        }

        [Fact]
        public void EncryptFileMakesWhatDecryptFileReads()
        {
            var cipher = new StringCipher();
            File.WriteAllText("plain.ps1", "Get-Date\nWrite-Output 'é'");
            cipher.EncryptFile("plain.ps1", "script.dat");
            Assert.NotEqual(File.ReadAllBytes("plain.ps1"), File.ReadAllBytes("script.dat"));
            Assert.Equal("Get-Date\nWrite-Output 'é'", cipher.DecryptFile("script.dat"));
            // A missing input file surfaces as a plain Exception with this message, not as
            // FileNotFoundException.
            Assert.Equal("Encryption failed!", Assert.Throws<Exception>(() => cipher.EncryptFile("missing.ps1", "out.dat")).Message);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("AAAAAAAAAAAAAAAAAAAAAA==")]
        public void LicenceCheckFailsWithoutAValidSyskey(string sysKey)
        {
            // The null case writes no sys.xml at all, and the other two cases write a sys.xml with
            // the given syskey. validate must return false in all three cases.
            Start();
            if (sysKey != null) WriteSysXml("KEY-1", sysKey);
            Assert.False((bool)Call("validate"));
        }

        [Fact]
        public void UnlicensedServiceUninstallsItself()
        {
            // The executable, its logging library and NLog.config are copied into the working
            // folder, and the test then waits on ALRITRA.Service.log in that folder.
            foreach (var file in new[] { "ALRITRA.Service.EXE", "StandIns.dll", "NLog.dll", "NLog.config" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), file);
            Start();
            Call("_timer_Elapsed", null, null);
            Assert.Contains("License Expire Service is Stopped.", _log.ToString());
            const string childLog = "ALRITRA.Service.log";
            // Polls at most 300 times at 100 ms, about 30 seconds, until the log exists and
            // mentions Uninstall. If that never happens, the read below throws or the assertion
            // fails.
            for (var i = 0; i < 300 && !(File.Exists(childLog) && File.ReadAllText(childLog).Contains("Uninstall")); i++)
                Thread.Sleep(100);
            Assert.Contains("service NorriRiaCryptoStopper removed", File.ReadAllText(childLog));
        }

        [Fact]
        public void InstallAndUninstallFromTheCommandLine()
        {
            var install = Run("install");
            Assert.Contains("service NorriRiaCryptoStopper, display name NorriRiaCryptoStopper, description NorriRiaCryptoStopper, start automatic, account asked at install", install);
            Assert.Contains("service NorriRiaCryptoStopper removed", Run("uninstall"));
        }

        [Fact]
        public void HourlyValidationEmptiesARefusedSyskeyAndLeavesTrialAlone()
        {
            using (var server = new ServiceHost(typeof(LicenseServer)))
            {
                server.AddServiceEndpoint(typeof(ILicenseServer), new BasicHttpBinding(), new LicenseServerClient().Endpoint.Address.Uri);
                server.Open();
                Start();
                WriteSysXml("KEY-1", "c2tleQ==");
                Call("_timerCheck_Elapsed", null, null);
                // Only the prefix is checked because the second argument, the machine id, depends
                // on the machine.
                Assert.Contains("CheckLicense(KEY-1, ", _log.ToString());
                var doc = new XmlDocument();
                doc.Load("sys.xml");
                // A refused check empties syskey but keeps SLkey.
                Assert.Equal("", doc.SelectSingleNode("/SYSINFO/syskey").InnerText);
                Assert.Equal("KEY-1", doc.SelectSingleNode("/SYSINFO/SLkey").InnerText);

                WriteSysXml("TRIAL", "c2tleQ==");
                var trial = File.ReadAllText("sys.xml");
                Call("_timerCheck_Elapsed", null, null);
                // With SLkey TRIAL the file stays identical to the text written before the check.
                Assert.Equal(trial, File.ReadAllText("sys.xml"));
            }
        }
    }
}
