namespace Smarti.Data
{
    /// <summary>
    /// A running process of a monitored program
    /// </summary>
    public class ProcInfo
    {
        public string ExecutableName { get; set; }
        public int PID { get; set; }
    }
}
