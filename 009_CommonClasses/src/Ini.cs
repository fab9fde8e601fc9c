/*
 * Writes key=value settings into the [section]s of an INI file, as the readers keep their power
 * settings: an existing key is replaced in place, a new one is added at the end of its section and a
 * new section at the end of the file; other lines stay as they are.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CommonClasses
{
    public class Ini
    {
        private readonly string path;

        public Ini(string path)
        {
            this.path = path;
        }

        public void WriteValue(string section, string key, string value)
        {
            var lines = File.Exists(path) ? File.ReadAllLines(path).ToList() : new List<string>();
            int start = lines.FindIndex(l => l.Trim().Equals("[" + section + "]", StringComparison.OrdinalIgnoreCase));
            if (start < 0)
            {
                lines.Add("[" + section + "]");
                start = lines.Count - 1;
            }
            int end = start + 1;
            while (end < lines.Count && !lines[end].TrimStart().StartsWith("[")) end++;
            int at = lines.FindIndex(start + 1, end - start - 1, l => l.Split('=')[0].Trim().Equals(key, StringComparison.OrdinalIgnoreCase) && l.Contains("="));
            if (at >= 0) lines[at] = key + "=" + value;
            else lines.Insert(end, key + "=" + value);
            File.WriteAllLines(path, lines);
        }
    }
}
