// Stand-in for WMI (System.Management), which Mono does not implement: answers the two queries of
// ServPS.GetUniqueID from this machine, win32_processor's processorID from /proc/cpuinfo and
// win32_logicaldisk's VolumeSerialNumber from the file-system id of /.
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class PropertyData
    {
        public object Value { get; internal set; }
    }

    public class ManagementObject
    {
        protected readonly string _path;

        public ManagementObject(string path) { _path = path.ToLowerInvariant(); }

        public Dictionary<string, PropertyData> Properties { get; } = new Dictionary<string, PropertyData>(StringComparer.OrdinalIgnoreCase);

        public object this[string name] => Properties[name].Value;

        /// <summary>
        /// Sets one property, and only for win32_processor or win32_logicaldisk paths; other paths
        /// get nothing, while WMI's Get binds the object with all its properties.
        /// </summary>
        public void Get()
        {
            if (_path.StartsWith("win32_processor"))
                Properties["ProcessorId"] = new PropertyData { Value = ProcessorId() };
            else if (_path.StartsWith("win32_logicaldisk"))
                Properties["VolumeSerialNumber"] = new PropertyData { Value = RootFileSystemId() };
        }

        // The fields of the first processor's block that name its model, not the core.
        static string ProcessorId()
        {
            var keys = new[] { "vendor_id", "cpu family", "model", "stepping", "CPU implementer", "CPU architecture", "CPU variant", "CPU part", "CPU revision" };
            return string.Concat(File.ReadLines("/proc/cpuinfo").TakeWhile(l => l.Trim().Length > 0)
                .Select(l => l.Split(':')).Where(f => f.Length == 2 && keys.Contains(f[0].Trim())).Select(f => f[1].Trim()));
        }

        static string RootFileSystemId()
        {
            var info = new ProcessStartInfo("stat", "-f -c %i /") { UseShellExecute = false, RedirectStandardOutput = true };
            using (var stat = Process.Start(info))
            {
                var id = stat.StandardOutput.ReadToEnd().Trim();
                stat.WaitForExit();
                return id;
            }
        }
    }

    public class ManagementClass : ManagementObject
    {
        public ManagementClass(string path) : base(path) { }

        /// <summary>
        /// Gives a one-element array built from this class's path, where System.Management returns
        /// a ManagementObjectCollection of every instance of the class.
        /// </summary>
        public ManagementObject[] GetInstances()
        {
            var instance = new ManagementObject(_path);
            instance.Get();
            return new[] { instance };
        }
    }
}
