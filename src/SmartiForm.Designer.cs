using System;

namespace Smarti
{
    partial class SmartiForm
    {
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr OpenWindowStation(String lpszWinSta, Boolean fInherit, Int32 dwDesiredAccess);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern IntPtr OpenDesktop(string lpszDesktop, uint dwFlags, bool fInherit, uint dwDesiredAccess);
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SmartiForm));
            this.infoBox = new System.Windows.Forms.Label();
            this.identify_btn = new System.Windows.Forms.Button();
            this.Peekaboo = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuNotifyIcon = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemEnable = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDisable = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCameraFeedView = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemExit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEnable = new System.Windows.Forms.MenuItem();
            this.menuDisable = new System.Windows.Forms.MenuItem();
            this.settingsbtn = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.AddUser = new System.Windows.Forms.Button();
            this.pnlCameraFeed = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.contextMenuNotifyIcon.SuspendLayout();
            this.pnlCameraFeed.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // infoBox
            // 
            resources.ApplyResources(this.infoBox, "infoBox");
            this.infoBox.BackColor = System.Drawing.SystemColors.Highlight;
            this.infoBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.infoBox.Name = "infoBox";
            // 
            // identify_btn
            // 
            resources.ApplyResources(this.identify_btn, "identify_btn");
            this.identify_btn.BackColor = System.Drawing.Color.Transparent;
            this.identify_btn.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.identify_btn.FlatAppearance.BorderSize = 0;
            this.identify_btn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Black;
            this.identify_btn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.identify_btn.ForeColor = System.Drawing.Color.White;
            this.identify_btn.Name = "identify_btn";
            this.identify_btn.UseVisualStyleBackColor = false;
            this.identify_btn.Click += new System.EventHandler(this.identify_btn_Click);
            // 
            // Peekaboo
            // 
            resources.ApplyResources(this.Peekaboo, "Peekaboo");
            this.Peekaboo.ContextMenuStrip = this.contextMenuNotifyIcon;
            this.Peekaboo.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.Peekaboo_MouseDoubleClick);
            // 
            // contextMenuNotifyIcon
            // 
            this.contextMenuNotifyIcon.BackColor = System.Drawing.Color.LightSalmon;
            this.contextMenuNotifyIcon.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemEnable,
            this.toolStripMenuItemDisable,
            this.toolStripMenuItemCameraFeedView,
            this.toolStripMenuItemExit});
            this.contextMenuNotifyIcon.Name = "contextMenuNotifyIcon";
            resources.ApplyResources(this.contextMenuNotifyIcon, "contextMenuNotifyIcon");
            // 
            // toolStripMenuItemEnable
            // 
            this.toolStripMenuItemEnable.BackColor = System.Drawing.Color.PeachPuff;
            this.toolStripMenuItemEnable.Checked = true;
            this.toolStripMenuItemEnable.CheckOnClick = true;
            this.toolStripMenuItemEnable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripMenuItemEnable.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripMenuItemEnable.Name = "toolStripMenuItemEnable";
            resources.ApplyResources(this.toolStripMenuItemEnable, "toolStripMenuItemEnable");
            this.toolStripMenuItemEnable.Click += new System.EventHandler(this.toolStripMenuItemEnable_Click);
            // 
            // toolStripMenuItemDisable
            // 
            this.toolStripMenuItemDisable.BackColor = System.Drawing.Color.PeachPuff;
            this.toolStripMenuItemDisable.CheckOnClick = true;
            this.toolStripMenuItemDisable.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripMenuItemDisable.Name = "toolStripMenuItemDisable";
            resources.ApplyResources(this.toolStripMenuItemDisable, "toolStripMenuItemDisable");
            this.toolStripMenuItemDisable.Click += new System.EventHandler(this.toolStripMenuItemDisable_Click);
            // 
            // toolStripMenuItemCameraFeedView
            // 
            this.toolStripMenuItemCameraFeedView.BackColor = System.Drawing.Color.PeachPuff;
            this.toolStripMenuItemCameraFeedView.CheckOnClick = true;
            this.toolStripMenuItemCameraFeedView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripMenuItemCameraFeedView.Name = "toolStripMenuItemCameraFeedView";
            resources.ApplyResources(this.toolStripMenuItemCameraFeedView, "toolStripMenuItemCameraFeedView");
            this.toolStripMenuItemCameraFeedView.Click += new System.EventHandler(this.toolStripMenuItemCameraFeedView_Click);
            // 
            // toolStripMenuItemExit
            // 
            this.toolStripMenuItemExit.BackColor = System.Drawing.Color.PeachPuff;
            this.toolStripMenuItemExit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripMenuItemExit.Name = "toolStripMenuItemExit";
            resources.ApplyResources(this.toolStripMenuItemExit, "toolStripMenuItemExit");
            this.toolStripMenuItemExit.Click += new System.EventHandler(this.toolStripMenuItemExit_Click);
            // 
            // menuEnable
            // 
            this.menuEnable.Checked = true;
            this.menuEnable.Index = -1;
            resources.ApplyResources(this.menuEnable, "menuEnable");
            this.menuEnable.Click += new System.EventHandler(this.menuEnable_Click);
            // 
            // menuDisable
            // 
            this.menuDisable.Index = -1;
            resources.ApplyResources(this.menuDisable, "menuDisable");
            this.menuDisable.Click += new System.EventHandler(this.menuDisable_Click);
            // 
            // settingsbtn
            // 
            resources.ApplyResources(this.settingsbtn, "settingsbtn");
            this.settingsbtn.BackColor = System.Drawing.Color.Transparent;
            this.settingsbtn.FlatAppearance.BorderSize = 0;
            this.settingsbtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.settingsbtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(195)))), ((int)(((byte)(4)))));
            this.settingsbtn.Name = "settingsbtn";
            this.settingsbtn.UseVisualStyleBackColor = false;
            this.settingsbtn.Click += new System.EventHandler(this.settingsbtn_Click);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Name = "label6";
            // 
            // AddUser
            // 
            resources.ApplyResources(this.AddUser, "AddUser");
            this.AddUser.BackColor = System.Drawing.Color.Transparent;
            this.AddUser.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.AddUser.FlatAppearance.BorderSize = 0;
            this.AddUser.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.AddUser.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(200)))), ((int)(((byte)(5)))));
            this.AddUser.ForeColor = System.Drawing.Color.White;
            this.AddUser.Name = "AddUser";
            this.AddUser.UseVisualStyleBackColor = false;
            this.AddUser.Click += new System.EventHandler(this.AddUser_Click);
            // 
            // pnlCameraFeed
            // 
            this.pnlCameraFeed.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.pnlCameraFeed, "pnlCameraFeed");
            this.pnlCameraFeed.Name = "pnlCameraFeed";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // SmartiForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.Controls.Add(this.pnlCameraFeed);
            this.Controls.Add(this.AddUser);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.settingsbtn);
            this.Controls.Add(this.identify_btn);
            this.Controls.Add(this.infoBox);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SmartiForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SmartiForm_FormClosing);
            this.Load += new System.EventHandler(this.SmartiForm_Load);
            this.contextMenuNotifyIcon.ResumeLayout(false);
            this.pnlCameraFeed.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label infoBox;
        private System.Windows.Forms.Button identify_btn;
        private System.Windows.Forms.NotifyIcon Peekaboo;
        private System.Windows.Forms.Button settingsbtn;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button AddUser;
        private System.Windows.Forms.MenuItem menuEnable;
        private System.Windows.Forms.MenuItem menuDisable;
        private System.Windows.Forms.ContextMenuStrip contextMenuNotifyIcon;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemEnable;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDisable;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExit;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCameraFeedView;
        private System.Windows.Forms.Panel pnlCameraFeed;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
