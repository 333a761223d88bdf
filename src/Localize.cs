using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;


namespace DeskController
{
    /// <summary>
    /// Texts for the current UI language, read from lang\NAME.LANGUAGE.txt in the program's
    /// folder, one key=value a line.
    /// </summary>
    class Localize
    {
        Dictionary<string, string> strings = new Dictionary<string, string>();

        public Localize(string name)
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lang",
                name + "." + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName + ".txt");
            if (!File.Exists(file))
                return;

            foreach (string line in File.ReadAllLines(file)) {
                int eq = line.IndexOf('=');
                if (eq > 0)
                    strings[line.Substring(0, eq)] = line.Substring(eq + 1);
            }
        }

        /// <summary>
        /// The text for key, or fallback where the language has none.
        /// </summary>
        public string GetString(string key, string fallback)
        {
            string text;
            return strings.TryGetValue(key, out text) ? text : fallback;
        }
    }
}
