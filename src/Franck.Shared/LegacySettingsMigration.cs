using System;
using System.Globalization;
using System.IO;
using Microsoft.Win32;

namespace Franck.Shared
{
    // Takes over what older versions kept in the registry and in other folders.
    public static class LegacySettingsMigration
    {
        // The settings from the JSON file; else the old settings, saved to the file and then deleted; else new settings.
        public static T Load<T>(string file, Func<T> readOldSettings, Action deleteOldSettings) where T : class, new()
        {
            T settings = JsonSettingsFile.Load<T>(file);
            if (settings != null) return settings;

            settings = readOldSettings();
            if (settings == null) return new T();

            JsonSettingsFile.Save(file, settings);
            deleteOldSettings();
            return settings;
        }

        // HKEY_CURRENT_USER\Software\<name>, read-only; null when it is missing.
        public static RegistryKey OpenOldRegistryKey(string name)
        {
            return Registry.CurrentUser.OpenSubKey(@"Software\" + name);
        }

        // Deletes HKEY_CURRENT_USER\Software\<name> with its subkeys, if it is there.
        public static void DeleteOldRegistryKey(string name)
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\" + name, false);
        }

        // The value as an int, stored as a number or a string; the default when it is missing or no number.
        public static int ReadInt(RegistryKey key, string valueName, int defaultValue)
        {
            object value = key == null ? null : key.GetValue(valueName);
            if (value is int number) return number;

            return int.TryParse(value as string, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? number : defaultValue;
        }

        // The window position kept on the subkey <name>; null when the subkey or the window size is missing.
        public static WindowPosition ReadWindowPosition(RegistryKey key, string name)
        {
            using (RegistryKey subKey = key.OpenSubKey(name))
            {
                if (subKey == null || subKey.GetValue("Width") == null || subKey.GetValue("Height") == null) return null;

                return new WindowPosition
                {
                    Left = ReadInt(subKey, "Left", 0),
                    Top = ReadInt(subKey, "Top", 0),
                    Width = ReadInt(subKey, "Width", 0),
                    Height = ReadInt(subKey, "Height", 0),
                    Maximized = ReadInt(subKey, "Maximized", 0) == 1
                };
            }
        }

        // Moves the old folder to the new path, unless the new folder is there already.
        public static void MoveOldFolder(string oldFolder, string newFolder)
        {
            if (Directory.Exists(newFolder)) return;

            Directory.CreateDirectory(Path.GetDirectoryName(newFolder));
            Directory.Move(oldFolder, newFolder);
        }
    }
}
