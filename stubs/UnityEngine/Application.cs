// Stand-in for Unity's engine: Application, with its persistent data folder and target frame rate.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// The folder named by the environment variable PERSISTENT_DATA_PATH when it is set (read on
        /// every call), else one under the user's local application data. It is created if
        /// missing.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    if (string.IsNullOrEmpty(root))
                    {
                        root = Path.GetTempPath();
                    }
                    path = Path.Combine(root, "UnityStubs", "persistentData");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Kept only: the stand-in's frames run at a fixed simulated step whatever this says. -1,
        /// Unity's default, means the platform's own rate.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
    }
}
