using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Timer = System.Windows.Forms.Timer;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Smarti.Tests
{
    /// <summary>
    /// Runs Smart-i behind its licence checks: a settings folder and two cameras (cam1, cam2) of its own for each
    /// test, and frames drawn in code. The settings folder moves with XDG_DATA_HOME, set before SmartIController loads.
    /// </summary>
    public abstract class Harness
    {
        /// <summary>
        /// The process id keeps test runs in separate processes from sharing or deleting each
        /// other's files.
        /// </summary>
        static readonly string Root = Path.Combine(Path.GetTempPath(), "smarti-tests-" + Process.GetCurrentProcess().Id);
        protected static readonly string SettingsFolder = Path.Combine(Root, "data", "Smart-i");
        protected static readonly string TrackerMemoryFile = SettingsFolder + "\\tracker.dat";
        protected readonly List<string> Messages = new List<string>();

        protected Harness()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "data"));
            Environment.SetEnvironmentVariable("SMARTI_CAMERAS", Path.Combine(Root, "cameras"));
            // Each test starts from nothing: the last test's settings, tracker memory and frames
            // are deleted.
            if (Directory.Exists(Root))
            {
                Directory.Delete(Root, true);
            }
            Directory.CreateDirectory(SettingsFolder);
            // Both cameras start on a grey frame with no face.
            See("cam1");
            See("cam2");
            // Drops settings a previous test saved, such as the security level or the selected
            // camera.
            Properties.Settings.Default.Reset();
            LockUI.lockUI.LockScreen(false);
        }

        protected static void Write(string fileName, string json) => File.WriteAllText(Path.Combine(SettingsFolder, fileName), json);

        /// <summary>
        /// What the camera sees: a grey frame with a square face for each pattern given, side by side
        /// (1: horizontal stripes, 2: vertical stripes)
        /// </summary>
        protected static void See(string camera, params int[] faces)
        {
            string folder = Path.Combine(Root, "cameras", camera);
            Directory.CreateDirectory(folder);
            using (Bitmap frame = new Bitmap(200, 120))
            {
                using (Graphics graphics = Graphics.FromImage(frame))
                {
                    graphics.Clear(Color.Gray);
                }
                for (int i = 0; i < faces.Length; i++)
                {
                    for (int x = 0; x < 40; x++)
                    {
                        for (int y = 0; y < 40; y++)
                        {
                            // Face i covers x 20+90i to 59+90i and y 40 to 79, in stripes 5 pixels
                            // wide; a third face would start at x 200, past the frame, and
                            // SetPixel throws.
                            frame.SetPixel(20 + 90 * i + x, 40 + y, (faces[i] == 1 ? y : x) / 5 % 2 == 0 ? Color.Black : Color.White);
                        }
                    }
                }
                frame.Save(Path.Combine(folder, "frame.png"), ImageFormat.Png);
            }
        }

        const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// A field missing under this name gives null here and so a NullReferenceException.
        /// </summary>
        protected static T Get<T>(object target, string field) => (T)target.GetType().GetField(field, Members).GetValue(target);

        protected static void Set(object target, string field, object value) => target.GetType().GetField(field, Members).SetValue(target, value);

        protected static object Call(object target, string method, params object[] args) => target.GetType().GetMethod(method, Members).Invoke(target, args);

        /// <summary>
        /// A click on a control or menu item of the form, through the handler that its designer joins to it
        /// </summary>
        protected static void Click(object target, string control)
        {
            object item = Get<object>(target, control);
            // OnClick is protected, so it is reached by reflection; it raises Click as a user's
            // click does.
            item.GetType().GetMethod("OnClick", Members).Invoke(item, new object[] { EventArgs.Empty });
        }

        protected static T OpenForm<T>() where T : Form => Application.OpenForms.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A step that runs the action on a timer of its own, so that the steps after it go on while it waits for a
        /// dialog or message box (a timer does not tick again while its own handler runs)
        /// </summary>
        protected static Func<bool> Do(Action action) => () =>
        {
            Timer once = new Timer { Interval = 1 };
            once.Tick += delegate
            {
                // Stopped before the action runs, so the action runs once however long it blocks.
                once.Stop();
                action();
            };
            once.Start();
            return true;
        };

        protected static Func<bool> Running(SmartiForm form) => () => !Get<bool>(form, "needClose");

        /// <summary>
        /// Runs the message loop until each step in turn has returned true. With a form, the first step shows it as
        /// Application.Run does, with the part of SmartiForm_Load after its licence checks (which the licence server
        /// stand-in refuses) as its Load, and live recognition is stopped at the end.
        /// Message boxes are closed as they come, their texts kept in Messages.
        /// </summary>
        protected void Drive(SmartiForm form, params Func<bool>[] steps)
        {
            if (form != null)
            {
                steps = new[] { Do(() =>
                {
                    // CreateDelegate builds a delegate equal to the designer's one (same form and
                    // method), which is what lets -= remove it.
                    form.Load -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), form, "SmartiForm_Load");
                    form.Load += delegate { Call(form, "initialzeFaceCaputeAndCamera"); };
                    form.Show();
                }) }.Concat(steps).ToArray();
            }
            int step = 0;
            DateTime deadline = DateTime.UtcNow.AddSeconds(30);
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form box in Application.OpenForms.OfType<Form>().Where(open => open.GetType().Name == "MessageBoxForm").ToList())
                {
                    Messages.Add(Get<string>(box, "msgbox_text"));
                    box.Close();
                }
                if (step == steps.Length || DateTime.UtcNow > deadline)
                {
                    timer.Stop();
                    if (form != null)
                    {
                        Set(form, "needClose", true);
                    }
                    // Closing open modal dialogs leaves no nested message loop running after the
                    // test.
                    foreach (Form dialog in Application.OpenForms.OfType<Form>().Where(open => open.Modal).ToList())
                    {
                        dialog.Close();
                    }
                }
                else if (steps[step]())
                {
                    step++;
                }
            };
            timer.Start();
            while (timer.Enabled)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            timer.Dispose();
            // Steps count from 0, so a run that times out waiting on the second step reports step
            // 1.
            Assert.True(step == steps.Length, "step " + step + " never came");
        }

        /// <summary>
        /// Runs a test in an application domain of its own, for the paths that end in Application.Exit, or for an
        /// App.config of its own
        /// </summary>
        protected static void Isolated(CrossAppDomainDelegate test, string configurationFile = null)
        {
            AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
            // Without a file the new domain reads the current domain's configuration.
            setup.ConfigurationFile = configurationFile ?? setup.ConfigurationFile;
            AppDomain domain = AppDomain.CreateDomain("isolated", null, setup);
            try
            {
                domain.DoCallBack(test);
            }
            finally
            {
                // Unloaded even when the test throws, so no domain outlives its test.
                AppDomain.Unload(domain);
            }
        }
    }
}
