using System.IO;
using UnityEngine;

namespace QuariRen.Utility
{
    /// <summary>
    /// Saves what the screen shows as a PNG file in the app's data folder and returns its path.
    /// </summary>
    public static class ScreenCaptureHelper
    {
        public static string Capture(string fileName)
        {
            ScreenCapture.CaptureScreenshot(fileName);
            return Path.Combine(Application.persistentDataPath, fileName);
        }
    }
}
