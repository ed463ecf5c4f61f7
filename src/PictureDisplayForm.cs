/*
 * Shows one image file in a window, zoomed to fit while keeping its proportions, and reuses a
 * single form for it. Callers set filePath on the instance before the form loads.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System;

namespace WedgeShots
{
	public class PictureDisplayForm : Form
	{
        private static PictureDisplayForm _instance;
        public string filePath;

        private IContainer components;
        private PictureBox pictureBox;

        #region Instance
        public static PictureDisplayForm Instance
        {
            get
            {
                // A form closed after Show is disposed, so a fresh one is built whenever the old
                // one can no longer be shown.
                if(_instance == null || _instance.IsDisposed)
                {
                    _instance = new PictureDisplayForm();
                }

                return _instance;
            }
        }
        #endregion Instance

        #region CONSTRUCTOR
        public PictureDisplayForm()
        {
            InitializeComponent();
        }
        #endregion

        #region IMAGE_LOAD
        private void PictureDisplayForm_Load(object sender, EventArgs e)
        {
            // The path is read only here, at load; changing filePath afterwards does not change
            // the image already shown.
            pictureBox.ImageLocation = filePath;
        }
        #endregion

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PictureDisplayForm));
            this.pictureBox = new PictureBox();
            ((ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.BackColor = SystemColors.HighlightText;
            this.pictureBox.Dock = DockStyle.Fill;
            this.pictureBox.Location = new Point(0, 0);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new Size(800, 761);
            this.pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox.TabIndex = 0;
            this.pictureBox.TabStop = false;
            // 
            // PictureDisplayForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 761);
            this.Controls.Add(this.pictureBox);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "PictureDisplayForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "プレビュー";
            this.Load += new EventHandler(this.PictureDisplayForm_Load);
            ((ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
        }
	}
}
