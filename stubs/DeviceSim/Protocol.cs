// DeviceSim, the device stand-in for TeldaVik: not part of TeldaVik and not a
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

    /// <summary>Cuts the incoming byte stream into frames. Bytes outside a frame are dropped; an EOT
    /// anywhere but in a write's BCC starts a new frame.</summary>
    sealed class FrameParser
    {
        enum S { Idle, One1, One2, Head, ReadA2, ReadEnq, WriteA1, WriteA2, WriteValue, WriteBcc }

        S state = S.Idle;
        readonly List<byte> raw = new List<byte>();
        readonly List<byte> value = new List<byte>();
        byte a1, a2;

        public Frame? Feed(byte b)
        {
            if (b == Ctl.EOT && state != S.WriteBcc)
            {
                raw.Clear();
                value.Clear();
                raw.Add(b);
                state = S.One1;
                return null;
            }
            if (state == S.Idle) return null;
            raw.Add(b);
            switch (state)
            {
                case S.One1: state = b == (byte)'1' ? S.One2 : S.Idle; break;
                case S.One2: state = b == (byte)'1' ? S.Head : S.Idle; break;
                case S.Head:
                    if (b == Ctl.STX) state = S.WriteA1;
                    else { a1 = b; state = S.ReadA2; }
                    break;
                case S.ReadA2: a2 = b; state = S.ReadEnq; break;
                case S.ReadEnq:
                    state = S.Idle;
                    if (b == Ctl.ENQ) return new Frame { IsWrite = false, Address = Addr(), Raw = raw.ToArray() };
                    break;
                case S.WriteA1: a1 = b; state = S.WriteA2; break;
                case S.WriteA2: a2 = b; state = S.WriteValue; break;
                case S.WriteValue:
                    if (b == Ctl.ETX) state = S.WriteBcc;
                    else value.Add(b);
                    break;
                case S.WriteBcc:
                    // Any byte is a BCC, EOT included.
                    state = S.Idle;
                    return new Frame { IsWrite = true, Address = Addr(), Value = value.ToArray(), Bcc = b, Raw = raw.ToArray() };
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

        public Responder(DeviceProfile dev, RegisterTable table, LiveValues live, string? statePath)
        {
            this.dev = dev;
            this.table = table;
            this.live = live;
            this.list = table.BuildList();
            this.statePath = statePath;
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
                    table.SaveState(statePath, dev.Name);
                    note = $"command 68 store: table written to {statePath} -> ACK";
                    return Single(Ctl.ACK);
                case "08":
                    note = $"command 08 value {text} (no effect here) -> ACK";
                    return Single(Ctl.ACK);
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
