using System;
using System.Collections.Generic;
using System.IO;

namespace NordeBex
{
    /// <summary>
    /// Reads and writes key=value entries under [section] headers of an INI file, as Windows reads
    /// them: names are compared without regard to case, and spaces around names and values are
    /// trimmed. Plain managed file I/O, so it behaves the same on .NET Framework and on Mono.
    /// </summary>
    public class ClassProfileString
    {
        /// <summary>
        /// Returns "" when the file, the section or the key is missing.
        /// </summary>
        public string GetProfileStr(string section, string key, string path)
        {
            if (File.Exists(path) == false) return "";

            string curSection = null;
            foreach (string line in File.ReadAllLines(path))
            {
                string name, value;
                if (ParseLine(line, ref curSection, out name, out value) &&
                    SameName(curSection, section) && SameName(name, key))
                {
                    return value;
                }
            }
            return "";
        }

        /// <summary>
        /// The key's line is replaced in place; a missing key is added at the end of its section, a
        /// missing section at the end of the file. Every other line is written back unchanged.
        /// </summary>
        public void SetProfileStr(string section, string key, string value, string path)
        {
            List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
            string newLine = key + "=" + value;

            string curSection = null;
            int sectionEnd = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string name, oldValue;
                bool isKey = ParseLine(lines[i], ref curSection, out name, out oldValue);
                if (SameName(curSection, section) == false) continue;

                if (isKey && SameName(name, key))
                {
                    lines[i] = newLine;
                    File.WriteAllLines(path, lines.ToArray());
                    return;
                }
                if (lines[i].Trim() != "") sectionEnd = i + 1;
            }

            if (sectionEnd < 0)
            {
                lines.Add("[" + section + "]");
                sectionEnd = lines.Count;
            }
            lines.Insert(sectionEnd, newLine);
            File.WriteAllLines(path, lines.ToArray());
        }

        /// <summary>
        /// A [section] header updates curSection; a key=value line returns true with its trimmed
        /// name and value.
        /// </summary>
        private bool ParseLine(string line, ref string curSection, out string name, out string value)
        {
            string text = line.Trim();
            name = value = null;

            if (text.StartsWith("[") && text.EndsWith("]"))
            {
                curSection = text.Substring(1, text.Length - 2).Trim();
                return false;
            }

            int eq = text.IndexOf('=');
            if (eq <= 0) return false;

            name = text.Substring(0, eq).Trim();
            value = text.Substring(eq + 1).Trim();
            return true;
        }

        private bool SameName(string a, string b)
        {
            return String.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }
}
