// Part of the stand-in for the Unity engine: PlayerPrefs, kept in a plain key=value text file written at every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>The file (PLAYERPREFS_FILE, else playerprefs.txt in the working folder) has a key=value line per key.
    /// Values keep their type: an int is written as digits, a float always with a '.' or an exponent, and a string that
    /// would read back as a number (or has a line break or starts with a quote) in double quotes with \-escapes.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                return string.IsNullOrEmpty(env) ? Path.Combine(Environment.CurrentDirectory, "playerprefs.txt") : env;
            }
        }

        static Dictionary<string, object> Values => values ?? Load();

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }

        public static void Save()
        {
            var text = new StringBuilder();
            foreach (var pair in Values) text.Append(pair.Key).Append('=').Append(Format(pair.Value)).Append('\n');
            string path = Path.GetFullPath(FilePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path + ".tmp", text.ToString(), new UTF8Encoding(false));
            File.Move(path + ".tmp", path, true);
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Every SetInt, SetFloat, SetString and DeleteKey rewrites the whole file here, unlike
            // Unity, which writes to disk only on Save and when the application quits.
            Save();
        }

        /// <summary>Reads the file again (at first use and on EngineHost.Reset).</summary>
        internal static Dictionary<string, object> Load()
        {
            values = new Dictionary<string, object>();
            string path = FilePath;
            if (!File.Exists(path)) return values;
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq <= 0) continue;
                values[line.Substring(0, eq)] = Parse(line.Substring(eq + 1));
            }
            return values;
        }

        static object Parse(string text)
        {
            if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"') return Unescape(text.Substring(1, text.Length - 2));
            if (int.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int i)) return i;
            if (text.IndexOfAny(new[] { '.', 'e', 'E', 'I', 'N' }) >= 0
                && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
            return text;
        }

        static string Format(object value)
        {
            switch (value)
            {
                case int i: return i.ToString(CultureInfo.InvariantCulture);
                case float f:
                    string s = f.ToString("R", CultureInfo.InvariantCulture);
                    return s.IndexOfAny(new[] { '.', 'E', 'I', 'N' }) >= 0 ? s : s + ".0";
                default:
                    string str = (string)value;
                    if (!str.Contains('\n') && !str.Contains('\r') && Parse(str) is string same && same == str) return str;
                    return "\"" + str.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r") + "\"";
            }
        }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }
}
