/*
 * Drives SmartIController and the non-public Program.Main through reflection to check how the
 * license key file is written from the command line and which result codes checkLicense gives with
 * and without that file. Each test starts from the empty settings folder that Harness prepares.
 */
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Smarti.Data;
using Xunit;

namespace Smarti.Tests
{
    public class SmartIControllerTests : Harness
    {
        /// <summary>
        /// Invokes Program.Main with the given arguments and returns its exit code. Because of
        /// params, a test can pass the switch and the key as separate strings.
        /// </summary>
        static int Main(params string[] args)
        {
            MethodInfo main = typeof(SmartiForm).Assembly.GetType("Smarti.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            return (int)main.Invoke(null, new object[] { args });
        }

        [Fact]
        public void ApplyLicenseWritesTheKeyAndWithNoKeyFailsAndWritesNothing()
        {
            string licenseFile = Path.Combine(SettingsFolder, SmartIController.LICENSE_FILE_NAME);

            // With the switch but no key, Main must return a nonzero code and leave the license
            // file unwritten.
            Assert.NotEqual(0, Main("-applylicense"));
            Assert.False(File.Exists(licenseFile));

            Assert.Equal(0, Main("-applylicense", "KEY-1234"));
            Assert.Equal("KEY-1234", JsonConvert.DeserializeObject<LicenseInfo>(File.ReadAllText(licenseFile)).LicenseKey);
        }

        [Fact]
        public void CheckLicenseRefusesWithoutALicenseFileAndWithOne()
        {
            SmartIController smartIController = new SmartIController(new string[0]);
            Assert.Equal(SmartIResultCodes.SUCCESS, smartIController.Initialise());
            Assert.Equal(LicenseCheckResultCodes.LICENSE_FILE_NOT_FOUND, smartIController.checkLicense());

            Write(SmartIController.LICENSE_FILE_NAME, "{\"LicenseKey\":\"KEY-1234\"}");
            // The same controller now gets a different code once the file exists, so the file is
            // looked for on each checkLicense call and not only in Initialise.
            Assert.Equal(LicenseCheckResultCodes.KEY_SERVER_OPEN_FAILED, smartIController.checkLicense());
        }
    }
}
