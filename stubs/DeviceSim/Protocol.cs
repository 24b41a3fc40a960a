// DeviceSim, the device stand-in for TeldaVik (see shared/DEVICE.md): not part of TeldaVik and not a
// real device's software. This file holds the protocol as the program's code writes and reads it:
//   read:  EOT '1' '1' a1 a2 ENQ                  -> STX a1 a2 value ETX BCC, or EOT for an unknown address
//   write: EOT '1' '1' STX a1 a2 value ETX BCC    -> ACK, or NAK (bad BCC, unknown address, not a number)
// BCC is the XOR of every byte after STX up to and including ETX.
using System;
using System.Collections.Generic;
using System.Text;

namespace DeviceSim
{
    static class Ctl
    {
        public const byte STX = 0x02, ETX = 0x03, EOT = 0x04, ENQ = 0x05, ACK = 0x06, NAK = 0x15;

        static readonly Dictionary<byte, string> Names = new Dictionary<byte, string>
        {
            [0x00] = "NUL", [0x01] = "SOH", [0x02] = "STX", [0x03] = "ETX", [0x04] = "EOT", [0x05] = "ENQ",
            [0x06] = "ACK", [0x07] = "BEL", [0x08] = "BS", [0x09] = "TAB", [0x0A] = "LF", [0x0D] = "CR",
            [0x15] = "NAK", [0x7F] = "DEL",
        };

        /// <summary>Bytes as readable text: printable ASCII as it is, the rest as &lt;EOT&gt; or &lt;0x8F&gt;.</summary>
        public static string Show(IEnumerable<byte> bytes)
        {
            var sb = new StringBuilder();
            foreach (byte b in bytes) sb.Append(Show(b));
            return sb.ToString();
        }

        public static string Show(byte b)
        {
            if (b >= 0x20 && b < 0x7F) return ((char)b).ToString();
            return Names.TryGetValue(b, out var n) ? "<" + n + ">" : $"<0x{b:X2}>";
        }

        public static byte Xor(IEnumerable<byte> bytes)
        {
            byte x = 0;
            foreach (byte b in bytes) x ^= b;
            return x;
        }
    }

    sealed class Frame
    {
        public bool IsWrite;
        public string Address = "";
        public byte[] Value = Array.Empty<byte>();
        public byte Bcc;
        public byte[] Raw = Array.Empty<byte>();

        /// <summary>The BCC a write should carry: XOR from a1 through ETX.</summary>
        public byte ExpectedBcc()
        {
            var bytes = new List<byte> { (byte)Address[0], (byte)Address[1] };
            bytes.AddRange(Value);
            bytes.Add(Ctl.ETX);
            return Ctl.Xor(bytes);
        }

        public string ValueText => Encoding.Latin1.GetString(Value);
    }

    /// <summary>Cuts the incoming byte stream into frames. Bytes outside a frame are collected as
    /// junk; a new EOT outside a write's value/BCC starts over.</summary>
    sealed class FrameParser
    {
        enum S { Idle, One1, One2, Head, ReadA2, ReadEnq, WriteA1, WriteA2, WriteValue, WriteBcc }

        S state = S.Idle;
        readonly List<byte> raw = new List<byte>();
        readonly List<byte> value = new List<byte>();
        readonly List<byte> junk = new List<byte>();
        byte a1, a2;
        const int MaxValue = 256;

        public bool InFrame => state != S.Idle;

        /// <summary>Bytes dropped since the last call (not part of any frame), or null.</summary>
        public byte[]? TakeJunk()
        {
            if (junk.Count == 0) return null;
            var j = junk.ToArray();
            junk.Clear();
            return j;
        }

        /// <summary>Drops a frame left unfinished (called when the line has been quiet too long).</summary>
        public byte[]? Abandon()
        {
            if (state == S.Idle) return null;
            var r = raw.ToArray();
            Reset();
            return r;
        }

        void Reset()
        {
            state = S.Idle;
            raw.Clear();
            value.Clear();
        }

        void Restart()
        {
            // An EOT where a frame's byte was due: what came so far is junk, the EOT starts anew.
            junk.AddRange(raw);
            Reset();
            state = S.One1;
            raw.Add(Ctl.EOT);
        }

        void Fail(byte b)
        {
            junk.AddRange(raw);
            junk.Add(b);
            Reset();
        }

        public Frame? Feed(byte b)
        {
            switch (state)
            {
                case S.Idle:
                    if (b == Ctl.EOT) { raw.Add(b); state = S.One1; }
                    else junk.Add(b);
                    return null;
                case S.One1:
                case S.One2:
                    if (b == (byte)'1') { raw.Add(b); state = state == S.One1 ? S.One2 : S.Head; }
                    else if (b == Ctl.EOT) Restart();
                    else Fail(b);
                    return null;
                case S.Head:
                    raw.Add(b);
                    if (b == Ctl.STX) state = S.WriteA1;
                    else if (b == Ctl.EOT) { raw.RemoveAt(raw.Count - 1); Restart(); }
                    else { a1 = b; state = S.ReadA2; }
                    return null;
                case S.ReadA2:
                    if (b == Ctl.EOT) { Restart(); return null; }
                    raw.Add(b); a2 = b; state = S.ReadEnq;
                    return null;
                case S.ReadEnq:
                    if (b == Ctl.ENQ)
                    {
                        raw.Add(b);
                        var f = new Frame { IsWrite = false, Address = Addr(), Raw = raw.ToArray() };
                        Reset();
                        return f;
                    }
                    if (b == Ctl.EOT) Restart();
                    else Fail(b);
                    return null;
                case S.WriteA1:
                    if (b == Ctl.EOT) { Restart(); return null; }
                    raw.Add(b); a1 = b; state = S.WriteA2;
                    return null;
                case S.WriteA2:
                    if (b == Ctl.EOT) { Restart(); return null; }
                    raw.Add(b); a2 = b; state = S.WriteValue;
                    return null;
                case S.WriteValue:
                    if (b == Ctl.EOT) { Restart(); return null; }
                    raw.Add(b);
                    if (b == Ctl.ETX) state = S.WriteBcc;
                    else if (value.Count >= MaxValue) { Fail(b); }
                    else value.Add(b);
                    return null;
                case S.WriteBcc:
                {
                    // Any byte is a BCC, EOT included.
                    raw.Add(b);
                    var f = new Frame { IsWrite = true, Address = Addr(), Value = value.ToArray(), Bcc = b, Raw = raw.ToArray() };
                    Reset();
                    return f;
                }
            }
            return null;
        }

