/*
 * Starts the Windows Forms application, stopping at once if another copy of the same executable is
 * already running. It builds a SmartIController from the command-line arguments, initialises it
 * and, unless it was launched in license-apply mode, checks the license before running either the
 * Startup form or SmartiForm, chosen by the enrollment settings. The process exit code is the
 * controller's initialisation result. OldStartupCode is a second start-up flow that resets
 * enrollment flags based on the size of a file in the settings folder and then chooses a form the
 * same way. The startup and smartiForm fields hold the form instances those flows create or reuse.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Smarti.Camera;
using log4net.Config;
using System.IO;
using System.Diagnostics;
using Smarti.Data;

namespace Smarti
{
    static class Program
    {
        public static string[] CameraList;
        public static SmartiForm smartiForm;
        public static Startup startup;
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static int Main(String[] args)
        {
            // This stays 0 when another instance is found; otherwise it becomes the initialisation
            // result as an int, whether or not the license check passes.
            int returnCode = 0;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The instance check runs before the controller is created, so a second copy never
            // initialises.
            bool bAnother = AnotherInstanceExists();
            if (bAnother == false)
            {
                SmartIController smartIController = new SmartIController(args);
                SmartIResultCodes initialisationResult = smartIController.Initialise();
                returnCode = (int)initialisationResult;
                if (initialisationResult == SmartIResultCodes.SUCCESS)
                {
                    // In license-apply mode a successful initialisation shows no form and no
                    // message, and Main just returns the result code.
                    if (smartIController.ModeLaunched != SmartIController.LaunchMode.LicenseModeApply)
                    {
                        LicenseCheckResultCodes licenseCheckResultCodes = smartIController.checkLicense();
                        if (licenseCheckResultCodes == LicenseCheckResultCodes.SUCCESS)
                        {
                            //a new user is to be enrolled, or nobody is enrolled yet
                            if (Properties.Settings.Default.newenroll || Properties.Settings.Default.enrollcount == 0)
                            {
                                startup = new Startup();
                                // Application.Run blocks until the form closes, so Main returns
                                // only after the user's session ends.
                                Application.Run(startup);
                            }
                            else
                            {
                                Application.Run(new SmartiForm());
                            }
                        }
                        else
                        {
                            // The enum value is formatted by its member name, so the message shows
                            // which license check failed.
                            MessageBox.Show(String.Format("License check failed with error - {0}. Please contact Smart-I support for assistance.", licenseCheckResultCodes), "Smart-I License", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
                else
                {
                    // Initialisation failures in license-apply mode are reported only through the
                    // exit code.
                    if (smartIController.ModeLaunched != SmartIController.LaunchMode.LicenseModeApply)
                    {
                        MessageBox.Show("Initialization failed", "SmartI Initialization", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Application.Exit();
                    }
                }
            }
            else
            {
                // Unlike OldStartupCode, the second copy exits here without telling the user.
                Application.Exit();
            }
            return returnCode;
        }

        private static void OldStartupCode()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string fileName = "tracker.dat";
            string totalPath = SmartIController.SETTINGS_FOLDER_PATH + "\\" + fileName;
            long length = 0;
            try
            {
                // FileInfo.Length throws when the file does not exist, so a missing file leaves
                // length at 0 and falls into the reset branch below.
                FileInfo info = new FileInfo(totalPath);
                length = info.Length;
            }
            catch (Exception){}
            int enrollCount = Properties.Settings.Default.enrollcount;
            bool newEnroll = Properties.Settings.Default.newenroll;
            bool fromSettings = Properties.Settings.Default.fromsettings;
            // The locals were read before this reset, so the checks further down still see the old
            // newEnroll and fromSettings values. For example, with length 0 and newEnroll true,
            // the saved flag becomes false but Startup still runs.
            if (length < 20)
            {
                Properties.Settings.Default.firsttime = false;
                Properties.Settings.Default.enrollcount = 0;
                Properties.Settings.Default.newenroll = false;
                Properties.Settings.Default.fromsettings = false;
                Properties.Settings.Default.Save();
            }
            else if (newEnroll == true)
            {
                // Only the saved flags are cleared; the local newEnroll stays true and still
                // selects Startup below.
                Properties.Settings.Default.fromsettings = false;
                Properties.Settings.Default.newenroll = false;
                Properties.Settings.Default.Save();
            } else if (fromSettings == true)
            {
                Properties.Settings.Default.fromsettings = false;
                Properties.Settings.Default.Save();
            }
            //if both from settings form and new enroll is "false", only then CHECK
            //for more than one instance should work only when the person is not
            //registering for the first time new user
            if (!fromSettings && !newEnroll)
            {
                // The single-instance check is skipped while enrolling or returning from settings.
                if (AnotherInstanceExists())
                {
                    MessageBox.Show("Multiple instances of Smart-i Application is not allowed.", "Smart-i Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }

            //if "new record" needs to be created and in progress
            if (newEnroll == true)
            {
                if (startup == null)
                {
                    startup = new Startup();
                }
                Application.Run(startup);
            }
            //if selected option is to show and license already found
            else if (length > 20 && enrollCount >= 1 && Properties.Settings.Default.firsttime == true)
            {
                if (smartiForm == null)
                {
                    smartiForm = new SmartiForm();
                }
                // A reused SmartiForm has RcvdName cleared before it is shown again.
                smartiForm.RcvdName = "";
                Application.Run(smartiForm);
            }
            else
            {
                if (startup == null)
                {
                    startup = new Startup();
                }
                Application.Run(startup);
            }
        }

        /// <summary>
        /// This checks whether the same executable is running
        /// </summary>
        public static bool AnotherInstanceExists()
        {
            Process currentProcess = Process.GetCurrentProcess();
            // Processes are first matched by name, then by full module path, so a program with the
            // same name in another folder is not counted.
            Process[] processes = Process.GetProcessesByName(currentProcess.ProcessName);

            //Loop into all running SmartI processes  
            foreach (Process process in processes)
            {
                //Is SmartI process 
                try
                {
                    // Reading MainModule can throw Win32Exception, which the catch below absorbs.
                    if (currentProcess.MainModule != null && process.MainModule != null &&
                        process.MainModule.FileName == currentProcess.MainModule.FileName)
                    {
                        //Other process is running.
                        if (process.Id != currentProcess.Id)
                        {
                            return true;
                        }
                    }
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    //Its main module can't be read: a process of another user session or bitness, not this user's instance
                }
            }

            // This is reached when the only match is this process or no other match has a readable
            // main module.
            return false;
        }
    }
}
