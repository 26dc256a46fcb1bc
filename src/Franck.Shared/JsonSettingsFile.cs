using System.IO;
using System.Text.Json;

namespace Franck.Shared
{
    // Settings kept as an indented JSON file.
    public static class JsonSettingsFile
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { WriteIndented = true };

        // Settings.json in the program's data folder.
        public static string DefaultPath(string name)
        {
            return Path.Combine(AppDataFolder.Of(name), "Settings.json");
        }

        // Writes the settings, creating the folder first.
        public static void Save<T>(string file, T settings)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(settings, Options));
        }

        // The settings read from the file; null when there is no file.
        public static T Load<T>(string file) where T : class
        {
            if (!File.Exists(file)) return null;
            return JsonSerializer.Deserialize<T>(File.ReadAllText(file), Options);
        }
    }
}
