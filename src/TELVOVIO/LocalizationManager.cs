using System.Collections.Generic;
using System.IO;

namespace TELVOVIO
{
    // Texts of the game by key, read once from the English localization file shipped with the game
    // (Localization.en.txt, one "key=text" a line, embedded in the game assembly).
    public static class LocalizationManager
    {
        private const string c_resourceName = "Localization.en.txt";

        private static Dictionary<string, string> s_texts;

        // The text for a key; the key itself when the file has no such key.
        public static string Get(string p_key)
        {
            if (s_texts == null)
            {
                s_texts = Load();
            }
            string text;
            return s_texts.TryGetValue(p_key, out text) ? text : p_key;
        }

        private static Dictionary<string, string> Load()
        {
            Dictionary<string, string> texts = new Dictionary<string, string>();
            using (Stream stream = typeof(LocalizationManager).Assembly.GetManifestResourceStream(c_resourceName))
            using (StreamReader reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int separator = line.IndexOf('=');
                    if (separator > 0)
                    {
                        texts[line.Substring(0, separator)] = line.Substring(separator + 1).Replace("\\n", "\n");
                    }
                }
            }
            return texts;
        }
    }
}
