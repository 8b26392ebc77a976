/*
 * Checks DataTextLog and EventTextLog. Data records are appended to a separate file for each type,
 * each record followed by ";" and no line break. Deleting one file leaves the others. Both logs
 * drop writes when LogData is missing. Each event is one line starting with a timestamp.
 */
using System;
using System.IO;
using AppCommon.Log;
using Xunit;

namespace TallaRo.Tests
{
    public class LogTests
    {
        [Fact]
        public void DataLogsAppendRecordsEndedBySemicolon()
        {
            Files.NewLogData();
            DataTextLog log = new DataTextLog();
            log.WriteToUnitLog("SALE,1");
            log.WriteToUnitLog("SALE,2");
            log.WriteToTankLog("TANK,1");
            Assert.Equal("SALE,1;SALE,2;", Files.Read("TxtUnitLog.dat"));
            Assert.Equal("TANK,1;", Files.Read("TxtTankLog.dat"));
            log.DeleteFileUnitLog();
            Assert.False(File.Exists(Path.Combine(Files.LogData, "TxtUnitLog.dat")));
            Assert.True(File.Exists(Path.Combine(Files.LogData, "TxtTankLog.dat")));
        }

        [Fact]
        public void WithoutLogDataRecordsAndEventsAreDropped()
        {
            Files.NewLogData();
            // Removes the folder just made, so both writers find no LogData. The next assert shows
            // that neither one creates it.
            Directory.Delete(Files.LogData, true);
            new DataTextLog().WriteToTotalLog("TOTAL,1");
            new EventTextLog().WriteToEventLog("lost");
            Assert.False(Directory.Exists(Files.LogData));
        }

        [Fact]
        public void EventLogAppendsOneTimedLineAnEvent()
        {
            Files.NewLogData();
            EventTextLog log = new EventTextLog();
            log.WriteToEventLog("first");
            log.WriteToEventLog("second");
            string[] lines = File.ReadAllLines(Path.Combine(Files.LogData, "TxtEventLog.dat"));
            Assert.Equal(2, lines.Length);
            Assert.EndsWith(" first", lines[0]);
            Assert.EndsWith(" second", lines[1]);
            foreach (string line in lines)
            {
                // The first 19 characters are the "yyyy-MM-dd HH:mm:ss" stamp. It must parse and
                // be less than a minute old.
                Assert.True((DateTime.Now - DateTime.Parse(line.Substring(0, 19))).TotalMinutes < 1);
            }
        }
    }
}
