/*
 * Shows an ID and password dialog. Login hashes the typed password with AccountForm.PasswordHash
 * and scans the USER_TABLE rows for a matching ID and hash. On a match it writes the row's
 * USER_TYPE into the owning MainMenu and the dialog closes. Otherwise a warning box appears and
 * the dialog stays open. On close the owner is told only when its closeEventFlag is set, and the
 * flag is cleared first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WedgeShots
{
    /// <summary>
    /// Checks an ID and password against USER_TABLE and sets the owning MainMenu's loginMode to
    /// the user's type ("OWNER" or "SUB").
    /// </summary>
    public class LoginForm : Form
    {
        private static LoginForm _instance;

        private IContainer components = null;
        private Label userIdLabel;
        private TextBox userIdTextBox;
        private Label passwordLabel;
        private TextBox passwordTextBox;
        private Button loginButton;
        private Button cancelButton;

        #region Instance
        public static LoginForm Instance
        {
            get
            {
                if (_instance == null || _instance.IsDisposed)
                {
                    _instance = new LoginForm();
                }

                return _instance;
            }
        }
        #endregion Instance

        #region CONSTRUCTOR
        public LoginForm()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Sets the owner's loginMode for a matching pair; returns the message to show when none
        /// matches, null when logged in.
        /// </summary>
        internal string Login(string userId, string password)
        {
            // A match casts Owner to MainMenu, so the form must be shown with a MainMenu owner.
            foreach (string[] row in DBUtil.SelectDataArray("USER_TABLE"))
            {
                // Index 1 is USER_ID, 2 the stored password hash and 3 USER_TYPE, and the first
                // matching row wins.
                if (row[1] == userId && row[2] == AccountForm.PasswordHash(password))
                {
                    ((MainMenu)Owner).loginMode = row[3];
                    return null;
                }
            }
            // The same message covers both an unknown ID and a wrong password.
            return "ユーザーIDまたはパスワードが違います";
        }

        //ログイン
        private void loginButton_Click(object sender, EventArgs e)
        {
            string message = Login(userIdTextBox.Text, passwordTextBox.Text);
            if (message != null)
            {
                MessageBox.Show(message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // Closing raises FormClosed, which is where the owner is notified.
                Close();
            }
        }

        //キャンセル
        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void LoginForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            MainMenu mainMenu = Owner as MainMenu;
            if (mainMenu != null && mainMenu.closeEventFlag)
            {
                // The flag is cleared before the call, so one set flag leads to only one
                // AfterLoginFormClose call.
                mainMenu.closeEventFlag = false;
                mainMenu.AfterLoginFormClose();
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
            this.userIdLabel = new Label();
            this.userIdTextBox = new TextBox();
            this.passwordLabel = new Label();
            this.passwordTextBox = new TextBox();
            this.loginButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            // 
            // userIdLabel
            // 
            this.userIdLabel.AutoSize = true;
            this.userIdLabel.Location = new Point(12, 15);
            this.userIdLabel.Name = "userIdLabel";
            this.userIdLabel.Text = "ユーザーID";
            // 
            // userIdTextBox
            // 
            this.userIdTextBox.Location = new Point(90, 12);
            this.userIdTextBox.Name = "userIdTextBox";
            this.userIdTextBox.Size = new Size(180, 19);
            this.userIdTextBox.TabIndex = 0;
            // 
            // passwordLabel
            // 
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Location = new Point(12, 43);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Text = "パスワード";
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Location = new Point(90, 40);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.PasswordChar = '*';
            this.passwordTextBox.Size = new Size(180, 19);
            this.passwordTextBox.TabIndex = 1;
            // 
            // loginButton
            // 
            this.loginButton.Location = new Point(90, 68);
            this.loginButton.Name = "loginButton";
            this.loginButton.Size = new Size(85, 25);
            this.loginButton.TabIndex = 2;
            this.loginButton.Text = "ログイン";
            this.loginButton.UseVisualStyleBackColor = true;
            this.loginButton.Click += new EventHandler(this.loginButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new Point(185, 68);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(85, 25);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // LoginForm
            // 
            this.AcceptButton = this.loginButton;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(282, 105);
            this.Controls.Add(this.userIdLabel);
            this.Controls.Add(this.userIdTextBox);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.passwordTextBox);
            this.Controls.Add(this.loginButton);
            this.Controls.Add(this.cancelButton);
            this.Font = new Font("MS UI Gothic", 9F);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "ログイン";
            this.FormClosed += new FormClosedEventHandler(this.LoginForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
