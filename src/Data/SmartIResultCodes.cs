/*
 * Outcomes of SmartIController.Initialise, where SUCCESS is zero and failures follow.
 */
namespace Smarti.Data
{
    public enum SmartIResultCodes
    {
        SUCCESS = 0,
        LICENSE_KEY_MISSING,
        SETTINGS_WRITE_FAILED
    }
}
