/*
 * Starts one instance of the site for the test collection and gives tests browsers and SQL access
 * to that site's database. The constructor copies the content, picks a port, launches run.sh under
 * setsid and polls a sign-in stub until it answers OK. If run.sh exits first, or the deadline
 * passes, the constructor disposes the fixture and throws. Dispose signals the whole process
 * group, first TERM and then KILL, and deletes the copied folder.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using FT.GenericBL;
using Xunit;

namespace BidEntry.Tests
{
    /// <summary>
    /// Every test class marked [Collection("Site")] shares this one SiteFixture, so xUnit starts
    /// the site once for them all and does not run those classes in parallel with each other.
    /// </summary>
    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<SiteFixture> { }

    // One running site for all job tests: a copy of the web content in a temp folder, served by
    // run.sh on a free port with its own fresh App_Data/ipo.db; stopped (process group) on dispose.
    public class SiteFixture : IDisposable
    {
        /// <summary>
        /// These are top-level names under the repository root; a name that is neither a folder nor
        /// a file is skipped.
        /// </summary>
        static readonly string[] Content = { "bin", "IPO", "UserControls", "Scripts", "Files", "stubs", "web.config", "Global.asax" };

        public string Root { get; }
        public string BaseUrl { get; }
        /// <summary>
        /// The fixture never creates this file; Scalar and Rows open whatever the started site has
        /// at this path.
        /// </summary>
        public string DbConString { get { return "Data Source=" + Path.Combine(Root, "App_Data", "ipo.db"); } }
        /// <summary>
        /// Measured from the start of the constructor, so it includes copying the content as well
        /// as waiting for the site.
        /// </summary>
        public TimeSpan StartTime { get; }
        readonly Process run;

        public SiteFixture()
        {
            var watch = Stopwatch.StartNew();
            string repo = TestDatabase.RepoRoot;
            Root = Path.Combine(Path.GetTempPath(), "ipo-site-" + Guid.NewGuid().ToString("N"));
            foreach (string name in Content)
            {
                string from = Path.Combine(repo, name);
                if (Directory.Exists(from)) CopyDir(from, Path.Combine(Root, name));
                else if (File.Exists(from)) { Directory.CreateDirectory(Root); File.Copy(from, Path.Combine(Root, name)); }
            }
            int port = FreePort();
            // Ends with a slash, so callers append paths like "IPO/..." without a leading slash.
            BaseUrl = "http://127.0.0.1:" + port + "/";
            // setsid: run.sh leads its own process group, so that nginx and the FastCGI server stop with it.
            var info = new ProcessStartInfo("setsid", string.Format("bash -c \"exec ./run.sh {0} '{1}' > '{1}/run.log' 2>&1\"", port, Root))
            { WorkingDirectory = repo, UseShellExecute = false };
            // Removes variables that start with MSBUILD or VSTEST, in any case, so run.sh does not
            // inherit them. The keys are copied with ToList first because the collection is
            // changed inside the loop.
            foreach (string key in info.EnvironmentVariables.Keys.Cast<string>().ToList())
                if (key.StartsWith("MSBUILD", StringComparison.OrdinalIgnoreCase) || key.StartsWith("VSTEST", StringComparison.OrdinalIgnoreCase))
                    info.EnvironmentVariables.Remove(key);
            run = Process.Start(info);
            // A constructor that throws returns no object for anyone else to dispose, so Dispose
            // runs here to stop the process group and remove Root.
            try { WaitUntilUp(); }
            catch { Dispose(); throw; }
            StartTime = watch.Elapsed;
        }

        public Browser NewBrowser() { return new Browser(BaseUrl); }

        // The site's database, the values bound to @p0, @p1, ...: the statement's first value (an
        // UPDATE runs and gives null), or its rows.
        public object Scalar(string sql, params object[] values) { return DataAccess.GetValue(DbConString, sql, values); }
        public DataTable Rows(string sql, params object[] values) { return DataAccess.GetTable(DbConString, sql, values); }

        void WaitUntilUp()
        {
            // Each request may take up to 60 s, so the last attempt can finish up to about a
            // minute after the three-minute deadline.
            var deadline = DateTime.UtcNow.AddMinutes(3);
            using (var http = new HttpClient { Timeout = TimeSpan.FromSeconds(60) })
                while (true)
                {
                    if (run.HasExited) throw new Exception("run.sh exited with " + run.ExitCode + ":\n" + Logs());
                    try
                    {
                        // Any status other than OK means another try. Connection failures and
                        // request timeouts come out of .Result as AggregateException and also lead
                        // to another try.
                        if (http.GetAsync(BaseUrl + "stubs/SignIn/Login.aspx").Result.StatusCode == HttpStatusCode.OK) return;
                    }
                    catch (AggregateException) { }
                    if (DateTime.UtcNow > deadline) throw new TimeoutException("The site did not answer:\n" + Logs());
                    Thread.Sleep(300);
                }
        }

        public string Logs()
        {
            // The output is run.log plus every *.log file at any depth under .run. Files that do
            // not exist are dropped, and each remaining file is headed by "== " and its path.
            return string.Join("\n", new[] { "run.log" }.Select(f => Path.Combine(Root, f))
                .Concat(Directory.Exists(Path.Combine(Root, ".run")) ? Directory.GetFiles(Path.Combine(Root, ".run"), "*.log", SearchOption.AllDirectories) : new string[0])
                .Where(File.Exists).Select(f => "== " + f + "\n" + File.ReadAllText(f)));
        }

        public void Dispose()
        {
            if (!run.HasExited)
            {
                Signal("TERM");
                if (!run.WaitForExit(15000)) Signal("KILL");
                run.WaitForExit(5000);
            }
            // The group may outlive its leader for a moment: make sure nothing of it is left.
            Signal("KILL");
            try { Directory.Delete(Root, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }

        void Signal(string signal)
        {
            // The negative PID after "--" names the process group whose ID is run.Id. Standard
            // error is redirected so that kill's message about a group that is already gone stays
            // out of the test output.
            using (var kill = Process.Start(new ProcessStartInfo("kill", "-" + signal + " -- -" + run.Id) { UseShellExecute = false, RedirectStandardError = true }))
                kill.WaitForExit();
        }

        static int FreePort()
        {
            for (int i = 0; ; i++)
            {
                var l = new TcpListener(IPAddress.Loopback, 0);
                l.Start();
                int port = ((IPEndPoint)l.LocalEndpoint).Port;
                l.Stop();
                // A port is accepted only if the next port up is also free; the 65535 check keeps
                // port+1 in range. From the 52nd try (i = 51) on, the port is returned whatever
                // its neighbour.
                if (port < 65535 && IsFree(port + 1) || i > 50) return port;
            }
        }

        static bool IsFree(int port)
        {
            try { var l = new TcpListener(IPAddress.Loopback, port); l.Start(); l.Stop(); return true; }
            catch (SocketException) { return false; }
        }

        static void CopyDir(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
            foreach (string d in Directory.GetDirectories(from))
                if (Path.GetFileName(d) != "obj") CopyDir(d, Path.Combine(to, Path.GetFileName(d)));
        }
    }
}
