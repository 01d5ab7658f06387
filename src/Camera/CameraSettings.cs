namespace Smarti.Camera
{
    /// <summary>
    /// The content of CameraSettings.json: the camera that Smart-i opens
    /// </summary>
    public class CameraSettings
    {
        public string CameraName { get; set; }
    }
}
