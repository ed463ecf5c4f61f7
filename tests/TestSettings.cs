using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WedgeShots.Tests
{
    /// <summary>
    /// Points the settings folder at a temporary folder for the whole run (IniFile keeps the first
    /// path it sees) and gives each caller a fresh copy of the template database.
    /// </summary>
    static class TestSettings
    {
        static TestSettings()
        {
            string config = Path.Combine(Path.GetTempPath(), "wedgeshots-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            Directory.CreateDirectory(SettingPath);
        }

        /// <summary>The settings folder with its backslash turned into a folder level.</summary>
        public static string SettingPath
        {
            get { return MyAppSettings.GetSettingPath().Replace('\\', '/'); }
        }

        /// <summary>Empties the settings folder and copies in the template database.</summary>
        public static void Reset()
        {
            // Pooled connections would keep the deleted database open.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            foreach (string entry in Directory.GetFileSystemEntries(SettingPath))
            {
                if (Directory.Exists(entry)) Directory.Delete(entry, true); else File.Delete(entry);
            }
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wedge_shots.db"), Path.Combine(SettingPath, "wedge_shots.db"), true);
        }
    }
}
