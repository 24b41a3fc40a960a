// DeviceSim, the device stand-in for TeldaVik: not part of TeldaVik and not a
// real device's software. This file describes the four devices it can play (identity, software
// version, template) and computes their live values.
using System;

namespace DeviceSim
{
    sealed class DeviceProfile
    {
        public string Name = "";
        /// <summary>Answer to a "98" read: the program looks for "340", "350", "FU25"/"FU", "ZU".</summary>
        public string Identity = "";
        /// <summary>Answer to a "99" read (software version).</summary>
        public string Version = "";
        public string TemplateFile = "";
        /// <summary>Addresses the live view reads; their values are computed on each read.</summary>
        public string[] LiveAddresses = Array.Empty<string>();

        /// <summary>The profile for a device name, or null for an unknown name.</summary>
        public static DeviceProfile? For(string name, bool oldFirmware)
        {
            switch (name.ToUpperInvariant())
            {
                case "A341":
                    return new DeviceProfile { Name = "A341", Identity = "SD340", Version = "SD34010A", TemplateFile = "a341_clean.xml", LiveAddresses = new[] { ";4", ":8" } };
                case "A350":
                    return new DeviceProfile { Name = "A350", Identity = "DX350", Version = "DX35010A", TemplateFile = "a350_clean.xml", LiveAddresses = new[] { ":1", ":0" } };
                case "FU252":
                    return new DeviceProfile { Name = "FU252", Identity = "FU252", Version = "FU25210A", TemplateFile = "fu252_clean.xml", LiveAddresses = new[] { ";3" } };
                case "FU210":
                    return new DeviceProfile
                    {
                        Name = "FU210", Identity = "ZU210",
                        Version = oldFirmware ? "ZU21001B" : "ZU21003A",
                        TemplateFile = oldFirmware ? "fu210_clean.xml" : "fu210_clean_new.xml",
                        LiveAddresses = new[] { ":1", ":2", "I0" },
                    };
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// Live values, computed on each read from a simulated input and the current settings, so the
    /// program's live bars move and follow an applied configuration.
    ///
    /// The input: a fraction of full scale f(t) = 0.5 + 0.5 sin(2 pi t / 30 s), a slow sine between 0
    /// and 1 that starts at half scale and repeats every 30 seconds, t counted from the simulator's start.
    ///
    /// Analog raw values are mA x 500 or V x 1000 (liveTimer_Tick divides them so). Output fraction o:
    ///   A341 ":8" by "Analogue Format", FU252 ";3" by "Analogue Mode" (the program swaps the form's
    ///   entries 2 and 3 for these):  0 = +-10 V and 1 = 0-10 V: 10 V x o;  2 = 4-20 mA: 4 + 16 mA x o;
    ///   3 = 0-20 mA: 20 mA x o.
    ///   FU210 ":1" by "ANALOG FORMAT" (the program shifts the form's entries down by one):
    ///   0 = 0-10 V: 10 V x o;  1 = 0-20 mA: 20 mA x o;  2 = 4-20 mA: 4 + 16 mA x o.
    ///   Any other code counts as 0-10 V.
    /// Per device:
    ///   A341  ";4" flow raw = round(f x "Display Value 1") (the program divides by 10^"Decimal Point 1"
    ///         and shows it against "Display Value 1" as full scale); ":8" analog raw with
    ///         o = flow raw / "Analogue End" (clamped 0..1; o = f when "Analogue End" is not above 0).
    ///   A350  ":1" flow raw = round(f x "DISPLAY VALUE"); ":0" the measured value in whole display
    ///         counts, the same round(f x "DISPLAY VALUE") (the program shows it against "DISPLAY
    ///         VALUE" without dividing).
    ///   FU252 ";3" analog raw with o = f.
    ///   FU210 "I0" frequency limit in 0.01 Hz = "ANALOG END" x 100 / 10^"FREQUENCY BASE" (applySettings
    ///         writes ANALOG END as the full-scale frequency in 10^-base Hz), or 100000 (1000 Hz) when
    ///         ANALOG END is not above 0; ":2" frequency in 0.01 Hz = round(f x I0); ":1" analog raw
    ///         with o = f.
    /// A description missing from the template, or not a number, counts as a fixed value (10000 for a
    /// display value, format 1 / 0, base 2).
    /// </summary>
    sealed class LiveValues
    {
        readonly DeviceProfile dev;
        readonly RegisterTable table;
        readonly DateTime start = DateTime.UtcNow;
        const double PeriodSeconds = 30.0;

        public LiveValues(DeviceProfile dev, RegisterTable table)
        {
            this.dev = dev;
            this.table = table;
        }

        public bool IsLive(string address) => Array.IndexOf(dev.LiveAddresses, address) >= 0;

        /// <summary>The value a read of a live address answers, with a short note on how it came about.</summary>
        public string Read(string address, out string note)
        {
            double f = 0.5 + 0.5 * Math.Sin(2 * Math.PI * (DateTime.UtcNow - start).TotalSeconds / PeriodSeconds);
            switch (dev.Name)
            {
                case "A341":
                {
                    long dv = table.Setting("Display Value 1", 10000);
                    if (dv <= 0) dv = 10000;
                    long flow = (long)Math.Round(f * dv);
                    if (address == ";4") { note = $"live flow = {f:0.000} x Display Value 1 {dv}"; return flow.ToString(); }
                    long ae = table.Setting("Analogue End", 0);
                    double o = ae > 0 ? Math.Clamp((double)flow / ae, 0, 1) : f;
                    long fmt = table.Setting("Analogue Format", 1);
                    long raw = AnalogRaw(o, fmt, a341Coding: true, out string what);
                    note = $"live analog {what} (flow {flow} / Analogue End {ae})";
                    return raw.ToString();
                }
                case "A350":
                {
                    long dv = table.Setting("DISPLAY VALUE", 10000);
                    if (dv <= 0) dv = 10000;
                    long flow = (long)Math.Round(f * dv);
                    note = address == ":1" ? $"live flow = {f:0.000} x DISPLAY VALUE {dv}" : $"live measured value = {f:0.000} x DISPLAY VALUE {dv}";
                    return flow.ToString();
                }
                case "FU252":
                {
                    long fmt = table.Setting("Analogue Mode", 1);
                    long raw = AnalogRaw(f, fmt, a341Coding: true, out string what);
                    note = "live analog " + what;
                    return raw.ToString();
                }
                case "FU210":
                {
                    if (address == ":1")
                    {
                        long fmt = table.Setting("ANALOG FORMAT", 0);
                        long raw = AnalogRaw(f, fmt, a341Coding: false, out string what);
                        note = "live analog " + what;
                        return raw.ToString();
                    }
                    long limit = Fu210Limit(out string how);
                    if (address == "I0") { note = "live frequency limit (0.01 Hz) " + how; return limit.ToString(); }
                    note = $"live frequency (0.01 Hz) = {f:0.000} x limit {limit}";
                    return ((long)Math.Round(f * limit)).ToString();
                }
            }
            note = "";
            return "0";
        }

        long Fu210Limit(out string how)
        {
            long ae = table.Setting("ANALOG END", 0);
            long fb = table.Setting("FREQUENCY BASE", 2);
            if (ae <= 0)
            {
                how = "fixed 100000 (ANALOG END not set)";
                return 100000;
            }
            double lim = ae * 100.0 / Math.Pow(10, fb);
            how = $"= ANALOG END {ae} x 100 / 10^FREQUENCY BASE {fb}";
            return Math.Max(1, (long)Math.Round(lim));
        }

        /// <summary>Raw analog value for output fraction o (0..1): mA x 500 or V x 1000.</summary>
        static long AnalogRaw(double o, long code, bool a341Coding, out string what)
        {
            // A341/FU252: 0 +-10 V, 1 0-10 V, 2 4-20 mA, 3 0-20 mA.  A350/FU210: 0 0-10 V, 1 0-20 mA, 2 4-20 mA.
            string kind;
            if (a341Coding)
                kind = code switch { 0 => "+-10V", 1 => "0-10V", 2 => "4-20mA", 3 => "0-20mA", _ => "0-10V" };
            else
                kind = code switch { 0 => "0-10V", 1 => "0-20mA", 2 => "4-20mA", _ => "0-10V" };
            double raw;
            switch (kind)
            {
                case "4-20mA": raw = (4 + 16 * o) * 500; break;
                case "0-20mA": raw = 20 * o * 500; break;
                default: raw = 10 * o * 1000; break;
            }
            what = $"{kind} (format {code}) at {o:0.000} of full scale";
            return (long)Math.Round(raw);
        }
    }
}
