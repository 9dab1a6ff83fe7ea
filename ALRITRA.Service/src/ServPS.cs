/*
 * Runs a decrypted PowerShell script repeatedly while a locally stored license holds. start
 * decrypts a script file chosen by Windows version into the script field and starts two timers:
 * every 15 seconds Run calls runbystr, which invokes the script when validate passes and launches
 * the executable with the uninstall argument when it fails. Every hour a second handler asks the
 * license server about a non-trial key from sys.xml and clears its syskey node on a negative
 * answer, so the next 15-second tick fails validation. Both timers share path, and GetUniqueID
 * supplies the machine identifier that the stored key and the server checks are matched against.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Management;
using System.Management.Automation;
using System.Text;
using System.Timers;
using Topshelf;
using Topshelf.Logging;
using ALRITRA.Service.LicenseServer;
using System.Xml;
using System.Diagnostics;

using OsInfo;
using OsInfo.Extensions;
using System.Security.Cryptography;
using System.Security.Principal;

namespace ALRITRA.Service
{
    public class ServPS
    {

        /// <summary>
        /// Its ASCII bytes become the IV in DecryptString, so their count must equal the Rijndael
        /// block size in bytes (16 by default), or CreateDecryptor throws and validate returns
        /// false.
        /// </summary>
        private const string initVector = "IV_PLACEHOLDER_0000";
         /// <summary>
         /// Key size in bits; DecryptString asks PasswordDeriveBytes for keysize / 8 = 32 bytes.
         /// </summary>
         private const int keysize = 256;
        private static readonly LogWriter _log = HostLogger.Get<ServPS>();
        private Timer _timer;
        private Timer _timerCheck;
        private string script;
        /// <summary>
        /// Static and volatile so every timer thread sees the latest value; Timers.Timer raises
        /// Elapsed on pool threads even while an earlier handler is still running, and this flag
        /// makes such a tick skip Run.
        /// </summary>
        internal static volatile bool isRunning = false;
        /// <summary>
        /// Set once in start from the process's current directory; the script and sys.xml paths are
        /// built by appending a backslash and file name to it.
        /// </summary>
        private string path;
        public bool start()
        {

            StringCipher sc = new StringCipher();
            path = Directory.GetCurrentDirectory();
            var osVersion = Environment.OSVersion;

            _log.LogFormat(LoggingLevel.Info, "path before service start :" + path);

            // Windows 7 and 8 load one file; 8.1, 10 and any other version load the other. A
            // missing or undecryptable file throws out of start before either timer exists.
            if (osVersion.IsEqualTo(OsVersion.Win7) || osVersion.IsEqualTo(OsVersion.Win8))
            {
                script = sc.DecryptFile(path + "\\pqv10_8.dat");
            }
            else if (osVersion.IsEqualTo(OsVersion.Win8Point1) || osVersion.IsEqualTo(OsVersion.Win10))
            {
                script = sc.DecryptFile(path + "\\pqv13_12.dat");
            }
            else
            {
                script = sc.DecryptFile(path + "\\pqv13_12.dat");
            }


            _log.LogFormat(LoggingLevel.Info, "service Started at '{0}' ", DateTime.Now.ToString());


            _timer = new System.Timers.Timer(15000);
            _timer.Elapsed += _timer_Elapsed;

            _timer.Start();

            // 3600000 ms is one hour between license-server checks; setting Enabled to true starts
            // the timer just as Start does.
            _timerCheck = new System.Timers.Timer(3600000);
            _timerCheck.Elapsed += _timerCheck_Elapsed;
            _timerCheck.Enabled = true;
            _log.LogFormat(LoggingLevel.Info, "Validation  Binding");


            return true;
        }

        /// <summary>
        /// Hourly server check, skipped for a trial install whose SLkey text is exactly TRIAL. Any
        /// failure, from a missing node to an unreachable server or a WMI error in GetUniqueID, is
        /// logged and leaves sys.xml unchanged.
        /// </summary>
        private void _timerCheck_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {


                // The parameterless constructor takes endpoint and binding from the application
                // configuration; a new client is made on each tick.
                LicenseServerClient obj = new LicenseServerClient();
                _log.LogFormat(LoggingLevel.Info, "Service Validation started '{0}' ", DateTime.Now.ToString());
                if (File.Exists(path + "\\sys.xml"))
                {
                    var doc = new XmlDocument();
                    _log.LogFormat(LoggingLevel.Info, "Extracting Info");
                    doc.Load(path + "\\sys.xml");
                    var trialmachine = doc.DocumentElement.SelectSingleNode("/SYSINFO/SLkey").InnerText;


                    if (trialmachine != "TRIAL")
                    {

                        bool isvalid = obj.CheckLicense(trialmachine, GetUniqueID());
                        _log.LogFormat(LoggingLevel.Error, "Validation msg" + isvalid);
                        if (isvalid == false)
                        {
                            // Emptying syskey makes validate return false at its first check, so
                            // the next 15-second tick launches the uninstall process instead of
                            // the script.
                            doc.DocumentElement.SelectSingleNode("/SYSINFO/syskey").InnerText = "";
                            doc.Save(path + "\\sys.xml");
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                _log.LogFormat(LoggingLevel.Error, "Validation Error" + ex.ToString());
            }
        }

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (!isRunning)
            {
                _log.LogFormat(LoggingLevel.Info, "servTimer at '{0}' ", DateTime.Now.ToString());
                Run();
            }
        }

        public void stop()
        {
            // Stop does not wait for a handler already running, so a script invocation in progress
            // can still finish after stop returns.
            _timer.Stop();
            _timerCheck.Stop();
        }

        private void Run()
        {
            try
            {
                // Cleared in finally, so an exception from validation, PowerShell or process start
                // never leaves later ticks blocked.
                isRunning = true;

                _log.LogFormat(LoggingLevel.Info, "Service Starting");
                _log.LogFormat(LoggingLevel.Info, runbystr());


            }
            catch (Exception e)
            {
                _log.LogFormat(LoggingLevel.Error, "\r\nError in script : {0}\r\n", e.Message);
            }
            finally
            {
                isRunning = false;
            }

        }

        private string runbystr()
        {


            if (validate())
            {

                // Disposed after each run, so every tick gets a fresh PowerShell instance; Invoke
                // blocks this timer thread until the script ends.
                using (PowerShell PowerShellInstance = PowerShell.Create())
                {

                    _log.LogFormat(LoggingLevel.Info, "Running Script");
                    PowerShellInstance.AddScript(script);
                    _log.LogFormat(LoggingLevel.Info, "Before Invoke");

                    // Only success-stream objects come back; a terminating script error throws and
                    // is logged by Run. Null entries are skipped below and each remaining object
                    // becomes one line via ToString.
                    Collection<PSObject> PSOutput = PowerShellInstance.Invoke();
                    var results = new StringBuilder();

                    foreach (var item in PSOutput)
                    {
                        if (item != null)
                        {
                            results.AppendLine(item.ToString());
                        }
                    }
                    _log.LogFormat(LoggingLevel.Info, "After Invoke");


                    return results.ToString();

                }

            }
            else
            {
                _log.LogFormat(LoggingLevel.Info, "Else Block Validation");
                // Validation failed: the executable is started by file name with the uninstall
                // argument and not waited for; the returned message is only logged by Run.
                Process p = new Process();

                ProcessStartInfo pi = new ProcessStartInfo();
                pi.FileName = "ALRITRA.Service.EXE";
                pi.Arguments = "uninstall";
                p.StartInfo = pi;
                p.Start();
                _log.LogFormat(LoggingLevel.Info, "Else Block Validation Complete");
                return "License Expire Service is Stopped.";
            }

        }

        bool validate()
        {
            try
            {
                _log.LogFormat(LoggingLevel.Info, "Validation Starting :path" + path);
                if ((File.Exists(path + "\\sys.xml")))
                {
                    var doc = new XmlDocument();
                    _log.LogFormat(LoggingLevel.Info, "Extracting Info");
                    doc.Load(path + "\\sys.xml");
                    // An empty syskey, as left by the hourly check, fails at once without
                    // decrypting.
                    var t = doc.DocumentElement.SelectSingleNode("/SYSINFO/syskey").InnerText;
                    if (String.IsNullOrEmpty(t))
                    {
                        return false;
                    }
                    // The decrypted text holds the machine identifier and a date separated by
                    // D@te; without that separator dt has one element, dt[1] throws and the catch
                    // returns false.
                    string pt = DecryptString(t, "PASSPHRASE");
                    string[] separators = { "D@te" };
                    var dt = pt.Split(separators, StringSplitOptions.None);
                    DateTime dt1 = toDateTime(dt[1]);
                    // Valid when the stored date is today or later and the identifier matches.
                    // Otherwise a two-day grace period asks the server to renew: one day past, the
                    // date plus two days still reaches today; three days past, both tests fail.
                    if (dt1 >= DateTime.Now.Date && GetUniqueID() == dt[0].Trim())
                    {
                        return true;
                    }
                    else if ((dt1.AddDays(2) >= DateTime.Now.Date) && (GetUniqueID() == dt[0].Trim()))
                    {

                        LicenseServerClient obj = new LicenseServerClient();
                        string str = "";

                        var key = doc.DocumentElement.SelectSingleNode("/SYSINFO/SLkey").InnerText;

                        bool valid = obj.CheckAndRenewLicense(out str, key, GetUniqueID());


                        if (valid == true)
                        {
                            var node = doc.DocumentElement.SelectSingleNode("/SYSINFO/syskey");
                            if (node.InnerText != str)
                            {
                                node.InnerText = str;
                                doc.Save(path + "\\sys.xml");
                            }
                            return true;
                        }

                        else
                        {
                            return false;
                        }


                    }
                    else
                    {
                        _log.LogFormat(LoggingLevel.Info, "Validataion false");
                    }
                    // Reached on an identifier mismatch or an expired date; the catch below turns
                    // it into false, so this method never throws.
                    throw new Exception();
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                return false;
            }

        }
        /// <summary>
        /// Expects month/day/year hour:minute:second, split on '/', then a space, then ':'. Text
        /// after the time, such as AM or PM, is dropped, so the hour is used as written; missing
        /// parts or non-numeric fields throw, which validate catches.
        /// </summary>
        DateTime toDateTime(string dt)
        {
            var dt1 = dt.Split('/');

            var dt2 = dt1[2].Split(' ');

            var dt3 = dt2[1].Split(':');

            var d = new DateTime(int.Parse(dt2[0]), int.Parse(dt1[0]), int.Parse(dt1[1]), int.Parse(dt3[0]), int.Parse(dt3[1]), int.Parse(dt3[2]));
            return d;
        }

        string DecryptString(string cipherText, string passPhrase)
        {
            byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);

            // Convert our ciphertext into a byte array.
            byte[] cipherTextBytes = Convert.FromBase64String(cipherText);

            // First, we must create a password, from which the key will be derived.
            // This password will be generated from the specified passphrase
            // without a salt value.
            PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, null);

            // Use the password to generate pseudo-random bytes for the encryption
            // key. Specify the size of the key in bytes (instead of bits).
            byte[] keyBytes = password.GetBytes(keysize / 8);

            // Create uninitialized Rijndael encryption object.
            RijndaelManaged symmetricKey = new RijndaelManaged();

            // It is reasonable to set encryption mode to Cipher Block Chaining
            // (CBC). Use default options for other symmetric key parameters.
            symmetricKey.Mode = CipherMode.CBC;

            // Generate decryptor from the existing key bytes and initialization 
            // vector. Key size will be defined based on the number of the key 
            // bytes.
            ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);

            // Define memory stream which will be used to hold encrypted data.
            MemoryStream memoryStream = new MemoryStream(cipherTextBytes);

            // Define cryptographic stream (Read mode for decryption).
            CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);

            // Since at this point we don't know what the size of decrypted data
            // will be, allocate the buffer long enough to hold ciphertext;
            // plaintext is never longer than ciphertext.
            byte[] plainTextBytes = new byte[cipherTextBytes.Length];

            // Start decrypting.
            int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);

            // Close both streams.
            memoryStream.Close();
            cryptoStream.Close();

            // Convert decrypted data into a string. 
            // Let us assume that the original plaintext string was UTF8-encoded.
            string plainText = Encoding.UTF8.GetString(plainTextBytes,
                                                       0,
                                                       decryptedByteCount);

            // Return decrypted string.   


            return plainText;
        }
        /// <summary>
        /// Concatenates the first processor's processorID from WMI with the volume serial of drive
        /// C, with no separator. The same value is compared with the syskey text and sent to the
        /// license server, so reformatting C changes it. A null processorID or a missing drive
        /// throws to the caller.
        /// </summary>
        private string GetUniqueID()
        {
            _log.LogFormat(LoggingLevel.Info, "Getting HI'S");
            var strCpuInfo = string.Empty;
            var management = new ManagementClass("win32_processor");
            var managementObjectCollection = management.GetInstances();
            foreach (var o in managementObjectCollection)
            {
                if (strCpuInfo == string.Empty)
                {
                    //Get only the first CPU's ID
                    strCpuInfo = o.Properties["processorID"].Value.ToString();
                    break;
                }
            }

            string drive = "C";
            var dsk = new ManagementObject(@"win32_logicaldisk.deviceid=""" + drive + ":\"");
            dsk.Get();
            var volumeSerial = dsk["VolumeSerialNumber"].ToString();
            var fs = strCpuInfo + volumeSerial;
            _log.LogFormat(LoggingLevel.Info, "Getting HI'S Complete");
            return fs;
        }
    }

}
