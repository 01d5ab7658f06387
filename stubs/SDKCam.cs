// Stand-in for the face SDK's camera capture (a device). The cameras are the sub-folders, in name order, of the
// folder that SMARTI_CAMERAS names (default: "cameras" beside the exe); a camera's frames are the image files
// (png, jpg, bmp) in its folder, one a grab and round again, read afresh at each grab.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SmartiSDK
{
    public static class SDKCam
    {
        public struct VideoFormatInfo
        {
            public int Width, Height, BPP;
        }

        class Camera
        {
            public string Folder;
            public int NextFrame;
        }

        static readonly Dictionary<int, Camera> cameras = new Dictionary<int, Camera>();
        static int lastHandle;

        static string CamerasFolder => Environment.GetEnvironmentVariable("SMARTI_CAMERAS")
            ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cameras");

        public static int InitializeCapturing() => SDK.FSDKE_OK;

        public static int FinalizeCapturing() => SDK.FSDKE_OK;

        public static int GetCameraList(ref string[] cameraList, ref int cameraCount)
        {
            cameraList = Directory.Exists(CamerasFolder)
                ? Directory.GetDirectories(CamerasFolder).Select(Path.GetFileName).OrderBy(name => name, StringComparer.Ordinal).ToArray()
                : new string[0];
            cameraCount = cameraList.Length;
            return SDK.FSDKE_OK;
        }

        public static int GetVideoFormatList(ref string cameraName, ref VideoFormatInfo[] videoFormats, ref int videoFormatCount)
        {
            // This stub ignores cameraName and always reports one 640x480, 24-bit format, whereas
            // the real call lists the formats the named camera offers.
            videoFormats = new[] { new VideoFormatInfo { Width = 640, Height = 480, BPP = 24 } };
            videoFormatCount = videoFormats.Length;
            return SDK.FSDKE_OK;
        }

        public static int OpenVideoCamera(ref string cameraName, ref int cameraHandle)
        {
            string folder = Path.Combine(CamerasFolder, cameraName ?? "");
            if (string.IsNullOrEmpty(cameraName) || !Directory.Exists(folder))
            {
                return SDK.FSDKE_FAILED;
            }
            cameraHandle = ++lastHandle;
            cameras[cameraHandle] = new Camera { Folder = folder };
            return SDK.FSDKE_OK;
        }

        public static int CloseVideoCamera(int cameraHandle)
        {
            return cameras.Remove(cameraHandle) ? SDK.FSDKE_OK : SDK.FSDKE_FAILED;
        }

        public static int GrabFrame(int cameraHandle, ref int imageHandle)
        {
            if (!cameras.TryGetValue(cameraHandle, out Camera camera) || !Directory.Exists(camera.Folder))
            {
                return SDK.FSDKE_FAILED;
            }
            string[] frames = Directory.GetFiles(camera.Folder)
                .Where(file => new[] { ".png", ".jpg", ".jpeg", ".bmp" }.Contains(Path.GetExtension(file).ToLowerInvariant()))
                .OrderBy(file => file, StringComparer.Ordinal).ToArray();
            if (frames.Length == 0)
            {
                return SDK.FSDKE_FAILED;
            }
            return SDK.LoadImageFromFileW(ref imageHandle, frames[camera.NextFrame++ % frames.Length]);
        }
    }
}
