namespace Smarti
{
    partial class LockUI
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblLocked = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblLocked
            // 
            this.lblLocked.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblLocked.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F);
            this.lblLocked.ForeColor = System.Drawing.Color.White;
            this.lblLocked.Name = "lblLocked";
            this.lblLocked.Text = "Smart-i has locked this screen.\r\nLook at the camera to unlock it.";
            this.lblLocked.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LockUI
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.lblLocked);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "LockUI";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Smart-i";
            this.TopMost = true;
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblLocked;
    }
}
