using System;
using System.Windows.Forms;
using System.IO;

namespace AppCommon.Log
{
    /// <summary>
    /// Appends the service's events, one line each, to LogData\TxtEventLog.dat beside the
    /// executable. All errors are swallowed, so every call is best effort.
    /// </summary>
    public class EventTextLog
    {
        private string agasdir;
        private string fileNameEventLog;
        /// <summary>
        /// Static, so instances that write the same file do it one at a time.
        /// </summary>
        private static readonly object _lock = new object();

        public EventTextLog()
        {
            try
            {
                agasdir = Application.StartupPath + @"\LogData";
                fileNameEventLog = agasdir + @"\TxtEventLog.dat";
            }
            catch
            {
            }
        }
        public void WriteToEventLog(string Description)
        {
            try
            {
                lock (_lock)
                {
                    // If LogData is missing, the event is dropped. The directory is never created
                    // here.
                    if (Directory.Exists(agasdir))
                    {
                        StreamWriter writer = new StreamWriter(fileNameEventLog, true);
                        writer.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + Description);

                        writer.Flush();
                        writer.Close();
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
