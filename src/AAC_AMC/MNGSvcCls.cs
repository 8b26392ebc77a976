/*
 * Polls a TCP device on a background thread, passes each line it returns to a local data log
 * chosen by the line's first field, and posts the line to an HTTP endpoint. StartSvc must run
 * first: it reads the config, parses the port and the two millisecond timings, and starts the
 * worker. Stop sets the shared ManualResetEvent, which ends the wait between polls, then joins the
 * worker. Connection, read and post errors are caught and written to the event log, and the loop
 * carries on with the next poll.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AppCommon.Log;
using TallaRo;

namespace AAC_AMC
{
    /// <summary>
    /// The service's work: polls the Galdevio controller over TCP, keeps its records in the data
    /// logs and posts them to the cloud API, from StartSvc until Stop.
    /// </summary>
    public class MNGSvcCls
    {
        #region bien
        private AppConfig appConfig = new AppConfig();
        private DataTextLog dataTextLog = new DataTextLog();
        private EventTextLog eventTextLog = new EventTextLog();
        /// <summary>
        /// Manual reset, so once Stop sets it, it stays set and every later WaitOne returns true at
        /// once.
        /// </summary>
        private ManualResetEvent stopEvent = new ManualResetEvent(false);
        private Thread worker;
        private int galdevioPort;
        /// <summary>
        /// Milliseconds, used for both the request timeout and the read/write timeout of each post.
        /// </summary>
        private int postTimeOut;
        /// <summary>
        /// Milliseconds waited after one poll ends before the next one starts.
        /// </summary>
        private int timePerSend;
        #endregion

        /// <summary>
        /// Reads Config.xml beside the executable. A short element, malformed XML or a missing or
        /// unreadable number throws, so the service fails to start.
        /// </summary>
        public void StartSvc()
        {
            appConfig.ReadInfo(Application.StartupPath);
            galdevioPort = int.Parse(appConfig.strGaldevioPort);
            postTimeOut = int.Parse(appConfig.strPostTimeOut);
            timePerSend = int.Parse(appConfig.strTimePerSend);
            eventTextLog.WriteToEventLog("Service started");
            // Stop leaves the event set, so without this reset a restarted worker would exit after
            // its first poll.
            stopEvent.Reset();
            worker = new Thread(Work);
            // A background thread does not keep the process alive if Stop is never called.
            worker.IsBackground = true;
            worker.Start();
        }

        public void Stop()
        {
            stopEvent.Set();
            // Blocks until the current Poll returns, which can include a TCP connect and one post
            // per record still being read.
            worker.Join();
            eventTextLog.WriteToEventLog("Service stopped");
        }

        private void Work()
        {
            // The first poll runs as soon as the thread starts. WaitOne returns false on timeout,
            // so the loop goes on, and true once stopEvent is set, which ends it. With timePerSend
            // 50, a poll that takes 30 ms starts the next one about 80 ms after the first.
            do
            {
                Poll();
            }
            while (!stopEvent.WaitOne(timePerSend));
        }

        /// <summary>
        /// Sends the key as one line, then takes one record a line until Galdevio closes the
        /// connection.
        /// </summary>
        private void Poll()
        {
            try
            {
                using (TcpClient client = new TcpClient(appConfig.strGaldevioIp, galdevioPort))
                using (NetworkStream stream = client.GetStream())
                using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                {
                    // The newline ends the key as one line for the peer's line reader.
                    byte[] key = Encoding.UTF8.GetBytes(appConfig.strAuthKey + "\n");
                    stream.Write(key, 0, key.Length);
                    string record;
                    // ReadLine returns null only when the peer closes the stream, and that ends
                    // the poll.
                    while ((record = reader.ReadLine()) != null)
                    {
                        // The type is the text before the first comma, so "SALE,1,20" gives
                        // "SALE". A line with no comma is matched whole, and an empty line falls
                        // to default. Matching is case-sensitive.
                        switch (record.Split(',')[0])
                        {
                            case "SALE":
                                Carry(record, dataTextLog.WriteToUnitLog, appConfig.strApiPumpSaleLog);
                                break;
                            case "TOTAL":
                                Carry(record, dataTextLog.WriteToTotalLog, appConfig.strApiPumpTotalLog);
                                break;
                            case "TANK":
                                Carry(record, dataTextLog.WriteToTankLog, appConfig.strApiTankLog);
                                break;
                            default:
                                eventTextLog.WriteToEventLog("Unknown record skipped: " + record);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Records carried before the failure stay logged and posted. The next attempt
                // waits for the usual interval.
                eventTextLog.WriteToEventLog("Galdevio poll failed: " + ex.Message);
            }
        }

        private void Carry(string record, Action<string> writeToLog, string apiPath)
        {
            // Only the exact string "1" enables the local data log. The post below happens either
            // way.
            if (appConfig.strHaveTcpLogPermit == "1")
            {
                writeToLog(record);
            }
            // Posts run one at a time inside the read loop, so a slow endpoint delays reading the
            // next record.
            Post(apiPath, record);
        }

        private void Post(string apiPath, string record)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(appConfig.strUri + apiPath);
                request.Method = "POST";
                request.ContentType = "text/plain; charset=utf-8";
                request.Headers.Add("Authorization", "Bearer " + appConfig.strApiToken);
                request.Timeout = postTimeOut;
                request.ReadWriteTimeout = postTimeOut;
                // The body is the record without its line ending.
                byte[] body = Encoding.UTF8.GetBytes(record);
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
                // GetResponse throws on 4xx and 5xx answers; other answers are checked here.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    int status = (int)response.StatusCode;
                    // Only 200–299 counts as success. Failures are always logged, and successes
                    // only when the HTTP permit is exactly "1".
                    if (status < 200 || status > 299)
                    {
                        eventTextLog.WriteToEventLog("Post failed: " + apiPath + " " + status);
                    }
                    else if (appConfig.strHaveHttpLogPermit == "1")
                    {
                        eventTextLog.WriteToEventLog("Posted: " + apiPath + " " + status);
                    }
                }
            }
            catch (Exception ex)
            {
                // A 4xx or 5xx answer arrives here as a WebException whose message includes the
                // status, such as "(401) Unauthorized". The same happens on timeouts and
                // connection errors.
                eventTextLog.WriteToEventLog("Post failed: " + apiPath + " " + ex.Message);
            }
        }
    }
}
