using System;
using System.IO;
using System.Windows.Forms;
using SmartiSDK;

namespace Smarti
{
    /// <summary>
    /// First run and new user: asks the user's name, then opens SmartiForm to enrol that user's face
    /// </summary>
    public partial class Startup : Form
    {
        public Startup()
        {
            InitializeComponent();
        }

        private void btnEnrol_Click(object sender, EventArgs e)
        {
            string userName = txtName.Text.Trim();
            if (userName.Length == 0)
            {
                MessageBox.Show("Please enter your name", "Smart-i", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // SmartiForm loads the tracker memory: create an empty one for the first user
            string trackerMemoryFile = SmartIController.SETTINGS_FOLDER_PATH + "\\tracker.dat";
            if (!File.Exists(trackerMemoryFile))
            {
                int tracker = 0;
                SDK.CreateTracker(ref tracker);
                SDK.SaveTrackerMemoryToFile(tracker, trackerMemoryFile);
                SDK.FreeTracker(tracker);
            }

            Properties.Settings.Default.newenroll = false;
            Properties.Settings.Default.Save();

            Program.smartiForm = new SmartiForm();
            Program.smartiForm.RcvdName = userName;
            Program.smartiForm.Show();
            Hide();
        }
    }
}
