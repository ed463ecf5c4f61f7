namespace WedgeShots
{
    partial class MainMenu
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainMenu));
            this.detailLabel = new System.Windows.Forms.Label();
            this.startButton = new System.Windows.Forms.Button();
            this.minimizeIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.minimizeMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.endToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.historyDisplayButton = new System.Windows.Forms.Button();
            this.specifiedTimer = new System.Windows.Forms.Timer(this.components);
            this.deleteTimer = new System.Windows.Forms.Timer(this.components);
            this.specifiedDisplayButton = new System.Windows.Forms.Button();
            this.loginToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.configToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.acountToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.serialPort = new System.IO.Ports.SerialPort(this.components);
            this.receiveTimer = new System.Windows.Forms.Timer(this.components);
            this.minimizeMenu.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // detailLabel
            // 
            this.detailLabel.AutoSize = true;
            this.detailLabel.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            this.detailLabel.Location = new System.Drawing.Point(12, 158);
            this.detailLabel.Name = "detailLabel";
            this.detailLabel.Size = new System.Drawing.Size(201, 16);
            this.detailLabel.TabIndex = 0;
            this.detailLabel.Text = "ポートのオープンに失敗しました";
            // 
            // startButton
            // 
            this.startButton.Font = new System.Drawing.Font("MS UI Gothic", 11F);
            this.startButton.Location = new System.Drawing.Point(12, 37);
            this.startButton.Name = "startButton";
            this.startButton.Size = new System.Drawing.Size(107, 102);
            this.startButton.TabIndex = 1;
            this.startButton.Text = "読み取り開始";
            this.startButton.UseVisualStyleBackColor = true;
            this.startButton.Click += new System.EventHandler(this.StartButton_Click);
            // 
            // minimizeIcon
            // 
            this.minimizeIcon.ContextMenuStrip = this.minimizeMenu;
            this.minimizeIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("minimizeIcon.Icon")));
            this.minimizeIcon.Text = "WedgeShots for eTicket";
            this.minimizeIcon.Visible = true;
            this.minimizeIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.minimizeIcon_MouseDoubleClick);
            // 
            // minimizeMenu
            // 
            this.minimizeMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.endToolStripMenuItem});
            this.minimizeMenu.Name = "minimizeMenu";
            this.minimizeMenu.Size = new System.Drawing.Size(99, 48);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(98, 22);
            this.openToolStripMenuItem.Text = "開く";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.OpenToolStripMenuItem_Click);
            // 
            // endToolStripMenuItem
            // 
            this.endToolStripMenuItem.Name = "endToolStripMenuItem";
            this.endToolStripMenuItem.Size = new System.Drawing.Size(98, 22);
            this.endToolStripMenuItem.Text = "終了";
            this.endToolStripMenuItem.Click += new System.EventHandler(this.EndToolStripMenuItem_Click_1);
            // 
            // historyDisplayButton
            // 
            this.historyDisplayButton.Font = new System.Drawing.Font("MS UI Gothic", 11F);
            this.historyDisplayButton.Location = new System.Drawing.Point(136, 38);
            this.historyDisplayButton.Name = "historyDisplayButton";
            this.historyDisplayButton.Size = new System.Drawing.Size(107, 101);
            this.historyDisplayButton.TabIndex = 2;
            this.historyDisplayButton.Text = "読み取り\r\n履歴表示";
            this.historyDisplayButton.UseVisualStyleBackColor = true;
            this.historyDisplayButton.Click += new System.EventHandler(this.historyDisplayButton_Click);
            // 
            // specifiedTimer
            // 
            this.specifiedTimer.Interval = 60000;
            this.specifiedTimer.Tick += new System.EventHandler(this.specifiedTimer_Tick);
            // 
            // deleteTimer
            // 
            this.deleteTimer.Enabled = true;
            this.deleteTimer.Interval = 3600000;
            this.deleteTimer.Tick += new System.EventHandler(this.deleteTimer_Tick);
            // 
            // specifiedDisplayButton
            // 
            this.specifiedDisplayButton.Font = new System.Drawing.Font("MS UI Gothic", 11F);
            this.specifiedDisplayButton.Location = new System.Drawing.Point(259, 38);
            this.specifiedDisplayButton.Name = "specifiedDisplayButton";
            this.specifiedDisplayButton.Size = new System.Drawing.Size(107, 101);
            this.specifiedDisplayButton.TabIndex = 4;
            this.specifiedDisplayButton.Text = "指定時刻撮影\r\n履歴表示";
            this.specifiedDisplayButton.UseVisualStyleBackColor = true;
            this.specifiedDisplayButton.Click += new System.EventHandler(this.specifiedDisplayButton_Click);
            // 
            // loginToolStripMenuItem
            // 
            this.loginToolStripMenuItem.Name = "loginToolStripMenuItem";
            this.loginToolStripMenuItem.Size = new System.Drawing.Size(55, 20);
            this.loginToolStripMenuItem.Text = "ログイン";
            this.loginToolStripMenuItem.Click += new System.EventHandler(this.loginToolStripMenuItem_Click);
            // 
            // configToolStripMenuItem
            // 
            this.configToolStripMenuItem.Name = "configToolStripMenuItem";
            this.configToolStripMenuItem.Size = new System.Drawing.Size(43, 20);
            this.configToolStripMenuItem.Text = "設定";
            this.configToolStripMenuItem.Click += new System.EventHandler(this.configToolStripMenuItem_Click);
            // 
            // acountToolStripMenuItem
            // 
            this.acountToolStripMenuItem.Name = "acountToolStripMenuItem";
            this.acountToolStripMenuItem.Size = new System.Drawing.Size(87, 20);
            this.acountToolStripMenuItem.Text = "アカウント管理";
            this.acountToolStripMenuItem.Click += new System.EventHandler(this.acountToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(52, 20);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loginToolStripMenuItem,
            this.configToolStripMenuItem,
            this.acountToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(380, 24);
            this.menuStrip.TabIndex = 3;
            this.menuStrip.Text = "menuStrip1";
            // 
            // serialPort
            // 
            this.serialPort.ReadBufferSize = 32768;
            this.serialPort.ReadTimeout = 500;
            // 
            // receiveTimer
            // 
            this.receiveTimer.Tick += new System.EventHandler(this.receiveTimer_Tick);
            // 
            // MainMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(380, 193);
            this.Controls.Add(this.specifiedDisplayButton);
            this.Controls.Add(this.historyDisplayButton);
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.startButton);
            this.Controls.Add(this.detailLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MainMenu";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "WedgeShots for eTicket";
            this.Load += new System.EventHandler(this.MainManu_Load);
            this.Shown += new System.EventHandler(this.MainManu_Shown);
            this.minimizeMenu.ResumeLayout(false);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label detailLabel;
        private System.Windows.Forms.Button startButton;
        private System.Windows.Forms.NotifyIcon minimizeIcon;
        private System.Windows.Forms.ContextMenuStrip minimizeMenu;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem endToolStripMenuItem;
        private System.Windows.Forms.Button historyDisplayButton;
        private System.Windows.Forms.Timer specifiedTimer;
        private System.Windows.Forms.Timer deleteTimer;
        private System.Windows.Forms.Button specifiedDisplayButton;
        private System.Windows.Forms.ToolStripMenuItem loginToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem configToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem acountToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.IO.Ports.SerialPort serialPort;
        private System.Windows.Forms.Timer receiveTimer;
    }
}
