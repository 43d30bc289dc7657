using System;
using System.IO;

namespace ZENRATOR.Tests
{
    /// <summary>
    /// A new empty folder under the system's temporary folder.
    /// </summary>
    public static class TempFolder
    {
        public static string Create()
        {
            string path = Path.Combine(Path.GetTempPath(), "zenrator-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
