/*
 * One entry of MonitorApps.MonitoredApps, naming a program by its executable.
 */
namespace Smarti.Data
{
    public class MonitorAppInfo
    {
        public string ExecutableName { get; set; }
    }
}
