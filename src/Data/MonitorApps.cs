using System.Collections.Generic;

namespace Smarti.Data
{
    /// <summary>
    /// The content of MonitorApps.json: with MonitorOn, the screen is locked only while one of MonitoredApps runs
    /// </summary>
    public class MonitorApps
    {
        public bool MonitorOn { get; set; }
        public List<MonitorAppInfo> MonitoredApps { get; set; }
    }
}
