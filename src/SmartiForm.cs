/*
 * Runs a face-recognition screen lock from a hidden Windows Forms window. After the license checks
 * at load, it opens a camera and loads a face tracker from tracker.dat. A one-shot 200 ms timer
 * then starts LiveRecognition, which loops on the UI thread: it feeds each camera frame to the
 * tracker and keeps the UI responsive with Application.DoEvents. Runs of frames with several
 * faces, no faces or unnamed faces push counters past their delays and lock the screen through
 * LockUI, either at once or after a configured delay timer; a named face unlocks it. Locking is
 * held back while MonitorApps.json turns monitoring on and none of its listed executables is
 * running, a list that a background thread refreshes every second. Setting needClose ends the loop
 * and frees the tracker and camera, so re-enabling from the tray goes through
 * initialzeFaceCaputeAndCamera again to reopen them.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using SmartiSDK;
using Smarti.Camera;
using Smarti.Data;
using Newtonsoft.Json;
using System.Configuration;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using Timer = System.Windows.Forms.Timer;

namespace Smarti
{
    public partial class SmartiForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Name of the camera in use. It comes from CameraSettings.json when that name is among the
        /// connected cameras, otherwise from the selection dialog. It is passed by ref to the SDK
        /// camera calls and compared in isCurrentCamera.
        /// </summary>
        private string cameraName;
        private enum ProgramState { psRemember, psRecognize };
        /// <summary>
        /// Index into IDs of the last face handled in the current frame. register names
        /// IDs[currIndex], so when two faces are in view the second one is the one enrolled.
        /// </summary>
        private int currIndex;
        /// <summary>
        /// Stays 0, so a named face unlocks on its second sighting in a row: the first sighting
        /// raises userFoundCounter from 0 to 1, and the second finds 1 &gt; 0.
        /// </summary>
        private int userFoundCounterDelay;
        /// <summary>
        /// Counts frames in a row with no face. Locking fires once the count exceeds
        /// userNotFoundCounterDelay.
        /// </summary>
        private int noFacesFoundCounter;
        /// <summary>
        /// Sets how many empty frames, or unnamed-face sightings, are tolerated before locking. The
        /// security level sets it to 5, 10 or 100; any other level keeps this 10, so locking needs
        /// 11 in a row.
        /// </summary>
        private int userNotFoundCounterDelay = 10;
        /// <summary>
        /// Counts sightings of named faces. The count is per face inside a frame, not per frame,
        /// and any lock path resets it.
        /// </summary>
        private int userFoundCounter;
        /// <summary>
        /// Counts unnamed-face sightings since the last named one. register also needs it above 0
        /// before it will enrol.
        /// </summary>
        private int userNotFoundCounter;
        /// <summary>
        /// Counts frames in a row with more than one face, outside enrolment. Any frame with one
        /// face or none resets it.
        /// </summary>
        private int multipleFacesFoundCounter;
        /// <summary>
        /// With this delay of 2 the counter goes 0, 1, 2, 3 over three multi-face frames, and the
        /// fourth frame finds 3 &gt; 2 and locks.
        /// </summary>
        private int multipleFacesFoundCounterDelay = 2;

        /// <summary>
        /// Similarity that matchTemplates must strictly exceed. The security level sets it first;
        /// it is then passed by ref to GetMatchingThresholdAtFAR.
        /// </summary>
        private float MatchingThreshold = 0.0f;
        /// <summary>
        /// Milliseconds the loop sleeps after each drawn frame while not enrolling. Security level
        /// 0 sets it to 0, so frames are then taken back to back.
        /// </summary>
        int liveRecognitionSleepTime = 5;

        /// <summary>
        /// Capacity for face IDs per frame. FeedFrame gets it as a byte size: 256 × 8 = 2048.
        /// </summary>
        private int valmaxfacesdetected = 256;

        /// <summary>
        /// These three flags keep their default false and are passed to SetFaceDetectionParameters.
        /// </summary>
        private bool handleArbitraryRotations;
        private bool detectExpression;
        private bool determineFaceRotationAngle;

        /// <summary>
        /// Matches the InternalResizeWidth=500 written in the tracker parameter strings.
        /// </summary>
        private int internalResizeWidth = 500;
        private int faceDetectionThreshold = 5;

        private readonly int MaxHighUserCount = 50;
        private readonly int MaxLowUserCount = 250;
        private readonly int MaxMidUserCount = 120;

        /// <summary>
        /// Passed to GetMatchingThresholdAtFAR together with MatchingThreshold.
        /// </summary>
        private float FARValue = 0.02f;

        /// <summary>
        /// Static, so every SmartiForm instance shares it.
        /// </summary>
        private static bool inLockScreen = false;

        /// <summary>
        /// Replaced from Settings.Default.security during initialisation; only 0, 1 and 2 change
        /// the thresholds.
        /// </summary>
        private int securityLevel = 1;
        private int selectedCamera;
        private string rcvdName;
        public string RcvdName
        {
            get => rcvdName;
            set => rcvdName = value;
        }

        /// <summary>
        /// -1 means no camera has been opened yet; FormClosing only closes the camera and finalizes
        /// capturing when the handle differs from -1.
        /// </summary>
        private int cameraHandle = -1;
        /// <summary>
        /// LiveRecognition clears this once a non-empty name has been received.
        /// </summary>
        private bool firsttime = true;
        /// <summary>
        /// Always joined to SETTINGS_FOLDER_PATH with a backslash when it is loaded, saved or
        /// deleted.
        /// </summary>
        private const string TrackerMemoryFile = "tracker.dat";
        private int tracker = 0;
        /// <summary>
        /// True when the tracker file holds fewer than 8 bytes or had to be recreated. While it is
        /// true, FormClosing and exit_Click delete tracker.dat; a successful enrolment sets it back
        /// to false.
        /// </summary>
        private bool newTracker;
        /// <summary>
        /// left, top and w hold the square drawn around the current face; mouseX and mouseY hold
        /// the pointer position over the picture box, with 0 after it leaves.
        /// </summary>
        private int left, top, w, mouseX, mouseY;
        /// <summary>
        /// Fired once, 200 ms after initialisation, to start LiveRecognition through timer_Tick.
        /// </summary>
        private readonly Timer timer = new Timer();

        private Ekc.AutoActivation Aa;
        private const string Appl = "Smart-i.exe";

        /// <summary>
        /// Filled by FeedFrame and trimmed to the face count of the latest frame. register reuses
        /// whatever the last frame left in it.
        /// </summary>
        private long[] IDs;

        private bool closebutton = false;
        private DateTime lastTime = DateTime.UtcNow;

        private readonly Ekc.KeyCheck Kc;

        /// <summary>
        /// The recognition loop runs while this is false. It starts true so that timer_Tick begins
        /// the loop; menuDisable_Click and closeCamera set it true, which ends the loop at its next
        /// check.
        /// </summary>
        private bool needClose = true;
        private ProgramState programState = ProgramState.psRecognize;
        private SmartiSDK.SDK.CImage lastImage;
        private string filename, filename2, userName;
        public string filePath;
        /// <summary>
        /// While true the loop never locks and skips its per-frame sleep. register sets it when no
        /// unnamed face has been seen, and timer_Tick, hideEnrolPanel and a successful register
        /// clear it.
        /// </summary>
        private bool enrolmentOn = false;

        /// <summary>
        /// Set by close_Click after it frees the tracker and camera. It makes the next
        /// LiveRecognition reopen both before looping.
        /// </summary>
        private bool dataRemoved = false;

        internal const string CAMERA_SETTINGS_FILE_NAME = "CameraSettings.json";
        const string MONITOR_APPS_SETTINGS_FILE_NAME = "MonitorApps.json";

        private Label lblImage;

        private Thread licenseMonitorThread;

        /// <summary>
        /// Seconds between a lock request and the actual lock, read once from app settings.
        /// </summary>
        int lockDelay;
        /// <summary>
        /// Stays null when lockDelay is 0; each lock path then calls LockScreen at once instead of
        /// starting it.
        /// </summary>
        System.Windows.Forms.Timer lockScreenTimer;
        /// <summary>
        /// Pending lock request: set by the lock paths and cleared when a named face is seen, so
        /// the delayed timer tick only locks if nobody was recognised in the meantime.
        /// </summary>
        bool lockScreen;
        /// <summary>
        /// Guards lockScreen and the starting and stopping of lockScreenTimer between the
        /// recognition loop and the timer tick.
        /// </summary>
        readonly object lockScreenLock = new object();

        /// <summary>
        /// Null when MonitorApps.json is missing or deserializes to null. In that case locking is
        /// never held back by running applications.
        /// </summary>
        MonitorApps monitorAppsSettings;
        /// <summary>
        /// Replaced as a whole by the monitor thread about once a second; the lock conditions read
        /// its Count.
        /// </summary>
        List<ProcInfo> monitorAppsRunning;
        Thread monitorAppsThread;
        bool keepMonitoringApps = true;

        /// <summary>
        /// Constructs the key objects before InitializeComponent, then reads the lock delay and
        /// starts application monitoring. The license checks and camera start wait for the Load
        /// event.
        /// </summary>
        public SmartiForm()
        {
            Kc = new Ekc.KeyCheck(1931731167, 0, 0, 0, @"YOUR-LICENSE-KEY", System.Windows.Forms.Application.ExecutablePath);
            Aa = new Ekc.AutoActivation();

            InitializeComponent();

            tracker = 0;

            // A missing or non-numeric LockingDelayInSeconds gives 0, so locks happen immediately.
            if (!Int32.TryParse(ConfigurationManager.AppSettings["LockingDelayInSeconds"], out lockDelay))
            {
                lockDelay = 0;
            }

            // Example: a value of 15 gives a 15000 ms timer. Zero or a negative value creates no
            // timer at all.
            if (lockDelay > 0)
            {
                lockScreenTimer = new Timer
                {
                    Interval = lockDelay * 1000
                };
                // The tick stops the timer so it fires once per request, then locks only if
                // lockScreen is still true. A named face seen before the tick clears the flag and
                // stops the timer, so no lock happens.
                lockScreenTimer.Tick += delegate (Object l, EventArgs k)
                {
                    lock (lockScreenLock)
                    {
                        lockScreenTimer.Stop();

                        if (lockScreen)
                        {
                            LockUI.lockUI.LockScreen(true);
                        }
                    }
                };
            }

            LoadMonitorAppsSettings();
        }

        /// <summary>
        /// Reads MonitorApps.json from the settings folder. Only when it deserializes to a non-null
        /// object does it create the running list and start the polling thread.
        /// </summary>
        private void LoadMonitorAppsSettings()
        {
            string monitorAppsJsonFile = SmartIController.SETTINGS_FOLDER_PATH + Path.DirectorySeparatorChar + MONITOR_APPS_SETTINGS_FILE_NAME;

            if (File.Exists(monitorAppsJsonFile))
            {
                string jsonString = File.ReadAllText(monitorAppsJsonFile);

                monitorAppsSettings = JsonConvert.DeserializeObject<MonitorApps>(jsonString);

                if (monitorAppsSettings != null)
                {
                    monitorAppsRunning = new List<ProcInfo>();
                    monitorAppsThread = new Thread(LoadMonitorAppsThreadProc);
                    // As a background thread it does not keep the process alive when the
                    // application exits.
                    monitorAppsThread.IsBackground = true;
                    monitorAppsThread.Start();
                }
            }
        }

        /// <summary>
        /// Polls about once a second until keepMonitoringApps is false. Each pass builds a fresh
        /// list of ProcInfo, one per running process whose name matches a monitored executable, and
        /// stores it in monitorAppsRunning with a single assignment instead of editing the shared
        /// list.
        /// </summary>
        private void LoadMonitorAppsThreadProc()
        {
            while (keepMonitoringApps)
            {
                // A null or empty MonitoredApps leaves monitorAppsRunning as it was, which starts
                // as an empty list.
                if (monitorAppsSettings?.MonitoredApps?.Count > 0)
                {
                    List<ProcInfo> running = new List<ProcInfo>();

                    foreach (MonitorAppInfo appInfo in monitorAppsSettings.MonitoredApps)
                    {
                        // Process.GetProcessesByName compares against the process name without its
                        // ".exe" extension, so ExecutableName only matches when given in that
                        // form.
                        Process[] procs = Process.GetProcessesByName(appInfo.ExecutableName);

                        foreach (Process p in procs)
                        {
                            ProcInfo pInfo = new ProcInfo();
                            pInfo.ExecutableName = appInfo.ExecutableName;
                            pInfo.PID = p.Id;

                            // Several instances of one executable each add an entry, so Count is
                            // the number of matching processes, not of distinct apps.
                            running.Add(pInfo);
                        }
                    }

                    monitorAppsRunning = running;
                }

                System.Threading.Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Stops the timer first so it acts only once, then hides the window. LiveRecognition runs
        /// inside this tick handler and does not return until needClose becomes true.
        /// </summary>
        void timer_Tick(Object sender, EventArgs e)
        {
            timer.Stop();
            enrolmentOn = false;
            this.Hide();
            this.identify_btn.Visible = true;
            if (needClose)
                LiveRecognition(sender, e);
        }

        /// <summary>
        /// Opens filePath in append mode on every call and writes the message as one line, so
        /// filePath must be set before the first call.
        /// </summary>
        public void Log(string message)
        {
            using (StreamWriter writer = new StreamWriter(filePath, true))
            {
                writer.WriteLine(message);
                writer.Close();
            }
        }

        /// <summary>
        /// Runs the license checks in order: OpenKeySrv, then InitLicKey, then IsRegistered. A
        /// failed open, or a failed InitLicKey of any other kind than errSystemChange, shows the
        /// error and exits. errSystemChange instead offers RemakeLicense and carries on if the user
        /// answers Yes.
        /// </summary>
        private void SmartiForm_Load(object sender, EventArgs e)
        {
            try
            {
                if (!Kc.OpenKeySrv(0))
                {
                    MessageBox.Show(Kc.ErrStr, "Open Error",
                      MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Close();
                    Application.Exit();
                    return;
                }
                if (!Kc.InitLicKey())
                {
                    if (Kc.ErrType == Ekc.KeyCheck.TErrType.errSystemChange)
                    {
                        if (MessageBox.Show(Kc.ErrStr + "\r\nDo you want to remake the Key to reactivate the license?", "Error",
                          MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                        {
                            Kc.RemakeLicense();
                        }
                        else
                        {
                            Close();
                            Application.Exit();
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show(Kc.ErrStr, "Error",
                          MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Close();
                        Application.Exit();
                        return;
                    }
                }

                // Here Application.Exit is called without a return, so the license thread and
                // camera setup below still run.
                if (!Kc.IsRegistered())
                {
                    MessageBox.Show("Key not registered!", "Smart License",

                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                    Application.Exit();
                }
            }
            catch (Exception)
            {
                MessageBox.Show("License Checking Error ");
            }

            // The license thread is a background thread; toolStripMenuItemExit_Click aborts and
            // joins it.
            licenseMonitorThread = new Thread(licenseMonitorProc);
            licenseMonitorThread.IsBackground = true;
            licenseMonitorThread.Start();

            initialzeFaceCaputeAndCamera();
        }
        /// <summary>
        /// Performs one license pass: it reads the license JSON and opens a key with its
        /// LicenseKey. If the key's properties are read, it appends the days left, or an expiry
        /// notice when 0 days remain, to the tray icon text. A negative value adds nothing. It then
        /// sleeps 24 hours and returns.
        /// </summary>
        private void licenseMonitorProc()
        {
            // True only between a successful OpenKeySrv and CloseKeySrv, so the finally block
            // closes the key only when an exception escaped in between.
            bool goSleep = false;
            Ekc.KeyCheck kc = null;

            try
            {
                // Check if the key has expired
                string licenseJsonFile = SmartIController.SETTINGS_FOLDER_PATH + Path.DirectorySeparatorChar + SmartIController.LICENSE_FILE_NAME;

                if (File.Exists(licenseJsonFile))
                {
                    LicenseInfo licenseInfo = JsonConvert.DeserializeObject<LicenseInfo>(File.ReadAllText(licenseJsonFile));

                    kc = new Ekc.KeyCheck(1931731167, 0, 0, 0, licenseInfo.LicenseKey, Application.ExecutablePath);

                    if (kc.OpenKeySrv(0))
                    {
                        goSleep = true;

                        if (kc.GetKeyProperties() == true)
                        {
                            int daysLeft = kc.DayLeftPeriod;

                            if (daysLeft > 0)
                            {
                                // Invoke marshals the change to the tray icon onto the UI thread,
                                // since this code runs on the background thread.
                                this.Invoke((MethodInvoker)delegate
                                {
                                    this.Peekaboo.Text += string.Format(" - License expires in {0} day(s)", daysLeft);
                                });
                            }
                            else if (daysLeft == 0)
                            {
                                this.Invoke((MethodInvoker)delegate
                                {
                                    this.Peekaboo.Text += " - License has expired!";
                                });
                            }
                        }

                        kc.CloseKeySrv(0);
                        goSleep = false;
                    }
                }

                // 24 hours : 24*60*60*1000 
                Thread.Sleep(86400000);
            }
            catch (ThreadAbortException threadEx)
            {
                Console.WriteLine(threadEx);
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc);
            }
            finally
            {
                if (goSleep == true) kc.CloseKeySrv(0);
            }
        }
        /// <summary>
        /// Prepares recognition in this order: thresholds from the security level, SDK thread
        /// count, capture start, detection parameters, camera choice and opening, tracker load,
        /// tracker parameters, and finally the 200 ms start timer. menuEnable_Click runs it again
        /// on re-enable.
        /// </summary>
        private void initialzeFaceCaputeAndCamera()
        {
            try
            {
                Int32 threadCount;

                settingsbtn.FlatStyle = FlatStyle.Flat;
                settingsbtn.FlatAppearance.BorderSize = 0;

                securityLevel = Smarti.Properties.Settings.Default.security;

                // Level 0: threshold 0.83, locks after 5, no sleep. Level 1: 0.95, after 10, 5 ms
                // sleep. Level 2: 0.98, after 100, 5 ms sleep.
                switch (securityLevel)
                {
                    case 0:
                        MatchingThreshold = 0.83f;
                        userNotFoundCounterDelay = 5;
                        liveRecognitionSleepTime = 0;
                        break;
                    case 1:
                        MatchingThreshold = 0.95f;
                        userNotFoundCounterDelay = 10;
                        liveRecognitionSleepTime = 5;
                        break;
                    case 2:
                        MatchingThreshold = 0.98f;
                        userNotFoundCounterDelay = 100;
                        liveRecognitionSleepTime = 5;
                        break;
                }
                try
                {
                    selectedCamera = Smarti.Properties.Settings.Default.selectedCamera;
                }
                catch (Exception)
                {
                    MessageBox.Show("Got Exception while reading config ");
                }

                threadCount = 0;

                // A missing or invalid NumberOfThreads leaves threadCount at 0.
                int.TryParse(ConfigurationManager.AppSettings["NumberOfThreads"], out threadCount);

                // Out-of-range counts fall back to the core count. For example, 0 or 16 on an
                // 8-core machine both become 8, while 4 stays 4.
                if (threadCount <= 0 || threadCount > Environment.ProcessorCount)
                {
                    threadCount = Environment.ProcessorCount;
                }

                SDK.SetNumThreads(threadCount);

                // initialize face recognition SDK
                SDKCam.InitializeCapturing();

                try
                {
                    SDK.SetFaceDetectionParameters(handleArbitraryRotations, determineFaceRotationAngle, internalResizeWidth);
                }
                catch
                {
                    MessageBox.Show("Got Exception in SetFaceDtection Params");
                }

                try
                {
                    // MatchingThreshold is passed by ref here, after the security level set it.
                    SDK.GetMatchingThresholdAtFAR(FARValue, ref MatchingThreshold);
                }
                catch
                {
                    MessageBox.Show("Got Exception in GetMatchingThresholdAtFAR Params");
                }
                // threadCount is reused here: GetCameraList writes the number of cameras found
                // into it.
                try
                {
                    // open the first camera
                    SDKCam.GetCameraList(ref Program.CameraList, ref threadCount);

                    // With no camera attached the application exits.
                    if (threadCount == 0)
                    {
                        MessageBox.Show("Please attach a camera", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Application.Exit();
                        return;
                    }

                    string cameraSettingsJsonFile = SmartIController.SETTINGS_FOLDER_PATH + Path.DirectorySeparatorChar + CAMERA_SETTINGS_FILE_NAME;
                    bool cameraSettingsJsonFileRead = false;

                    // The saved camera name is used only when a camera of that name is connected
                    // now; otherwise the dialog runs as if no file existed.
                    if (File.Exists(cameraSettingsJsonFile))
                    {
                        string jsonString = File.ReadAllText(cameraSettingsJsonFile);

                        CameraSettings cameraSettings = JsonConvert.DeserializeObject<CameraSettings>(jsonString);
                        cameraName = cameraSettings.CameraName;

                        // Check if a camera with this name is present in the current list of connected cameras
                        if (Program.CameraList.Any(isCurrentCamera))
                        {
                            cameraSettingsJsonFileRead = true;
                        }
                    }

                    // Asks the user to choose a camera and writes its name to CameraSettings.json,
                    // replacing any stale entry.
                    if (!cameraSettingsJsonFileRead)
                    {
                        CameraSelection dialog = new CameraSelection();
                        dialog.CameraList = Program.CameraList;
                        dialog.ShowDialog();

                        cameraName = dialog.SelectedCameraName;

                        // Create JSON file with the current camera name
                        var cameraSettings = new CameraSettings() { CameraName = cameraName };
                        string jsonString = JsonConvert.SerializeObject(cameraSettings);

                        using (StreamWriter writer = new StreamWriter(cameraSettingsJsonFile))
                        {
                            writer.Write(jsonString);
                        }
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show("Got Exception in GetCameraList Params While Loading Camera");
                    Application.Exit();
                }
                // The format list is queried, but the picture box and the form are then fixed at
                // 900 × 400 whatever the formats are.
                try
                {
                    SDKCam.VideoFormatInfo[] formats = null;
                    SDKCam.GetVideoFormatList(ref cameraName, ref formats, ref threadCount);

                    int w1 = 900;
                    int h1 = 400;

                    pictureBox1.Width = w1;
                    pictureBox1.Height = h1;

                    this.Width = w1;
                    this.Height = h1;
                }
                catch (Exception e)
                {
                    MessageBox.Show("Got Exception while reading GetVideoFormatList " + e.StackTrace);
                }

                // A failure to open the camera shows an error and exits before any tracker is
                // loaded.
                if (SDK.FSDKE_OK != SDKCam.OpenVideoCamera(ref cameraName, ref cameraHandle))
                {
                    MessageBox.Show("Error opening the Camera",
                      "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Application.Exit();
                    return;
                }
                newTracker = false;
                // A missing or unreadable tracker file shows "No user(s) enrolled!" and calls
                // Application.Exit without returning, so the steps below still run.
                if (SDK.FSDKE_OK != SDK.LoadTrackerMemoryFromFile(ref tracker, SmartIController.SETTINGS_FOLDER_PATH + "\\" + TrackerMemoryFile))
                {
                    MessageBox.Show("No user(s) enrolled!",
                      "SmartI", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Application.Exit();
                }
                else
                {
                    try
                    {
                        FileInfo fileInfo = new FileInfo(SmartIController.SETTINGS_FOLDER_PATH + "\\" + TrackerMemoryFile);
                        // A tracker file under 8 bytes counts as holding no enrolled faces.
                        // newTracker is set, so close and exit paths delete the file.
                        if (fileInfo.Length < 8)
                        {
                            newTracker = true;
                            identify_btn.Visible = false;
                        }
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Got Exception while Reading File Path ");
                    }
                }

                int value = 0;
                try
                {
                    // Sets the tracker's detection options in one string; value receives the SDK's
                    // result for this call.
                    SDK.SetTrackerMultipleParameters(tracker, "HandleArbitraryRotations=false; DetectExpression=false; DetermineFaceRotationAngle=false; InternalResizeWidth=500; FaceDetectionThreshold=5;", ref value);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Exception while setting face detection parameters!");
                    SmartIController.logger.Error(ex.Message);
                }

                // The identify button is shown here even when the tracker was just found to be
                // new.
                identify_btn.Visible = true;

                // Removing the handler before adding it keeps a single subscription when this
                // method runs again from menuEnable_Click.
                timer.Tick -= new EventHandler(timer_Tick);
                timer.Tick += new EventHandler(timer_Tick);
                timer.Interval = 200;
                timer.Enabled = true;
                timer.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Application initilaisation error!");
                SmartIController.logger.Error(ex.Message);
                SmartIController.logger.Error(ex.StackTrace);

            }
        }

        /// <summary>
        /// When the user closes the window it is only hidden and the event is cancelled. Any other
        /// close reason releases the camera and exits the application.
        /// </summary>
        private void SmartiForm_FormClosing(Object sender, FormClosingEventArgs e)
        {

            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;

                // Clears the camera-feed item so the tray menu matches the hidden window.
                if (toolStripMenuItemCameraFeedView.Checked)
                {
                    toolStripMenuItemCameraFeedView.Checked = false;
                }

                Hide();
                return;
            }
            try
            {
                closebutton = true;
                needClose = true;
                if (cameraHandle != -1)
                {
                    SDKCam.CloseVideoCamera(cameraHandle);
                    SDKCam.FinalizeCapturing();
                }
                // An empty tracker file is deleted on close, so the next start reports that no
                // users are enrolled.
                if (newTracker)
                {
                    File.Delete(SmartIController.SETTINGS_FOLDER_PATH + "\\" + TrackerMemoryFile);
                }
                // Mono's Application.Exit closes this form again: exit only where the application is not exiting yet
                if (e.CloseReason != CloseReason.ApplicationExitCall)
                {
                    Application.Exit();
                }
            }
            catch (Exception exp)
            {
                SmartIController.logger.Error(exp.Message);
                SmartIController.logger.Error(exp.StackTrace);
            }

            Hide();
        }

        /// <summary>
        /// Shows the identify button and starts the recognition loop directly from this click.
        /// </summary>
        private void start_camera_btn_Click(Object sender, EventArgs e)
        {
            identify_btn.Visible = true;

            LiveRecognition(sender, e);
        }

        private string getLoggedInUser()
        {
            string profile = WindowsIdentity.GetCurrent().Name;
            int indexOfSlash = profile.LastIndexOf('\\');

            if (indexOfSlash != -1)
            {
                profile = profile.Substring(indexOfSlash + 1);
            }

            return profile;
        }
        /// <summary>
        /// Predicate for Any over the camera list: true when a listed name equals the saved
        /// cameraName exactly.
        /// </summary>
        private bool isCurrentCamera(string currentCamName)
        {
            return currentCamName == cameraName;
        }

        private static bool FirstOne = true;
        /// <summary>
        /// Runs until needClose becomes true, one camera frame per pass, on the calling UI thread.
        /// Application.DoEvents lets clicks and timer ticks run between steps. The three lock paths
        /// (several faces, no faces, unnamed faces) share the same delayed-lock logic, and leaving
        /// the loop frees the tracker and closes the camera.
        /// </summary>
        private void LiveRecognition(Object sender, System.EventArgs e)
        {
            needClose = false;

            //Load again the tracker if needed
            if (true == dataRemoved)
            {
                // This reopening happens only after close_Click has freed the camera and tracker.
                if (SDK.FSDKE_OK != SDKCam.OpenVideoCamera(ref cameraName, ref cameraHandle))
                {
                    MessageBox.Show("Error opening the first camera",
                      "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Application.Exit();
                    return;
                }

                // When the tracker file cannot be loaded, an empty tracker is created and marked
                // new, and the identify button is hidden.
                if (SDK.FSDKE_OK != SDK.LoadTrackerMemoryFromFile(ref tracker, SmartIController.SETTINGS_FOLDER_PATH + "\\" + TrackerMemoryFile))
                {
                    SDK.CreateTracker(ref tracker);
                    newTracker = true;
                    identify_btn.Visible = false;
                }

                SDK.SetFaceDetectionParameters(handleArbitraryRotations, determineFaceRotationAngle, internalResizeWidth);
                SDK.GetMatchingThresholdAtFAR(FARValue, ref MatchingThreshold);

                int value = 0;
                // This reload sets HandleArbitraryRotations and DetermineFaceRotationAngle to
                // true, unlike the string used during initialisation.
                SDK.SetTrackerMultipleParameters(tracker, "HandleArbitraryRotations=true; DetectExpression=false; DetermineFaceRotationAngle=true; InternalResizeWidth=500; FaceDetectionThreshold=5;", ref value);
                dataRemoved = false;
            }

            if (true == firsttime)
            {
                if (null != rcvdName && rcvdName.Length > 0)
                {
                    firsttime = false;
                }
            }

            lastTime = DateTime.UtcNow;

            while (false == needClose)
            {
                try
                {
                    int imageHandle = 0;

                    //grab the current frame from the camera
                    if (SDK.FSDKE_OK != SDKCam.GrabFrame(cameraHandle, ref imageHandle))
                    {
                        // A failed grab only pumps messages and tries again, with no sleep.
                        Application.DoEvents();
                        continue;
                    }
                    //create an .Net Image from the frame image
                    SDK.CImage Image = new SDK.CImage(imageHandle);
                    //process the frame to find faces within it
                    long detectedFaceCount = 0;

                    // FeedFrame returns the tracker IDs of the faces in this frame. The buffer
                    // size is given in bytes: sizeof(Int64) × 256 = 2048.
                    SDK.FeedFrame(tracker, 0, Image.ImageHandle, ref detectedFaceCount, ref IDs, sizeof(Int64) * valmaxfacesdetected);
                    // Trims IDs to the number of faces found, so IDs.Length equals
                    // detectedFaceCount for the rest of the pass.
                    Array.Resize(ref IDs, (int)detectedFaceCount);

                    Application.DoEvents();
                    // Several faces at once, outside enrolment, lead toward a lock. Each such
                    // frame skips drawing and recognition entirely.
                    if (detectedFaceCount > 1 && !enrolmentOn)
                    {
                        if (multipleFacesFoundCounter > multipleFacesFoundCounterDelay)
                        {
                            // Locking is allowed when there are no monitor settings, when
                            // monitoring is off, or when monitoring is on and at least one
                            // monitored process is running. Otherwise the counter keeps growing
                            // without locking.
                            if ((monitorAppsSettings == null) || (monitorAppsSettings != null && !monitorAppsSettings.MonitorOn) ||
                                (monitorAppsSettings != null && monitorAppsSettings.MonitorOn && monitorAppsRunning.Count > 0))
                            {
                                Application.DoEvents();

                                noFacesFoundCounter = 0;
                                userNotFoundCounter = 0;
                                userFoundCounter = 0;
                                multipleFacesFoundCounter = 0;

                                // With a delay timer, a lock request starts it only if it is not
                                // already running, so repeated requests keep the first deadline.
                                // Without a timer the screen locks at once.
                                lock (lockScreenLock)
                                {
                                    lockScreen = true;

                                    if (lockScreenTimer != null && !lockScreenTimer.Enabled)
                                    {
                                        lockScreenTimer.Start();
                                    }
                                    else if (lockScreenTimer == null)
                                    {
                                        LockUI.lockUI.LockScreen(true);
                                    }
                                }

                                Application.DoEvents();
                                // After a lock request the frame is dropped without drawing or
                                // sleeping.
                                continue;
                            }
                        }
                        multipleFacesFoundCounter++;
                        Application.DoEvents();
                        continue;
                    }
                    else
                    {
                        multipleFacesFoundCounter = 0;
                    }

                    if (IDs.Length == 0)
                    {
                        noFacesFoundCounter++;
                    }
                    else
                    {
                        noFacesFoundCounter = 0;
                    }

                    // Example at security level 1: eleven frames in a row with no face exceed the
                    // delay of 10 and request a lock, provided the monitor condition allows it.
                    if ((noFacesFoundCounter > userNotFoundCounterDelay) && !enrolmentOn)
                    {
                        if ((monitorAppsSettings == null) || (monitorAppsSettings != null && !monitorAppsSettings.MonitorOn) ||
                                    (monitorAppsSettings != null && monitorAppsSettings.MonitorOn && monitorAppsRunning.Count > 0))
                        {
                            noFacesFoundCounter = 0;
                            userNotFoundCounter = 0;
                            userFoundCounter = 0;

                            lock (lockScreenLock)
                            {
                                lockScreen = true;

                                if (lockScreenTimer != null && !lockScreenTimer.Enabled)
                                {
                                    lockScreenTimer.Start();
                                }
                                else if (lockScreenTimer == null)
                                {
                                    LockUI.lockUI.LockScreen(true);
                                }
                            }

                            continue;
                        }
                    }

                    Application.DoEvents();
                    //convert the frame image to the System.Drawing.Image format
                    Image pictureBoxImage = Image.ToCLRImage();

                    //create graphics interface and draw faces
                    Graphics graphics = Graphics.FromImage(pictureBoxImage);

                    //check if there are faces on current frame
                    for (int i = 0; i < IDs.Length; i++)
                    {
                        // Each face's centre and width come from the tracker; the drawn square is
                        // 1.2 times that width.
                        SDK.TFacePosition facePosition = new SDK.TFacePosition();
                        SDK.GetTrackerFacePosition(tracker, 0, IDs[i], ref facePosition);

                        currIndex = i;
                        // Example: xc 300, yc 200, w 100 gives left 240, top 150 and a 120-pixel
                        // square, placed slightly higher than centred.
                        left = facePosition.xc - (int)(facePosition.w * 0.6);
                        top = facePosition.yc - (int)(facePosition.w * 0.5);
                        w = (int)(facePosition.w * 1.2);

                        //Check the names of the person detected
                        String names;
                        // An empty names string means the tracker has no name stored for this
                        // face.
                        SDK.GetAllNames(tracker, IDs[i], out names, 2048);
                        if (enrolmentOn == false)
                        {
                            if (names.Length > 0)
                            {
                                // A named face clears the pending lock request and stops the delay
                                // timer before unlocking, so a timer tick that follows does not
                                // lock again.
                                if (userFoundCounter > userFoundCounterDelay)
                                {
                                    userFoundCounter = 0;

                                    lock (lockScreenLock)
                                    {
                                        lockScreen = false;

                                        if (lockScreenTimer != null && lockScreenTimer.Enabled)
                                        {
                                            lockScreenTimer.Stop();
                                        }
                                    }

                                    LockUI.lockUI.LockScreen(false);
                                }
                                else
                                {
                                    userFoundCounter++;
                                }
                                // A named face resets the unnamed-face streak, even when no unlock
                                // happened on this sighting.
                                userNotFoundCounter = 0;
                            }
                            else
                            {
                                userNotFoundCounter++;
                            }

                            // Unnamed faces lock once userNotFoundCounter exceeds the
                            // security-level delay and the monitor condition allows it; both face
                            // counters then start over.
                            if ((userNotFoundCounter > userNotFoundCounterDelay) && ((monitorAppsSettings == null) || (monitorAppsSettings != null && !monitorAppsSettings.MonitorOn) ||
                                   (monitorAppsSettings != null && monitorAppsSettings.MonitorOn && monitorAppsRunning.Count > 0)))
                            {
                                lock (lockScreenLock)
                                {
                                    lockScreen = true;

                                    if (lockScreenTimer != null && !lockScreenTimer.Enabled)
                                    {
                                        lockScreenTimer.Start();
                                    }
                                    else if (lockScreenTimer == null)
                                    {
                                        LockUI.lockUI.LockScreen(true);
                                    }
                                }

                                userNotFoundCounter = 0;
                                userFoundCounter = 0;
                            }
                        }
                        else
                        {
                            // During enrolment no locking happens; only userNotFoundCounter is
                            // tracked, because register needs it above 0.
                            if (names.Length > 0)
                            {
                                userNotFoundCounter = 0;
                            }
                            else
                            {
                                userNotFoundCounter++;
                            }
                        }

                        noFacesFoundCounter = 0;
                        Pen pen = Pens.LightGreen;
                        // Draws the box blue while the mouse is inside it and light green
                        // otherwise.
                        if (mouseX >= left && mouseX <= left + w
                            && mouseY >= top && mouseY <= top + w)
                        {
                            pen = Pens.Blue;
                        }
                        graphics.DrawRectangle(pen, left, top, w, w);

                        facePosition = null;
                    }
                    graphics.Dispose();
                    programState = ProgramState.psRecognize;

                    if (needClose == false)
                    {
                        // The new frame is assigned before the old one is disposed, so the picture
                        // box never holds a disposed image.
                        Image shownImage = pictureBox1.Image;
                        pictureBox1.Image = pictureBoxImage;
                        shownImage?.Dispose();
                    }

                    Image = null;
                    System.GC.Collect();
                    // During enrolment frames are taken without the per-frame sleep.
                    if (!enrolmentOn)
                    {
                        System.Threading.Thread.Sleep(liveRecognitionSleepTime);
                    }
                }
                catch (Exception exp) { MessageBox.Show("LiveRecognition Exception " + exp); }
            }

            // Reached only after needClose has ended the loop. It releases the tracker and the
            // camera, which is why later starts must reopen them.
            SDK.FreeTracker(tracker);
            // free camera, face recognition library
            SDKCam.CloseVideoCamera(cameraHandle);
            SDKCam.FinalizeCapturing();
        }

        /// <summary>
        /// Only clears the enrolment flag; nothing else on the form changes.
        /// </summary>
        private void hideEnrolPanel()
        {
            enrolmentOn = false;
        }

    /// <summary>
    /// Clears needClose, then waits 200 ms on a one-shot timer before reinitialising and starting
    /// the loop, so the menu click can return first. The handler captures sender and e and passes
    /// them to LiveRecognition.
    /// </summary>
    private void menuEnable_Click(object sender, EventArgs e)
    {
        needClose = false;
        Timer oneShotTImer = new Timer();
        oneShotTImer.Interval = 200;
        oneShotTImer.Tick += delegate (Object k, EventArgs l)
        {
            oneShotTImer.Stop();
            initialzeFaceCaputeAndCamera();
            LiveRecognition(sender, e);
        };

        oneShotTImer.Start();
    }

    /// <summary>
    /// Setting needClose makes the running loop leave at its next check, then free the tracker and
    /// close the camera.
    /// </summary>
    private void menuDisable_Click(object sender, EventArgs e)
        {
            needClose = true;
        }

        /// <summary>
        /// Switches programState to remembering only when a name has been received.
        /// </summary>
        private void pictureBox1_MouseUp(object sender, MouseEventArgs e)
        {
            if (check_name_empty())
            {
                return;
            }

            programState = ProgramState.psRemember;

        }


        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {

            mouseX = e.X;
            mouseY = e.Y;
        }

        private void pictureBox1_MouseLeave(object sender, EventArgs e)
        {
            mouseX = 0;
            mouseY = 0;
        }

        /// <summary>
        /// True for a null or empty received name.
        /// </summary>
        private bool check_name_empty()
        {
            if (string.IsNullOrEmpty(rcvdName))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stops the loop through needClose and clears the shown frame. The camera itself is
        /// released when the loop exits.
        /// </summary>
        private void closeCamera()
        {
            needClose = true;
            // free camera, face recognition library
            pictureBox1.Image = null;
        }

        /// <summary>
        /// Enrols the received name from a photo. The photo must contain exactly one face, and that
        /// face must have no name yet; the name is then stored and the tracker memory saved. A
        /// photo with no face or several faces is rejected with a message.
        /// </summary>
        private void loadImage_btn_Click(object sender, EventArgs e)
        {
            if (check_name_empty())
            {
                return;
            }
            FileDialog fdlg = new OpenFileDialog();
            fdlg.Title = "Open Photo Image File";
            fdlg.Filter = "JPG files|*.jpg|JPEG files|*.jpeg|BMP files|*.bmp";
            fdlg.InitialDirectory = "C:\\";

            if (fdlg.ShowDialog() == DialogResult.OK)
            {
                int imageHandle = 0;
                SDK.LoadImageFromFileW(ref imageHandle, fdlg.FileName);
                SDK.CImage curImageLiveRec = new SDK.CImage(imageHandle);

                long detectedFaceCount = 0;
                Int64[] ids = null;

                SDK.FeedFrame(tracker, 0, curImageLiveRec.ImageHandle, ref detectedFaceCount, ref ids, sizeof(Int64) * valmaxfacesdetected);
                Array.Resize(ref ids, (int)detectedFaceCount);

                if (detectedFaceCount == 1)
                {
                    String userNames;
                    int res = SDK.GetAllNames(tracker, ids[0], out userNames, 65536);
                    // A failed GetAllNames call also takes the "already exists" branch, because
                    // both the result code and an empty name are required.
                    if (SDK.FSDKE_OK == res && 0 == userNames.Length)
                    {
                        String name = rcvdName;
                        SDK.LockID(tracker, ids[0]);
                        SDK.SetName(tracker, ids[0], name);
                        SDK.UnlockID(tracker, ids[0]);
                        SDK.SaveTrackerMemoryToFile(tracker, SmartIController.SETTINGS_FOLDER_PATH + "\\" + TrackerMemoryFile);
                        newTracker = false;

                        MessageBox.Show(name, "Face enrolment Complete",
                          MessageBoxButtons.OK, MessageBoxIcon.Information);

                        // After saving, enrolment ends and the recognition loop is told to stop.
                        hideEnrolPanel();
                        closeCamera();
                    }

                    else
                    {
                        MessageBox.Show(rcvdName + " face already exists in DB", "Face enrolment unsuccessful",
                          MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }



                }
                else
                {
                    MessageBox.Show("No valid face found in the image for user " + rcvdName, "Face image not valid",
                      MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

            }
        }

        /// <summary>
        /// Returns -1 when a template cannot be taken from either image, 0 when the faces do not
        /// match, and 1 when they match.
        /// </summary>
        private Int32 matchImages(SDK.CImage img1, SDK.CImage img2)
        {
            ///template images
            byte[] template1array = new byte[SDK.TemplateSize];
            byte[] template2array = new byte[SDK.TemplateSize];

            if (SDK.FSDKE_OK != SDK.GetFaceTemplate(img1.ImageHandle, ref template1array))
            {
                return -1;
            }

            if (SDK.FSDKE_OK != SDK.GetFaceTemplate(img2.ImageHandle, ref template2array))
            {
                return -1;
            }

            if (!matchTemplates(template1array, template2array))
            {
                return 0;
            }
            else
            {
                return 1;
            }

        }

        private bool matchTemplates(byte[] template1, byte[] template2)
        {

            float similiarity = 0.0f;

            SDK.MatchFaces(ref template1, ref template2, ref similiarity);

            // Equal similarity is not a match: the value must be strictly above MatchingThreshold.
            if (similiarity > MatchingThreshold)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Names each single-face .jpg in the relative "faces" folder after its file name,
        /// extension included. Faces that already have a name are reported, and images with no face
        /// or several faces are passed over silently. The names are set in the tracker only; this
        /// method never calls SaveTrackerMemoryToFile.
        /// </summary>
        private void loadImageFolder(object sender, EventArgs e)
        {
            foreach (string img in Directory.EnumerateFiles("faces", "*.jpg"))
            {
                int imageHandle = 0;
                String filename = Path.GetFileName(img);
                SDK.LoadImageFromFileW(ref imageHandle, img);
                SDK.CImage curImageLiveRec = new SDK.CImage(imageHandle);
                long detectedFaceCount = 0;
                Int64[] ids = null;

                SDK.FeedFrame(tracker, 0, curImageLiveRec.ImageHandle, ref detectedFaceCount, ref ids, sizeof(Int64) * valmaxfacesdetected);
                Array.Resize(ref ids, (int)detectedFaceCount);

                if (detectedFaceCount == 1)
                {
                    String names;
                    int res = SDK.GetAllNames(tracker, ids[0], out names, 65536);
                    if (SDK.FSDKE_OK == res && 0 == names.Length)
                    {

                        SDK.LockID(tracker, ids[0]);
                        SDK.SetName(tracker, ids[0], filename);
                        SDK.UnlockID(tracker, ids[0]);
                    }
                    else
                    {
                        MessageBox.Show(filename + " face already exists in DB", "Face enrolment unsuccessful",
                          MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                }
            }

            MessageBox.Show("All image files from the folder are loaded in DB !", "Image files load status");
        }

        /// <summary>
        /// Starts enrolment with the received name, or asks the user to use Add User when no name
        /// is present.
        /// </summary>
        private void identify_btn_Click(Object sender, EventArgs e)
        {
            hideEnrolPanel();
            if (null != rcvdName && rcvdName.Length > 0)
            {
                register(rcvdName, sender, e);
            }
            else
            {
                MessageBox.Show("Please press Add User button to enrol new user as user name is not provided");
            }
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            identify_btn.Visible = true;
        }

        /// <summary>
        /// Deletes an empty tracker file before exiting, like FormClosing does.
        /// </summary>
        private void exit_Click(object sender, EventArgs e)
        {

            closebutton = true;
            if (newTracker)
            {
                File.Delete(SmartIController.SETTINGS_FOLDER_PATH + "\\" + TrackerMemoryFile);
            }
            Application.Exit();
        }

        /// <summary>
        /// Saves the tracker and then frees it, closes the camera, and deletes tracker.dat. It
        /// resets firsttime and enrollcount in the settings, then starts a new copy of the
        /// executable and exits this one.
        /// </summary>
        private void close_Click(object sender, EventArgs e)
        {
            closebutton = true;
            SDK.SaveTrackerMemoryToFile(tracker, SmartIController.SETTINGS_FOLDER_PATH + "\\" + TrackerMemoryFile);
            SDK.FreeTracker(tracker);
            // free camera, face recognition library
            SDKCam.CloseVideoCamera(cameraHandle);
            SDKCam.FinalizeCapturing();

            dataRemoved = true;

            File.Delete(SmartIController.SETTINGS_FOLDER_PATH + "\\" + TrackerMemoryFile);
            closebutton = true;
            Smarti.Properties.Settings.Default.firsttime = false;
            Smarti.Properties.Settings.Default.enrollcount = 0;
            Smarti.Properties.Settings.Default.Save();
            newTracker = true;
            identify_btn.Hide();
            Process.Start(Application.ExecutablePath);
            Application.Exit();

        }

        private void SmartiForm_Resize(object sender, EventArgs e)
        {
            HideWindow();
        }

        /// <summary>
        /// Hides the form only when it is visible and minimised.
        /// </summary>
        private void HideWindow()
        {
            if (Visible == true && WindowState == FormWindowState.Minimized)
            {
                this.Hide();
            }
        }

        private void Peekaboo_MouseDoubleClick(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Stops the recognition loop, pauses a second, then opens the settings dialog with the
        /// current camera list.
        /// </summary>
        private void settingsbtn_Click(object sender, EventArgs e)
        {
            closeCamera();
            Thread.Sleep(1000);
            Setting newSetting = new Setting();

            newSetting.setCameraComboList(Program.CameraList);
            newSetting.ShowDialog();

        }

        /// <summary>
        /// Names the last tracked face with userName and saves the tracker memory. It also clears
        /// rcvdName, sets firsttime, increments enrollcount in the settings and hides the form.
        /// Enrolment needs at least one unnamed-face sighting first; otherwise enrolmentOn is set,
        /// which pauses locking, and false is returned.
        /// </summary>
        private bool register(string userName, Object sender, EventArgs e)
        {
            if (userNotFoundCounter > 0)
            {
                if (userName == null || userName.Length <= 0)
                {
                    MessageBox.Show("Setting Name null");
                }
                else
                {
                    try
                    {
                        // Uses the face at currIndex from the last frame's IDs. If that frame had
                        // no faces, the index is out of range and the catch reports a failure.
                        SDK.SetName(tracker, IDs[currIndex], userName);

                        SDK.SaveTrackerMemoryToFile(tracker, SmartIController.SETTINGS_FOLDER_PATH + "\\" + TrackerMemoryFile);

                        MessageBox.Show("Face enrolment Complete: " + userName);
                        newTracker = false;
                        rcvdName = null;
                        Smarti.Properties.Settings.Default.firsttime = true;
                        int enrollcount = Smarti.Properties.Settings.Default.enrollcount;
                        Smarti.Properties.Settings.Default.enrollcount = enrollcount + 1;
                        Smarti.Properties.Settings.Default.Save();

                        SDK.UnlockID(tracker, IDs[currIndex]);

                        enrolmentOn = false;
                        this.Hide();
                        // Recognition restarts here only if the loop had already stopped.
                        if (needClose)
                            LiveRecognition(sender, e);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Face Enrolment Failure - retry");
                    }
                }
            }
            else
            {
                enrolmentOn = true;
                MessageBox.Show("No User found for Enrolment. Please try again");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Measures the time between two back-to-back clock reads and prints it in milliseconds.
        /// </summary>
        private void TimeTest()
        {
            DateTime lastTime = DateTime.UtcNow;
            TimeSpan ts = DateTime.UtcNow - lastTime;
            int delayTime = Convert.ToInt32(ts.TotalMilliseconds);
            Console.WriteLine("Total milli second is " + delayTime);
        }

        /// <summary>
        /// Sets newenroll in the settings, starts a new copy of the executable and exits this one.
        /// </summary>
        private void AddUser_Click(object sender, EventArgs e)
        {
            closebutton = true;

            Smarti.Properties.Settings.Default.newenroll = true;
            Smarti.Properties.Settings.Default.Save();

            
            if(Program.smartiForm == null)
            {
                // Constructing a form runs InitializeComponent and LoadMonitorAppsSettings, which
                // can start another monitor thread.
                Program.smartiForm = new SmartiForm();
            }

            Process.Start(Application.ExecutablePath);

            Application.Exit();
        }

        /// <summary>
        /// When the clicked Enable item reads as checked, all four tray items are cleared and
        /// recognition restarts through menuEnable_Click. Either way the item ends up checked.
        /// </summary>
        private void toolStripMenuItemEnable_Click(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem toolStripMenuItemClickedOn)
            {
                if (toolStripMenuItemClickedOn.Checked)
                {
                    // The cast assumes every item in the tray menu is a ToolStripMenuItem, which
                    // holds for the four items added in InitializeComponent.
                    foreach (ToolStripMenuItem toolStripMenuItem in Peekaboo.ContextMenuStrip.Items)
                    {
                        toolStripMenuItem.Checked = false;
                    }

                    menuEnable_Click(sender, e);
                }

                toolStripMenuItemClickedOn.Checked = true;
            }
        }

        /// <summary>
        /// When Disable reads as checked, every tray item is cleared. The camera-feed item is then
        /// handled with its now-cleared state, which hides the window, and recognition stops
        /// through menuDisable_Click.
        /// </summary>
        private void toolStripMenuItemDisable_Click(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem toolStripMenuItemClickedOn)
            {
                if (toolStripMenuItemClickedOn.Checked)
                {
                    foreach (ToolStripMenuItem toolStripMenuItem in Peekaboo.ContextMenuStrip.Items)
                    {
                        toolStripMenuItem.Checked = false;

                        if (toolStripMenuItem == toolStripMenuItemCameraFeedView)
                        {
                            toolStripMenuItemCameraFeedView_Click(toolStripMenuItem, e);
                        }
                    }

                    menuDisable_Click(sender, e);
                }

                toolStripMenuItemClickedOn.Checked = true;
            }
        }

        /// <summary>
        /// Stops the monitor thread, which ends within about a second because it checks
        /// keepMonitoringApps once per sleep. It then ends the license thread and exits.
        /// </summary>
        private void toolStripMenuItemExit_Click(object sender, EventArgs e)
        {
            keepMonitoringApps = false;

            if(monitorAppsThread != null)
            {
                monitorAppsThread.Join();
            }

            if (licenseMonitorThread != null)
            {
                // During this join cycle, the license monitor thread becomes unresponsive until it wakes
                // up after 24 hours because of its call to Thread.Sleep()

                // Hence, we abort the license monitor thread before calling its join.
                licenseMonitorThread.Abort();
                licenseMonitorThread.Join();
            }

            Application.Exit();
        }

        /// <summary>
        /// Shows the camera window only when this item and Enable are both checked, sized to a
        /// quarter of the primary working area and placed in its bottom-right corner. Example: a
        /// 1920 × 1040 area gives 480 × 260 at left 1440, top 780. In every other case the item is
        /// cleared and the window hidden.
        /// </summary>
        private void toolStripMenuItemCameraFeedView_Click(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem toolStripMenuItemClickedOn)
            {
                if (toolStripMenuItemClickedOn.Checked && toolStripMenuItemEnable.Checked)
                {
                    this.Width = Screen.PrimaryScreen.WorkingArea.Width / 4;
                    this.Height = Screen.PrimaryScreen.WorkingArea.Height / 4;

                    this.Left = Screen.PrimaryScreen.WorkingArea.Width - this.Width;
                    this.Top = Screen.PrimaryScreen.WorkingArea.Height - this.Height;

                    Show();
                }
                else
                {
                    toolStripMenuItemClickedOn.Checked = false;

                    this.Hide();
                }
            }
        }
    }
}
