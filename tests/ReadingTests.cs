/*
 * Runs MainMenu's reading against a Python script that serves a pseudo-terminal as the scanner
 * port. The constructor starts the script, takes the port path from its first output line and
 * writes it to the ini file; Scan pushes a code into the script's input, and the script's error
 * output is kept in readerLog for checks. Private MainMenu handlers are called through Click,
 * while PumpUntil and WaitForRows keep the message loop running as reading proceeds. Typed output
 * is captured by swapping Console.Out, and Dispose closes the script's input.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WedgeShots.Tests
{
    /// <summary>
    /// Each test runs the program against the reader stand-in (stubs/reader.py) on a pseudo-terminal.
    /// </summary>
    public class ReadingTests : IDisposable
    {
        private readonly Process reader;
        /// <summary>
        /// Filled on the event thread that reads the script's error output, so every access locks
        /// it.
        /// </summary>
        private readonly List<string> readerLog = new List<string>();

        public ReadingTests()
        {
            TestSettings.Reset();
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/reader.py");
            // Unique for each test so scripts from different tests do not share a path.
            string portName = Path.Combine(Path.GetTempPath(), "wedgeshots-reader-" + Guid.NewGuid().ToString("N"));
            reader = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" " + portName)
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
            });
            reader.ErrorDataReceived += (sender, e) => { lock (readerLog) { if (e.Data != null) readerLog.Add(e.Data); } };
            reader.BeginErrorReadLine();
            // Blocks until the script answers with the same path before the ini file is pointed at
            // it.
            Assert.Equal(portName, reader.StandardOutput.ReadLine());
            IniFile.Instance.iniWrite(IniFile.SCANNER_CONFIG, "portName", portName);
        }

        public void Dispose()
        {
            // Closing its input and waiting up to 5 seconds gives the script time to end before
            // the next test starts another.
            reader.StandardInput.Close();
            reader.WaitForExit(5000);
        }

        [Fact]
        public void ScanIsTypedAndRecordedWithRotatedPictures()
        {
            string saveFolder = Path.Combine(TestSettings.SettingPath, "pictures");
            // Traced: "日本+語-ABCD" cut from character 2 for 6 characters gives "本+語-AB", the +
            // becomes PLUS, and prefix and suffix wrap it into "<本PLUS語-AB>{enter}".
            Set(IniFile.SCANNER_CONFIG, "preffix", "<", "suffix", ">{enter}", "dataExtractionStart", "2", "dataExtractionNumber", "6", "replaceFrom1", "+", "replaceTo1", "PLUS");
            Set(IniFile.DATA_CONFIG, "afterScanTakePicture", "true", "afterScanNumber", "2回", "afterScanInterval", "1秒", "afterScanSaveFolder", saveFolder, "pictureRotation", "90°回転");
            TextWriter console = Console.Out;
            StringWriter typed = new StringWriter();
            // The typed result is read back from Console.Out, so it is redirected here and
            // restored in the finally.
            Console.SetOut(typed);
            string[] row;
            try
            {
                using (MainMenu menu = new MainMenu())
                {
                    // Starting before the save folder exists is refused and leaves the port
                    // closed.
                    Click(menu, "StartButton_Click");
                    Assert.Equal("画像保存フォルダが存在しません", StartTests.Control<Label>(menu, "detailLabel").Text);
                    Assert.False(StartTests.Control<SerialPort>(menu, "serialPort").IsOpen);

                    Directory.CreateDirectory(saveFolder);
                    Set(IniFile.SCANNER_CONFIG, "autoScan", "true");
                    menu.Show();
                    Application.DoEvents();
                    // With autoScan on, showing the menu starts reading and hides it.
                    Assert.False(menu.Visible);
                    Assert.True(StartTests.Control<SerialPort>(menu, "serialPort").IsOpen);
                    Scan("日本+語-ABCD");
                    // Row columns: 2 is the raw code before cutting and replacing, 3 the encrypted
                    // picture path, 5 empty for a scan.
                    row = Assert.Single(WaitForRows("READ_DATA_TABLE", 1));
                }
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Contains("<本PLUS語-AB>{enter}", typed.ToString());
            Assert.Equal("日本+語-ABCD", row[2]);
            Assert.Equal("", row[5]);
            // Two pictures (2回) land in a folder named by the day as yyMMdd under the save folder.
            Assert.Equal(2, Directory.GetFiles(Path.Combine(saveFolder, DateTime.Now.ToString("yyMMdd"))).Length);
            string plain = Path.Combine(TestSettings.SettingPath, "plain.jpg");
            EncryptionUtil.Decrypt(row[3], plain, "<ENCRYPTION_PASSWORD>");
            using (Bitmap picture = new Bitmap(new MemoryStream(File.ReadAllBytes(plain))))
            {
                // The stand-in's 160x120 picture has a red square top left; turned 90° clockwise.
                Assert.Equal(new Size(120, 160), picture.Size);
                // Turning clockwise moves the top-left square to the top right, so x 110 in the
                // 120-wide picture is red.
                Color corner = picture.GetPixel(110, 10);
                Assert.True(corner.R > 200 && corner.G < 80 && corner.B < 80, corner.ToString());
            }
        }

        [Fact]
        public void EnabledSetTimeSavesPicturesUnderSettingsImages()
        {
            DateTime now = DateTime.Now;
            // The tick compares hour and minute: slot 2 covers the minute turning over before it,
            // slot 3 matches but is not enabled.
            Set(IniFile.DATA_CONFIG, "specifiedTimeEnable1", "true", "specifiedTime1", now.ToString(" HH:mm"),
                "specifiedTimeEnable2", "true", "specifiedTime2", now.AddMinutes(1).ToString(" HH:mm"),
                "specifiedTime3", now.ToString(" HH:mm"), "specifiedNumber", "2回", "specifiedInterval", "1秒");
            using (MainMenu menu = new MainMenu())
            {
                menu.Show();
                Click(menu, "StartButton_Click");
                Click(menu, "specifiedTimer_Tick");
                string[] row = Assert.Single(WaitForRows("SPECIFIED_DATA_TABLE", 1));
                // Gives the second picture, 1 s after the first, time to be saved before the file
                // count below, and shows the tick still added only one row.
                Thread.Sleep(1500);

                Assert.Single(DBUtil.SelectDataArray("SPECIFIED_DATA_TABLE"));
                Assert.Equal("", row[2]);
                string folder = Path.Combine(TestSettings.SettingPath, "Images", DateTime.Now.ToString("yyMMdd"));
                // The program joins with a backslash, so it is turned into a slash before
                // comparing; with no save folder set, pictures go under Images in the settings
                // folder.
                Assert.StartsWith(folder, row[3].Replace('\\', '/'));
                Assert.Equal(2, Directory.GetFiles(folder).Length);
            }
        }

        [Fact]
        public void ReadingGoesOnAfterAScanFailsToType()
        {
            // "{ent" is not a key code SendKeys knows, so typing the first scan throws.
            Set(IniFile.SCANNER_CONFIG, "suffix", "{ent");
            TextWriter console = Console.Out;
            StringWriter typed = new StringWriter();
            Console.SetOut(typed);
            try
            {
                using (MainMenu menu = new MainMenu())
                {
                    menu.Show();
                    Click(menu, "StartButton_Click");
                    Scan("A1");
                    Scan("B2");
                    // Waits up to 15 s for the second code, which shows reading went on after the
                    // first one failed.
                    PumpUntil(() => typed.ToString().Contains("B2{ent"), 300);
                }
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("A1{ent", typed.ToString());
            Assert.Contains("B2{ent", typed.ToString());
        }

        [Fact]
        public void SetTimeCaptureWaitsForTheScanCaptureAndLosesNoScan()
        {
            Directory.CreateDirectory(Path.Combine(TestSettings.SettingPath, "pictures"));
            Set(IniFile.DATA_CONFIG, "afterScanTakePicture", "true", "afterScanNumber", "2回", "afterScanInterval", "2秒",
                "afterScanSaveFolder", Path.Combine(TestSettings.SettingPath, "pictures"),
                "specifiedTimeEnable1", "true", "specifiedTime1", DateTime.Now.ToString(" HH:mm"),
                "specifiedTimeEnable2", "true", "specifiedTime2", DateTime.Now.AddMinutes(1).ToString(" HH:mm"));
            using (MainMenu menu = new MainMenu())
            {
                menu.Show();
                Click(menu, "StartButton_Click");
                Scan("A1");
                Scan("B2");
                // The set time comes while the first scan's capture waits between its pictures.
                PumpUntil(() => LastReaderLine().StartsWith("reader: picture"), 200);
                Click(menu, "specifiedTimer_Tick");

                // Both scans and exactly one set-time record must arrive.
                Assert.Equal(2, WaitForRows("READ_DATA_TABLE", 2).Length);
                Assert.Single(WaitForRows("SPECIFIED_DATA_TABLE", 1));
            }
        }

        [Fact]
        public void TrayStopsReadingAndExitEndsIt()
        {
            string temp = Path.Combine(TestSettings.SettingPath, "temp");
            using (MainMenu menu = new MainMenu())
            {
                menu.Show();
                Click(menu, "StartButton_Click");
                // A file left in the temp folder shows that stopping empties it.
                File.WriteAllText(Path.Combine(temp, "temp0.jpg"), "");
                Click(menu, "minimizeIcon_MouseDoubleClick");

                Assert.True(menu.Visible);
                Assert.False(StartTests.Control<SerialPort>(menu, "serialPort").IsOpen);
                Assert.Empty(Directory.GetFiles(temp));
                // The script logs the last bytes it received; the same sequence ends both stopping
                // from the tray and exiting.
                Assert.EndsWith("c0 02 01 ff 20", LastReaderLine());

                Click(menu, "StartButton_Click");
                File.WriteAllText(Path.Combine(temp, "temp0.jpg"), "");
                Click(menu, "EndToolStripMenuItem_Click_1");

                Assert.False(StartTests.Control<SerialPort>(menu, "serialPort").IsOpen);
                Assert.Empty(Directory.GetFiles(temp));
                Assert.EndsWith("c0 02 01 ff 20", LastReaderLine());
                // Exiting closes the menu, so no open form is named MainMenu.
                Assert.Null(Application.OpenForms["MainMenu"]);
            }
        }

        private static void Set(string section, params string[] keysAndValues)
        {
            // Reads key and value pairs; an odd count throws on the last key.
            for (int i = 0; i < keysAndValues.Length; i += 2)
            {
                IniFile.Instance.iniWrite(section, keysAndValues[i], keysAndValues[i + 1]);
            }
        }

        private static void Click(MainMenu menu, string handler)
        {
            // Calls the private handler with null sender and arguments; an exception inside
            // arrives wrapped in TargetInvocationException.
            typeof(MainMenu).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu, new object[] { null, null });
        }

        private void Scan(string code)
        {
            // Writes UTF-8 bytes to the raw stream and flushes, so multi-byte codes reach the
            // script at once in a known encoding.
            byte[] line = Encoding.UTF8.GetBytes(code + "\n");
            reader.StandardInput.BaseStream.Write(line, 0, line.Length);
            reader.StandardInput.BaseStream.Flush();
        }

        private string LastReaderLine()
        {
            lock (readerLog)
            {
                // Throws if the script has logged nothing yet.
                return readerLog[readerLog.Count - 1];
            }
        }

        /// <summary>Runs the message loop (reading hands back to it) until done, at most polls times 50 ms.</summary>
        private static void PumpUntil(Func<bool> done, int polls)
        {
            // Checks done before each pass, so a condition already true pumps nothing; 400 polls
            // allow about 20 s.
            for (int i = 0; i < polls && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        /// <summary>Waits, as PumpUntil, until the table has that many rows.</summary>
        private static string[][] WaitForRows(string table, int count)
        {
            // Waits for at least count rows but returns all of them, so callers can assert the
            // exact number.
            PumpUntil(() => DBUtil.SelectDataArray(table).Length >= count, 400);
            return DBUtil.SelectDataArray(table);
        }
    }
}
