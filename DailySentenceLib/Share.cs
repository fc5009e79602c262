/*
 * Fetches a web page's text over HTTP, cuts out text lying between two patterns, turns the current
 * user's logon start entry in the Windows registry on or off, and reads and writes a small
 * INI-style settings file. GetValue can take GetSource's result as its input: GetSource returns an
 * empty string on failure, and GetValue returns one when nothing matches. The registry methods
 * share one Run key path. The settings methods share one file beside the executable, and each
 * write rereads and rewrites that whole file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace DailySentenceLib
{
    public class Share
    {
        public static string GetSource(string PageUrl)
        {
            try
            {
                // Downloads with a 10 second timeout and decodes the body as UTF-8, whatever
                // charset the response declares. Any exception, including a timeout, is written to
                // the console and becomes an empty string, so callers can't tell a failure from an
                // empty page.
                System.Net.WebRequest request = System.Net.WebRequest.Create(PageUrl);
                request.Timeout = 10000;
                using (System.Net.WebResponse response = request.GetResponse())
                {
                    System.IO.Stream resStream = response.GetResponseStream();
                    Encoding encoding = Encoding.GetEncoding("utf-8");
                    System.IO.StreamReader sr = new System.IO.StreamReader(resStream, encoding);
                    string html = sr.ReadToEnd();
                    resStream.Close();
                    sr.Close();
                    return html;
                }
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e.Message);
                return "";
            }
        }



        public static string GetValue(string str, string s, string e)
        {
            // s and e go into the pattern unescaped, so they act as regular expressions. The
            // lookarounds keep both out of the result, and the lazy middle stops at the first e
            // after s: "<b>hi</b><b>yo</b>" with s "<b>" and e "</b>" gives "hi".
            Regex rg = new Regex("(?<=(" + s + "))[.\\s\\S]*?(?=(" + e + "))", RegexOptions.Multiline | RegexOptions.Singleline);
            return rg.Match(str).Value;
        }

        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// True when the current user's Run key holds a value of that name.
        /// </summary>
        public static bool IsAutoStartup(string name)
        {
            using (RegistryKey run = Registry.CurrentUser.OpenSubKey(RunKey))
            {
                return run != null && run.GetValue(name) != null;
            }
        }

        /// <summary>
        /// Starts the program at logon (the Run key's value set to path), or no longer does.
        /// </summary>
        public static void RunWhenStart(bool started, string name, string path)
        {
            // CreateSubKey opens the key or creates it, so run is not null here; DeleteValue with
            // false does nothing when the value is absent.
            using (RegistryKey run = Registry.CurrentUser.CreateSubKey(RunKey))
            {
                if (started)
                {
                    run.SetValue(name, path);
                }
                else
                {
                    run.DeleteValue(name, false);
                }
            }
        }

        /// <summary>
        /// The settings file, DailySentence.ini in the program's folder: [section] lines and
        /// key=value lines. A missing file, section or key reads as the default given.
        /// </summary>
        public static class WIniFiles
        {
            private static readonly string FilePath =
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DailySentence.ini");

            public static string ReadString(string section, string key, string defaultValue)
            {
                if (!File.Exists(FilePath)) return defaultValue;
                string current = null;
                // Lines are trimmed, and a [name] line sets the current section. The first
                // key=value line in the wanted section wins; matching is case-sensitive and allows
                // no space before the equals sign.
                foreach (string line in File.ReadAllLines(FilePath).Select(l => l.Trim()))
                {
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        current = line.Substring(1, line.Length - 2);
                    }
                    else if (current == section && line.StartsWith(key + "="))
                    {
                        return line.Substring(key.Length + 1);
                    }
                }
                return defaultValue;
            }

            public static bool ReadBool(string section, string key, bool defaultValue)
            {
                bool value;
                // A missing key reads as an empty string, which fails to parse and gives the
                // default. TryParse ignores case, so the True/False that WriteBool writes reads
                // back.
                return bool.TryParse(ReadString(section, key, ""), out value) ? value : defaultValue;
            }

            /// <summary>
            /// Replaces the key's line, or adds it at the end of its section, adding the section
            /// and the file where they are missing.
            /// </summary>
            public static void WriteString(string section, string key, string value)
            {
                List<string> lines = File.Exists(FilePath) ? File.ReadAllLines(FilePath).ToList() : new List<string>();
                int start = lines.FindIndex(l => l.Trim() == "[" + section + "]");
                if (start < 0)
                {
                    lines.Add("[" + section + "]");
                    lines.Add(key + "=" + value);
                }
                else
                {
                    // The section ends at the next line starting with a bracket, or at the end of
                    // the list.
                    int end = lines.FindIndex(start + 1, l => l.Trim().StartsWith("["));
                    if (end < 0) end = lines.Count;
                    // The count end - start - 1 limits the search to the section's body. With
                    // lines [A], x=1, [B], writing y=2 into A gives start 0 and end 2; nothing is
                    // found, so y=2 is inserted at index 2, just before [B].
                    int at = lines.FindIndex(start + 1, end - start - 1, l => l.Trim().StartsWith(key + "="));
                    if (at < 0)
                    {
                        lines.Insert(end, key + "=" + value);
                    }
                    else
                    {
                        lines[at] = key + "=" + value;
                    }
                }
                File.WriteAllLines(FilePath, lines);
            }

            public static void WriteBool(string section, string key, bool value)
            {
                WriteString(section, key, value.ToString());
            }
        }
    }
}
