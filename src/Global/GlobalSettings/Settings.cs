using System;
using System.Globalization;
using System.IO;

namespace Global.GlobalSettings
{
    /// <summary>
    /// Reads a program's settings from the INI file named after it (e.g. ZenvalorDroid.ini) in the
    /// application folder, made of [Section] heads and Key=Value lines.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Returns the value converted to T, or defaultValue when the file, the section or the key
        /// is missing.
        /// </summary>
        public static T ReadSetting<T>(string program, string section, string key, T defaultValue)
        {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, $"{program}.ini");

            if (!File.Exists(path))
            {
                return defaultValue;
            }

            string currentSection = null;
            foreach (var rawLine in File.ReadAllLines(path))
            {
                var line = rawLine.Trim();

                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    currentSection = line.Substring(1, line.Length - 2).Trim();
                    continue;
                }

                var eq = line.IndexOf('=');
                if (eq > 0
                    && string.Equals(currentSection, section, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return (T)Convert.ChangeType(line.Substring(eq + 1).Trim(), typeof(T), CultureInfo.InvariantCulture);
                }
            }

            return defaultValue;
        }
    }
}
