/*
 * Appends text records, each ended by ";", to four files in a LogData folder beside the
 * executable, and deletes three of them on request. Each write opens its file in append mode,
 * writes, flushes and closes, so the file is created on first use. Writes are silently dropped
 * when the LogData folder is missing, and every exception is swallowed. The file names are static
 * and shared by all instances, while the locks that serialize writes belong to each instance.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace TallaRo
{
    public class DataTextLog
    {
        private string agasdir;
        private string filePath;
        string PrevUnitLog;
        string PrevTotalLog;
        string PrevTankLog;
        long maxsize;
        private readonly object _unitLogLock = new object();
        private readonly object _totalLogLock = new object();
        private readonly object _tankLogLock = new object();
        /// <summary>
        /// These paths are static, so every constructor call reassigns them to the same values for
        /// a given startup folder.
        /// </summary>
        private static string fileNameUnitLog;
        private static string fileNameTotalLog;
        private static string fileNameTankLog;
        private static string fileNameSqlUnitLog;

        public DataTextLog()
        {
            try
            {
                // Application.StartupPath is the executable's folder. The LogData subfolder is
                // never created here, so it has to exist already.
                agasdir = Application.StartupPath + @"\LogData";
                fileNameUnitLog = agasdir + @"\TxtUnitLog.dat";
                fileNameTotalLog = agasdir + @"\TxtTotalLog.dat";
                fileNameTankLog = agasdir + @"\TxtTankLog.dat";
                fileNameSqlUnitLog = agasdir + @"\TxtSqlUnitLog.dat";
                
                filePath = agasdir;
                maxsize = 2000000;
            }
            catch
            {
            }
        }
         public void DeleteFileUnitLog()
        {
            try
            {
                DeleteFile(agasdir, fileNameUnitLog);
            }
            catch (Exception)
            {
            }
        }
        public void DeleteFileTotalLog()
        {
            try
            {
                DeleteFile(agasdir, fileNameTotalLog);
            }
            catch (Exception)
            {
            }
        }
        public void DeleteFileTankLog()
        {
            try
            {
                DeleteFile(agasdir, fileNameTankLog);
            }
            catch (Exception)
            {
            }
        }
        public void DeleteFile(string filePath, string fileName)
        {
            try
            {
                // This checks the folder, not the file. File.Delete does not throw for a file that
                // is absent, so deleting twice is harmless.
                if (Directory.Exists(filePath))
                {
                    File.Delete(fileName);
                }
            }
            catch(Exception)
            {
            }
        }
        public void WriteToUnitLog(string Description)
        {

            try
            {
                lock (_unitLogLock)
                {
                    // If LogData is missing the record is discarded without error, and PrevUnitLog
                    // is not updated.
                    if (Directory.Exists(filePath))
                    {
                        // PrevUnitLog is assigned before the file is opened, so it holds the
                        // description even when the write then fails.
                        PrevUnitLog = Description;
                        StreamWriter writer = new StreamWriter(fileNameUnitLog, true);


                        // No newline is added, so writing "A" and then "B" leaves "A;B;" in the
                        // file.
                        writer.Write(Description +";");

                        writer.Flush();
                        writer.Close();
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        public void WriteToTotalLog(string Description)
        {

            try
            {
                lock (_totalLogLock)
                {
                    if (Directory.Exists(filePath))
                    {
                        StreamWriter writer = new StreamWriter(fileNameTotalLog, true);
                        writer.Write(Description + ";");

                        writer.Flush();
                        writer.Close();
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        public void WriteToTankLog(string Description)
        {

            try
            {
                lock (_tankLogLock)
                {
                    if (Directory.Exists(filePath))
                    {
                        StreamWriter writer = new StreamWriter(fileNameTankLog, true);
                        writer.Write(Description + ";");

                        writer.Flush();
                        writer.Close();
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        public void WriteToSqlUnitLog(string Description)
        {

            try
            {
                // This shares _unitLogLock with the unit log, so unit and SQL unit writes run one at
                // a time, and both set PrevUnitLog.
                lock (_unitLogLock)
                {
                    if (Directory.Exists(filePath))
                    {
                        PrevUnitLog = Description;
                        StreamWriter writer = new StreamWriter(fileNameSqlUnitLog, true);


                        writer.Write(Description + ";");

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
