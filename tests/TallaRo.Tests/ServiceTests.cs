/*
 * Runs the service end to end. A loopback TCP listener plays Galdevio and an HttpListener receives
 * the posts, each served by its own background thread. Every post is queued as "path authorization
 * body". polls counts TCP connections, and status sets the HTTP reply code. RunService writes the
 * config, starts the service, waits for a second poll, stops the service and returns the event
 * log. Each test gets a new instance, so the constructor resets LogData and Dispose closes both
 * listeners.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace TallaRo.Tests
{
    public class ServiceTests : IDisposable
    {
        /// <summary>
        /// Exposes Service1's protected start and stop handlers so a test can call them directly.
        /// </summary>
        class TestService : Service1
        {
            public void Start()
            {
                OnStart(null);
            }

            public void End()
            {
                OnStop();
            }
        }

        /// <summary>
        /// Port 0 lets the OS choose a free port, which is read later from LocalEndpoint.
        /// </summary>
        readonly TcpListener galdevio = new TcpListener(IPAddress.Loopback, 0);
        readonly HttpListener cloud = new HttpListener();
        readonly ConcurrentQueue<string> posts = new ConcurrentQueue<string>();
        int polls;
        int status = 200;
        int cloudPort;

        public ServiceTests()
        {
            Files.NewLogData();
            galdevio.Start();
            // HttpListener needs a fixed prefix, so a port is found by binding a throwaway
            // listener and releasing it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            cloudPort = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            cloud.Prefixes.Add("http://127.0.0.1:" + cloudPort + "/");
            cloud.Start();
            new Thread(ServeGaldevio) { IsBackground = true }.Start();
            new Thread(ServeCloud) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            // Closing the listeners makes AcceptTcpClient and GetContext throw, which ends both
            // serving threads through their catch blocks.
            galdevio.Stop();
            cloud.Close();
        }

        // Sends the records on the first poll with the right key, none after it.
        void ServeGaldevio()
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = galdevio.AcceptTcpClient())
                    using (StreamReader reader = new StreamReader(client.GetStream()))
                    {
                        // Only the first connection gets records. A second connection therefore
                        // means the first poll, with all its posts, has finished, because polls
                        // run one after another.
                        bool first = Interlocked.Increment(ref polls) == 1;
                        if (reader.ReadLine() == "KEY" && first)
                        {
                            // Four lines. ODD is not a known type, so it goes only to the event
                            // log. Disposing the client at the end of the block closes the stream,
                            // and the service's ReadLine then returns null.
                            byte[] records = Encoding.UTF8.GetBytes("SALE,1,20\nTOTAL,1,900\nTANK,2,3000\nODD,9\n");
                            client.GetStream().Write(records, 0, records.Length);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        void ServeCloud()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = cloud.GetContext();
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    posts.Enqueue(context.Request.Url.AbsolutePath + " " + context.Request.Headers["Authorization"] + " " + body);
                    // Read on each request, so setting status before RunService affects every
                    // post.
                    context.Response.StatusCode = status;
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        // Writes Config.xml with both log permits set to logPermit, then runs the service until
        // Galdevio has been polled twice, so the first poll is done.
        string RunService(string logPermit)
        {
            // Values are taken by position: the URI; the sale, total and tank paths and the token;
            // the IP, port and key; a 5000 ms post timeout and a 50 ms poll interval; then both
            // permits.
            Files.WriteConfig("<ServerInfo u='http://127.0.0.1:" + cloudPort + "' />"
                + "<ApiInfo s='/sale' o='/total' k='/tank' t='TOKEN' />"
                + "<GaldevioInfo i='127.0.0.1' p='" + ((IPEndPoint)galdevio.LocalEndpoint).Port + "' k='KEY' />"
                + "<TimeOutInfor p='5000' s='50' /><HaveLogPermit t='" + logPermit + "' h='" + logPermit + "' />");
            TestService service = new TestService();
            service.Start();
            // The deadline stops a service that never polls twice from hanging the test.
            DateTime deadline = DateTime.Now.AddSeconds(20);
            while (polls < 2 && DateTime.Now < deadline)
            {
                Thread.Sleep(20);
            }
            service.End();
            return Files.Read("TxtEventLog.dat");
        }

        [Fact]
        public void RecordsArePostedAndKeptUntilStop()
        {
            string events = RunService("1");
            // The posts arrive in record order, and ODD is never posted.
            Assert.Equal(new[] { "/sale Bearer TOKEN SALE,1,20", "/total Bearer TOKEN TOTAL,1,900", "/tank Bearer TOKEN TANK,2,3000" }, posts.ToArray());
            Assert.Equal("SALE,1,20;", Files.Read("TxtUnitLog.dat"));
            Assert.Equal("TOTAL,1,900;", Files.Read("TxtTotalLog.dat"));
            Assert.Equal("TANK,2,3000;", Files.Read("TxtTankLog.dat"));
            Assert.Contains("ODD,9", events);
            // No new connection during 200 ms after End shows that the worker has stopped.
            int pollsAtStop = polls;
            Thread.Sleep(200);
            Assert.Equal(pollsAtStop, polls);
        }

        [Fact]
        public void RefusedPostIsLoggedWithItsPathAndUnpermittedLogsStayEmpty()
        {
            // Every post now gets 401, which the service sees as a thrown WebException.
            status = 401;
            string events = RunService("0");
            Assert.Contains("Post failed: /tank", events);
            Assert.Contains("401", events);
            // With the permit at "0", no data log file is written even though LogData exists.
            Assert.False(File.Exists(Path.Combine(Files.LogData, "TxtUnitLog.dat")));
        }
    }
}
