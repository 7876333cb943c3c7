using System;
using System.IO;

namespace Mars.Common.Tools
{
    public static class IOUtils
    {
        /// <summary>
        /// A new JPEG path in AppInfo.TempDir that no file holds yet.
        /// </summary>
        public static string TempFileNameForCapture()
        {
            Directory.CreateDirectory(AppInfo.TempDir);
            return Path.Combine(AppInfo.TempDir, "capture_" + Guid.NewGuid().ToString("N") + ".jpg");
        }
    }
}
