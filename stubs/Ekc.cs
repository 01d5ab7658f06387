// Stand-in for the Ekc licence key check, whose key server can't be had here.
// It always refuses: no key, setting, date or file makes it pass.
namespace Ekc
{
    public class KeyCheck
    {
        public enum TErrType { errNone, errKeyServer, errSystemChange }

        public KeyCheck(int productCode, int option1, int option2, int option3, string licenseKey, string exePath)
        {
        }

        public string ErrStr => "The licence key server is not available.";

        public TErrType ErrType => TErrType.errKeyServer;

        public int DayLeftPeriod => 0;

        public bool OpenKeySrv(int mode) => false;

        public bool InitLicKey() => false;

        public bool IsRegistered() => false;

        public bool GetKeyProperties() => false;

        public bool RemakeLicense() => false;

        public void CloseKeySrv(int mode)
        {
        }
    }

    public class AutoActivation
    {
    }
}
