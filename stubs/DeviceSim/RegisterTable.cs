// DeviceSim, the device stand-in for TeldaVik: not part of TeldaVik and not a
// real device's software. This file holds the register table: it is loaded from the program's own
// template XML for the device (src/*_clean*.xml), overlaid with the values kept by a "68" store
// (--state FILE), and it builds the register list that a "9a" read answers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace DeviceSim
{
    sealed class Register
    {
        public string Address = "";
        public string Description = "";
        public string Value = "";
    }

    sealed class Menu
    {
        public string Name = "";
        public List<Register> Entries = new List<Register>();
    }

    sealed class RegisterTable
    {
        public List<Menu> Menus { get; } = new List<Menu>();
        public List<Register> Entries { get; } = new List<Register>();
        readonly Dictionary<string, Register> byAddress = new Dictionary<string, Register>(StringComparer.Ordinal);

        static readonly Regex Decimal = new Regex(@"^[+-]?[0-9]+$", RegexOptions.CultureInvariant);

        /// <summary>Reads Data/ParameterList/MenuItems/MenuItem (Name = category) /
        /// ParameterItems/ParameterItem (Code = address, Name = description, Value).
        /// Descriptions keep their spaces exactly (the program compares them byte for byte).</summary>
        public static RegisterTable Load(string templatePath)
        {
            var table = new RegisterTable();
            XDocument doc = XDocument.Load(templatePath, LoadOptions.PreserveWhitespace);
            foreach (XElement mi in doc.Root!.Element("ParameterList")!.Element("MenuItems")!.Elements("MenuItem"))
            {
                var menu = new Menu { Name = mi.Element("Name")?.Value ?? "" };
                table.Menus.Add(menu);
                foreach (XElement pi in mi.Element("ParameterItems")?.Elements("ParameterItem") ?? Enumerable.Empty<XElement>())
                {
                    var reg = new Register
                    {
                        Address = pi.Element("Code")?.Value ?? "",
                        Description = pi.Element("Name")?.Value ?? "",
                        Value = (pi.Element("Value")?.Value ?? "").Trim(),
                    };
                    menu.Entries.Add(reg);
                    table.Entries.Add(reg);
                    table.byAddress[reg.Address] = reg;
                }
            }
            return table;
        }

        public bool Has(string address) => byAddress.ContainsKey(address);
        public Register? Get(string address) => byAddress.TryGetValue(address, out var r) ? r : null;
        public string Value(string address) => byAddress[address].Value;
        public void Set(string address, string normalisedValue) => byAddress[address].Value = normalisedValue;

        /// <summary>The value of the register with that description (exactly, as the program looks it
        /// up) as a number, or fallback when the description is missing or its value is not a number.</summary>
        public long Setting(string description, long fallback)
        {
            Register? r = Entries.FirstOrDefault(e => e.Description == description);
            return r != null && long.TryParse(r.Value, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out long v) ? v : fallback;
        }

        /// <summary>A decimal integer with an optional sign, as the program writes it ("5", "-3",
        /// "+5" from UploadAgent's forced sign), normalised to its plain form ("+5" -> "5").</summary>
        public static bool TryNormalise(string text, out string normalised)
        {
            normalised = text;
            if (!Decimal.IsMatch(text)) return false;
            bool negative = text[0] == '-';
            string digits = text.TrimStart('+', '-').TrimStart('0');
            if (digits.Length == 0) { normalised = "0"; return true; }
            normalised = (negative ? "-" : "") + digits;
            return true;
        }

        // The state file ("68"): a header line, then one line per register in table order:
        //   <address><TAB><value><TAB><description>
        // Lines starting with '#' are comments. On load only the value is used, and only for
        // addresses the template knows.

        public void SaveState(string path, string device)
        {
            var sb = new StringBuilder();
            sb.Append("# DeviceSim state: device ").Append(device).Append(", written by a \"68\" store; format: address<TAB>value<TAB>description\n");
            foreach (var reg in Entries)
                sb.Append(reg.Address).Append('\t').Append(reg.Value).Append('\t').Append(reg.Description).Append('\n');
            File.WriteAllText(path, sb.ToString());
        }

        /// <summary>Loads kept values over the template values. Returns how many were applied.</summary>
        public int LoadState(string path)
        {
            int applied = 0;
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.StartsWith('#')) continue;
                string[] fields = line.Split('\t');
                if (fields.Length < 2 || !Has(fields[0])) continue;
                Set(fields[0], fields[1]);
                applied++;
            }
            return applied;
        }

        /// <summary>The program's next-address rule (CustomExtensions.incRegister): the second
        /// character counts '0'..'9'; after '9' it wraps to '0' and the first character moves on to
        /// the next ASCII character ("09" -> "10", "99" -> ":0", ":9" -> ";0").</summary>
        static string Next(string addr)
        {
            char first = addr[0];
            char second = addr[1];
            if (second >= '9') { second = '0'; first++; }
            else second++;
            return first.ToString() + second.ToString();
        }

        /// <summary>The "9a" register list in the template's order: "{CATEGORY}" per menu item and
        /// "NAME}" per entry. A tag "[aa]" stands before an entry whose address is not the previous
        /// entry's advanced by Next(), or before the category of a menu item whose first entry it
        /// addresses, so the list starts with a tag (the program cuts the reply at its first '[').</summary>
        public string BuildList()
        {
            var sb = new StringBuilder();
            string? expected = null;   // the address loadData gives the next entry without a tag
            foreach (Menu menu in Menus)
            {
                Register? first = menu.Entries.FirstOrDefault();
                if (first != null && first.Address != expected)
                {
                    sb.Append('[').Append(first.Address).Append(']');
                    expected = first.Address;
                }
                sb.Append('{').Append(menu.Name).Append('}');
                foreach (Register reg in menu.Entries)
                {
                    if (reg.Address != expected) sb.Append('[').Append(reg.Address).Append(']');
                    sb.Append(reg.Description).Append('}');
                    expected = Next(reg.Address);
                }
            }
            return sb.ToString();
        }
    }
}
