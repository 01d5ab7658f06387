/*
 * Lets the user choose a camera and a security level: the constructor preselects the saved level,
 * setCameraComboList fills the camera list and selects the camera named in the camera settings
 * file, and Save stores both indices in the application settings and the camera name in that file
 * before closing.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using Smarti.Camera;

namespace Smarti
{
    /// <summary>
    /// The settings dialog: the camera to open and the security level (0 low, 1 medium, 2 high)
    /// </summary>
    public partial class Setting : Form
    {
        private readonly string cameraSettingsJsonFile = SmartIController.SETTINGS_FOLDER_PATH + Path.DirectorySeparatorChar + SmartiForm.CAMERA_SETTINGS_FILE_NAME;

        public Setting()
        {
            InitializeComponent();

            cmbSecurity.SelectedIndex = Properties.Settings.Default.security;
        }

        public void setCameraComboList(string[] cameraList)
        {
            cmbCamera.Items.Clear();
            cmbCamera.Items.AddRange(cameraList);

            // Show the camera in use
            string cameraInUse = null;
            if (File.Exists(cameraSettingsJsonFile))
            {
                cameraInUse = JsonConvert.DeserializeObject<CameraSettings>(File.ReadAllText(cameraSettingsJsonFile)).CameraName;
            }
            // Picks the saved camera if listed, else the first: with list {A, B}, saved B gives 1,
            // saved C or no file gives IndexOf -1 and so 0, and an empty list gives -1.
            cmbCamera.SelectedIndex = cameraList.Length == 0 ? -1 : Math.Max(0, Array.IndexOf(cameraList, cameraInUse));
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.selectedCamera = cmbCamera.SelectedIndex;
            Properties.Settings.Default.security = cmbSecurity.SelectedIndex;
            Properties.Settings.Default.Save();

            var cameraSettings = new CameraSettings() { CameraName = (string)cmbCamera.SelectedItem };
            File.WriteAllText(cameraSettingsJsonFile, JsonConvert.SerializeObject(cameraSettings));

            Close();
        }
    }
}
