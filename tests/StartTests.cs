/*
 * Covers start-up: launching through the entry point with no database, purging old records at
 * start, and reporting a port that will not open. Each test begins from a reset settings folder.
 * Picture and Age build aged records directly, and Control, which the other test classes also use,
 * reads a form's private field by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Data.Sqlite;
using Xunit;

namespace WedgeShots.Tests
{
    public class StartTests
    {
        public StartTests()
        {
            TestSettings.Reset();
        }

        [Fact]
        public void FirstStartCopiesTemplateAndOpensUnlockedMenu()
        {
            // Without its database the program has to copy the template in.
            File.Delete(Path.Combine(TestSettings.SettingPath, "wedge_shots.db"));
            // Started from another folder, as from a shortcut: the template is found beside the program.
            Environment.CurrentDirectory = Path.GetTempPath();
            MainMenu shown = null;
            // The entry point blocks in the message loop; this timer, on the same thread, grabs
            // the menu after 500 ms and ends the loop so Invoke returns.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 500 };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                shown = Application.OpenForms["MainMenu"] as MainMenu;
                Application.Exit();
            };
            timer.Start();

            typeof(MainMenu).Assembly.EntryPoint.Invoke(null, null);

            Assert.True(File.Exists(Path.Combine(TestSettings.SettingPath, "wedge_shots.db")));
            Assert.NotNull(shown);
            Assert.Equal("FIRST", shown.loginMode);
            // No owner yet: accounts are open so the owner can be registered.
            Assert.True(Control<ToolStripMenuItem>(shown, "acountToolStripMenuItem").Enabled);
            // History display is disabled at this first start.
            Assert.False(Control<Button>(shown, "historyDisplayButton").Enabled);
        }

        [Fact]
        public void StartPurgesRecordsOlderThanSavedPeriodWithTheirPictures()
        {
            IniFile.Instance.iniWrite(IniFile.DATA_CONFIG, "savePeriod", "30日");
            string old = Picture("200101"), recent = Picture("200102");
            DBUtil.InsertData("READ_DATA_TABLE", "old", new List<string> { old });
            DBUtil.InsertData("READ_DATA_TABLE", "recent", new List<string> { recent });
            DBUtil.InsertData("SPECIFIED_DATA_TABLE", "", new List<string>());
            // With a 30-day period: old is 31 days back and must go, recent is 10 days back and
            // must stay.
            Age("READ_DATA_TABLE", "old", 31);
            Age("READ_DATA_TABLE", "recent", 10);

            using (MainMenu menu = new MainMenu())
            {
                menu.Show();
                // The purge is checked by polling, up to 100 times 100 ms, until one row is left.
                for (int i = 0; i < 100 && DBUtil.SelectDataArray("READ_DATA_TABLE").Length != 1; i++)
                {
                    Thread.Sleep(100);
                }
            }

            string[][] rows = DBUtil.SelectDataArray("READ_DATA_TABLE");
            Assert.Equal("recent", Assert.Single(rows)[2]);
            // The old picture's whole day folder is gone, not only the file.
            Assert.False(Directory.Exists(Path.GetDirectoryName(old)));
            Assert.True(File.Exists(recent));
            // The set-time record, dated now, survives.
            Assert.Single(DBUtil.SelectDataArray("SPECIFIED_DATA_TABLE"));
        }

        [Fact]
        public void PortFailureIsShownAndLogged()
        {
            IniFile.Instance.iniWrite(IniFile.SCANNER_CONFIG, "portName", "/dev/ttyWedgeShotsMissing");
            using (MainMenu menu = new MainMenu())
            {
                typeof(MainMenu).GetMethod("StartButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu, new object[] { null, null });

                Assert.Equal("ポートのオープンに失敗しました", Control<Label>(menu, "detailLabel").Text);
            }
            string log = File.ReadAllText(Path.Combine(TestSettings.SettingPath, "log.txt"));
            // Matches the date and time stamp that MyLogListener puts before each line.
            Assert.Matches(@"\d{4}/\d\d/\d\d \d\d:\d\d:\d\d \[Error\(MainManu\)\]ポートのオープン失敗", log);
        }

        private static string Picture(string day)
        {
            string folder = Path.Combine(TestSettings.SettingPath, "Images", day);
            Directory.CreateDirectory(folder);
            // Each picture sits in Images under a per-day folder.
            string path = Path.Combine(folder, "12000000.jpg");
            File.WriteAllText(path, day);
            return path;
        }

        private static void Age(string table, string data, int days)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(TestSettings.SettingPath, "wedge_shots.db")))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                // The table name is joined into the text while the values are bound; the time uses
                // DBUtil.DATE_TIME_FORMAT so the program reads it back.
                command.CommandText = "UPDATE " + table + " SET DATE_TIME = @time WHERE DATA = @data";
                command.Parameters.AddWithValue("@time", DateTime.Now.AddDays(-days).ToString(DBUtil.DATE_TIME_FORMAT));
                command.Parameters.AddWithValue("@data", data);
                command.ExecuteNonQuery();
            }
        }

        internal static T Control<T>(Form form, string name)
        {
            // An unknown name makes GetField return null and the call throw; a wrong T fails the
            // cast.
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }
    }
}
