/*
 * Shows a fixed-size dialog with the program's product name and its assembly version. The OK
 * button sets the dialog result and is also the accept button, so pressing Enter presses it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WedgeShots
{
    /// <summary>
    /// Name and version of the running program.
    /// </summary>
    public class AboutForm : Form
    {
        private IContainer components = null;
        private Label productNameLabel;
        private Label versionLabel;
        private Button okButton;

        public AboutForm()
        {
            InitializeComponent();
            productNameLabel.Text = Application.ProductName;
            // ProductVersion carries the build's "+commit" suffix; the assembly version is plain.
            versionLabel.Text = "バージョン " + GetType().Assembly.GetName().Version;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the three controls and sets them up while layout is suspended, so layout runs
        /// once after every position and size is set.
        /// </summary>
        private void InitializeComponent()
        {
            this.productNameLabel = new Label();
            this.versionLabel = new Label();
            this.okButton = new Button();
            this.SuspendLayout();
            // 
            // productNameLabel
            // 
            this.productNameLabel.AutoSize = true;
            this.productNameLabel.Font = new Font("MS UI Gothic", 12F);
            this.productNameLabel.Location = new Point(20, 20);
            this.productNameLabel.Name = "productNameLabel";
            // 
            // versionLabel
            // 
            this.versionLabel.AutoSize = true;
            this.versionLabel.Font = new Font("MS UI Gothic", 11F);
            this.versionLabel.Location = new Point(20, 50);
            this.versionLabel.Name = "versionLabel";
            // 
            // okButton
            // 
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Font = new Font("MS UI Gothic", 11F);
            this.okButton.Location = new Point(190, 85);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(90, 30);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // AboutForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(300, 130);
            this.Controls.Add(this.productNameLabel);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "バージョン情報";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
