/*
 * Checks the enrolment start screen. With newenroll set, entering a name and pressing btnEnrol
 * writes a new tracker memory, clears newenroll and opens SmartiForm for that name. It runs
 * through Isolated in a domain of its own.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Smarti.Tests
{
    public class StartupTests : Harness
    {
        [Fact]
        public void EnrolCreatesAnEmptyTrackerMemoryAndOpensSmartiFormForTheName() => Isolated(() =>
        {
            StartupTests test = new StartupTests();
            Properties.Settings.Default.newenroll = true;
            Startup startup = new Startup();

            test.Drive(null, Do(() =>
            {
                Get<TextBox>(startup, "txtName").Text = "Ann";
                Click(startup, "btnEnrol");
            }), () => Program.smartiForm != null);

            // A tracker memory holding no faces is still written, so the file exists but has only
            // a few bytes.
            Assert.True(File.Exists(TrackerMemoryFile) && new FileInfo(TrackerMemoryFile).Length < 8);
            Assert.False(Properties.Settings.Default.newenroll);
            Assert.Equal("Ann", Program.smartiForm.RcvdName);
        });
    }
}
