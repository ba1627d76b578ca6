// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in memory and written to a text file
// (one "key<TAB>type<TAB>value" line each) in the host's data folder on every change and on Save.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();
        static string s_file;

        internal static void Open(string file)
        {
            s_file = file;
            s_values.Clear();
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string[] parts = line.Split(new[] { '\t' }, 3);
                if (parts.Length < 3) continue;
                string key = Unescape(parts[0]), value = Unescape(parts[2]);
                if (parts[1] == "i") s_values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                else if (parts[1] == "f") s_values[key] = float.Parse(value, CultureInfo.InvariantCulture);
                else s_values[key] = value;
            }
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return s_values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            object v;
            return s_values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key) { return s_values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (s_values.Remove(key)) Save(); }

        public static void Save()
        {
            if (string.IsNullOrEmpty(s_file)) return;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> p in s_values)
            {
                string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
                string value = p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(p.Value, CultureInfo.InvariantCulture);
                sb.Append(Escape(p.Key)).Append('\t').Append(type).Append('\t').Append(Escape(value)).Append('\n');
            }
            string dir = Path.GetDirectoryName(s_file);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(s_file, sb.ToString(), Encoding.UTF8);
        }

        /// <summary>
        /// Every change rewrites the whole file at once, while Unity writes prefs to disk only on
        /// Save or when the application quits.
        /// </summary>
        static void Set(string key, object value)
        {
            s_values[key] = value;
            Save();
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }
}
