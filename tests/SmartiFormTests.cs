/*
 * Exercises SmartiForm through Harness.Drive: choosing a camera and saving it, enrolling a face,
 * locking by live recognition, the locking delay, monitored apps, the tray menu, exit and the
 * settings dialog. Frames come from See, and each step waits on the form's private fields or on
 * LockUI's visibility instead of on fixed sleeps. Tests whose path ends in Application.Exit, or
 * that need an App.config of their own, run through Isolated in a new application domain. In that
 * domain a fresh test instance rebuilds the settings folder there.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Smarti.Camera;
using SmartiSDK;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace Smarti.Tests
{
    public class SmartiFormTests : Harness
    {
        /// <summary>
        /// Each test starts with an empty tracker memory file, so no face is known until a test
        /// enrols one. Harness's constructor has already recreated the folder the file lives in.
        /// </summary>
        public SmartiFormTests()
        {
            File.WriteAllBytes(TrackerMemoryFile, new byte[0]);
        }

        /// <summary>
        /// Reads back the camera name that SmartiForm or Setting saved to CameraSettings.json.
        /// </summary>
        static string CameraInSettings() => JsonConvert.DeserializeObject<CameraSettings>(File.ReadAllText(Path.Combine(SettingsFolder, "CameraSettings.json"))).CameraName;

        [Fact]
        public void CameraSelectionAsksForTheCameraSavesItAndIsNotAskedAgain()
        {
            SmartiForm form = new SmartiForm();
            Drive(form, () =>
            {
                // The step returns false until the dialog is open and lists both cameras Harness
                // created, and Drive tries it again on its next tick.
                CameraSelection dialog = OpenForm<CameraSelection>();
                if (dialog == null || dialog.CameraList.Length != 2)
                {
                    return false;
                }
                Get<ComboBox>(dialog, "cmbCamera").SelectedItem = "cam2";
                Click(dialog, "btnOK");
                return true;
            }, Running(form));
            Assert.Equal("cam2", CameraInSettings());
            Assert.Equal("cam2", Get<string>(form, "cameraName"));

            // A second start must pick up the saved cam2 without showing the selection dialog
            // again.
            SmartiForm next = new SmartiForm();
            Drive(next, () => OpenForm<CameraSelection>() == null && Get<string>(next, "cameraName") == "cam2", Running(next));
        }

        /// <summary>
        /// Enrols the pattern 1 face as Ann on cam1 and leaves its tracker memory for the caller.
        /// The first click starts enrolment while the frame is still empty. After See draws the
        /// face and IDs holds one ID, the second click finishes it. The third click comes after the
        /// name has been used. Messages.Count counts the message boxes Drive has closed. Their
        /// texts are checked in EnrolNamesTheUnknownFaceAndSavesIt.
        /// </summary>
        private void EnrolAnn()
        {
            Write("CameraSettings.json", "{\"CameraName\":\"cam1\"}");
            SmartiForm form = new SmartiForm { RcvdName = "Ann" };
            Drive(form, Running(form),
                Do(() => Click(form, "identify_btn")),
                () => Get<bool>(form, "enrolmentOn"),
                Do(() => See("cam1", 1)),
                () => Get<long[]>(form, "IDs")?.Length == 1,
                Do(() => Click(form, "identify_btn")),
                () => Messages.Count == 2,
                Do(() => Click(form, "identify_btn")),
                () => Messages.Count == 3);
        }

        [Fact]
        public void EnrolNamesTheUnknownFaceAndSavesIt()
        {
            EnrolAnn();
            Assert.Equal(new[] { "No User found for Enrolment. Please try again", "Face enrolment Complete: Ann",
                "Please press Add User button to enrol new user as user name is not provided" }, Messages);
            // Enrolling one face raises the saved enrolment count from 0 to 1.
            Assert.Equal(1, Properties.Settings.Default.enrollcount);

            // The next start knows the face
            SmartiForm next = new SmartiForm();
            // The screen is locked first, so the step can only pass once the new form recognises
            // Ann and unlocks it.
            LockUI.lockUI.LockScreen(true);
            Drive(next, () => !LockUI.lockUI.Visible);
        }

        [Fact]
        public void LiveRecognitionLocksUnlessTheEnrolledFaceIsAlone()
        {
            EnrolAnn();
            SmartiForm form = new SmartiForm();
            // The lock shows with no face, with a second face beside Ann's, or with the other
            // pattern alone. It clears only while Ann's pattern 1 face is the only one in the
            // frame.
            Drive(form,
                Do(() => See("cam1")), () => LockUI.lockUI.Visible,
                Do(() => See("cam1", 1)), () => !LockUI.lockUI.Visible,
                Do(() => See("cam1", 1, 2)), () => LockUI.lockUI.Visible,
                Do(() => See("cam1", 1)), () => !LockUI.lockUI.Visible,
                Do(() => See("cam1", 2)), () => LockUI.lockUI.Visible);
        }

        [Fact]
        public void TheLockWaitsForTheLockingDelay()
        {
            // The two-second LockingDelayInSeconds has to be the App.config of a new application
            // domain, because each domain reads its own configuration file.
            string config = Path.Combine(Path.GetTempPath(), "smarti-tests-delay.config");
            File.WriteAllText(config, "<configuration><appSettings><add key=\"LockingDelayInSeconds\" value=\"2\"/></appSettings></configuration>");
            Isolated(() =>
            {
                // Harness's static and instance state is fresh inside the new domain, so a new
                // instance resets the folders and settings there.
                SmartiFormTests test = new SmartiFormTests();
                Write("CameraSettings.json", "{\"CameraName\":\"cam1\"}");
                SmartiForm form = new SmartiForm();
                DateTime start = DateTime.MaxValue;
                // No face is seen: the lock condition comes again and again while the delay runs
                test.Drive(form, Running(form), Do(() => start = DateTime.UtcNow), () => LockUI.lockUI.Visible);
                // The bound is 1.5 s and not the full 2 s, because the face count may already have
                // been failing before start was taken on a later tick.
                Assert.True(DateTime.UtcNow - start > TimeSpan.FromSeconds(1.5));
            }, config);
        }

        [Fact]
        public void MonitoredAppsThatDoNotRunKeepTheScreenUnlocked()
        {
            Write("CameraSettings.json", "{\"CameraName\":\"cam1\"}");
            Write("MonitorApps.json", "{\"MonitorOn\":true,\"MonitoredApps\":[{\"ExecutableName\":\"no-such-program\"}]}");
            SmartiForm form = new SmartiForm();
            // Over 30 ticks with no face seen, the screen must stay unlocked while monitoring is
            // on and the listed program is not running.
            Drive(form, () => Get<int>(form, "noFacesFoundCounter") > 30);
            Set(form, "keepMonitoringApps", false);
            Assert.False(LockUI.lockUI.Visible);
        }

        [Fact]
        public void TrayMenuShowsTheFeedAndDisablesAndEnablesRecognition()
        {
            Write("CameraSettings.json", "{\"CameraName\":\"cam1\"}");
            SmartiForm form = new SmartiForm();
            // The feed window sits in the bottom right corner of the primary working area at a
            // quarter of its size. A 1920 by 1040 area gives a 480 by 260 window whose right edge
            // is at 1920 and bottom edge at 1040.
            Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
            int imageHandle = 0;
            // Closing the feed only hides the form. Disable releases the camera, so grabbing a
            // frame by its handle fails. Enable, run on an unlocked screen, must lock it again by
            // itself.
            Drive(form, Running(form),
                Do(() => Click(form, "toolStripMenuItemCameraFeedView")),
                () => form.Visible && form.Width == workingArea.Width / 4 && form.Height == workingArea.Height / 4
                    && form.Right == workingArea.Width && form.Bottom == workingArea.Height,
                Do(() => form.Close()),
                () => !form.Visible && !form.IsDisposed,
                Do(() => Click(form, "toolStripMenuItemDisable")),
                () => SDKCam.GrabFrame(Get<int>(form, "cameraHandle"), ref imageHandle) != SDK.FSDKE_OK,
                Do(() => LockUI.lockUI.LockScreen(false)),
                Do(() => Click(form, "toolStripMenuItemEnable")),
                // Enable starts recognition itself: once SmartiForm's timer has ticked, stopping it is for good
                () => LockUI.lockUI.Visible && !Get<Timer>(form, "timer").Enabled);
        }

        [Fact]
        public void ExitStopsBothThreadsAndTheRefusedLicenceAddsNoNotice() => Isolated(() =>
        {
            // A fresh instance sets up the folder and settings inside the new domain, and the
            // static Write then writes into it.
            SmartiFormTests test = new SmartiFormTests();
            Write("CameraSettings.json", "{\"CameraName\":\"cam1\"}");
            Write("MonitorApps.json", "{\"MonitorOn\":false,\"MonitoredApps\":[]}");
            Write(SmartIController.LICENSE_FILE_NAME, "{\"LicenseKey\":\"KEY-1234\"}");
            SmartiForm form = new SmartiForm();
            Thread monitorAppsThread = Get<Thread>(form, "monitorAppsThread");
            // licenseMonitorProc runs on a thread made here and stored in licenseMonitorThread, so
            // Exit finds it in that field and stops it with the monitor thread.
            Thread licenseMonitorThread = new Thread(() => Call(form, "licenseMonitorProc"));
            Set(form, "licenseMonitorThread", licenseMonitorThread);
            licenseMonitorThread.Start();

            // WaitSleepJoin shows the license monitor has reached its wait before Exit is clicked.
            // The last step needs both threads to have ended.
            test.Drive(form, Running(form),
                () => licenseMonitorThread.ThreadState == ThreadState.WaitSleepJoin,
                Do(() => Click(form, "toolStripMenuItemExit")),
                () => !monitorAppsThread.IsAlive && !licenseMonitorThread.IsAlive);
            // The refused license check leaves the tray icon's text at the plain name.
            Assert.Equal("Smart-i", Get<NotifyIcon>(form, "Peekaboo").Text);
        });

        [Fact]
        public void SettingsSaveTheCameraAndTheSecurityLevelForTheNextStart()
        {
            Write("CameraSettings.json", "{\"CameraName\":\"cam1\"}");
            SmartiForm form = new SmartiForm();
            Drive(form, Running(form),
                Do(() => Click(form, "settingsbtn")),
                () =>
                {
                    Setting setting = OpenForm<Setting>();
                    ComboBox cameras = setting == null ? null : Get<ComboBox>(setting, "cmbCamera");
                    // The dialog must list both cameras with the saved cam1 selected. Until it
                    // does, the step returns false and is tried again.
                    if (cameras?.Items.Count != 2 || (string)cameras.SelectedItem != "cam1")
                    {
                        return false;
                    }
                    cameras.SelectedItem = "cam2";
                    // Security index 2 is the level that the next start reads back as a
                    // userNotFoundCounterDelay of 100.
                    Get<ComboBox>(setting, "cmbSecurity").SelectedIndex = 2;
                    Click(setting, "btnSave");
                    return true;
                },
                () => OpenForm<Setting>() == null && !Running(form)());
            Assert.Equal("cam2", CameraInSettings());
            // selectedCamera keeps the list index of the choice: 0 for cam1, 1 for cam2.
            Assert.Equal(1, Properties.Settings.Default.selectedCamera);
            Assert.Equal(2, Properties.Settings.Default.security);

            SmartiForm next = new SmartiForm();
            Drive(next, Running(next));
            Assert.Equal("cam2", Get<string>(next, "cameraName"));
            Assert.Equal(100, Get<int>(next, "userNotFoundCounterDelay"));

            // Where no camera is found, the list is empty and nothing is selected
            Setting noCamera = new Setting();
            noCamera.setCameraComboList(new string[0]);
            Assert.Equal(-1, Get<ComboBox>(noCamera, "cmbCamera").SelectedIndex);
        }

        [Fact]
        public void AddUserAsksTheNextStartForANewUser() => Isolated(() =>
        {
            // The instance is created only so that its constructor resets the folder and settings
            // inside the new domain.
            new SmartiFormTests();
            Write("MonitorApps.json", "{\"MonitorOn\":false,\"MonitoredApps\":[]}");
            SmartiForm form = new SmartiForm();
            // AddUser sets newenroll and ends in Application.Exit, which is why this test runs in
            // a domain of its own.
            Click(form, "AddUser");
            // Reload reads the setting back from storage, so newenroll must have been saved and
            // not only set in memory.
            Properties.Settings.Default.Reload();
            Assert.True(Properties.Settings.Default.newenroll);
            // The monitor thread, still running after Application.Exit, does not keep the process running
            Assert.True(Get<Thread>(form, "monitorAppsThread").IsBackground);
        });
    }
}
