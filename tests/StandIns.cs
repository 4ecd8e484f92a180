using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Tests
{
    [CollectionDefinition("StandIns")]
    public class StandInsCollection : ICollectionFixture<StandIns>
    {
    }

    /// <summary>
    /// The sample installation (stubs/sample) in a temp folder, the registry hive naming it, and both
    /// stand-ins (SQL Server, platform) running on free ports, which the copied school files point at, for the
    /// tests of the [Collection("StandIns")].
    /// The PASS Controller is a process-wide singleton reading InstPath from the registry, so the
    /// hive is set before any test touches it and stays for the whole test run.
    /// </summary>
    public class StandIns : IDisposable
    {
        public static readonly Guid Frog3School = new Guid("c2b84640-5c5e-45b8-930d-3217f155f88f");
        public static readonly Guid IAmLearningSchool = new Guid("b45dd057-dbbf-4dfc-a04d-62e1d9a5ed0f");
        public static readonly Guid FrogOSSchool = new Guid("b3f0b374-7e98-4dff-aa66-cacd12e36737");

        /// <summary>The temp run folder, deleted on dispose.</summary>
        public string RunDir { get; }

        /// <summary>The installation folder (registry InstPath), ending in '/'.</summary>
        public string InstallPath { get; }

        /// <summary>The platform stand-in's state folder: received extract files under extracts/&lt;guid&gt;/.</summary>
        public string PlatformState { get; }

        readonly string root, bin;
        readonly int sqlPort = FreePort(), httpPort = FreePort(), httpsPort = FreePort();
        Process sql, platform;

        public StandIns()
        {
            string testDir = Path.GetDirectoryName(new Uri(typeof(StandIns).Assembly.CodeBase).LocalPath);
            root = Path.GetFullPath(Path.Combine(testDir, "..", "..", "..", ".."));
            bin = Path.Combine("bin", new DirectoryInfo(testDir).Parent.Name, "net48");
            RunDir = Path.Combine(Path.GetTempPath(), "standins-" + Guid.NewGuid().ToString("N"));
            InstallPath = Path.Combine(RunDir, "install") + "/";
            PlatformState = Path.Combine(RunDir, "platform");

            Directory.CreateDirectory(Path.Combine(InstallPath, "Schools"));
            File.Copy(Path.Combine(root, "stubs", "sample", "settings.xml"), InstallPath + "settings.xml");
            foreach (string school in Directory.GetFiles(Path.Combine(root, "stubs", "sample", "Schools")))
            {
                File.WriteAllText(InstallPath + "Schools/" + Path.GetFileName(school), File.ReadAllText(school)
                    .Replace("127.0.0.1,14330", "127.0.0.1," + sqlPort).Replace("127.0.0.1:8480", "127.0.0.1:" + httpPort).Replace("127.0.0.1:8443", "127.0.0.1:" + httpsPort));
            }
            string registry = Path.Combine(RunDir, "registry");
            string key = Path.Combine(registry, "LocalMachine", "software", "frog", "extractors", "pass");
            Directory.CreateDirectory(key);
            File.WriteAllText(Path.Combine(key, "values.xml"),
                "<values><value name=\"InstPath\" type=\"string\">" + InstallPath + "</value></values>");
            // Mono reads it on the first registry access of the process.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);

            // The platform's https certificate (trust-cert.sh 8443), given to its listener for the port picked here.
            string certs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "httplistener");
            string runCerts = Path.Combine(RunDir, "config", ".mono", "httplistener");
            Directory.CreateDirectory(runCerts);
            File.Copy(Path.Combine(certs, "8443.cer"), Path.Combine(runCerts, httpsPort + ".cer"));
            File.Copy(Path.Combine(certs, "8443.pvk"), Path.Combine(runCerts, httpsPort + ".pvk"));

            StartSql();
            platform = Start("Platform", httpPort, "--port " + httpPort + " --https-port " + httpsPort + " --state \"" + PlatformState
                + "\" --seed \"" + Path.Combine(root, "stubs", "Platform") + "\"");
            WaitFor(httpsPort);
        }

        /// <summary>The file the platform stand-in received for a school, e.g. Received(Frog3School, "throw.xml").</summary>
        public string Received(Guid school, string file)
        {
            return Path.Combine(PlatformState, "extracts", school.ToString(), file);
        }

        /// <summary>Starts the SQL Server stand-in on a fresh copy of the sample database.</summary>
        public void StartSql()
        {
            // SqlClient hands out pooled connections without checking them: drop those to the old process.
            SqlConnection.ClearAllPools();
            if (sql == null)
            {
                sql = Start("SqlServer", sqlPort, "--port " + sqlPort + " --user U --password P --database \"" + Path.Combine(RunDir, "school.db")
                    + "\" --seed \"" + Path.Combine(root, "stubs", "SqlServer", "school.sql") + "\"");
            }
        }

        /// <summary>Stops the SQL Server stand-in, so the next connection fails.</summary>
        public void StopSql()
        {
            Stop(ref sql);
            SqlConnection.ClearAllPools();
        }

        public void Dispose()
        {
            StopSql();
            Stop(ref platform);
            try { Directory.Delete(RunDir, true); } catch (IOException) { }
        }

        Process Start(string name, int port, string arguments)
        {
            string log = Path.Combine(RunDir, name.ToLower() + ".log");
            ProcessStartInfo start = new ProcessStartInfo("/bin/sh", "-c 'exec mono \"" + Path.Combine(root, "stubs", name, bin, name + ".exe")
                + "\" " + arguments + " >> \"" + log + "\" 2>&1'") { UseShellExecute = false };
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(RunDir, "config");
            Process process = Process.Start(start);
            WaitFor(port);
            if (process.HasExited)
            {
                throw new Exception(name + " stand-in stopped: " + File.ReadAllText(log));
            }
            return process;
        }

        static void Stop(ref Process process)
        {
            if (process != null)
            {
                try { process.Kill(); process.WaitForExit(5000); } catch (InvalidOperationException) { }
                process = null;
            }
        }

        static void WaitFor(int port)
        {
            for (int i = 0; i < 150; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port)) return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(200);
                }
            }
            throw new Exception("Nothing listens on 127.0.0.1:" + port);
        }

        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
