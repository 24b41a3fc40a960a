// DeviceSim: the device stand-in for TeldaVik (see shared/DEVICE.md). It is not part of TeldaVik and
// not a real device's software: it plays an A341, A350, FU252 or FU210 on its end of a pseudo-terminal
// so the program can be used and tested without the device. Users and tests start it the same way,
// normally through stubs/device.sh, which makes the pty pair with socat.
//
//   dotnet DeviceSim.dll DEVICE PTY [--old-firmware] [--state FILE] [--templates DIR]
//   dotnet DeviceSim.dll DEVICE --list [...]     (prints the "9a" register list and exits)
//
// DEVICE is A341, A350, FU252 or FU210; PTY the simulator's end of the pty pair. The register table
// comes from the program's own template for the device (src/a341_clean.xml, a350_clean.xml,
// fu252_clean.xml, fu210_clean_new.xml, with --old-firmware fu210_clean.xml), found by walking up
// from this program's folder or the current folder to a folder "src" that holds it, or in
// --templates DIR / $DEVICESIM_TEMPLATES. Each frame received and its answer are printed on stdout;
// "ready on PTY" is printed once it listens.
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
        const string Usage =
            "usage: DeviceSim DEVICE PTY [--old-firmware] [--state FILE] [--templates DIR]\n" +
            "  DEVICE      A341, A350, FU252 or FU210\n" +
            "  PTY         the simulator's end of the pty pair (stubs/device.sh makes it with socat)\n" +
            "  --old-firmware  FU210 with old software (ZU21001B, template fu210_clean.xml)\n" +
            "  --state FILE    values stored by a \"68\" command are written here and loaded at start\n" +
            "  --templates DIR folder holding the template XMLs (default: the program's src/ folder,\n" +
            "                  found upwards from here; or $DEVICESIM_TEMPLATES)\n" +
            "  --list          print the register list a \"9a\" read answers, and the table, then exit\n";

        static int Main(string[] args)
        {
            string? device = null, ptyPath = null, statePath = null, templatesDir = null;
            bool oldFirmware = false, listOnly = false;
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i];
                if (a == "--old-firmware") oldFirmware = true;
                else if (a == "--list") listOnly = true;
                else if (a == "--state" && i + 1 < args.Length) statePath = args[++i];
                else if (a == "--templates" && i + 1 < args.Length) templatesDir = args[++i];
                else if (a == "-h" || a == "--help") { Console.Write(Usage); return 0; }
                else if (a.StartsWith("--", StringComparison.Ordinal)) { Console.Error.Write("unknown option " + a + "\n" + Usage); return 2; }
                else if (device == null) device = a;
                else if (ptyPath == null) ptyPath = a;
                else { Console.Error.Write("too many arguments\n" + Usage); return 2; }
            }
            if (device == null || (ptyPath == null && !listOnly)) { Console.Error.Write(Usage); return 2; }

            DeviceProfile dev;
            try { dev = DeviceProfile.For(device, oldFirmware); }
            catch (ArgumentException ex) { Console.Error.WriteLine(ex.Message); return 2; }
            if (oldFirmware && dev.Kind != DeviceKind.FU210)
                Console.Error.WriteLine("note: --old-firmware only changes the FU210");

            templatesDir ??= Environment.GetEnvironmentVariable("DEVICESIM_TEMPLATES");
            string? templatePath = FindTemplate(dev.TemplateFile, templatesDir, out List<string> looked);
            if (templatePath == null)
            {
                Console.Error.WriteLine($"cannot find the template {dev.TemplateFile}; looked in:");
                foreach (var l in looked) Console.Error.WriteLine("  " + l);
                return 2;
            }

            RegisterTable table;
            try { table = RegisterTable.Load(templatePath); }
            catch (Exception ex) { Console.Error.WriteLine("cannot load " + templatePath + ": " + ex.Message); return 2; }

            var notes = new List<string>();
            if (statePath != null) table.LoadState(statePath, dev.Name, notes);

            string list = table.BuildList();
            List<string> problems = table.CheckList(list);

            Log($"DeviceSim: {dev.Name} (identity {dev.Identity}, software {dev.Version}), template {templatePath}: {table.Entries.Count} registers");
            foreach (var n in notes) Log(n);
            foreach (var w in table.Warnings) Log("warning: " + w);
            foreach (var p in problems) Log("warning: register list: " + p);
            if (problems.Count == 0) Log($"register list: {list.Length} characters, parses back to the template's {table.Entries.Count} addresses");
            foreach (string la in dev.LiveAddresses)
                if (table.Has(la)) Log($"warning: live address {la} is also a template register; reads answer the live value");
            foreach (string ca in new[] { "08", "67", "68", "91", "98", "99", "9a" })
                if (table.Has(ca)) Log($"warning: command address {ca} is also a template register; the command wins");

            if (listOnly)
            {
                FlushLog();
                Console.Out.WriteLine(list);
                foreach (var r in table.Entries)
                    Console.Out.WriteLine($"{r.Address}\t{table.Value(r.Address)}\t{r.Category}\t\"{r.Description}\"");
                return problems.Count == 0 ? 0 : 1;
            }

            var live = new LiveValues(dev, table);
            var responder = new Responder(dev, table, live, list, statePath, Path.GetFileName(templatePath));

            Pty pty;
            try { pty = new Pty(ptyPath!); }
            catch (Exception ex) { FlushLog(); Console.Error.WriteLine(ex.Message); return 1; }

            Log("ready on " + ptyPath);
            try
            {
                Serve(pty, responder);
            }
            catch (PtyClosedException ex)
            {
                Log("stopped: " + ex.Message);
                return 1;
            }
            finally
            {
                pty.Dispose();
                FlushLog();
            }
            return 0;
        }

        static void Serve(Pty pty, Responder responder)
        {
            var parser = new FrameParser();
            var buffer = new byte[4096];
            DateTime lastByte = DateTime.UtcNow;
            while (true)
            {
                int n = pty.Read(buffer, 500);
                if (n == 0)
                {
                    // A frame left half-sent for a second is dropped, so the next one is read clean.
                    if (parser.InFrame && (DateTime.UtcNow - lastByte).TotalMilliseconds > 1000)
                    {
                        byte[]? part = parser.Abandon();
                        if (part != null) Log("RX " + Ctl.Show(part) + "  (incomplete frame dropped)");
                    }
                    FlushJunk(parser);
                    continue;
                }
                lastByte = DateTime.UtcNow;
                for (int i = 0; i < n; i++)
                {
                    Frame? f = parser.Feed(buffer[i]);
                    if (f == null) continue;
                    FlushJunk(parser);
                    byte[] answer = responder.Handle(f, out string note);
                    pty.Write(answer);
                    Log("RX " + ShowFrame(f) + "  TX " + ShowAnswer(answer) + "  | " + note);
                }
                if (!parser.InFrame) FlushJunk(parser);
            }
        }

        static void FlushJunk(FrameParser parser)
        {
            byte[]? junk = parser.TakeJunk();
            if (junk != null) Log("RX " + Ctl.Show(junk) + "  (not a frame: ignored)");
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
        // test that reads the "ready" line and then stops reading the pipe does not stall the device.
        // When nobody reads, lines beyond the queue's size are dropped (and counted); a closed stdout
        // just ends the output.
        static readonly BlockingCollection<string> logQueue = new BlockingCollection<string>(20000);
        static int dropped;
        static readonly Thread logWriter = StartLogWriter();

        static Thread StartLogWriter()
        {
            var t = new Thread(() =>
            {
                try
                {
                    foreach (string line in logQueue.GetConsumingEnumerable())
                    {
                        int d = Interlocked.Exchange(ref dropped, 0);
                        if (d > 0) Console.Out.WriteLine($"({d} output lines dropped: stdout was not read)");
                        Console.Out.WriteLine(line);
                        Console.Out.Flush();
                    }
                }
                catch (Exception)
                {
                    // stdout closed: keep serving the device without output.
                    foreach (string _ in logQueue.GetConsumingEnumerable()) { }
                }
            })
            { IsBackground = true, Name = "stdout" };
            t.Start();
            return t;
        }

        static void Log(string line)
        {
            if (!logQueue.TryAdd(line)) Interlocked.Increment(ref dropped);
        }

        /// <summary>Lets the queued lines out before the process ends (at most a second).</summary>
        static void FlushLog()
        {
            logQueue.CompleteAdding();
            logWriter.Join(1000);
        }

        /// <summary>--templates DIR (or $DEVICESIM_TEMPLATES) when given; else the first folder "src"
        /// holding the file, walking up from this program's folder and then from the current one.</summary>
        static string? FindTemplate(string file, string? dir, out List<string> looked)
        {
            looked = new List<string>();
            if (!string.IsNullOrEmpty(dir))
            {
                string p = Path.Combine(dir, file);
                looked.Add(p);
                return File.Exists(p) ? Path.GetFullPath(p) : null;
            }
            foreach (string startDir in new[] { AppContext.BaseDirectory, Environment.CurrentDirectory })
            {
                DirectoryInfo? d = new DirectoryInfo(startDir);
                while (d != null)
                {
                    string p = Path.Combine(d.FullName, "src", file);
                    looked.Add(p);
                    if (File.Exists(p)) return p;
                    d = d.Parent;
                }
            }
            return null;
        }
    }
}
