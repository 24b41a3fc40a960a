// Starts the device stand-in of stubs/ the way the README does (stubs/device.sh DEVICE PORT) and
// keeps the frames it prints, so a test can see what reached the device.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace TeldaVik.Tests
{
    sealed class Device : IDisposable
    {
        public static readonly string Root = FindRoot();
        readonly Process proc;
        readonly List<string> lines = new List<string>();
        public readonly string Port;

        public Device(string device, string port = null, params string[] options)
        {
            Port = port ?? "/tmp/tv_" + device;
            var psi = new ProcessStartInfo("bash", string.Join(" ", new[] { Path.Combine(Root, "stubs", "device.sh"), device, Port }.Concat(options)))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            proc = Process.Start(psi);
            proc.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
            proc.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
            proc.BeginOutputReadLine();
            proc.BeginErrorReadLine();
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!Output.Any(l => l.StartsWith("ready")))
            {
                if (DateTime.Now > end || proc.HasExited)
                    throw new Exception("device stand-in did not start: " + string.Join("\n", Output));
                Thread.Sleep(50);
            }
        }

        public string[] Output
        {
            get { lock (lines) return lines.ToArray(); }
        }

        public void Dispose()
        {
            if (!proc.HasExited)
            {
                Process.Start("kill", "-TERM " + proc.Id).WaitForExit();
                if (!proc.WaitForExit(5000)) proc.Kill();
            }
        }

        static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "device.sh")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            return dir;
        }
    }
}
