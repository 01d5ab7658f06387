using System.Linq;
using System.Windows.Forms;

namespace Smarti.Camera
{
    /// <summary>
    /// Asks which camera to open when none is saved, or the saved one is gone
    /// </summary>
    public partial class CameraSelection : Form
    {
        public CameraSelection()
        {
            InitializeComponent();
        }

        public string[] CameraList
        {
            get => cmbCamera.Items.Cast<string>().ToArray();
            set
            {
                cmbCamera.Items.Clear();
                cmbCamera.Items.AddRange(value);
                cmbCamera.SelectedIndex = value.Length > 0 ? 0 : -1;
            }
        }

        public string SelectedCameraName => cmbCamera.SelectedItem as string;
    }
}
