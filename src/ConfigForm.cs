/*
 * Edits scanner and data settings kept in an INI file through IniFile. Settings() is a single
 * table that pairs each control with its section, key and default. LoadConfig and SaveConfig both
 * walk that table and convert values by control kind: check boxes as "true"/"false", up-downs as
 * integers, time pickers as " HH:mm", and every other control as its Text. The constructor fills
 * the numbered lists and the port list before LoadConfig runs. Saving writes every key and closes.
 * Cancelling closes without writing. Closing calls back a MainMenu owner whose closeEventFlag is
 * set.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO.Ports;
using System.Windows.Forms;

namespace WedgeShots
{
    /// <summary>
    /// Settings screen: every SCANNER_CONFIG / DATA_CONFIG key that MainMenu reads, loaded when the
    /// form is made and written back by the save button in the form MainMenu parses.
    /// </summary>
    public class ConfigForm : Form
    {
        /// <summary>
        /// Backing field for Instance, which recreates the form once it is disposed; each new form
        /// reloads its values from the file.
        /// </summary>
        private static ConfigForm _instance;

        private TabControl tabControl;
        private TabPage scannerTabPage;
        private TabPage dataTabPage;
        internal Button saveButton;
        private Button cancelButton;
        private FolderBrowserDialog folderBrowserDialog;
        private Label portLabel;
        internal ComboBox portComboBox;
        private Label speedLabel;
        private ComboBox speedComboBox;
        private Label delayLabel;
        private NumericUpDown delayUpDown;
        private Label imageDelayLabel;
        private NumericUpDown imageDelayUpDown;
        private Label preffixLabel;
        private TextBox preffixTextBox;
        private Label suffixLabel;
        internal TextBox suffixTextBox;
        private Label keyCodeLabel;
        private Label replaceFromLabel;
        private Label replaceToLabel;
        private Label replace1Label;
        private TextBox replaceFrom1TextBox;
        private TextBox replaceTo1TextBox;
        private Label replace2Label;
        private TextBox replaceFrom2TextBox;
        private TextBox replaceTo2TextBox;
        private Label replace3Label;
        private TextBox replaceFrom3TextBox;
        private TextBox replaceTo3TextBox;
        private Label extractionStartLabel;
        private NumericUpDown extractionStartUpDown;
        private Label extractionNumberLabel;
        private NumericUpDown extractionNumberUpDown;
        private CheckBox autoScanCheckBox;
        internal CheckBox readBuzzerCheckBox;
        private CheckBox readAimingCheckBox;
        private CheckBox readLedCheckBox;
        private CheckBox pictureLedCheckBox;
        internal CheckBox takePictureCheckBox;
        private Label scanNumberLabel;
        internal ComboBox scanNumberComboBox;
        private Label scanIntervalLabel;
        private ComboBox scanIntervalComboBox;
        private Label saveFolderLabel;
        private TextBox saveFolderTextBox;
        private Button saveFolderButton;
        private Label specifiedLabel;
        private CheckBox timeEnable1CheckBox;
        internal DateTimePicker time1Picker;
        private CheckBox timeEnable2CheckBox;
        private DateTimePicker time2Picker;
        private CheckBox timeEnable3CheckBox;
        private DateTimePicker time3Picker;
        private CheckBox timeEnable4CheckBox;
        private DateTimePicker time4Picker;
        private CheckBox timeEnable5CheckBox;
        private DateTimePicker time5Picker;
        private Label specifiedNumberLabel;
        private ComboBox specifiedNumberComboBox;
        private Label specifiedIntervalLabel;
        private ComboBox specifiedIntervalComboBox;
        private Label rotationLabel;
        private ComboBox rotationComboBox;
        private Label savePeriodLabel;
        private ComboBox savePeriodComboBox;

        public static ConfigForm Instance
        {
            get
            {
                if (_instance == null || _instance.IsDisposed)
                {
                    _instance = new ConfigForm();
                }
                return _instance;
            }
        }

        public ConfigForm()
        {
            InitializeComponent();
            // 1レコードに保存できる画像は20枚まで
            AddNumbers(scanNumberComboBox, DBUtil.IMAGE_COUNT, "回");
            // Interval items run from 1秒 to 60秒, and the chosen item's full text, unit included,
            // is what gets saved.
            AddNumbers(scanIntervalComboBox, 60, "秒");
            AddNumbers(specifiedNumberComboBox, DBUtil.IMAGE_COUNT, "回");
            AddNumbers(specifiedIntervalComboBox, 60, "秒");
            AddNumbers(savePeriodComboBox, 365, "日");
            // Port names are read only when the form is constructed, so a port that appears later
            // is listed only in a newly created form.
            string[] ports = SerialPort.GetPortNames();
            Array.Sort(ports, new SortByNumber());
            portComboBox.Items.AddRange(ports);
            // The pickers show only hours and minutes, with spin buttons; the date part is not
            // stored.
            foreach (DateTimePicker picker in new[] { time1Picker, time2Picker, time3Picker, time4Picker, time5Picker })
            {
                picker.Format = DateTimePickerFormat.Custom;
                picker.CustomFormat = "HH:mm";
                picker.ShowUpDown = true;
            }
            // This must come after the items are added, because setting Text on a DropDownList
            // combo only selects an existing item with matching text.
            LoadConfig();
        }

        /// <summary>
        /// Adds items from 1 with the unit up to max with the unit; for example, max 3 with "回"
        /// gives 1回, 2回 and 3回. Stored values must match these exact strings to be selected on
        /// load.
        /// </summary>
        private static void AddNumbers(ComboBox comboBox, int max, string unit)
        {
            // Mono: 既定の項目高さでは日本語の項目がドロップダウンに描画されない
            comboBox.ItemHeight = 20;
            for (int i = 1; i <= max; i++)
            {
                comboBox.Items.Add(i + unit);
            }
        }

        //設定項目（コントロール、セクション、キー、MainMenuと同じ既定値）
        private (Control control, string section, string key, string defaultStr)[] Settings()
        {
            // The table is built fresh on each call, and load and save walk the same rows in the
            // same order. A new setting needs one row here plus its control.
            string s = IniFile.SCANNER_CONFIG;
            string d = IniFile.DATA_CONFIG;
            // The time defaults keep the leading space so that they parse with the same " HH:mm"
            // pattern as saved values.
            return new (Control, string, string, string)[]
            {
                (portComboBox, s, "portName", "COM1"),
                (speedComboBox, s, "communicationSpeed", "9600"),
                (delayUpDown, s, "communicationDelay", "100"),
                (imageDelayUpDown, s, "imageCommunicationDelay", "1"),
                (autoScanCheckBox, s, "autoScan", "false"),
                (preffixTextBox, s, "preffix", ""),
                (suffixTextBox, s, "suffix", ""),
                (replaceFrom1TextBox, s, "replaceFrom1", ""),
                (replaceTo1TextBox, s, "replaceTo1", ""),
                (replaceFrom2TextBox, s, "replaceFrom2", ""),
                (replaceTo2TextBox, s, "replaceTo2", ""),
                (replaceFrom3TextBox, s, "replaceFrom3", ""),
                (replaceTo3TextBox, s, "replaceTo3", ""),
                (extractionStartUpDown, s, "dataExtractionStart", ""),
                (extractionNumberUpDown, s, "dataExtractionNumber", ""),
                (readBuzzerCheckBox, s, "readBuzzer", "true"),
                (readAimingCheckBox, s, "readAiming", "true"),
                (readLedCheckBox, s, "readLed", "true"),
                (pictureLedCheckBox, s, "pictureLed", "false"),
                (takePictureCheckBox, d, "afterScanTakePicture", ""),
                (scanNumberComboBox, d, "afterScanNumber", "1回"),
                (scanIntervalComboBox, d, "afterScanInterval", "1秒"),
                (saveFolderTextBox, d, "afterScanSaveFolder", ""),
                (timeEnable1CheckBox, d, "specifiedTimeEnable1", ""),
                (time1Picker, d, "specifiedTime1", " 00:00"),
                (timeEnable2CheckBox, d, "specifiedTimeEnable2", ""),
                (time2Picker, d, "specifiedTime2", " 00:00"),
                (timeEnable3CheckBox, d, "specifiedTimeEnable3", ""),
                (time3Picker, d, "specifiedTime3", " 00:00"),
                (timeEnable4CheckBox, d, "specifiedTimeEnable4", ""),
                (time4Picker, d, "specifiedTime4", " 00:00"),
                (timeEnable5CheckBox, d, "specifiedTimeEnable5", ""),
                (time5Picker, d, "specifiedTime5", " 00:00"),
                (specifiedNumberComboBox, d, "specifiedNumber", "1回"),
                (specifiedIntervalComboBox, d, "specifiedInterval", "1秒"),
                (rotationComboBox, d, "pictureRotation", "回転無し"),
                (savePeriodComboBox, d, "savePeriod", "7日"),
            };
        }

        //設定の読み込み
        private void LoadConfig()
        {
            foreach (var setting in Settings())
            {
                string value = IniFile.Instance.iniRead(setting.section, setting.key, setting.defaultStr);
                if (setting.control is CheckBox checkBox)
                {
                    // Only the exact text "true" checks the box; any other stored text, such as
                    // "True", leaves it unchecked.
                    checkBox.Checked = value == "true";
                }
                else if (setting.control is NumericUpDown numericUpDown)
                {
                    // A value that does not parse leaves number at 0.
                    int.TryParse(value, out int number);
                    // Setting Value outside Minimum..Maximum throws ArgumentOutOfRangeException.
                    // For example, a stored delay of 20000 exceeds the maximum of 10000, and any
                    // negative number is below the minimum of 0.
                    numericUpDown.Value = number;
                }
                else if (setting.control is DateTimePicker picker)
                {
                    // 時刻は先頭に空白を付けた" HH:mm"形式
                    DateTime.TryParseExact(value, " HH:mm", null, DateTimeStyles.AssumeLocal, out DateTime time);
                    // When parsing fails, time is DateTime.MinValue, whose TimeOfDay is zero, so
                    // the picker shows 00:00. Only the time of day is kept, placed on today's
                    // date.
                    picker.Value = DateTime.Today.Add(time.TimeOfDay);
                }
                else
                {
                    // 一覧から選ぶComboBoxは同じ文字列の項目が選ばれる
                    setting.control.Text = value;
                }
            }
        }

        //設定の保存
        private void SaveConfig()
        {
            foreach (var setting in Settings())
            {
                // Text is the value kept for text boxes and combo boxes. For the editable port
                // combo it is whatever was typed, even if that name is not in the list.
                string value = setting.control.Text;
                if (setting.control is CheckBox checkBox)
                {
                    value = checkBox.Checked ? "true" : "false";
                }
                else if (setting.control is NumericUpDown numericUpDown)
                {
                    // The cast drops any fraction. These up-downs show whole numbers, so 100 is
                    // written as "100".
                    value = ((int)numericUpDown.Value).ToString();
                }
                else if (setting.control is DateTimePicker picker)
                {
                    // The leading space matches the pattern LoadConfig parses; for example, 7:05
                    // pm is written as " 19:05".
                    value = picker.Value.ToString(" HH:mm");
                }
                // Every key in the table is written on each save, including values the user did
                // not change.
                IniFile.Instance.iniWrite(setting.section, setting.key, value);
            }
        }

        //保存
        private void saveButton_Click(object sender, EventArgs e)
        {
            // Nothing is checked before writing, so the file receives exactly what the controls
            // hold.
            SaveConfig();
            Close();
        }

        //キャンセル
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Nothing is written, so the file keeps its previous values.
            Close();
        }

        //保存フォルダの選択
        private void saveFolderButton_Click(object sender, EventArgs e)
        {
            // The browser starts at the folder currently typed. If the user cancels, the text box
            // keeps its old value.
            folderBrowserDialog.SelectedPath = saveFolderTextBox.Text;
            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                saveFolderTextBox.Text = folderBrowserDialog.SelectedPath;
            }
        }

        private void ConfigForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            MainMenu mainMenu = Owner as MainMenu;
            // The flag is cleared before the callback, so MainMenu's follow-up runs once for this
            // close.
            if (mainMenu != null && mainMenu.closeEventFlag)
            {
                mainMenu.closeEventFlag = false;
                mainMenu.AfterAnotherFormClose();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // folderBrowserDialog is created directly in InitializeComponent, not added to a
                // components container, so it is disposed explicitly here.
                folderBrowserDialog.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds two tabs while layout is suspended. The scanner tab holds serial and
        /// input-processing settings, and the data tab holds picture, schedule and retention
        /// settings. Combos set to DropDownList accept only listed items, while the port combo
        /// keeps the default editable style.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl = new TabControl();
            this.scannerTabPage = new TabPage();
            this.dataTabPage = new TabPage();
            this.saveButton = new Button();
            this.cancelButton = new Button();
            this.folderBrowserDialog = new FolderBrowserDialog();
            this.portLabel = new Label();
            this.portComboBox = new ComboBox();
            this.speedLabel = new Label();
            this.speedComboBox = new ComboBox();
            this.delayLabel = new Label();
            this.delayUpDown = new NumericUpDown();
            this.imageDelayLabel = new Label();
            this.imageDelayUpDown = new NumericUpDown();
            this.preffixLabel = new Label();
            this.preffixTextBox = new TextBox();
            this.suffixLabel = new Label();
            this.suffixTextBox = new TextBox();
            this.keyCodeLabel = new Label();
            this.replaceFromLabel = new Label();
            this.replaceToLabel = new Label();
            this.replace1Label = new Label();
            this.replaceFrom1TextBox = new TextBox();
            this.replaceTo1TextBox = new TextBox();
            this.replace2Label = new Label();
            this.replaceFrom2TextBox = new TextBox();
            this.replaceTo2TextBox = new TextBox();
            this.replace3Label = new Label();
            this.replaceFrom3TextBox = new TextBox();
            this.replaceTo3TextBox = new TextBox();
            this.extractionStartLabel = new Label();
            this.extractionStartUpDown = new NumericUpDown();
            this.extractionNumberLabel = new Label();
            this.extractionNumberUpDown = new NumericUpDown();
            this.autoScanCheckBox = new CheckBox();
            this.readBuzzerCheckBox = new CheckBox();
            this.readAimingCheckBox = new CheckBox();
            this.readLedCheckBox = new CheckBox();
            this.pictureLedCheckBox = new CheckBox();
            this.takePictureCheckBox = new CheckBox();
            this.scanNumberLabel = new Label();
            this.scanNumberComboBox = new ComboBox();
            this.scanIntervalLabel = new Label();
            this.scanIntervalComboBox = new ComboBox();
            this.saveFolderLabel = new Label();
            this.saveFolderTextBox = new TextBox();
            this.saveFolderButton = new Button();
            this.specifiedLabel = new Label();
            this.timeEnable1CheckBox = new CheckBox();
            this.time1Picker = new DateTimePicker();
            this.timeEnable2CheckBox = new CheckBox();
            this.time2Picker = new DateTimePicker();
            this.timeEnable3CheckBox = new CheckBox();
            this.time3Picker = new DateTimePicker();
            this.timeEnable4CheckBox = new CheckBox();
            this.time4Picker = new DateTimePicker();
            this.timeEnable5CheckBox = new CheckBox();
            this.time5Picker = new DateTimePicker();
            this.specifiedNumberLabel = new Label();
            this.specifiedNumberComboBox = new ComboBox();
            this.specifiedIntervalLabel = new Label();
            this.specifiedIntervalComboBox = new ComboBox();
            this.rotationLabel = new Label();
            this.rotationComboBox = new ComboBox();
            this.savePeriodLabel = new Label();
            this.savePeriodComboBox = new ComboBox();
            this.tabControl.SuspendLayout();
            this.scannerTabPage.SuspendLayout();
            this.dataTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.scannerTabPage);
            this.tabControl.Controls.Add(this.dataTabPage);
            this.tabControl.Location = new Point(12, 12);
            this.tabControl.Size = new Size(410, 430);
            // 
            // scannerTabPage
            // 
            this.scannerTabPage.Controls.AddRange(new Control[] {
            this.portLabel, this.portComboBox, this.speedLabel, this.speedComboBox,
            this.delayLabel, this.delayUpDown, this.imageDelayLabel, this.imageDelayUpDown,
            this.preffixLabel, this.preffixTextBox, this.suffixLabel, this.suffixTextBox, this.keyCodeLabel,
            this.replaceFromLabel, this.replaceToLabel,
            this.replace1Label, this.replaceFrom1TextBox, this.replaceTo1TextBox,
            this.replace2Label, this.replaceFrom2TextBox, this.replaceTo2TextBox,
            this.replace3Label, this.replaceFrom3TextBox, this.replaceTo3TextBox,
            this.extractionStartLabel, this.extractionStartUpDown,
            this.extractionNumberLabel, this.extractionNumberUpDown,
            this.autoScanCheckBox, this.readBuzzerCheckBox, this.readAimingCheckBox,
            this.readLedCheckBox, this.pictureLedCheckBox});
            this.scannerTabPage.Text = "スキャナー設定";
            // 
            // dataTabPage
            // 
            this.dataTabPage.Controls.AddRange(new Control[] {
            this.takePictureCheckBox, this.scanNumberLabel, this.scanNumberComboBox,
            this.scanIntervalLabel, this.scanIntervalComboBox,
            this.saveFolderLabel, this.saveFolderTextBox, this.saveFolderButton, this.specifiedLabel,
            this.timeEnable1CheckBox, this.time1Picker,
            this.timeEnable2CheckBox, this.time2Picker,
            this.timeEnable3CheckBox, this.time3Picker,
            this.timeEnable4CheckBox, this.time4Picker,
            this.timeEnable5CheckBox, this.time5Picker,
            this.specifiedNumberLabel, this.specifiedNumberComboBox,
            this.specifiedIntervalLabel, this.specifiedIntervalComboBox,
            this.rotationLabel, this.rotationComboBox, this.savePeriodLabel, this.savePeriodComboBox});
            this.dataTabPage.Text = "データ設定";
            // 
            // portLabel
            // 
            this.portLabel.AutoSize = true;
            this.portLabel.Location = new Point(12, 16);
            this.portLabel.Text = "ポート";
            // 
            // portComboBox
            // 
            this.portComboBox.Location = new Point(160, 12);
            this.portComboBox.Width = 130;
            // 
            // speedLabel
            // 
            this.speedLabel.AutoSize = true;
            this.speedLabel.Location = new Point(12, 43);
            this.speedLabel.Text = "通信速度";
            // 
            // speedComboBox
            // 
            this.speedComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.speedComboBox.Items.AddRange(new object[] { "2400", "4800", "9600", "19200", "38400", "57600", "115200" });
            this.speedComboBox.Location = new Point(160, 39);
            this.speedComboBox.Width = 90;
            // 
            // delayLabel
            // 
            this.delayLabel.AutoSize = true;
            this.delayLabel.Location = new Point(12, 70);
            this.delayLabel.Text = "通信遅延時間(ms)";
            // 
            // delayUpDown
            // 
            this.delayUpDown.Location = new Point(160, 66);
            this.delayUpDown.Maximum = 10000;
            this.delayUpDown.Width = 90;
            // 
            // imageDelayLabel
            // 
            this.imageDelayLabel.AutoSize = true;
            this.imageDelayLabel.Location = new Point(12, 97);
            this.imageDelayLabel.Text = "画像通信遅延時間(ms)";
            // 
            // imageDelayUpDown
            // 
            this.imageDelayUpDown.Location = new Point(160, 93);
            this.imageDelayUpDown.Maximum = 1000;
            this.imageDelayUpDown.Width = 90;
            // 
            // preffixLabel
            // 
            this.preffixLabel.AutoSize = true;
            this.preffixLabel.Location = new Point(12, 124);
            this.preffixLabel.Text = "接頭語";
            // 
            // preffixTextBox
            // 
            this.preffixTextBox.Location = new Point(160, 120);
            this.preffixTextBox.Width = 230;
            // 
            // suffixLabel
            // 
            this.suffixLabel.AutoSize = true;
            this.suffixLabel.Location = new Point(12, 151);
            this.suffixLabel.Text = "接尾語";
            // 
            // suffixTextBox
            // 
            this.suffixTextBox.Location = new Point(160, 147);
            this.suffixTextBox.Width = 230;
            // 
            // keyCodeLabel
            // 
            this.keyCodeLabel.AutoSize = true;
            this.keyCodeLabel.Location = new Point(12, 173);
            this.keyCodeLabel.Text = "※接頭語・接尾語には {enter} {tab} などのキーコードが使えます";
            // 
            // replaceFromLabel
            // 
            this.replaceFromLabel.AutoSize = true;
            this.replaceFromLabel.Location = new Point(160, 196);
            this.replaceFromLabel.Text = "置換前";
            // 
            // replaceToLabel
            // 
            this.replaceToLabel.AutoSize = true;
            this.replaceToLabel.Location = new Point(280, 196);
            this.replaceToLabel.Text = "置換後";
            // 
            // replace1Label
            // 
            this.replace1Label.AutoSize = true;
            this.replace1Label.Location = new Point(12, 216);
            this.replace1Label.Text = "文字列置換1";
            // 
            // replaceFrom1TextBox
            // 
            this.replaceFrom1TextBox.Location = new Point(160, 212);
            this.replaceFrom1TextBox.Width = 110;
            // 
            // replaceTo1TextBox
            // 
            this.replaceTo1TextBox.Location = new Point(280, 212);
            this.replaceTo1TextBox.Width = 110;
            // 
            // replace2Label
            // 
            this.replace2Label.AutoSize = true;
            this.replace2Label.Location = new Point(12, 243);
            this.replace2Label.Text = "文字列置換2";
            // 
            // replaceFrom2TextBox
            // 
            this.replaceFrom2TextBox.Location = new Point(160, 239);
            this.replaceFrom2TextBox.Width = 110;
            // 
            // replaceTo2TextBox
            // 
            this.replaceTo2TextBox.Location = new Point(280, 239);
            this.replaceTo2TextBox.Width = 110;
            // 
            // replace3Label
            // 
            this.replace3Label.AutoSize = true;
            this.replace3Label.Location = new Point(12, 270);
            this.replace3Label.Text = "文字列置換3";
            // 
            // replaceFrom3TextBox
            // 
            this.replaceFrom3TextBox.Location = new Point(160, 266);
            this.replaceFrom3TextBox.Width = 110;
            // 
            // replaceTo3TextBox
            // 
            this.replaceTo3TextBox.Location = new Point(280, 266);
            this.replaceTo3TextBox.Width = 110;
            // 
            // extractionStartLabel
            // 
            this.extractionStartLabel.AutoSize = true;
            this.extractionStartLabel.Location = new Point(12, 297);
            this.extractionStartLabel.Text = "データ抽出 開始桁";
            // 
            // extractionStartUpDown
            // 
            this.extractionStartUpDown.Location = new Point(160, 293);
            this.extractionStartUpDown.Maximum = 255;
            this.extractionStartUpDown.Width = 60;
            // 
            // extractionNumberLabel
            // 
            this.extractionNumberLabel.AutoSize = true;
            this.extractionNumberLabel.Location = new Point(240, 297);
            this.extractionNumberLabel.Text = "桁数";
            // 
            // extractionNumberUpDown
            // 
            this.extractionNumberUpDown.Location = new Point(280, 293);
            this.extractionNumberUpDown.Maximum = 255;
            this.extractionNumberUpDown.Width = 60;
            // 
            // autoScanCheckBox
            // 
            this.autoScanCheckBox.AutoSize = true;
            this.autoScanCheckBox.Location = new Point(12, 328);
            this.autoScanCheckBox.Text = "起動時に読み取り開始";
            // 
            // readBuzzerCheckBox
            // 
            this.readBuzzerCheckBox.AutoSize = true;
            this.readBuzzerCheckBox.Location = new Point(200, 328);
            this.readBuzzerCheckBox.Text = "読み取り時のブザー";
            // 
            // readAimingCheckBox
            // 
            this.readAimingCheckBox.AutoSize = true;
            this.readAimingCheckBox.Location = new Point(12, 352);
            this.readAimingCheckBox.Text = "読み取り時のエイミング";
            // 
            // readLedCheckBox
            // 
            this.readLedCheckBox.AutoSize = true;
            this.readLedCheckBox.Location = new Point(200, 352);
            this.readLedCheckBox.Text = "読み取り時のLED";
            // 
            // pictureLedCheckBox
            // 
            this.pictureLedCheckBox.AutoSize = true;
            this.pictureLedCheckBox.Location = new Point(12, 376);
            this.pictureLedCheckBox.Text = "撮影時のLED";
            // 
            // takePictureCheckBox
            // 
            this.takePictureCheckBox.AutoSize = true;
            this.takePictureCheckBox.Location = new Point(12, 14);
            this.takePictureCheckBox.Text = "読み取り後に画像を撮影する";
            // 
            // scanNumberLabel
            // 
            this.scanNumberLabel.AutoSize = true;
            this.scanNumberLabel.Location = new Point(30, 43);
            this.scanNumberLabel.Text = "撮影回数";
            // 
            // scanNumberComboBox
            // 
            this.scanNumberComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.scanNumberComboBox.Location = new Point(160, 39);
            this.scanNumberComboBox.Width = 70;
            // 
            // scanIntervalLabel
            // 
            this.scanIntervalLabel.AutoSize = true;
            this.scanIntervalLabel.Location = new Point(30, 70);
            this.scanIntervalLabel.Text = "撮影間隔";
            // 
            // scanIntervalComboBox
            // 
            this.scanIntervalComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.scanIntervalComboBox.Location = new Point(160, 66);
            this.scanIntervalComboBox.Width = 70;
            // 
            // saveFolderLabel
            // 
            this.saveFolderLabel.AutoSize = true;
            this.saveFolderLabel.Location = new Point(30, 97);
            this.saveFolderLabel.Text = "保存フォルダ";
            // 
            // saveFolderTextBox
            // 
            this.saveFolderTextBox.Location = new Point(160, 93);
            this.saveFolderTextBox.Width = 170;
            // 
            // saveFolderButton
            // 
            this.saveFolderButton.Location = new Point(336, 91);
            this.saveFolderButton.Size = new Size(54, 23);
            this.saveFolderButton.Text = "参照";
            this.saveFolderButton.Click += new EventHandler(this.saveFolderButton_Click);
            // 
            // specifiedLabel
            // 
            this.specifiedLabel.AutoSize = true;
            this.specifiedLabel.Location = new Point(12, 130);
            this.specifiedLabel.Text = "指定時刻に画像を撮影する";
            // 
            // timeEnable1CheckBox
            // 
            this.timeEnable1CheckBox.AutoSize = true;
            this.timeEnable1CheckBox.Location = new Point(30, 152);
            this.timeEnable1CheckBox.Text = "指定時刻1";
            // 
            // time1Picker
            // 
            this.time1Picker.Location = new Point(160, 150);
            this.time1Picker.Width = 70;
            // 
            // timeEnable2CheckBox
            // 
            this.timeEnable2CheckBox.AutoSize = true;
            this.timeEnable2CheckBox.Location = new Point(30, 179);
            this.timeEnable2CheckBox.Text = "指定時刻2";
            // 
            // time2Picker
            // 
            this.time2Picker.Location = new Point(160, 177);
            this.time2Picker.Width = 70;
            // 
            // timeEnable3CheckBox
            // 
            this.timeEnable3CheckBox.AutoSize = true;
            this.timeEnable3CheckBox.Location = new Point(30, 206);
            this.timeEnable3CheckBox.Text = "指定時刻3";
            // 
            // time3Picker
            // 
            this.time3Picker.Location = new Point(160, 204);
            this.time3Picker.Width = 70;
            // 
            // timeEnable4CheckBox
            // 
            this.timeEnable4CheckBox.AutoSize = true;
            this.timeEnable4CheckBox.Location = new Point(30, 233);
            this.timeEnable4CheckBox.Text = "指定時刻4";
            // 
            // time4Picker
            // 
            this.time4Picker.Location = new Point(160, 231);
            this.time4Picker.Width = 70;
            // 
            // timeEnable5CheckBox
            // 
            this.timeEnable5CheckBox.AutoSize = true;
            this.timeEnable5CheckBox.Location = new Point(30, 260);
            this.timeEnable5CheckBox.Text = "指定時刻5";
            // 
            // time5Picker
            // 
            this.time5Picker.Location = new Point(160, 258);
            this.time5Picker.Width = 70;
            // 
            // specifiedNumberLabel
            // 
            this.specifiedNumberLabel.AutoSize = true;
            this.specifiedNumberLabel.Location = new Point(30, 289);
            this.specifiedNumberLabel.Text = "撮影回数";
            // 
            // specifiedNumberComboBox
            // 
            this.specifiedNumberComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.specifiedNumberComboBox.Location = new Point(160, 285);
            this.specifiedNumberComboBox.Width = 70;
            // 
            // specifiedIntervalLabel
            // 
            this.specifiedIntervalLabel.AutoSize = true;
            this.specifiedIntervalLabel.Location = new Point(30, 316);
            this.specifiedIntervalLabel.Text = "撮影間隔";
            // 
            // specifiedIntervalComboBox
            // 
            this.specifiedIntervalComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.specifiedIntervalComboBox.Location = new Point(160, 312);
            this.specifiedIntervalComboBox.Width = 70;
            // 
            // rotationLabel
            // 
            this.rotationLabel.AutoSize = true;
            this.rotationLabel.Location = new Point(12, 350);
            this.rotationLabel.Text = "画像の回転";
            // 
            // rotationComboBox
            // 
            this.rotationComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.rotationComboBox.ItemHeight = 20;
            this.rotationComboBox.Items.AddRange(new object[] { "回転無し", "90°回転", "180°回転", "270°回転" });
            this.rotationComboBox.Location = new Point(160, 346);
            this.rotationComboBox.Width = 100;
            // 
            // savePeriodLabel
            // 
            this.savePeriodLabel.AutoSize = true;
            this.savePeriodLabel.Location = new Point(12, 377);
            this.savePeriodLabel.Text = "データ保存期間";
            // 
            // savePeriodComboBox
            // 
            this.savePeriodComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.savePeriodComboBox.Location = new Point(160, 373);
            this.savePeriodComboBox.Width = 70;
            // 
            // saveButton
            // 
            this.saveButton.Location = new Point(266, 452);
            this.saveButton.Size = new Size(75, 25);
            this.saveButton.Text = "保存";
            this.saveButton.Click += new EventHandler(this.saveButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new Point(347, 452);
            this.cancelButton.Size = new Size(75, 25);
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // ConfigForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(434, 489);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.cancelButton);
            this.Font = new Font("MS UI Gothic", 9F);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "設定";
            this.FormClosed += new FormClosedEventHandler(this.ConfigForm_FormClosed);
            this.tabControl.ResumeLayout(false);
            this.scannerTabPage.ResumeLayout(false);
            this.scannerTabPage.PerformLayout();
            this.dataTabPage.ResumeLayout(false);
            this.dataTabPage.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
