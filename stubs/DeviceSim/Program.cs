// DeviceSim: the device stand-in for TeldaVik. It is not part of TeldaVik and
// not a real device's software: it plays an A341, A350, FU252 or FU210 on its end of a pseudo-terminal
// so the program can be used and tested without the device. Users and tests start it the same way,
// normally through stubs/device.sh, which makes the pty pair with socat.
//
//   dotnet DeviceSim.dll DEVICE PTY [--old-firmware] [--state FILE]
//
// DEVICE is A341, A350, FU252 or FU210; PTY the simulator's end of the pty pair. The register table
// comes from the program's own template for the device (src/a341_clean.xml, a350_clean.xml,
// fu252_clean.xml, fu210_clean_new.xml, with --old-firmware fu210_clean.xml), found by walking up
// from this program's folder or the current folder to a folder "src" that holds it. Each frame
// received and its answer are printed on stdout; "ready on PTY" is printed once it listens.
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;

namespace DeviceSim
{
    static class Program
    {
        static int Main(string[] args)
        {
            string? statePath = null;
            bool oldFirmware = false;
            var positional = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--old-firmware") oldFirmware = true;
                else if (args[i] == "--state" && i + 1 < args.Length) statePath = args[++i];
                else positional.Add(args[i]);
            }
            DeviceProfile? dev = positional.Count == 2 ? DeviceProfile.For(positional[0], oldFirmware) : null;
            if (dev == null)
            {
                Console.Error.WriteLine("usage: DeviceSim DEVICE PTY [--old-firmware] [--state FILE]   (DEVICE: A341, A350, FU252 or FU210)");
                return 2;
            }
            string ptyPath = positional[1];

            string? templatePath = FindTemplate(dev.TemplateFile);
            if (templatePath == null)
            {
                Console.Error.WriteLine($"cannot find src/{dev.TemplateFile} above {AppContext.BaseDirectory} or {Environment.CurrentDirectory}");
                return 2;
            }
            RegisterTable table = RegisterTable.Load(templatePath);
            Log($"DeviceSim: {dev.Name} (identity {dev.Identity}, software {dev.Version}), template {templatePath}: {table.Entries.Count} registers");
            if (statePath != null)
            {
                if (File.Exists(statePath))
                    Log($"state file {statePath}: {table.LoadState(statePath)} kept values loaded");
                else
                    Log($"state file {statePath} does not exist yet: template values");
            }

            var responder = new Responder(dev, table, new LiveValues(dev, table), statePath);
            try
            {
                using var pty = new Pty(ptyPath);
                Log("ready on " + ptyPath);
                Serve(pty, responder);
                return 0;
            }
            catch (PtyClosedException ex)
            {
                Log("stopped: " + ex.Message);
                return 1;
            }
            finally
            {
                FlushLog();
            }
        }

        static void Serve(Pty pty, Responder responder)
        {
            var parser = new FrameParser();
            var buffer = new byte[4096];
            while (true)
            {
                int n = pty.Read(buffer);
                for (int i = 0; i < n; i++)
                {
                    Frame? f = parser.Feed(buffer[i]);
                    if (f == null) continue;
                    byte[] answer = responder.Handle(f, out string note);
                    pty.Write(answer);
                    Log("RX " + ShowFrame(f) + "  TX " + ShowAnswer(answer) + "  | " + note);
                }
            }
        }

        static string ShowFrame(Frame f)
        {
            if (!f.IsWrite) return Ctl.Show(f.Raw);
            // The BCC is a checksum byte: shown in hex rather than as the character it happens to be.
            return Ctl.Show(f.Raw.Take(f.Raw.Length - 1)) + $"<bcc 0x{f.Bcc:X2}>";
        }

        static string ShowAnswer(byte[] a)
        {
            if (a.Length > 1 && a[0] == Ctl.STX)
                return Ctl.Show(a.Take(a.Length - 1)) + $"<bcc 0x{a[^1]:X2}>";
            return Ctl.Show(a);
        }

        // Output goes through a queue and a writer thread, so the protocol never waits on stdout: a
        // caller that reads the "ready" line and then stops reading the pipe does not stall the device
        // (lines beyond the queue's size are dropped; a closed stdout just ends the output).
        static readonly BlockingCollection<string> logQueue = new BlockingCollection<string>(20000);
        static readonly Thread logWriter = StartLogWriter();

        static Thread StartLogWriter()
        {
            var t = new Thread(() =>
            {
                try
                {
                    foreach (string line in logQueue.GetConsumingEnumerable())
                    {
                        Console.Out.WriteLine(line);
                        Console.Out.Flush();
                    }
                }
                catch (IOException) { }
            })
            { IsBackground = true, Name = "stdout" };
            t.Start();
            return t;
        }

        static void Log(string line) => logQueue.TryAdd(line);

        /// <summary>Lets the queued lines out before the process ends (at most a second).</summary>
        static void FlushLog()
        {
            logQueue.CompleteAdding();
            logWriter.Join(1000);
        }

        /// <summary>The first folder "src" holding the file, walking up from this program's folder
        /// and then from the current one.</summary>
        static string? FindTemplate(string file)
        {
            foreach (string startDir in new[] { AppContext.BaseDirectory, Environment.CurrentDirectory })
            {
                for (DirectoryInfo? d = new DirectoryInfo(startDir); d != null; d = d.Parent)
                {
                    string p = Path.Combine(d.FullName, "src", file);
                    if (File.Exists(p)) return p;
                }
            }
            return null;
        }
    }
}
