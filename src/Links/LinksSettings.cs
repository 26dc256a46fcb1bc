using System;
using System.IO;
using Franck.Shared;
using Microsoft.Win32;

namespace Links
{
    // Settings stored in a JSON file; the settings of older versions are taken over from the registry.
    public sealed class LinksSettings
    {
        private const string OldRegistryKeyName = "DravinexsLinks";

        public WindowPosition MainWindow { get; set; }

        /// <summary>
        /// -1 stays until a value is loaded and is also the fallback when the old registry value is
        /// missing.
        /// </summary>
        public int LastUsedIndex { get; set; } = -1;

        public DateTime? LastUpdateCheck { get; set; }

        public static string SettingsFile
        {
            get { return JsonSettingsFile.DefaultPath("Links"); }
        }

        public static string WebView2Folder
        {
            get { return Path.Combine(AppDataFolder.Of("Links"), "WebView2"); }
        }

        public static LinksSettings Load()
        {
            return LegacySettingsMigration.Load(
                SettingsFile,
                ReadOldSettings,
                () => LegacySettingsMigration.DeleteOldRegistryKey(OldRegistryKeyName));
        }

        public void Save()
        {
            JsonSettingsFile.Save(SettingsFile, this);
        }

        // Reads the settings of older versions from the registry: the main window position and, on the Settings subkey, the jump index.
        private static LinksSettings ReadOldSettings()
        {
            using (RegistryKey key = LegacySettingsMigration.OpenOldRegistryKey(OldRegistryKeyName))
            {
                // Without the old key there is nothing to take over.
                if (key == null) return null;

                // OpenSubKey returns null when the Settings subkey is missing, so the index read
                // has to handle a null key.
                RegistryKey settingsSubKey = key.OpenSubKey("Settings");
                try
                {
                    return new LinksSettings
                    {
                        LastUsedIndex = LegacySettingsMigration.ReadInt(settingsSubKey, "LastUsedIndex", -1),
                        MainWindow = LegacySettingsMigration.ReadWindowPosition(key, "MainWindow")
                    };
                }
                finally
                {
                    // The subkey is outside the using block, so it is disposed here and may be
                    // null.
                    if (settingsSubKey != null) settingsSubKey.Dispose();
                }
            }
        }

        // The WebView2 data moves to our own folder, from an old Links subfolder of the Local Application Data folder.
        public static void MoveOldWebView2Folder()
        {
            string oldFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Links");
            // The move happens only when WebView2 data (EBWebView) is there, so a Links folder
            // without it is left alone.
            if (Directory.Exists(Path.Combine(oldFolder, "EBWebView")))
            {
                LegacySettingsMigration.MoveOldFolder(oldFolder, WebView2Folder);
            }
        }
    }
}
