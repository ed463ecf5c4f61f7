/*
 * Checks the settings screen: saving writes each value to the ini file in the form MainMenu reads,
 * untouched controls included, and the form got from Instance afterwards shows the saved values.
 * The second test pins the order SortByNumber gives port names.
 */
using System;
using Xunit;

namespace WedgeShots.Tests
{
    public class ConfigFormTests
    {
        [Fact]
        public void SavedSettingsAreWrittenAsMainMenuParsesAndShownOnReopen()
        {
            TestSettings.Reset();
            using (MainMenu mainMenu = new MainMenu())
            {
                // Raised as MainMenu does on opening; the save must lower it again.
                mainMenu.closeEventFlag = true;
                ConfigForm form = ConfigForm.Instance;
                form.Owner = mainMenu;
                form.Show();
                form.portComboBox.Text = "/dev/ttyWEDGE";
                form.suffixTextBox.Text = "{enter}";
                form.readBuzzerCheckBox.Checked = false;
                form.takePictureCheckBox.Checked = true;
                form.scanNumberComboBox.SelectedItem = "3回";
                form.time1Picker.Value = DateTime.Today.AddHours(9.5);
                // The last entry of the count list is the top of its range.
                Assert.Equal("20回", form.scanNumberComboBox.Items[form.scanNumberComboBox.Items.Count - 1]);
                form.saveButton.PerformClick();

                Assert.False(mainMenu.closeEventFlag);
                Assert.Equal("/dev/ttyWEDGE", IniFile.Instance.iniRead(IniFile.SCANNER_CONFIG, "portName", ""));
                Assert.Equal("{enter}", IniFile.Instance.iniRead(IniFile.SCANNER_CONFIG, "suffix", ""));
                Assert.Equal("false", IniFile.Instance.iniRead(IniFile.SCANNER_CONFIG, "readBuzzer", ""));
                // Untouched settings are still written on save, with their defaults.
                Assert.Equal("true", IniFile.Instance.iniRead(IniFile.SCANNER_CONFIG, "readLed", ""));
                Assert.Equal("9600", IniFile.Instance.iniRead(IniFile.SCANNER_CONFIG, "communicationSpeed", ""));
                Assert.Equal("100", IniFile.Instance.iniRead(IniFile.SCANNER_CONFIG, "communicationDelay", ""));
                Assert.Equal("true", IniFile.Instance.iniRead(IniFile.DATA_CONFIG, "afterScanTakePicture", ""));
                Assert.Equal("3回", IniFile.Instance.iniRead(IniFile.DATA_CONFIG, "afterScanNumber", ""));
                // Times are stored as " HH:mm" with a leading space: 9.5 hours after midnight
                // gives " 09:30", and the untouched second picker gives " 00:00".
                Assert.Equal(" 09:30", IniFile.Instance.iniRead(IniFile.DATA_CONFIG, "specifiedTime1", ""));
                Assert.Equal(" 00:00", IniFile.Instance.iniRead(IniFile.DATA_CONFIG, "specifiedTime2", ""));
                Assert.Equal("回転無し", IniFile.Instance.iniRead(IniFile.DATA_CONFIG, "pictureRotation", ""));
                Assert.Equal("7日", IniFile.Instance.iniRead(IniFile.DATA_CONFIG, "savePeriod", ""));

                // Read back through Instance after the save; the using disposes it when done.
                using (ConfigForm reopened = ConfigForm.Instance)
                {
                    Assert.Equal("/dev/ttyWEDGE", reopened.portComboBox.Text);
                    Assert.False(reopened.readBuzzerCheckBox.Checked);
                    Assert.Equal("3回", reopened.scanNumberComboBox.Text);
                    Assert.Equal(new TimeSpan(9, 30, 0), reopened.time1Picker.Value.TimeOfDay);
                }
            }
        }

        [Fact]
        public void PortsAreListedInTheOrderOfTheirNumbers()
        {
            // As the settings screen sorts them: no digits counts as 0, too many for an int is the largest.
            string[] ports = { "/dev/ttyUSB3", "/dev/ttyACM1", "/dev/ttyACMreader", "/dev/ttyUSB12345678901", "/dev/ttyACM2", "/dev/ttyACM10" };
            // Traced: reader has no digits so counts as 0, then 1, 2, 3 and 10 are compared as
            // numbers with the USB and ACM prefixes ignored, and the 11-digit number comes last as
            // the largest.
            Array.Sort(ports, new SortByNumber());
            Assert.Equal(new[] { "/dev/ttyACMreader", "/dev/ttyACM1", "/dev/ttyACM2", "/dev/ttyUSB3", "/dev/ttyACM10", "/dev/ttyUSB12345678901" }, ports);
        }
    }
}
