// Stands in for the outside class NationalInstruments.VeriStand.Internal.INI: reads and writes a
// real INI text file ("[section]" lines, "key=value" lines, ";" comments).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NationalInstruments.VeriStand.Internal
{
    /// <summary>
    /// Reads and writes values of an INI file. Sections and keys are matched in any case.
    /// </summary>
    public static class INI
    {
        /// <summary>
        /// Reads a value.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="key">The key.</param>
        /// <param name="path">The INI file.</param>
        /// <param name="maxLength">The most characters returned.</param>
        /// <returns>The value, cut at maxLength; "" when the file, section or key is missing.</returns>
        public static string Read(string section, string key, string path, int maxLength)
        {
            string local = PathUtilities.ToLocal(path);
            if (!File.Exists(local))
            {
                return string.Empty;
            }

            string[] lines = File.ReadAllLines(local);
            int sectionEnd;
            int index = Find(lines, section, key, out sectionEnd);
            if (index < 0)
            {
                return string.Empty;
            }

            string value = lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
            return value.Length > maxLength ? value.Substring(0, Math.Max(maxLength, 0)) : value;
        }

        /// <summary>
        /// Writes a value, making the file, section or key where missing.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="path">The INI file.</param>
        public static void Write(string section, string key, string value, string path)
        {
            string local = PathUtilities.ToLocal(path);
            List<string> lines = File.Exists(local) ? File.ReadAllLines(local).ToList() : new List<string>();
            string entry = key + "=" + value;
            int sectionEnd;
            int index = Find(lines, section, key, out sectionEnd);
            if (index >= 0)
            {
                lines[index] = entry;
            }
            else if (sectionEnd >= 0)
            {
                lines.Insert(sectionEnd, entry);
            }
            else
            {
                lines.Add("[" + section + "]");
                lines.Add(entry);
            }

            File.WriteAllLines(local, lines);
        }

        /// <summary>
        /// Finds the line of a key in a section; -1 when missing. sectionEnd is the line after the
        /// section's last entry, or -1 when the section is missing.
        /// </summary>
        private static int Find(IList<string> lines, string section, string key, out int sectionEnd)
        {
            sectionEnd = -1;
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    if (inSection)
                    {
                        sectionEnd = i + 1;
                    }
                }
                else if (inSection && line.Length > 0 && !line.StartsWith(";"))
                {
                    sectionEnd = i + 1;
                    int equals = line.IndexOf('=');
                    if (equals > 0 && string.Equals(line.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }
    }
}
