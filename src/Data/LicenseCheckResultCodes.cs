/*
 * Outcomes of SmartIController.checkLicense, one for each failing step, with SUCCESS as zero.
 */
namespace Smarti.Data
{
    public enum LicenseCheckResultCodes
    {
        SUCCESS = 0,
        LICENSE_FILE_NOT_FOUND,
        LICENSE_FILE_INVALID,
        KEY_SERVER_OPEN_FAILED,
        LICENSE_KEY_INIT_FAILED,
        LICENSE_NOT_REGISTERED,
        KEY_PROPERTIES_FAILED,
        LICENSE_EXPIRED
    }
}
