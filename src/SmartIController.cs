/*
 * Decides from the command line whether Smart-i runs normally or only stores a license key,
 * prepares the settings folder, and validates the stored key. The constructor sets ModeLaunched
 * and the key. Initialise then configures log4net, creates the settings folder and, in apply mode,
 * writes the key to License.json there. checkLicense reads that same file and runs the key through
 * Ekc.KeyCheck step by step, returning the first failing step as a LicenseCheckResultCodes value.
 * In apply mode, Initialise must run first for the new key to be the one checked.
 */
using System;
using System.IO;
using System.Windows.Forms;
using log4net;
using log4net.Config;
using Newtonsoft.Json;
using Smarti.Data;

namespace Smarti
{
    public class SmartIController
    {
        public enum LaunchMode { Normal, LicenseModeApply };

        /// <summary>
        /// Per-user folder that also holds tracker.dat, which Startup creates there.
        /// </summary>
        public static readonly string SETTINGS_FOLDER_PATH = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Smart-i");
        public const string LICENSE_FILE_NAME = "License.json";
        public static readonly ILog logger = LogManager.GetLogger(typeof(SmartIController));

        /// <summary>
        /// Set only in apply mode, and null there when no key follows the switch.
        /// </summary>
        private readonly string licenseKey;

        public LaunchMode ModeLaunched { get; }

        /// <summary>
        /// ModeLaunched stays Normal, the enum's default, unless the first argument is
        /// -applylicense in any letter case. For example, {"-APPLYLICENSE","ABC"} gives apply mode
        /// with key "ABC", while {"-applylicense"} alone leaves the key null for Initialise to
        /// reject.
        /// </summary>
        public SmartIController(string[] args)
        {
            // Smart-i.exe -applylicense KEY
            if (args.Length > 0 && String.Equals(args[0], "-applylicense", StringComparison.OrdinalIgnoreCase))
            {
                ModeLaunched = LaunchMode.LicenseModeApply;
                licenseKey = args.Length > 1 ? args[1] : null;
            }
        }

        public SmartIResultCodes Initialise()
        {
            XmlConfigurator.Configure();
            try
            {
                // CreateDirectory has no effect when the folder already exists, so it runs on
                // every launch.
                Directory.CreateDirectory(SETTINGS_FOLDER_PATH);

                if (ModeLaunched == LaunchMode.LicenseModeApply)
                {
                    // A blank key returns before writing, so any existing License.json is left as
                    // it was.
                    if (String.IsNullOrWhiteSpace(licenseKey))
                    {
                        logger.Error("No license key given to -applylicense");
                        return SmartIResultCodes.LICENSE_KEY_MISSING;
                    }

                    LicenseInfo licenseInfo = new LicenseInfo() { LicenseKey = licenseKey };
                    // Overwrites any earlier License.json, and an I/O exception here is reported
                    // as SETTINGS_WRITE_FAILED.
                    File.WriteAllText(SETTINGS_FOLDER_PATH + Path.DirectorySeparatorChar + LICENSE_FILE_NAME, JsonConvert.SerializeObject(licenseInfo));
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message);
                return SmartIResultCodes.SETTINGS_WRITE_FAILED;
            }

            return SmartIResultCodes.SUCCESS;
        }

        public LicenseCheckResultCodes checkLicense()
        {
            string licenseJsonFile = SETTINGS_FOLDER_PATH + Path.DirectorySeparatorChar + LICENSE_FILE_NAME;

            if (!File.Exists(licenseJsonFile))
            {
                return LicenseCheckResultCodes.LICENSE_FILE_NOT_FOUND;
            }

            LicenseInfo licenseInfo;
            try
            {
                // If the file deserializes to null, the ?. below passes a null key on rather than
                // throwing.
                licenseInfo = JsonConvert.DeserializeObject<LicenseInfo>(File.ReadAllText(licenseJsonFile));
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message);
                return LicenseCheckResultCodes.LICENSE_FILE_INVALID;
            }

            Ekc.KeyCheck kc = new Ekc.KeyCheck(1931731167, 0, 0, 0, licenseInfo?.LicenseKey, Application.ExecutablePath);

            // When opening fails, nothing is closed, because the finally covers only the steps
            // after a successful open.
            if (!kc.OpenKeySrv(0))
            {
                logger.Error(kc.ErrStr);
                return LicenseCheckResultCodes.KEY_SERVER_OPEN_FAILED;
            }

            // The finally closes the key server on every return from these checks, and also when
            // one throws.
            try
            {
                if (!kc.InitLicKey())
                {
                    return LicenseCheckResultCodes.LICENSE_KEY_INIT_FAILED;
                }
                if (!kc.IsRegistered())
                {
                    return LicenseCheckResultCodes.LICENSE_NOT_REGISTERED;
                }
                if (!kc.GetKeyProperties())
                {
                    return LicenseCheckResultCodes.KEY_PROPERTIES_FAILED;
                }
                // Only exactly zero days left counts as expired here, so a value of 1 still
                // passes.
                if (kc.DayLeftPeriod == 0)
                {
                    return LicenseCheckResultCodes.LICENSE_EXPIRED;
                }
            }
            finally
            {
                kc.CloseKeySrv(0);
            }

            return LicenseCheckResultCodes.SUCCESS;
        }
    }
}
