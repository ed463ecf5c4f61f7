/*
 * Manages login accounts in USER_TABLE through DBUtil. On load it asks for an owner row. If there
 * is none, the form switches to owner registration: it hides the list and delete button, shrinks
 * to the input area, and closes after a successful add. Otherwise it lists the sub users, and each
 * add or delete reloads that list from the table. On close it calls back a MainMenu owner whose
 * closeEventFlag is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WedgeShots
{
    /// <summary>
    /// With no owner registered it registers the owner and closes; otherwise it adds and removes
    /// sub users. The owner row is never listed, so it cannot be deleted here.
    /// </summary>
    public class AccountForm : Form
    {
        /// <summary>
        /// Backing field for Instance, which creates a new form whenever this one is null or has
        /// been disposed.
        /// </summary>
        private static AccountForm _instance;
        private string userType = "SUB";
        /// <summary>
        /// Sub-user rows in the same order as the list box. Column 0 is the key passed to
        /// DeleteData, column 1 is the ID shown, and column 3 is the type.
        /// </summary>
        private string[][] subUsers;

        private IContainer components = null;
        private Label userIdLabel;
        private TextBox userIdTextBox;
        private Label passwordLabel;
        private TextBox passwordTextBox;
        private Button addButton;
        private ListBox userListBox;
        private Button deleteButton;

        #region Instance
        public static AccountForm Instance
        {
            get
            {
                if (_instance == null || _instance.IsDisposed)
                {
                    _instance = new AccountForm();
                }

                return _instance;
            }
        }
        #endregion Instance

        #region CONSTRUCTOR
        public AccountForm()
        {
            InitializeComponent();
        }
        #endregion

        //パスワードはキーを付けたハッシュで保存
        internal static string PasswordHash(string password)
        {
            // HASH_KEY is appended before hashing, so any comparison with stored values must hash
            // the password the same way, through this method.
            return MD5Hash.HashCheck(password + MD5Hash.HASH_KEY);
        }

        /// <summary>
        /// Adds the user; returns the message to show when refused, null when added.
        /// </summary>
        internal static string AddUser(string userId, string password, string type)
        {
            if (userId == "" || password == "")
            {
                return "ユーザーIDとパスワードを入力してください";
            }
            if (!DBUtil.InsertUser("USER_TABLE", userId, PasswordHash(password), type))
            {
                return "このユーザーIDは既に登録されています";
            }
            return null;
        }

        private void AccountForm_Load(object sender, EventArgs e)
        {
            if (DBUtil.SelectLoginOwnerData("USER_TABLE").Length == 0)
            {
                //オーナー登録
                userType = "OWNER";
                Text = "オーナー登録";
                addButton.Text = "登録";
                userListBox.Visible = false;
                deleteButton.Visible = false;
                // Sets the height to the list's top, 103 pixels in the designer layout, so the
                // hidden list and delete button leave no blank space.
                ClientSize = new Size(ClientSize.Width, userListBox.Top);
            }
            else
            {
                ShowSubUsers();
            }
        }

        private void ShowSubUsers()
        {
            // The array itself is filtered, not only the display, so subUsers indexes stay equal
            // to list box indexes. deleteButton_Click relies on this when it maps the selection
            // back to a row.
            subUsers = Array.FindAll(DBUtil.SelectDataArray("USER_TABLE"), row => row[3] == "SUB");
            userListBox.Items.Clear();
            foreach (string[] row in subUsers)
            {
                userListBox.Items.Add(row[1]);
            }
        }

        //追加・オーナー登録
        private void addButton_Click(object sender, EventArgs e)
        {
            string message = AddUser(userIdTextBox.Text, passwordTextBox.Text, userType);
            if (message != null)
            {
                MessageBox.Show(message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (userType == "OWNER")
            {
                Close();
            }
            else
            {
                userIdTextBox.Text = "";
                passwordTextBox.Text = "";
                ShowSubUsers();
            }
        }

        //削除
        private void deleteButton_Click(object sender, EventArgs e)
        {
            if (userListBox.SelectedIndex >= 0)
            {
                // Deletes by the selected row's first column. When nothing is selected, the guard
                // above makes the click do nothing.
                DBUtil.DeleteData("USER_TABLE", subUsers[userListBox.SelectedIndex][0]);
                ShowSubUsers();
            }
        }

        private void AccountForm_FormClosed(object sender, FormClosedEventArgs e)
        {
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
            this.userIdLabel = new Label();
            this.userIdTextBox = new TextBox();
            this.passwordLabel = new Label();
            this.passwordTextBox = new TextBox();
            this.addButton = new Button();
            this.userListBox = new ListBox();
            this.deleteButton = new Button();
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
            // addButton
            // 
            this.addButton.Location = new Point(185, 68);
            this.addButton.Name = "addButton";
            this.addButton.Size = new Size(85, 25);
            this.addButton.TabIndex = 2;
            this.addButton.Text = "追加";
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new EventHandler(this.addButton_Click);
            // 
            // userListBox
            // 
            this.userListBox.ItemHeight = 12;
            this.userListBox.Location = new Point(12, 103);
            this.userListBox.Name = "userListBox";
            this.userListBox.Size = new Size(258, 124);
            this.userListBox.TabIndex = 3;
            // 
            // deleteButton
            // 
            this.deleteButton.Location = new Point(185, 235);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new Size(85, 25);
            this.deleteButton.TabIndex = 4;
            this.deleteButton.Text = "削除";
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new EventHandler(this.deleteButton_Click);
            // 
            // AccountForm
            // 
            this.AcceptButton = this.addButton;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(282, 272);
            this.Controls.Add(this.userIdLabel);
            this.Controls.Add(this.userIdTextBox);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.passwordTextBox);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.userListBox);
            this.Controls.Add(this.deleteButton);
            this.Font = new Font("MS UI Gothic", 9F);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AccountForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "アカウント管理";
            this.Load += new EventHandler(this.AccountForm_Load);
            this.FormClosed += new FormClosedEventHandler(this.AccountForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
