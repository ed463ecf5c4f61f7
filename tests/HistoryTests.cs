/*
 * Checks that the history form lists READ_DATA_TABLE newest first, previews a chosen picture as a
 * decrypted copy, and removes that copy when the form closes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WedgeShots.Tests
{
    public class HistoryTests
    {
        public HistoryTests()
        {
            TestSettings.Reset();
        }

        [Fact]
        public void RecordsListNewestFirstAndChosenPictureIsPreviewedDecrypted()
        {
            string plain = Path.Combine(TestSettings.SettingPath, "plain.jpg");
            using (Bitmap bitmap = new Bitmap(16, 16))
            {
                bitmap.Save(plain, ImageFormat.Jpeg);
            }
            // Saved the way MainMenu names it, with the settings path's backslash.
            string encrypted = MyAppSettings.GetSettingPath() + "\\12000000.jpg";
            // Stored encrypted, so the preview has to decrypt it before showing.
            EncryptionUtil.Encrypt(plain, encrypted, "<ENCRYPTION_PASSWORD>");
            DBUtil.InsertData("READ_DATA_TABLE", "older", new List<string>());
            DBUtil.InsertData("READ_DATA_TABLE", "ABC123", new List<string> { encrypted });

            using (MainMenu menu = new MainMenu())
            {
                menu.closeEventFlag = true;
                HistoryDisplayForm form = HistoryDisplayForm.Instance;
                form.Owner = menu;
                form.Show();
                ListView records = StartTests.Control<ListView>(form, "recordListView");
                // Subitem 1 holds the record data; ABC123 was inserted last and comes first.
                Assert.Equal(new[] { "ABC123", "older" }, records.Items.Cast<ListViewItem>().Select(item => item.SubItems[1].Text));
                records.Items[0].Selected = true;
                StartTests.Control<ListBox>(form, "pictureListBox").SelectedIndex = 0;

                string shown = null;
                Image image = null;
                // The asserts after the click read what this tick captured, so the click returns
                // only after the picture window closes; the tick, run by that window's message
                // loop after 500 ms, records its file and image and then closes it.
                Timer timer = new Timer { Interval = 500 };
                timer.Tick += (sender, e) =>
                {
                    timer.Stop();
                    shown = PictureDisplayForm.Instance.filePath;
                    image = StartTests.Control<PictureBox>(PictureDisplayForm.Instance, "pictureBox").Image;
                    PictureDisplayForm.Instance.Close();
                };
                timer.Start();
                StartTests.Control<Button>(form, "displayButton").PerformClick();

                // The previewed file matches the original JPEG byte for byte.
                Assert.Equal(File.ReadAllBytes(plain), File.ReadAllBytes(shown));
                Assert.Equal(new Size(16, 16), image.Size);
                form.Close();
                // Closing the history form deletes the decrypted copy.
                Assert.False(File.Exists(shown));
                Assert.False(menu.closeEventFlag);
            }
        }
    }
}
