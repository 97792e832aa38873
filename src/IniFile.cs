/*
 * Keeps an ini file as a list of text lines. Every call reads the whole file afresh; keres finds
 * the key's line and the end of its section, and a write patches that list and rewrites the file,
 * so unrelated lines, comments and blank lines stay where they were. The static lock object is
 * shared by every instance, so reads and writes through any IniFile in the process run one at a
 * time, and no state besides path is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace galrarel
{
    /// <summary>
    /// Managed ini file reader/writer ([section] and key=value lines, UTF-8).
    /// Names match case-insensitively; a value is everything after the first '=', ';' included.
    /// </summary>
    public class IniFile
    {
        private static readonly object zar = new object();
        public string path;

        public IniFile(string INIPath)
        {
            path = INIPath;
        }

        // Index of the key's line, or -1; szakaszVege is the line after the section's last line (-1: no section).
        private static int keres(List<string> sorok, string section, string key, out int szakaszVege)
        {
            // Example: for the lines [A], x=1, an empty line, [B], y=2, searching A/z sets
            // szakaszVege to 1 at the header and 2 at x=1, skips the blank line, stops matching at
            // [B] and returns -1 with szakaszVege 2, so a write inserts z right after x=1 and
            // before the blank line.
            szakaszVege = -1;
            bool bent = false;
            for (int i = 0; i < sorok.Count; i++)
            {
                string sor = sorok[i].Trim();
                if (sor.StartsWith("[") && sor.EndsWith("]"))
                {
                    // A repeated header of the same section switches matching back on and moves
                    // szakaszVege there; the first matching key line in any of them wins.
                    bent = string.Equals(sor.Substring(1, sor.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    if (bent) szakaszVege = i + 1;
                    continue;
                }
                if (!bent) continue;
                if (sor.Length > 0) szakaszVege = i + 1;
                int eq = sor.IndexOf('=');
                if (eq > 0 && !sor.StartsWith(";") && string.Equals(sor.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        private List<string> beolvas()
        {
            if (!File.Exists(path)) return new List<string>();
            return new List<string>(File.ReadAllLines(path, Encoding.UTF8));
        }

        public string IniReadValue(string Section, string Key)
        {
            lock (zar)
            {
                try
                {
                    List<string> sorok = beolvas();
                    int veg;
                    int i = keres(sorok, Section, Key, out veg);
                    // A missing file, section or key and an empty value all give "", so KeyExists
                    // is the way to tell them apart.
                    if (i < 0) return "";
                    return sorok[i].Substring(sorok[i].IndexOf('=') + 1).Trim();
                }
                catch (IOException)
                {
                    return "";
                }
            }
        }

        public void IniWriteValue(string Section, string Key, string Value)
        {
            lock (zar)
            {
                List<string> sorok = beolvas();
                int veg;
                int i = keres(sorok, Section, Key, out veg);
                string uj = Key + "=" + (Value ?? "");
                if (i >= 0)
                    sorok[i] = uj;
                else if (veg >= 0)
                    sorok.Insert(veg, uj);
                else
                {
                    sorok.Add("[" + Section + "]");
                    sorok.Add(uj);
                }
                File.WriteAllLines(path, sorok.ToArray(), new UTF8Encoding(false));
            }
        }

        public bool KeyExists(string Section, string Key)
        {
            lock (zar)
            {
                int veg;
                return File.Exists(path) && keres(beolvas(), Section, Key, out veg) >= 0;
            }
        }
    }
}
