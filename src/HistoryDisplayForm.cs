/*
 * Lists the records of one table newest first, shows the picture slots of the chosen record, and
 * decrypts a chosen picture to a numbered temp file shown in PictureDisplayForm. The rows array
 * loaded on Load is indexed by the list view's selection, so both must keep the same order. Each
 * decrypted file is remembered and deleted when the form closes, and then a waiting MainMenu owner
 * is told to continue.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System;

namespace WedgeShots
{
    /// <summary>
    /// Records of one table, newest first; the chosen picture of a record is decrypted into the
    /// settings temp folder and previewed. SpecifiedDisplayForm reuses it for its own table.
    /// </summary>
    public class HistoryDisplayForm : Form
    {
        private static HistoryDisplayForm _instance;
        private string tableName;
        /// <summary>
        /// Each row is index 0 ID, 1 DATE_TIME, 2 DATA, then from index 3 the encrypted picture
        /// paths.
        /// </summary>
        private string[][] rows;
        //復号した画像（閉じるときに削除）
        private List<string> plainFileList = new List<string>();

        private IContainer components = null;
        private ListView recordListView;
        private ColumnHeader dateTimeColumnHeader;
        private ColumnHeader dataColumnHeader;
        private ListBox pictureListBox;
        private Button displayButton;

        #region Instance
        /// <summary>
        /// Returns the single live form, building a new one when none exists or the last one was
        /// disposed.
        /// </summary>
        public static HistoryDisplayForm Instance
        {
            get
            {
                if (_instance == null || _instance.IsDisposed)
                {
                    _instance = new HistoryDisplayForm();
                }

                return _instance;
            }
        }
        #endregion Instance

        #region CONSTRUCTOR
        public HistoryDisplayForm() : this("READ_DATA_TABLE", "読み取り履歴表示", true)
        {
        }

        protected HistoryDisplayForm(string tableName, string title, bool showData)
        {
            InitializeComponent();
            this.tableName = tableName;
            Text = title;
            if (!showData)
            {
                recordListView.Columns.Remove(dataColumnHeader);
            }
        }
        #endregion

        //履歴の読み込み
        private void HistoryDisplayForm_Load(object sender, EventArgs e)
        {
            rows = DBUtil.SelectDataArray(tableName);
            foreach (string[] row in rows)
            {
                // Only the date and data are added, and list position n matches rows[n], which the
                // other handlers rely on.
                recordListView.Items.Add(new ListViewItem(new string[] { row[1], row[2] }));
            }
        }

        //選択した履歴の画像一覧
        private void recordListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            pictureListBox.Items.Clear();
            if (recordListView.SelectedIndices.Count == 0)
            {
                return;
            }
            // Picture paths start at index 3; an empty entry ends the list.
            string[] row = rows[recordListView.SelectedIndices[0]];
            // For a row with two pictures, indices 3 and 4 hold paths and index 5 is empty, which
            // gives 画像1 and 画像2.
            for (int i = 3; i < row.Length && row[i] != ""; i++)
            {
                pictureListBox.Items.Add("画像" + (i - 2));
            }
        }

        //画像を復号して表示
        private void displayButton_Click(object sender, EventArgs e)
        {
            if (pictureListBox.SelectedIndex < 0)
            {
                return;
            }
            string folder = MyAppSettings.GetSettingPath() + "/temp";
            Directory.CreateDirectory(folder);
            // The count makes each name new while the form is open, for example display0.jpg and
            // then display1.jpg.
            string plainPath = folder + "/display" + plainFileList.Count + ".jpg";
            // List entry n maps back to row index n + 3, the reverse of the numbering in
            // recordListView_SelectedIndexChanged.
            EncryptionUtil.Decrypt(rows[recordListView.SelectedIndices[0]][pictureListBox.SelectedIndex + 3], plainPath, "<ENCRYPTION_PASSWORD>");
            plainFileList.Add(plainPath);

            PictureDisplayForm.Instance.filePath = plainPath;
            PictureDisplayForm.Instance.ShowDialog(this);
            // ShowDialog blocks until the preview closes, and disposing it makes the next Instance
            // call build a new form.
            PictureDisplayForm.Instance.Dispose();
        }

        private void HistoryDisplayForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Passing false keeps the temp folder even after it is emptied.
            FileUtil.DeleteFile(plainFileList, false);
            MainMenu mainMenu = Owner as MainMenu;
            if (mainMenu != null && mainMenu.closeEventFlag)
            {
                mainMenu.closeEventFlag = false;
                mainMenu.AfterAnotherFormClose();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.recordListView = new ListView();
            this.dateTimeColumnHeader = new ColumnHeader();
            this.dataColumnHeader = new ColumnHeader();
            this.pictureListBox = new ListBox();
            this.displayButton = new Button();
            this.SuspendLayout();
            // 
            // recordListView
            // 
            this.recordListView.Columns.AddRange(new ColumnHeader[] {
            this.dateTimeColumnHeader,
            this.dataColumnHeader});
            this.recordListView.Font = new Font("MS UI Gothic", 11F);
            this.recordListView.FullRowSelect = true;
            this.recordListView.HideSelection = false;
            this.recordListView.Location = new Point(12, 12);
            this.recordListView.MultiSelect = false;
            this.recordListView.Name = "recordListView";
            this.recordListView.Size = new Size(460, 400);
            this.recordListView.TabIndex = 0;
            this.recordListView.View = View.Details;
            this.recordListView.SelectedIndexChanged += new EventHandler(this.recordListView_SelectedIndexChanged);
            // 
            // dateTimeColumnHeader
            // 
            this.dateTimeColumnHeader.Text = "日時";
            this.dateTimeColumnHeader.Width = 170;
            // 
            // dataColumnHeader
            // 
            this.dataColumnHeader.Text = "データ";
            this.dataColumnHeader.Width = 270;
            // 
            // pictureListBox
            // 
            this.pictureListBox.Font = new Font("MS UI Gothic", 11F);
            this.pictureListBox.Location = new Point(484, 12);
            this.pictureListBox.Name = "pictureListBox";
            this.pictureListBox.Size = new Size(120, 350);
            this.pictureListBox.TabIndex = 1;
            // 
            // displayButton
            // 
            this.displayButton.Font = new Font("MS UI Gothic", 11F);
            this.displayButton.Location = new Point(484, 372);
            this.displayButton.Name = "displayButton";
            this.displayButton.Size = new Size(120, 40);
            this.displayButton.TabIndex = 2;
            this.displayButton.Text = "画像表示";
            this.displayButton.UseVisualStyleBackColor = true;
            this.displayButton.Click += new EventHandler(this.displayButton_Click);
            // 
            // HistoryDisplayForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(616, 424);
            this.Controls.Add(this.recordListView);
            this.Controls.Add(this.pictureListBox);
            this.Controls.Add(this.displayButton);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "HistoryDisplayForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "読み取り履歴表示";
            this.FormClosed += new FormClosedEventHandler(this.HistoryDisplayForm_FormClosed);
            this.Load += new EventHandler(this.HistoryDisplayForm_Load);
            this.ResumeLayout(false);
        }
    }
}
