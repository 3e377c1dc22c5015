// Stand-in for UnityEngine.Application: player settings and the save folder, under the user's config folder as on Linux.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static bool isEditor { get; } = false;
        public static string version { get; } = "1.0";
        public static string companyName { get; } = "TORVEVIK";
        public static string productName { get; } = "PaperPlane";

        /// <summary>Settable so that each test has its own save folder.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(
            Environment.GetEnvironmentVariable("XDG_CONFIG_HOME") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config"),
            "unity3d", companyName, productName);
    }
}