        string Addr() => Encoding.Latin1.GetString(new[] { a1, a2 });
    }

    /// <summary>Answers frames from the register table, the commands and the live values.</summary>
    sealed class Responder
    {
        readonly DeviceProfile dev;
        readonly RegisterTable table;
        readonly LiveValues live;
        readonly string list;
        readonly string? statePath;
        readonly string templateName;
        string speed = "0";

        public Responder(DeviceProfile dev, RegisterTable table, LiveValues live, string list, string? statePath, string templateName)
        {
            this.dev = dev;
            this.table = table;
            this.live = live;
            this.list = list;
            this.statePath = statePath;
            this.templateName = templateName;
        }

        static byte[] Single(byte b) => new[] { b };

        static byte[] Answer(string address, string value)
        {
            var body = new List<byte>();
            body.AddRange(Encoding.Latin1.GetBytes(address));
            body.AddRange(Encoding.Latin1.GetBytes(value));
            body.Add(Ctl.ETX);
            var bytes = new List<byte> { Ctl.STX };
            bytes.AddRange(body);
            bytes.Add(Ctl.Xor(body));
            return bytes.ToArray();
        }

        string Desc(string address)
        {
            var r = table.Get(address);
            return r == null ? "" : " \"" + r.Description + "\"";
        }

        public byte[] Handle(Frame f, out string note)
        {
            return f.IsWrite ? HandleWrite(f, out note) : HandleRead(f, out note);
        }

        byte[] HandleRead(Frame f, out string note)
        {
            string a = f.Address;
            switch (a)
            {
                case "98":
                    note = "read 98 identity -> " + dev.Identity;
                    return Answer(a, dev.Identity);
                case "99":
                    note = "read 99 software version -> " + dev.Version;
                    return Answer(a, dev.Version);
                case "9a":
                    note = $"read 9a register list ({table.Entries.Count} entries, {list.Length} characters)";
                    return Answer(a, list);
            }
            if (live.IsLive(a))
            {
                string v = live.Read(a, out string how);
                note = $"read {a} -> {v}: {how}";
                return Answer(a, v);
            }
            if (table.Has(a))
            {
                string v = table.Value(a);
                note = $"read {a}{Desc(a)} -> {v}";
                return Answer(a, v);
            }
            note = $"read {a}: unknown address -> EOT";
            return Single(Ctl.EOT);
        }

        byte[] HandleWrite(Frame f, out string note)
        {
            string a = f.Address;
            byte want = f.ExpectedBcc();
            if (f.Bcc != want)
            {
                note = $"write {a} \"{Ctl.Show(f.Value)}\": BCC 0x{f.Bcc:X2} does not fit (0x{want:X2}) -> NAK";
                return Single(Ctl.NAK);
            }
            string text = f.ValueText;
            switch (a)
            {
                case "91":
                    speed = text;
                    note = $"command 91 serial speed {text} (a pty has no speed: accepted) -> ACK";
                    return Single(Ctl.ACK);
                case "67":
                    note = "command 67 (sent after every write) -> ACK";
                    return Single(Ctl.ACK);
                case "68":
                    if (statePath == null)
                    {
                        note = "command 68 store (no --state FILE: kept until the simulator ends) -> ACK";
                        return Single(Ctl.ACK);
                    }
                    try
                    {
                        table.SaveState(statePath, dev.Name, templateName);
                        note = $"command 68 store: table written to {statePath} -> ACK";
                        return Single(Ctl.ACK);
                    }
                    catch (Exception ex)
                    {
                        note = $"command 68 store: cannot write {statePath}: {ex.Message} -> NAK";
                        return Single(Ctl.NAK);
                    }
                case "08":
                    note = $"command 08 value {text} (no effect here) -> ACK";
                    return Single(Ctl.ACK);
            }
            if (live.IsLive(a) && !table.Has(a))
            {
                note = $"write {a} \"{text}\": a live value, read only -> NAK";
                return Single(Ctl.NAK);
            }
            if (!table.Has(a))
            {
                note = $"write {a} \"{text}\": unknown address -> NAK";
                return Single(Ctl.NAK);
            }
            if (!RegisterTable.TryNormalise(text, out string n))
            {
                note = $"write {a}{Desc(a)} \"{Ctl.Show(f.Value)}\": not a decimal number -> NAK";
                return Single(Ctl.NAK);
            }
            string old = table.Value(a);
            table.Set(a, n);
            note = $"write {a}{Desc(a)} = {n} (was {old}) -> ACK";
            return Single(Ctl.ACK);
        }
    }
}
