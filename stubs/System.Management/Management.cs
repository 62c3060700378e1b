// Stand-in for the Windows host's WMI (System.Management), which this Linux host does not have
// (Mono's System.Management throws NotImplementedException for every query). It answers only the
// query the licence page authcheck.aspx asks, "select * from Win32_Processor", with one processor
// whose ProcessorId is read from /proc/cpuinfo; any other query is an error.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        private readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            if (!string.Equals(Regex.Replace((query ?? "").Trim(), @"\s+", " "), "select * from Win32_Processor", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("This WMI stand-in answers only \"select * from Win32_Processor\", not: " + query);
            var processor = new ManagementObject(new[] { new PropertyData("ProcessorId", ProcessorId(File.ReadAllLines("/proc/cpuinfo"))) });
            return new ManagementObjectCollection(new[] { processor });
        }

        /// <summary>
        /// 16 hex digits from the first processor's lines: on x86 CPUID leaf 1's EDX (feature flags)
        /// and EAX (family, model, stepping), as Windows shows them; on ARM the MIDR_EL1 register
        /// (implementer, variant, architecture, part, revision).
        /// </summary>
        internal static string ProcessorId(string[] cpuinfo)
        {
            var f = new Dictionary<string, string>();
            foreach (string line in cpuinfo)
            {
                int colon = line.IndexOf(':');
                if (colon > 0 && !f.ContainsKey(line.Substring(0, colon).Trim()))
                    f[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }
            if (f.ContainsKey("CPU implementer"))
            {
                // Linux prints the architecture as 8; MIDR_EL1 holds 0xF there on AArch64.
                long midr = Number(f["CPU implementer"]) << 24 | Number(f["CPU variant"]) << 20 | 0xFL << 16
                    | Number(f["CPU part"]) << 4 | Number(f["CPU revision"]);
                return midr.ToString("X16");
            }
            if (f.ContainsKey("cpu family"))
            {
                long family = Number(f["cpu family"]), model = Number(f["model"]), stepping = Number(f["stepping"]);
                long eax = stepping | (model & 0xF) << 4 | Math.Min(family, 0xF) << 8
                    | (family == 6 || family >= 0xF ? model >> 4 : 0) << 16 | Math.Max(family - 0xF, 0) << 20;
                string[] edxBits = { "fpu", "vme", "de", "pse", "tsc", "msr", "pae", "mce", "cx8", "apic", "", "sep", "mtrr", "pge", "mca", "cmov",
                    "pat", "pse36", "pn", "clflush", "", "dts", "acpi", "mmx", "fxsr", "sse", "sse2", "ss", "ht", "tm", "ia64", "pbe" };
                string[] flags = (f.ContainsKey("flags") ? f["flags"] : "").Split(' ');
                long edx = 0;
                for (int bit = 0; bit < 32; bit++)
                    if (edxBits[bit] != "" && flags.Contains(edxBits[bit])) edx |= 1L << bit;
                return edx.ToString("X8") + eax.ToString("X8");
            }
            throw new NotSupportedException("/proc/cpuinfo shows no processor identity this WMI stand-in can read.");
        }

        private static long Number(string value)
        {
            return value.StartsWith("0x") ? long.Parse(value.Substring(2), NumberStyles.HexNumber) : long.Parse(value);
        }
    }

    public class ManagementObjectCollection : ReadOnlyCollection<ManagementObject>
    {
        internal ManagementObjectCollection(IList<ManagementObject> objects) : base(objects) { }
    }

    public class ManagementObject
    {
        internal ManagementObject(IList<PropertyData> properties)
        {
            Properties = new PropertyDataCollection(properties);
        }

        public PropertyDataCollection Properties { get; private set; }
    }

    public class PropertyDataCollection : ReadOnlyCollection<PropertyData>
    {
        internal PropertyDataCollection(IList<PropertyData> properties) : base(properties) { }
    }

    public class PropertyData
    {
        internal PropertyData(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }
    }
}
