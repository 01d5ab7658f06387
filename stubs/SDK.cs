// Stand-in for the native face detection, recognition and tracking SDK that Smart-i calls; no registry serves one.
// A face is a connected region of pixels that differ clearly from the frame's background (the colour of its
// corner); its template is that region resampled to a grid of grey levels.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace SmartiSDK
{
    public static class SDK
    {
        public const int FSDKE_OK = 0;
        public const int FSDKE_FAILED = -1;
        const int TemplateGrid = 16;
        public const int TemplateSize = TemplateGrid * TemplateGrid;
        // A pixel differs from the background when one of its channels is further from it than this.
        const int BackgroundDifference = 48;
        // A face's bounding square is at least this part of the frame's smaller side.
        const int MinFacePart = 10;
        // A tracker gives a face a known id when their templates are at least this similar.
        const float TrackerSimilarityThreshold = 0.9f;

        public class TFacePosition
        {
            public int xc, yc, w;
        }

        public class CImage
        {
            public int ImageHandle;

            public CImage(int imageHandle)
            {
                ImageHandle = imageHandle;
            }

            ~CImage()
            {
                lock (images)
                {
                    if (images.TryGetValue(ImageHandle, out Bitmap bitmap))
                    {
                        bitmap.Dispose();
                        images.Remove(ImageHandle);
                    }
                }
            }

            public Image ToCLRImage()
            {
                lock (images)
                {
                    return new Bitmap(images[ImageHandle]);
                }
            }
        }

        class Face
        {
            public TFacePosition Position;
            public byte[] Template;
            public string Name = "";
        }

        class Tracker
        {
            public int ResizeWidth = 500;
            public long NextId = 1;
            public readonly Dictionary<long, Face> Faces = new Dictionary<long, Face>();
        }

        static readonly Dictionary<int, Bitmap> images = new Dictionary<int, Bitmap>();
        static readonly Dictionary<int, Tracker> trackers = new Dictionary<int, Tracker>();
        static int lastHandle;
        static int detectionResizeWidth = 500;

        static int NewHandle() => Interlocked.Increment(ref lastHandle);

        /// <summary>
        /// The thread count is ignored in this stub, whereas the real SDK uses it to set how many
        /// threads its processing runs on.
        /// </summary>
        public static int SetNumThreads(int threadCount) => FSDKE_OK;

        /// <summary>
        /// Only the resize width is kept here; the two rotation flags are ignored, whereas the real
        /// SDK uses them to find rotated faces and to report their angle.
        /// </summary>
        public static int SetFaceDetectionParameters(bool handleArbitraryRotations, bool determineFaceRotationAngle, int internalResizeWidth)
        {
            detectionResizeWidth = internalResizeWidth;
            return FSDKE_OK;
        }

        /// <summary>
        /// This stub derives the threshold as 1 minus the FAR, clamped to 0..1, so 0.1 gives 0.9,
        /// while the real SDK takes it from its own recognition model.
        /// </summary>
        public static int GetMatchingThresholdAtFAR(float farValue, ref float threshold)
        {
            threshold = Math.Max(0f, Math.Min(1f, 1f - farValue));
            return FSDKE_OK;
        }

        public static int LoadImageFromFileW(ref int imageHandle, string fileName)
        {
            try
            {
                Bitmap bitmap;
                using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(fileName)))
                using (Image image = Image.FromStream(stream))
                {
                    bitmap = new Bitmap(image);
                }
                imageHandle = NewHandle();
                lock (images)
                {
                    images[imageHandle] = bitmap;
                }
                return FSDKE_OK;
            }
            catch (Exception)
            {
                return FSDKE_FAILED;
            }
        }

        static List<Face> DetectFaces(int imageHandle, int resizeWidth)
        {
            int width, height;
            float scale;
            int[] pixels;
            lock (images)
            {
                if (!images.TryGetValue(imageHandle, out Bitmap bitmap))
                {
                    return null;
                }
                scale = resizeWidth > 0 && bitmap.Width > resizeWidth ? (float)resizeWidth / bitmap.Width : 1f;
                width = Math.Max(1, (int)(bitmap.Width * scale));
                height = Math.Max(1, (int)(bitmap.Height * scale));
                using (Bitmap scaled = new Bitmap(bitmap, width, height))
                {
                    BitmapData data = scaled.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    pixels = new int[width * height];
                    Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
                    scaled.UnlockBits(data);
                }
            }

            int background = pixels[0];
            bool[] differs = pixels.Select(pixel => Math.Abs((pixel & 255) - (background & 255)) > BackgroundDifference
                || Math.Abs(((pixel >> 8) & 255) - ((background >> 8) & 255)) > BackgroundDifference
                || Math.Abs(((pixel >> 16) & 255) - ((background >> 16) & 255)) > BackgroundDifference).ToArray();
            bool[] seen = new bool[pixels.Length];
            Stack<int> region = new Stack<int>();
            List<Face> faces = new List<Face>();

            for (int start = 0; start < pixels.Length; start++)
            {
                if (!differs[start] || seen[start])
                {
                    continue;
                }
                int left = width, top = height, right = 0, bottom = 0;
                seen[start] = true;
                region.Push(start);
                while (region.Count > 0)
                {
                    int pixel = region.Pop(), x = pixel % width, y = pixel / width;
                    left = Math.Min(left, x);
                    right = Math.Max(right, x);
                    top = Math.Min(top, y);
                    bottom = Math.Max(bottom, y);
                    for (int ny = Math.Max(0, y - 1); ny <= Math.Min(height - 1, y + 1); ny++)
                    {
                        for (int nx = Math.Max(0, x - 1); nx <= Math.Min(width - 1, x + 1); nx++)
                        {
                            int neighbour = ny * width + nx;
                            if (differs[neighbour] && !seen[neighbour])
                            {
                                seen[neighbour] = true;
                                region.Push(neighbour);
                            }
                        }
                    }
                }

                int regionWidth = right - left + 1, regionHeight = bottom - top + 1;
                int side = Math.Max(regionWidth, regionHeight);
                if (side < Math.Min(width, height) / MinFacePart)
                {
                    continue;
                }

                byte[] template = new byte[TemplateSize];
                for (int ty = 0; ty < TemplateGrid; ty++)
                {
                    for (int tx = 0; tx < TemplateGrid; tx++)
                    {
                        int pixel = pixels[(top + (2 * ty + 1) * regionHeight / (2 * TemplateGrid)) * width + left + (2 * tx + 1) * regionWidth / (2 * TemplateGrid)];
                        template[ty * TemplateGrid + tx] = (byte)((((pixel >> 16) & 255) * 299 + ((pixel >> 8) & 255) * 587 + (pixel & 255) * 114) / 1000);
                    }
                }

                faces.Add(new Face
                {
                    Position = new TFacePosition { xc = (int)((left + right + 1) / (2 * scale)), yc = (int)((top + bottom + 1) / (2 * scale)), w = (int)(side / scale) },
                    Template = template
                });
            }
            return faces;
        }

        static float Similarity(byte[] template1, byte[] template2)
        {
            return 1f - template1.Zip(template2, (a, b) => Math.Abs(a - b)).Sum() / (255f * TemplateSize);
        }

        public static int GetFaceTemplate(int imageHandle, ref byte[] template)
        {
            List<Face> faces = DetectFaces(imageHandle, detectionResizeWidth);
            if (faces == null || faces.Count == 0)
            {
                return FSDKE_FAILED;
            }
            template = faces[0].Template;
            return FSDKE_OK;
        }

        public static int MatchFaces(ref byte[] template1, ref byte[] template2, ref float similarity)
        {
            similarity = Similarity(template1, template2);
            return FSDKE_OK;
        }

        public static int CreateTracker(ref int tracker)
        {
            tracker = NewHandle();
            trackers[tracker] = new Tracker();
            return FSDKE_OK;
        }

        public static int FreeTracker(int tracker)
        {
            return trackers.Remove(tracker) ? FSDKE_OK : FSDKE_FAILED;
        }

        /// <summary>
        /// Every name but InternalResizeWidth is accepted and ignored here, whereas the real
        /// tracker acts on many other parameters such as its recognition and detection settings.
        /// </summary>
        public static int SetTrackerMultipleParameters(int tracker, string parameters, ref int errorPosition)
        {
            if (!trackers.TryGetValue(tracker, out Tracker t))
            {
                return FSDKE_FAILED;
            }
            foreach (string parameter in parameters.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] nameValue = parameter.Split('=');
                int value = 0;
                bool resizeWidth = nameValue[0].Trim() == "InternalResizeWidth";
                if (nameValue.Length != 2 || resizeWidth && !int.TryParse(nameValue[1], out value))
                {
                    errorPosition = parameters.IndexOf(parameter, StringComparison.Ordinal);
                    return FSDKE_FAILED;
                }
                if (resizeWidth)
                {
                    t.ResizeWidth = value;
                }
            }
            return FSDKE_OK;
        }

        public static int FeedFrame(int tracker, long cameraIdx, int imageHandle, ref long faceCount, ref long[] ids, long maxSizeInBytes)
        {
            List<Face> found;
            if (!trackers.TryGetValue(tracker, out Tracker t) || (found = DetectFaces(imageHandle, t.ResizeWidth)) == null)
            {
                return FSDKE_FAILED;
            }
            long[] frameIds = new long[maxSizeInBytes / sizeof(long)];
            faceCount = Math.Min(found.Count, frameIds.Length);
            for (int i = 0; i < faceCount; i++)
            {
                Face face = found[i];
                KeyValuePair<long, Face> known = t.Faces.Where(pair => !frameIds.Take(i).Contains(pair.Key))
                    .OrderByDescending(pair => Similarity(pair.Value.Template, face.Template)).FirstOrDefault();
                if (known.Value != null && Similarity(known.Value.Template, face.Template) >= TrackerSimilarityThreshold)
                {
                    frameIds[i] = known.Key;
                    known.Value.Position = face.Position;
                }
                else
                {
                    frameIds[i] = t.NextId++;
                    t.Faces[frameIds[i]] = face;
                }
            }
            ids = frameIds;
            return FSDKE_OK;
        }

        public static int GetTrackerFacePosition(int tracker, long cameraIdx, long id, ref TFacePosition facePosition)
        {
            if (!trackers.TryGetValue(tracker, out Tracker t) || !t.Faces.TryGetValue(id, out Face face) || face.Position == null)
            {
                return FSDKE_FAILED;
            }
            facePosition = new TFacePosition { xc = face.Position.xc, yc = face.Position.yc, w = face.Position.w };
            return FSDKE_OK;
        }

        public static int SetName(int tracker, long id, string name)
        {
            if (!trackers.TryGetValue(tracker, out Tracker t) || !t.Faces.TryGetValue(id, out Face face))
            {
                return FSDKE_FAILED;
            }
            face.Name = name ?? "";
            return FSDKE_OK;
        }

        public static int GetAllNames(int tracker, long id, out string names, long maxSizeInBytes)
        {
            names = "";
            if (!trackers.TryGetValue(tracker, out Tracker t) || !t.Faces.TryGetValue(id, out Face face) || face.Name.Length >= maxSizeInBytes)
            {
                return FSDKE_FAILED;
            }
            names = face.Name;
            return FSDKE_OK;
        }

        /// <summary>
        /// Locking only checks that the tracker exists in this stub, whereas the real SDK keeps a
        /// locked ID fixed in the tracker's memory until UnlockID is called.
        /// </summary>
        public static int LockID(int tracker, long id) => trackers.ContainsKey(tracker) ? FSDKE_OK : FSDKE_FAILED;

        public static int UnlockID(int tracker, long id) => trackers.ContainsKey(tracker) ? FSDKE_OK : FSDKE_FAILED;

        // Only the named faces are kept: a tracker with none is saved as an empty file.
        public static int SaveTrackerMemoryToFile(int tracker, string fileName)
        {
            if (!trackers.TryGetValue(tracker, out Tracker t))
            {
                return FSDKE_FAILED;
            }
            try
            {
                using (BinaryWriter writer = new BinaryWriter(File.Create(fileName)))
                {
                    foreach (KeyValuePair<long, Face> pair in t.Faces.Where(pair => pair.Value.Name.Length > 0))
                    {
                        writer.Write(pair.Key);
                        writer.Write(pair.Value.Name);
                        writer.Write(pair.Value.Template);
                    }
                }
                return FSDKE_OK;
            }
            catch (Exception)
            {
                return FSDKE_FAILED;
            }
        }

        public static int LoadTrackerMemoryFromFile(ref int tracker, string fileName)
        {
            Tracker t = new Tracker();
            try
            {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(fileName)))
                {
                    while (reader.BaseStream.Position < reader.BaseStream.Length)
                    {
                        long id = reader.ReadInt64();
                        t.Faces[id] = new Face { Name = reader.ReadString(), Template = reader.ReadBytes(TemplateSize) };
                        t.NextId = Math.Max(t.NextId, id + 1);
                    }
                }
            }
            catch (Exception)
            {
                return FSDKE_FAILED;
            }
            tracker = NewHandle();
            trackers[tracker] = t;
            return FSDKE_OK;
        }
    }
}
