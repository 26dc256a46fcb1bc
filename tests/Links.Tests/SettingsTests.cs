using System;
using System.IO;
using Franck.Shared;
using Links;
using Xunit;

namespace Links.Tests
{
    // Each test gets its own Local Application Data folder (XDG_DATA_HOME on Linux).
    public sealed class SettingsTests : IDisposable
    {
        private readonly string _oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        private readonly string _dataHome = Directory.CreateTempSubdirectory().FullName;

        public SettingsTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _dataHome);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _oldDataHome);
            Directory.Delete(_dataHome, true);
        }

        [Fact]
        public void SaveThenLoadGivesBackTheSettings()
        {
            DateTime lastCheck = DateTime.Now;
            new LinksSettings
            {
                MainWindow = new WindowPosition { Left = 10, Top = 20, Width = 800, Height = 600, Maximized = true },
                LastUsedIndex = 7,
                LastUpdateCheck = lastCheck
            }.Save();

            LinksSettings settings = LinksSettings.Load();

            Assert.StartsWith(_dataHome, LinksSettings.SettingsFile);
            Assert.Equal(7, settings.LastUsedIndex);
            Assert.Equal(lastCheck, settings.LastUpdateCheck);
            Assert.Equal(800, settings.MainWindow.Width);
            Assert.True(settings.MainWindow.Maximized);
        }

        [Fact]
        public void MigrationTakesTheJsonFileThenTheOldSettingsThenTheDefaults()
        {
            string file = Path.Combine(_dataHome, "Settings.json");
            bool deleted = false;

            LinksSettings settings = LegacySettingsMigration.Load(file, () => (LinksSettings)null, () => deleted = true);
            Assert.Equal(-1, settings.LastUsedIndex);
            Assert.False(File.Exists(file));
            Assert.False(deleted);

            settings = LegacySettingsMigration.Load(file, () => new LinksSettings { LastUsedIndex = 3 }, () => deleted = true);
            Assert.Equal(3, settings.LastUsedIndex);
            Assert.True(File.Exists(file));
            Assert.True(deleted);

            settings = LegacySettingsMigration.Load<LinksSettings>(file, () => throw new InvalidOperationException("old settings read"), () => throw new InvalidOperationException("old settings deleted"));
            Assert.Equal(3, settings.LastUsedIndex);
        }

        [Fact]
        public void OldWebView2FolderMovesOnlyWhenItHoldsEBWebView()
        {
            string oldFolder = Path.Combine(_dataHome, "Links");
            Directory.CreateDirectory(oldFolder);
            LinksSettings.MoveOldWebView2Folder();
            Assert.True(Directory.Exists(oldFolder));
            Assert.False(Directory.Exists(LinksSettings.WebView2Folder));

            Directory.CreateDirectory(Path.Combine(oldFolder, "EBWebView"));
            LinksSettings.MoveOldWebView2Folder();
            Assert.False(Directory.Exists(oldFolder));
            Assert.True(Directory.Exists(Path.Combine(LinksSettings.WebView2Folder, "EBWebView")));
        }
    }
}
