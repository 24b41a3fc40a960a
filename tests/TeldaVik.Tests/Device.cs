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

namespace TeldaVik.Tests
{
    static class Session
    {
        /// <summary>Form1 connected to dev through its port box and Connect button.</summary>
        public static Form1 Connect(Device dev)
        {
            Form1 form = Ui.Start();
            System.Windows.Forms.Application.DoEvents();
            Ui.Get<System.Windows.Forms.ComboBox>(form, "portNumberComboBox").Text = dev.Port;
            var msgs = Ui.Dialogs(() => Ui.Get<System.Windows.Forms.Button>(form, "connect_Btn").PerformClick());
            Xunit.Assert.Empty(msgs);
            return form;
        }

        /// <summary>Connected and loaded through the "load data" menu.</summary>
        public static Form1 Load(Device dev)
        {
            Form1 form = Connect(dev);
            var msgs = Ui.Dialogs(() => { Ui.Menu(form, "loadDataToolStripMenuItem").PerformClick(); Ui.WaitLoaded(form); });
            Xunit.Assert.Empty(msgs);
            return form;
        }

        /// <summary>Register writes the device accepted, in order: (address, description, value).</summary>
        public static List<Tuple<string, string, long>> Writes(Device dev)
        {
            var rx = new System.Text.RegularExpressions.Regex("\\| write (..) \"(.*)\" = (-?\\d+) \\(was .*\\) -> ACK");
            return dev.Output.Select(l => rx.Match(l)).Where(m => m.Success)
                .Select(m => Tuple.Create(m.Groups[1].Value, m.Groups[2].Value, long.Parse(m.Groups[3].Value))).ToList();
        }

        /// <summary>Last value written to the register with this description (the first one of that name unless last).</summary>
        public static long Written(Device dev, string desc)
        {
            return Writes(dev).Last(w => w.Item2 == desc).Item3;
        }

        /// <summary>Value column of the register grid for a description.</summary>
        public static string Grid(Form1 form, string desc)
        {
            var grid = Ui.Get<System.Windows.Forms.DataGridView>(form, "editGrid");
            return grid.Rows.Cast<System.Windows.Forms.DataGridViewRow>().First(r => (string)r.Cells[1].Value == desc).Cells[2].Value?.ToString();
        }
    }
}
