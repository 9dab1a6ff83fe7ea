// Stand-in for System.Management.Automation, which has no runtime under Mono: Invoke hands the script to the
// program pwsh (the dotnet tool PowerShell, where installed) and gives one PSObject per line that it prints.
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;

namespace System.Management.Automation
{
    public class PSObject
    {
        readonly string _line;

        public PSObject(string line) { _line = line; }

        public override string ToString() { return _line; }
    }

    public class PowerShell : IDisposable
    {
        string _script = "";

        public static PowerShell Create() { return new PowerShell(); }

        public PowerShell AddScript(string script)
        {
            _script += script + "\n";
            return this;
        }

        public Collection<PSObject> Invoke()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ps1");
            File.WriteAllText(file, _script);
            try
            {
                var info = new ProcessStartInfo("pwsh", "-NoProfile -NonInteractive -File \"" + file + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
                var output = new Collection<PSObject>();
                using (var pwsh = Process.Start(info))
                {
                    string line;
                    while ((line = pwsh.StandardOutput.ReadLine()) != null)
                        output.Add(new PSObject(line));
                    pwsh.WaitForExit();
                }
                return output;
            }
            finally
            {
                File.Delete(file);
            }
        }

        public void Dispose() { }
    }
}
