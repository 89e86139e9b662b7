// Stand-in for I2 Localization: terms are looked up in the I2Languages CSV resource (a header row
// "Key,<language>...", then a row per term). The current language is English; nothing switches it.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace I2.Loc {
    public static class LocalizationManager {
        const string CurrentLanguage = "English";
        static Dictionary<string, string[]> terms;
        static List<string> languages;

        static LocalizationManager() { EngineHost.Resetting += () => { terms = null; languages = null; }; }

        /// <summary>The term's text; string.Empty for an unknown term or language. Text is left as written (no RTL fixing or parameters).</summary>
        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true,
                                            bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null) {
            if (terms == null) Load();
            int column = languages.IndexOf(string.IsNullOrEmpty(overrideLanguage) ? CurrentLanguage : overrideLanguage) + 1;
            if (Term == null || column == 0 || !terms.TryGetValue(Term, out var row) || column >= row.Length) return string.Empty;
            return row[column];
        }

        static void Load() {
            terms = new Dictionary<string, string[]>();
            languages = new List<string>();
            var asset = Resources.Load<TextAsset>("I2Languages");
            if (asset == null) { Debug.LogWarning("I2 Localization: no I2Languages resource"); return; }
            var rows = ParseCsv(asset.text);
            if (rows.Count == 0) return;
            for (int i = 1; i < rows[0].Length; i++) languages.Add(rows[0][i].Trim());
            for (int r = 1; r < rows.Count; r++)
                if (rows[r].Length > 0 && rows[r][0].Length > 0) terms[rows[r][0]] = rows[r];
        }

        /// <summary>RFC 4180: cells split by commas, rows by line breaks; quoted cells may hold commas, line breaks and doubled quotes.</summary>
        static List<string[]> ParseCsv(string text) {
            var rows = new List<string[]>();
            var row = new List<string>();
            var cell = new StringBuilder();
            bool quoted = false, any = false;
            for (int i = 0; i < text.Length; i++) {
                char c = text[i];
                if (quoted) {
                    if (c != '"') cell.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
                    else quoted = false;
                } else if (c == '"') { quoted = true; any = true; }
                else if (c == ',') { row.Add(cell.ToString()); cell.Clear(); any = true; }
                else if (c == '\r' || c == '\n') {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    if (any || cell.Length > 0) { row.Add(cell.ToString()); rows.Add(row.ToArray()); }
                    row.Clear(); cell.Clear(); any = false;
                } else { cell.Append(c); any = true; }
            }
            if (any || cell.Length > 0) { row.Add(cell.ToString()); rows.Add(row.ToArray()); }
            return rows;
        }
    }
}
