namespace Smarti.Data
{
    /// <summary>
    /// The content of License.json in the settings folder
    /// </summary>
    public class LicenseInfo
    {
        public string LicenseKey { get; set; }
    }
}
