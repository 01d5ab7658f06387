using System.Windows.Forms;

namespace Smarti
{
    /// <summary>
    /// The screen lock that live recognition shows while the enrolled user is not in front of the camera
    /// </summary>
    public partial class LockUI : Form
    {
        public static LockUI lockUI = new LockUI();

        public LockUI()
        {
            InitializeComponent();
        }

        public void LockScreen(bool lockIt)
        {
            if (lockIt)
            {
                Bounds = Screen.PrimaryScreen.Bounds;
                Show();
            }
            else
            {
                Hide();
            }
        }
    }
}
