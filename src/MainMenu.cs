/*
 * Runs a scanner front end that lives in the tray. StartButton_Click copies the INI settings into
 * fields, opens the serial port, hides the window and starts a polling timer. Each poll runs
 * ReadTask on a worker thread, which turns a scan into trimmed, escaped and replaced keystrokes
 * for SendKeys, then SaveImage may capture and encrypt images before the scan is stored through
 * DBUtil. A one-minute timer starts SpecifiedSaveImageTask at up to five set times; it takes the
 * same lockObject as ReadTask, so commands and replies on the one port never mix. An hourly timer
 * purges old rows and their files, and Open or End from the tray icon cancels the shared token,
 * stops both timers and closes the port.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Globalization;

namespace WedgeShots
{
    public partial class MainMenu : Form
    {
        //読み取りデータ処理用変数
        private string preffix = "";
        private string suffix = "";
        /// <summary>
        /// Copies of preffix and suffix with every SendKeys key token from StartButton_Click's list
        /// removed, e.g. "{tab}ID{enter}" becomes "ID"; the raw preffix and suffix are what
        /// ReadTask sends.
        /// </summary>
        private string preffixForSave = "";
        private string suffixForSave = "";
        /// <summary>
        /// ReadTask applies the pairs in the order 1, 2, 3, so a later pair sees the output of an
        /// earlier one; an empty From string skips its pair.
        /// </summary>
        private string replaceFrom1 = "";
        private string replaceTo1 = "";
        private string replaceFrom2 = "";
        private string replaceTo2 = "";
        private string replaceFrom3 = "";
        private string replaceTo3 = "";
        /// <summary>
        /// subStringFrom is a 1-based start position and subStringLength a character count for
        /// trimming in ReadTask; a start of 0 (also the result of a failed parse) turns trimming
        /// off.
        /// </summary>
        private int subStringFrom = 0;
        private int subStringLength = 0;

        /// <summary>
        /// Set only in StartButton_Click. SaveImage takes afterScanNumber images, waiting
        /// afterScanInterval seconds between them; a count of 0 takes no image but still stores the
        /// scan.
        /// </summary>
        private bool isAfterScanTakePicture = false;
        private int afterScanNumber = 1;
        private int afterScanInterval = 1;
        private string afterScanSaveFolder = "";

        /// <summary>
        /// Static so that worker threads can check cancellation through MainMenu.token;
        /// StartButton_Click makes a new source on each successful start, and Open and End from the
        /// tray cancel it.
        /// </summary>
        public static CancellationToken token;
        private CancellationTokenSource tokenSource;

        /// <summary>
        /// DateTime.MinValue marks a slot as off; specifiedTimer_Tick compares only the Hour and
        /// Minute of the others.
        /// </summary>
        private DateTime specifiedTime1;
        private DateTime specifiedTime2;
        private DateTime specifiedTime3;
        private DateTime specifiedTime4;
        private DateTime specifiedTime5;
        /// <summary>
        /// Image count and the seconds between images for SpecifiedSaveImageTask; like the
        /// after-scan values, a setting with no digits parses to 0.
        /// </summary>
        private int specifiedScanNumber = 1;
        private int specifiedScanInterval = 1;

        /// <summary>
        /// Digits taken from the DATA_CONFIG savePeriod text, e.g. "7日" gives 7, and passed to
        /// DBUtil.SelectDeleteArray.
        /// </summary>
        private int savePeriod = 7;

        // LEDコマンド用
        private bool readBuzzerCommand = false;
        /// <summary>
        /// Flags passed to the ScanUtil reader commands; the INI defaults make buzzer, aiming and
        /// read LED true and the capture LED false.
        /// </summary>
        private bool readAimingCommand = false;
        private bool readLedCommand = false;
        private bool pictureLedCommand = false;

        //画像回転用
        private RotateFlipType pictureRotation = RotateFlipType.RotateNoneFlipNone;

        //読み取りと指定時刻撮影の排他制御用（同じポートでコマンドと応答が混ざらないように）
        private Object lockObject = new Object();
        public string loginMode = "FIRST"; // FIRST：初回ログインチェック、OWNER：オーナーログイン、SUB：サブユーザログイン

        public bool closeEventFlag = false;


        public MainMenu()
        {
            InitializeComponent();
            MyLogListener.Init();
            // The tray icon is switched on here, and MainManu_Load turns it off again while the
            // window is shown.
            minimizeIcon.Visible = true;
        }

        //起動時（初期化）
        private void MainManu_Load(object sender, EventArgs e)
        {
            // The icon appears again only when StartButton_Click hides the window.
            minimizeIcon.Visible = false;
            detailLabel.Text = "";
            // loginMode starts as "FIRST", so the first LoginCheck asks the database whether an
            // owner account exists.
            LoginCheck();

            // The saved period is read and old records are purged on a background task at
            // startup, before reading begins.
            AfterAnotherFormClose();
        }

        private void MainManu_Shown(object sender, EventArgs e)
        {
            // No control keeps the focus when the window first appears.
            this.ActiveControl = null;

            //自動で読み取り開始
            if (IniFile.Instance.iniRead("SCANNER_CONFIG", "autoScan", "false") == "true")
            {
                // Automatic start reuses the button handler with null sender and arguments;
                // the window, shown only after Load, can be hidden from here.
                StartButton_Click(null, null);
            }
        }

        //読み取り開始
        private void StartButton_Click(object sender, EventArgs e)
        {
            detailLabel.Text = "ポートオープン中　しばらくお待ちください";
            //読み取りデータ処理の下拵え
            preffix = IniFile.Instance.iniRead("SCANNER_CONFIG", "preffix", "");
            suffix = IniFile.Instance.iniRead("SCANNER_CONFIG", "suffix", "");
            // SendKeys key tokens that are stripped from the copies of prefix and suffix below;
            // the raw strings keep them.
            string[] fKeyArray = { "{f1}", "{f2}", "{f3}", "{f4}", "{f5}", "{f6}", "{f7}", "{f8}", "{f9}", "{f10}", "{f11}", "{f12}", "{f13}", "{f14}", "{f15}", "{f16}", "{bs}", "{capslock}", "{delete}", "{end}", "{enter}", "{esc}", "{home}", "{ins}", "{numlock}", "{pgdn}", "{pgup}", "{prtsc}", "{scrolllock}", "{tab}", "{up}", "{right}", "{left}", "{down}" };
            preffixForSave = preffix;
            suffixForSave = suffix;
            foreach (string key in fKeyArray)
            {
                preffixForSave = preffixForSave.Replace(key, "");
                suffixForSave = suffixForSave.Replace(key, "");
            }
            replaceFrom1 = IniFile.Instance.iniRead("SCANNER_CONFIG", "replaceFrom1", "");
            replaceTo1 = IniFile.Instance.iniRead("SCANNER_CONFIG", "replaceTo1", "");
            replaceFrom2 = IniFile.Instance.iniRead("SCANNER_CONFIG", "replaceFrom2", "");
            replaceTo2 = IniFile.Instance.iniRead("SCANNER_CONFIG", "replaceTo2", "");
            replaceFrom3 = IniFile.Instance.iniRead("SCANNER_CONFIG", "replaceFrom3", "");
            replaceTo3 = IniFile.Instance.iniRead("SCANNER_CONFIG", "replaceTo3", "");
            // A failed TryParse sets the value to 0, which turns the matching trimming step off.
            int.TryParse(IniFile.Instance.iniRead("SCANNER_CONFIG", "dataExtractionStart", ""), out subStringFrom);
            int.TryParse(IniFile.Instance.iniRead("SCANNER_CONFIG", "dataExtractionNumber", ""), out subStringLength);
            if (IniFile.Instance.iniRead("DATA_CONFIG", "afterScanTakePicture", "") == "true")
            {
                isAfterScanTakePicture = true;
                // Only the digits of the setting are kept: "3回" gives 3 and "10秒" gives 10, and
                // text with no digits gives 0.
                int.TryParse(Regex.Replace(IniFile.Instance.iniRead("DATA_CONFIG", "afterScanNumber", "1回"), "[^0-9]", ""), out afterScanNumber);
                int.TryParse(Regex.Replace(IniFile.Instance.iniRead("DATA_CONFIG", "afterScanInterval", "1秒"), "[^0-9]", ""), out afterScanInterval);
                afterScanSaveFolder = IniFile.Instance.iniRead("DATA_CONFIG", "afterScanSaveFolder", "");
                // A missing save folder stops the start before the port is touched; the label
                // shows the reason and the window stays up.
                if (!Directory.Exists(afterScanSaveFolder))
                {
                    detailLabel.Text = "画像保存フォルダが存在しません";
                    return;
                }
            }
            else
            {
                isAfterScanTakePicture = false;
            }
            //ポートの取得
            string selectPort = IniFile.Instance.iniRead("SCANNER_CONFIG", "portName", "COM1");

            //通信速度の取得
            int communicationSpeed = 9600;
            // int.Parse throws on non-numeric text; the catch shows a message and returns before
            // the port is opened.
            try
            {
                communicationSpeed = int.Parse(IniFile.Instance.iniRead("SCANNER_CONFIG", "communicationSpeed", "9600"));
            }
            catch (Exception err)
            {
                Console.WriteLine("[StartButton_Click]:" + err.ToString());
                detailLabel.Text = "通信速度の取得に失敗しました";
                return;
            }

            //通信遅延時間の取得
            int.TryParse(Regex.Replace(IniFile.Instance.iniRead("SCANNER_CONFIG", "communicationDelay", "100"), "[^0-9]", ""), out ScanUtil.communicationDelay);
            // Both delays are stored in ScanUtil's static fields, with non-digits removed first,
            // e.g. "100ms" gives 100.
            int.TryParse(Regex.Replace(IniFile.Instance.iniRead("SCANNER_CONFIG", "imageCommunicationDelay", "1"), "[^0-9]", ""), out ScanUtil.imageCommunicationDelay);

            //指定時刻の取得
            if (IniFile.Instance.iniRead("DATA_CONFIG", "specifiedTimeEnable1", "") == "true")
            {
                // The format " HH:mm" needs the leading space, as in " 07:30", and today's date
                // fills the date part. A failed parse leaves MinValue, so a malformed time acts
                // like an unchecked slot.
                DateTime.TryParseExact(IniFile.Instance.iniRead("DATA_CONFIG", "specifiedTime1", " 00:00"), " HH:mm", null, DateTimeStyles.AssumeLocal, out specifiedTime1);
            }
            else
            {
                specifiedTime1 = DateTime.MinValue;
            }
            if (IniFile.Instance.iniRead("DATA_CONFIG", "specifiedTimeEnable2", "") == "true")
            {
                DateTime.TryParseExact(IniFile.Instance.iniRead("DATA_CONFIG", "specifiedTime2", " 00:00"), " HH:mm", null, DateTimeStyles.AssumeLocal, out specifiedTime2);
            }
            else
            {
                specifiedTime2 = DateTime.MinValue;
            }
            if (IniFile.Instance.iniRead("DATA_CONFIG", "specifiedTimeEnable3", "") == "true")
            {
                DateTime.TryParseExact(IniFile.Instance.iniRead("DATA_CONFIG", "specifiedTime3", " 00:00"), " HH:mm", null, DateTimeStyles.AssumeLocal, out specifiedTime3);
            }
            else
            {
                specifiedTime3 = DateTime.MinValue;
            }
            if (IniFile.Instance.iniRead("DATA_CONFIG", "specifiedTimeEnable4", "") == "true")
            {
                DateTime.TryParseExact(IniFile.Instance.iniRead("DATA_CONFIG", "specifiedTime4", " 00:00"), " HH:mm", null, DateTimeStyles.AssumeLocal, out specifiedTime4);
            }
            else
            {
                specifiedTime4 = DateTime.MinValue;
            }
            if (IniFile.Instance.iniRead("DATA_CONFIG", "specifiedTimeEnable5", "") == "true")
            {
                DateTime.TryParseExact(IniFile.Instance.iniRead("DATA_CONFIG", "specifiedTime5", " 00:00"), " HH:mm", null, DateTimeStyles.AssumeLocal, out specifiedTime5);
            }
            else
            {
                specifiedTime5 = DateTime.MinValue;

            }

            //指定時刻画像撮影設定の取得
            int.TryParse(Regex.Replace(IniFile.Instance.iniRead("DATA_CONFIG", "specifiedNumber", "1回"), "[^0-9]", ""), out specifiedScanNumber);
            // Same digit stripping as the after-scan settings; a value of 0 for the count makes
            // SpecifiedSaveImageTask store a row with no images.
            int.TryParse(Regex.Replace(IniFile.Instance.iniRead("DATA_CONFIG", "specifiedInterval", "1秒"), "[^0-9]", ""), out specifiedScanInterval);

            //ブザー設定の取得
            if (IniFile.Instance.iniRead("SCANNER_CONFIG", "readBuzzer", "true") == "true")
            {
                readBuzzerCommand = true;
            }
            else
            {
                readBuzzerCommand = false;
            }
            //レーザーポインタ設定の取得
            if (IniFile.Instance.iniRead("SCANNER_CONFIG", "readAiming", "true") == "true")
            {
                readAimingCommand = true;
            }
            else
            {
                readAimingCommand = false;
            }
            //LED設定の取得
            if (IniFile.Instance.iniRead("SCANNER_CONFIG", "readLed", "true") == "true")
            {
                readLedCommand = true;
            }
            else
            {
                readLedCommand = false;
            }
            //撮影時のLED設定の取得
            if (IniFile.Instance.iniRead("SCANNER_CONFIG", "pictureLed", "false") == "true")
            {
                pictureLedCommand = true;
            }
            else
            {
                pictureLedCommand = false;
            }

            //画像回転設定の取得
            switch(IniFile.Instance.iniRead("DATA_CONFIG", "pictureRotation", "回転無し"))
            {
                // Any text not matched below falls through to no rotation.
                case "回転無し":
                    pictureRotation = RotateFlipType.RotateNoneFlipNone;
                    break;
                case "90°回転":
                    pictureRotation = RotateFlipType.Rotate90FlipNone;
                    break;
                case "180°回転":
                    pictureRotation = RotateFlipType.Rotate180FlipNone;
                    break;
                case "270°回転":
                    pictureRotation = RotateFlipType.Rotate270FlipNone;
                    break;
                default:
                    pictureRotation = RotateFlipType.RotateNoneFlipNone;
                    break;
            }

            // Name and speed must be set before Open. Open throws on a busy or missing port, and
            // the catch below leaves the window visible with both timers off.
            serialPort.PortName = selectPort;
            serialPort.BaudRate = communicationSpeed;
            //読み取り処理
            try
            {
                serialPort.Open();                                  //ポートオープン
                serialPort.DiscardInBuffer();   //受信バッファのクリア
                serialPort.DiscardOutBuffer(); //送信バッファのクリア
                // The temp folder holds plain JPEGs between capture and encryption; Open and End
                // empty it.
                if(!File.Exists(MyAppSettings.GetSettingPath() + "/temp"))
                {
                    Directory.CreateDirectory(MyAppSettings.GetSettingPath() + "/temp");
                }

                //メインフォームを非表示にする
                Visible = false;
                //アイコンを表示する
                minimizeIcon.Visible = true;
                //自動タイマー起動
                specifiedTimer.Enabled = true;

                //キャンセルトークン
                tokenSource = new CancellationTokenSource();
                // Capture loops started from here on watch this new token.
                token = tokenSource.Token;

                //読み取り開始コマンド送信
                ScanUtil.ReadStart(serialPort, readBuzzerCommand, readAimingCommand, readLedCommand, pictureLedCommand, isAfterScanTakePicture);

                //読み取りタイマー起動
                receiveTimer.Enabled = true;
            }
            catch (Exception err)
            {
                detailLabel.Text = "ポートのオープンに失敗しました";
                Trace.WriteLine("[Error(MainManu)]ポートのオープン失敗:" + err.Message);
            }
        }

        /// <summary>
        /// Replaces each "&lt;XX&gt;" token, where XX is two upper-case hex digits from 00 to 7F,
        /// with that character; for example "A&lt;0D&gt;" becomes "A" followed by a carriage
        /// return. Lower-case hex such as "&lt;0d&gt;" is left as it is.
        /// </summary>
        private string ControlCodeToString(string data)
        {
            for (int i = 0; i < 128; i++)
            {
                string hex = "<" + i.ToString("X2") + ">";
                data = data.Replace(hex, Convert.ToChar(i).ToString());
            }


            return data;
        }

        //終了ボタン
        private void EndButton_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        //ログイン
        private void loginToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // When logged in, this item acts as logout: it clears loginMode, and LoginCheck's last
            // branch then locks the account and history features.
            if (loginMode == "OWNER" || loginMode == "SUB")
            {
                MessageBox.Show("ログアウトしました", "ログアウト", MessageBoxButtons.OK, MessageBoxIcon.Information);
                loginMode = "";
                LoginCheck();
            }
            else
            {
                // deleteTimer stays off while the dialog is open. Only AfterAnotherFormClose turns
                // it back on, directly or through AfterLoginFormClose.
                deleteTimer.Enabled = false;
                closeEventFlag = true;
                LoginForm.Instance.Owner = this;
                LoginForm.Instance.ShowDialog();
                LoginForm.Instance.Dispose();
            }
        }

        //各種設定画面
        private void configToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same pattern as the login dialog: the hourly purge is paused until
            // AfterAnotherFormClose runs.
            deleteTimer.Enabled = false;
            closeEventFlag = true;
            ConfigForm.Instance.Owner = this;
            ConfigForm.Instance.ShowDialog();
            ConfigForm.Instance.Dispose();
        }

        //アカウント管理画面画面
        private void acountToolStripMenuItem_Click(object sender, EventArgs e)
        {
            deleteTimer.Enabled = false;
            closeEventFlag = true;
            AccountForm.Instance.Owner = this;
            AccountForm.Instance.ShowDialog();
            AccountForm.Instance.Dispose();
        }

        //Aboutフォーム
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Unlike the other dialogs, About leaves deleteTimer running.
            AboutForm aboutForm = new AboutForm();
            aboutForm.ShowDialog();
            aboutForm.Dispose();

        }

        public void AfterAnotherFormClose()
        {
            // Reads the current savePeriod, runs one purge off the UI thread, then turns the
            // hourly timer back on.
            int.TryParse(Regex.Replace(IniFile.Instance.iniRead("DATA_CONFIG", "savePeriod", "7日"), "[^0-9]", ""), out savePeriod);
            Task.Run(() => { DataDeleteAutoTask(); });
            deleteTimer.Enabled = true;
        }
        public void AfterLoginFormClose()
        {
            // Menu and button states are refreshed for the new loginMode before the purge starts
            // again.
            LoginCheck();
            AfterAnotherFormClose();
        }
        /// <summary>
        /// Sets what is enabled for each loginMode. OWNER gets everything and SUB everything except
        /// account management. "FIRST" with no owner row allows account management but no history,
        /// and every other case locks account management and history. Settings and start stay
        /// enabled in every branch.
        /// </summary>
        private void LoginCheck()
        {
            if (loginMode == "OWNER")
            {
                //オーナー機能全て使用可能
                loginToolStripMenuItem.Text = "ログアウト";
                configToolStripMenuItem.Enabled = true;
                acountToolStripMenuItem.Enabled = true;
                startButton.Enabled = true;
                historyDisplayButton.Enabled = true;
                specifiedDisplayButton.Enabled = true;
            }
            else if (loginMode == "SUB")
            {
                //サブユーザーの場合はアカウント管理が使用不可
                loginToolStripMenuItem.Text = "ログアウト";
                configToolStripMenuItem.Enabled = true;
                acountToolStripMenuItem.Enabled = false;
                startButton.Enabled = true;
                historyDisplayButton.Enabled = true;
                specifiedDisplayButton.Enabled = true;
            }
            else if (loginMode == "FIRST")
            {
                // An empty result means no owner account has been registered yet.
                var loginOwnerData = DBUtil.SelectLoginOwnerData("USER_TABLE");
                if (loginOwnerData.Length == 0)
                {
                    //オーナーが登録されていない場合はアカウント管理も使用可能
                    loginToolStripMenuItem.Text = "ログイン";
                    configToolStripMenuItem.Enabled = true;
                    acountToolStripMenuItem.Enabled = true;
                    startButton.Enabled = true;
                    historyDisplayButton.Enabled = false;
                    specifiedDisplayButton.Enabled = false;
                }
                else
                {
                    //オーナーが登録されている場合はアカウント管理と履歴表示は使用不可
                    loginToolStripMenuItem.Text = "ログイン";
                    configToolStripMenuItem.Enabled = true;
                    acountToolStripMenuItem.Enabled = false;
                    startButton.Enabled = true;
                    historyDisplayButton.Enabled = false;
                    specifiedDisplayButton.Enabled = false;
                }
            }
            else
            {
                //アカウント管理と履歴表示は使用不可
                loginToolStripMenuItem.Text = "ログイン";
                configToolStripMenuItem.Enabled = true;
                acountToolStripMenuItem.Enabled = false;
                startButton.Enabled = true;
                historyDisplayButton.Enabled = false;
                specifiedDisplayButton.Enabled = false;
            }
        }

        //読み取り履歴画面
        private void historyDisplayButton_Click(object sender, EventArgs e)
        {
            // The dialog pauses the purge the same way as the settings dialog.
            deleteTimer.Enabled = false;
            closeEventFlag = true;
            HistoryDisplayForm.Instance.Owner = this;
            HistoryDisplayForm.Instance.ShowDialog();
            HistoryDisplayForm.Instance.Dispose();
        }
        //指定時刻表示画面
        private void specifiedDisplayButton_Click(object sender, EventArgs e)
        {
            // The dialog pauses the purge the same way as the settings dialog.
            deleteTimer.Enabled = false;
            closeEventFlag = true;
            SpecifiedDisplayForm.Instance.Owner = this;
            SpecifiedDisplayForm.Instance.ShowDialog();
            SpecifiedDisplayForm.Instance.Dispose();
        }

        //メインタイマー
        private void receiveTimer_Tick(object sender, EventArgs e)
        {
            // The timer is disabled before the read task starts and only re-enabled when that task
            // finishes, so two reads never overlap on the port; the lock keeps a set-time capture
            // out while a read runs, and the read out while a capture runs.
            receiveTimer.Enabled = false;
            Task.Run(() => { lock (lockObject) { ReadTask(); } });
        }

        //読み取りタイマーのイベントから呼び出される
        private void ReadTask()
        {
            //シリアル通信データ受信
            byte[] bytes = ScanUtil.Serialread(serialPort);
            
            // A read that is empty or starts with 0x00 or HOST_ACK (a reader reply) is not treated
            // as a scan; the timer is simply re-armed to poll again.
            if(bytes.Length != 0 && bytes[0] != 0x00 && bytes[0] != ScanUtil.HOST_ACK)
            {
                //受信データの文字列への変換
                string rawData = CharactorCodeUtil.ByteToString(bytes);
                // logData keeps the decoded scan before trimming, escaping and replacement;
                // SaveImage stores this text in the database, not the keystrokes.
                string logData = rawData;

                //読み取り終了処理
                ScanUtil.ReadOff(serialPort, readLedCommand, pictureLedCommand, isAfterScanTakePicture);

                //桁抜き
                if (subStringFrom > 0)
                {
                    // Example with "ABCDEFG" (length 7): start 3 and length 2 give Substring(2, 2)
                    // = "CD". Start 6 and length 5 fail 7 >= 11, so the rest of the string, "FG",
                    // is used. Start 8 fails 7 >= 8, which gives "". A length of 0 leaves the
                    // string whole.
                    if (rawData.Length >= subStringFrom)
                    {
                        if (subStringLength > 0)
                        {
                            if (rawData.Length >= (subStringFrom + subStringLength))
                            {
                                rawData = rawData.Substring(subStringFrom - 1, subStringLength);
                            }
                            else
                            {
                                rawData = rawData.Substring(subStringFrom - 1);
                            }
                        }
                    }
                    else
                    {
                        rawData = "";
                    }
                }

                //読み取りデータはSendKeysの特殊文字をエスケープして文字どおりに入力する
                rawData = EscapeSendKeys(rawData);

                //文字列置換
                if (replaceFrom1 != "")
                {
                    // The From text is escaped so it matches the escaped data. The To text goes in
                    // as it is, so it can hold SendKeys codes such as {enter}.
                    rawData = rawData.Replace(EscapeSendKeys(replaceFrom1), replaceTo1);
                }
                if (replaceFrom2 != "")
                {
                    rawData = rawData.Replace(EscapeSendKeys(replaceFrom2), replaceTo2);
                }
                if (replaceFrom3 != "")
                {
                    rawData = rawData.Replace(EscapeSendKeys(replaceFrom3), replaceTo3);
                }

                Console.WriteLine(preffix + rawData + suffix);

                //接頭語・データ・接尾語の入力
                try
                {
                    // SendKeys runs on the UI thread through Invoke, which blocks this worker
                    // until the keys are sent, so images are captured only after input. If
                    // SendKeys throws, SaveImage is skipped and the scan is not stored.
                    this.Invoke(new MethodInvoker(delegate () { SendKeys.Send(preffix + rawData + suffix); }));
                    this.Invoke(new MethodInvoker(delegate () { SendKeys.Flush(); }));

                    //画像取得と保存
                    SaveImage(logData);
                }
                catch (ArgumentException err)
                {
                    //入力データに接頭語・データ・接尾語にSendkeys変換できない文字が含まれていた場合
                    Console.WriteLine("ReadTask:" + err.ToString());
                }
                catch (Exception err)
                {
                    //入力中にウィンドウが閉じたとき
                    Console.WriteLine("ReadTask:" + err.ToString());
                }

                //読み取り開始処理（入力や保存に失敗しても読み取りを続ける）
                ScanUtil.ReadOn(serialPort, readAimingCommand, readLedCommand, pictureLedCommand, isAfterScanTakePicture);
            }
            // The timer stays off when reading was stopped (port closed) meanwhile.
            this.Invoke(new MethodInvoker(delegate () { receiveTimer.Enabled = serialPort.IsOpen; }));
        }

        /// <summary>
        /// Wraps each SendKeys special character (+ ^ % ~ ( ) { } [ ]) in braces so that it is
        /// typed as itself, e.g. "a+(b)" becomes "a{+}{(}b{)}".
        /// </summary>
        private static string EscapeSendKeys(string text)
        {
            return Regex.Replace(text, @"[+^%~(){}\[\]]", "{$0}");
        }

        public void SaveImage(string data)
        {
            // Holds only the paths that were encrypted successfully. They go to InsertData, or are
            // deleted when the capture is cancelled.
            List<string> encryptedImageList = new List<string>();
            if (isAfterScanTakePicture)
            {
                // If the folder has disappeared since the start, the reader is re-armed and
                // polling turned back on, and the method returns without inserting a row.
                if (!Directory.Exists(afterScanSaveFolder))
                {
                    ScanUtil.ReadOn(serialPort, readAimingCommand, readLedCommand, pictureLedCommand, isAfterScanTakePicture);
                    this.Invoke(new MethodInvoker(delegate () { receiveTimer.Enabled = serialPort.IsOpen; }));
                    return;
                }
                //日付でフォルダ作成
                string saveFolder = afterScanSaveFolder + "/" + DateTime.Now.ToString("yyMMdd");
                // Images go into a subfolder named after the current date in yyMMdd form, created
                // on first use.
                if (!Directory.Exists(saveFolder))
                {
                    Directory.CreateDirectory(saveFolder);
                }

                for (int j = 0; j < afterScanNumber; j++)
                {
                    // Waits between images one second at a time, so a cancel is seen within about
                    // a second. On a cancel, the images already saved for this scan are deleted
                    // and no row is written.
                    if (j != 0)
                    {
                        for (int k = 0; k < afterScanInterval; k++)
                        {
                            System.Threading.Thread.Sleep(1000);
                            if (MainMenu.token.IsCancellationRequested)
                            {
                                FileUtil.DeleteFile(encryptedImageList, true);
                                return;
                            }
                        }
                    }
                    // The file name is the time down to hundredths of a second, e.g. 13:05:42.37
                    // gives "13054237.jpg".
                    string savePath = saveFolder + "\\" + DateTime.Now.ToString("HHmmssff") + ".jpg";
                    // Temp files are numbered by capture index, so the next scan overwrites them.
                    string tempPath = MyAppSettings.GetSettingPath() + "/temp/temp" + j + ".jpg";
                    byte[] imageByteArray;
                    // The first image is requested with a different final command byte from the
                    // later ones. An empty reply to either is retried once with the later form.
                    if (j == 0)
                    {
                        imageByteArray = ScanUtil.ImageCommandSend(serialPort, 0x0A, 0x05, 0x0D);
                    }
                    else
                    {
                        imageByteArray = ScanUtil.ImageCommandSend(serialPort, 0x0A, 0x05, 0x0C);
                    }

                    if (imageByteArray.Length == 0)
                    {
                        imageByteArray = ScanUtil.ImageCommandSend(serialPort, 0x0A, 0x05, 0x0C);
                    }
                    if (imageByteArray.Length != 0)
                    {
                        try
                        {
                            // A decode, rotate, save or encryption error is logged and skips only
                            // this image; the loop goes on with the next one.
                            using (Image image = Image.FromStream(new MemoryStream(imageByteArray)))
                            {
                                if (pictureRotation != RotateFlipType.RotateNoneFlipNone)
                                {
                                    image.RotateFlip(pictureRotation);
                                }
                                image.Save(tempPath, ImageFormat.Jpeg);
                            }

                            //暗号化
                            EncryptionUtil.Encrypt(tempPath, savePath, "<ENCRYPTION_PASSWORD>");

                            encryptedImageList.Add(savePath);
                        }
                        catch (Exception err)
                        {
                            Console.WriteLine("SaveImage:" + err.ToString());
                        }
                    }
                }
            }
            // The row is written with the decoded scan text and whatever images succeeded; the
            // list is empty when capture is off or every image failed.
            DBUtil.InsertData("READ_DATA_TABLE", data, encryptedImageList);
        }

        //常駐中にアイコンダブルクリック
        private void minimizeIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-clicking the tray icon does the same as Open.
            OpenToolStripMenuItem_Click(sender, e);
        }

        //アイコン右クリック→開く
        private void OpenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Cancelling ends any capture loop at its next one-second check, and turning both
            // timers off stops new work from being queued. A read that is already running
            // re-enables polling only if the port is open, and the port is closed below.
            tokenSource.Cancel();
            specifiedTimer.Enabled = false;
            receiveTimer.Enabled = false;


            //画面を表示し直す
            Visible = true;
            //アイコンを消す
            minimizeIcon.Visible = false;

            //最小化されていた場合
            if (WindowState == FormWindowState.Minimized)
            {
                // ウインドウ状態を通常に戻す
                WindowState = FormWindowState.Normal;
            }

            //読み取り状態解除
            //ウェッジモード解除
            ScanUtil.ReadEnd(serialPort);            //COM切断
            try
            {
                if (serialPort.IsOpen)
                {
                    serialPort.DiscardInBuffer();
                    serialPort.Close();
                }
            }
            catch (Exception err)
            {
                Trace.WriteLine("[Error(MainManu)]ポートクローズ失敗:" + err.Message);
            }

            detailLabel.Text = "";

            // Removes the plain temp JPEGs that were left behind, because only the encrypted
            // copies are kept.
            FileUtil.DeleteFile(Directory.GetFiles(MyAppSettings.GetSettingPath() + "/temp"), false);
            Activate();
        }

        //アイコン右クリック→終了
        private void EndToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            // Same shutdown of reading as Open, followed by leaving the application.
            tokenSource.Cancel();
            receiveTimer.Enabled = false;
            specifiedTimer.Enabled = false;

            //読み取り状態解除
            //ウェッジモード解除
            ScanUtil.ReadEnd(serialPort);
            try
            {
                if (serialPort.IsOpen)
                {
                    serialPort.DiscardInBuffer();
                    serialPort.Close();
                }
            }
            catch (Exception err)
            {
                Trace.WriteLine("[Error(MainManu)]ポートクローズ失敗:" + err.Message);
            }

            FileUtil.DeleteFile(Directory.GetFiles(MyAppSettings.GetSettingPath() + "/temp"),false);

            minimizeIcon.Visible = false;
            //プログラム終了
            Application.Exit();
        }

        //指定時刻に撮影
        private void specifiedTimer_Tick(object sender, EventArgs e)
        {
            // Runs about once a minute, set by the timer's interval. Each slot that matches the
            // current hour and minute queues a capture. Queued captures run one at a time under
            // lockObject, after any read in progress.
            int nowHour = DateTime.Now.Hour;
            int nowMin = DateTime.Now.Minute;

            if (specifiedTime1 != DateTime.MinValue && nowHour == specifiedTime1.Hour && nowMin == specifiedTime1.Minute)
            {
                Task.Run(() => { lock (lockObject) { SpecifiedSaveImageTask(); } });
            }
            if (specifiedTime2 != DateTime.MinValue && nowHour == specifiedTime2.Hour && nowMin == specifiedTime2.Minute)
            {
                Task.Run(() => { lock (lockObject) { SpecifiedSaveImageTask(); } });
            }
            if (specifiedTime3 != DateTime.MinValue && nowHour == specifiedTime3.Hour && nowMin == specifiedTime3.Minute)
            {
                Task.Run(() => { lock (lockObject) { SpecifiedSaveImageTask(); } });
            }
            if (specifiedTime4 != DateTime.MinValue && nowHour == specifiedTime4.Hour && nowMin == specifiedTime4.Minute)
            {
                Task.Run(() => { lock (lockObject) { SpecifiedSaveImageTask(); } });
            }
            if (specifiedTime5 != DateTime.MinValue && nowHour == specifiedTime5.Hour && nowMin == specifiedTime5.Minute)
            {
                Task.Run(() => { lock (lockObject) { SpecifiedSaveImageTask(); } });
            }
        }

        //指定時刻に撮影
        public void SpecifiedSaveImageTask()
        {
            // Pauses reading with ReadOff, takes specifiedScanNumber images into the app's Images
            // folder, stores them with empty data text, then re-arms reading. A cancel returns
            // before both the insert and ReadOn.
            Console.WriteLine("指定時刻撮影開始");
            //読み取り終了処理
            ScanUtil.ReadOff(serialPort, readLedCommand, pictureLedCommand, isAfterScanTakePicture);

            //日付でフォルダ作成
            string saveFolder = MyAppSettings.GetSettingPath() + "/Images/" + DateTime.Now.ToString("yyMMdd");
            List<string> encryptedImageList = new List<string>();
            if (!Directory.Exists(saveFolder))
            {
                Directory.CreateDirectory(saveFolder);
            }

            for (int i = 0; i < specifiedScanNumber; i++)
            {
                if (i != 0)
                {
                    for (int j = 0; j < specifiedScanInterval; j++)
                    {
                        System.Threading.Thread.Sleep(1000);
                        if (MainMenu.token.IsCancellationRequested)
                        {
                            FileUtil.DeleteFile(encryptedImageList, true);
                            return;
                        }
                    }
                }
                string savePath = saveFolder + "\\" + DateTime.Now.ToString("HHmmssff") + ".jpg";
                string tempPath = MyAppSettings.GetSettingPath() + "/temp/temp" + i + ".jpg";
                // Every image here uses the same command, retried once when the reply is empty.
                byte[] bytes = ScanUtil.ImageCommandSend(serialPort, 0x0A, 0x05, 0x0C);
                if (bytes.Length == 0)
                {
                    bytes = ScanUtil.ImageCommandSend(serialPort, 0x0A, 0x05, 0x0C);
                }
                if (bytes.Length != 0)
                {
                    try
                    {
                        using (Image image = Image.FromStream(new MemoryStream(bytes)))
                        {
                            if (pictureRotation != RotateFlipType.RotateNoneFlipNone)
                            {
                                image.RotateFlip(pictureRotation);
                            }
                            image.Save(tempPath, ImageFormat.Jpeg);
                        }
                        //暗号化
                        EncryptionUtil.Encrypt(tempPath, savePath, "<ENCRYPTION_PASSWORD>");

                        encryptedImageList.Add(savePath);
                    }
                    catch (Exception err)
                    {
                        Console.WriteLine("SaveImage" + err.ToString());
                    }
                }


            }
            // Set-time rows have no scanned text, only image paths.
            DBUtil.InsertData("SPECIFIED_DATA_TABLE", "", encryptedImageList);

            //読み取り開始処理
            ScanUtil.ReadOn(serialPort, readAimingCommand, readLedCommand, pictureLedCommand, isAfterScanTakePicture);
        }

        //1時間ごとに自動削除
        private void deleteTimer_Tick(object sender, EventArgs e)
        {
            // The purge runs off the UI thread so that deleting files does not freeze the window.
            Task.Run(() => { DataDeleteAutoTask(); });
        }
        //設定された期間前のデータを削除、ファイル削除はタスク内で順次(呼び出し元タスク自体に制限がかからないように)
        private void DataDeleteAutoTask()
        {
            // Both tables are purged with the same savePeriod.
            Console.WriteLine("データ削除開始");
            DataDeleteAutoTask("READ_DATA_TABLE");
            DataDeleteAutoTask("SPECIFIED_DATA_TABLE");
        }
        private void DataDeleteAutoTask(string tableName)
        {
            // Each returned row holds its key at index 0 and image paths from index 3 onward. Up
            // to DBUtil.IMAGE_COUNT paths are read, and the first empty entry ends the list.
            string[][] deleteFileArray = DBUtil.SelectDeleteArray(tableName, savePeriod);

            for (int i = 0; i < deleteFileArray.Length; i++)
            {
                List<string> fileList = new List<string>();

                for (int j = 0; j < DBUtil.IMAGE_COUNT; j++)
                {
                    if (deleteFileArray[i][j + 3] == "")
                    {
                        break;
                    }
                    fileList.Add(deleteFileArray[i][j + 3]);
                }

                // The row's files are deleted first, then the row itself by its key.
                FileUtil.DeleteFile(fileList, true);
                DBUtil.DeleteData(tableName, deleteFileArray[i][0]);

            }
        }

    }
}
