/*
 * Helpers that write Config.xml and reset LogData in the test output folder, which is
 * Application.StartupPath, where the config reader and both logs look.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

// The tests share Config.xml and LogData in the test's output folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TallaRo.Tests
{
    static class Files
    {
        public static readonly string LogData = Path.Combine(Application.StartupPath, "LogData");

        public static void WriteConfig(string body)
        {
            File.WriteAllText(Path.Combine(Application.StartupPath, "Config.xml"), "<Config>" + body + "</Config>");
        }

        /// <summary>
        /// Deletes LogData recursively, then recreates it empty. The logs write only when the
        /// folder exists, and each test starts with no old records.
        /// </summary>
        public static void NewLogData()
        {
            if (Directory.Exists(LogData))
            {
                Directory.Delete(LogData, true);
            }
            Directory.CreateDirectory(LogData);
        }

        public static string Read(string name)
        {
            return File.ReadAllText(Path.Combine(LogData, name));
        }
    }
}
