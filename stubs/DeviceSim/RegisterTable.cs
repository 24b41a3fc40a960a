// DeviceSim, the device stand-in for TeldaVik (see shared/DEVICE.md): not part of TeldaVik and not a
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
        public string Category = "";
        public string Description = "";
        public string InitialValue = "";
        public string Minimum = "";
        public string Maximum = "";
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
        readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.Ordinal);
        readonly Dictionary<string, Register> byAddress = new Dictionary<string, Register>(StringComparer.Ordinal);
        public List<string> Warnings { get; } = new List<string>();

        static readonly Regex Decimal = new Regex(@"^[+-]?[0-9]+$", RegexOptions.CultureInvariant);

        /// <summary>Reads Data/ParameterList/MenuItems/MenuItem (Name = category) /
        /// ParameterItems/ParameterItem (Code = address, Name = description, Value, Minimum, Maximum).
        /// Descriptions keep their spaces exactly (the program compares them byte for byte).</summary>
        public static RegisterTable Load(string templatePath)
        {
            var table = new RegisterTable();
            XDocument doc = XDocument.Load(templatePath, LoadOptions.PreserveWhitespace);
            XElement? menuItems = doc.Root?.Element("ParameterList")?.Element("MenuItems");
            if (doc.Root == null || doc.Root.Name.LocalName != "Data" || menuItems == null)
                throw new InvalidDataException(templatePath + ": no Data/ParameterList/MenuItems");

            foreach (XElement mi in menuItems.Elements("MenuItem"))
            {
                var menu = new Menu { Name = mi.Element("Name")?.Value ?? "" };
                table.Menus.Add(menu);
                XElement? items = mi.Element("ParameterItems");
                if (items == null) continue;
                foreach (XElement pi in items.Elements("ParameterItem"))
                {
                    var reg = new Register
                    {
                        Address = pi.Element("Code")?.Value ?? "",
                        Category = menu.Name,
                        Description = pi.Element("Name")?.Value ?? "",
                        InitialValue = (pi.Element("Value")?.Value ?? "").Trim(),
                        Minimum = (pi.Element("Minimum")?.Value ?? "").Trim(),
                        Maximum = (pi.Element("Maximum")?.Value ?? "").Trim(),
                    };
                    if (reg.Address.Length != 2)
                    {
                        table.Warnings.Add($"entry \"{reg.Description}\" has code \"{reg.Address}\", not two characters: left out");
                        continue;
                    }
                    menu.Entries.Add(reg);
                    table.Entries.Add(reg);
                    if (table.byAddress.ContainsKey(reg.Address))
                    {
                        table.Warnings.Add($"address {reg.Address} is used by \"{table.byAddress[reg.Address].Description}\" and \"{reg.Description}\": they share one value");
                        continue;
                    }
                    table.byAddress[reg.Address] = reg;
                    table.values[reg.Address] = TryNormalise(reg.InitialValue, out string n) ? n : reg.InitialValue;
                }
            }
            if (table.Entries.Count == 0)
                throw new InvalidDataException(templatePath + ": no ParameterItem with a two-character Code");
            return table;
        }

        public bool Has(string address) => byAddress.ContainsKey(address);
        public Register? Get(string address) => byAddress.TryGetValue(address, out var r) ? r : null;
        public string Value(string address) => values[address];

        public void Set(string address, string normalisedValue) => values[address] = normalisedValue;

        /// <summary>Finds a register by its description (exactly, as the program looks it up); when
        /// the description occurs more than once, the one in preferredCategory wins, else the first.</summary>
        public Register? Find(string description, string? preferredCategory = null)
        {
            var all = Entries.Where(e => e.Description == description).ToList();
            if (all.Count == 0) return null;
            if (preferredCategory != null)
            {
                var inCat = all.FirstOrDefault(e => e.Category == preferredCategory);
                if (inCat != null) return inCat;
            }
            return all[0];
        }

        /// <summary>The value of the register with that description as a number, or fallback when
        /// the description is missing or its value is not a whole number.</summary>
        public long NumberOf(string description, long fallback, string? preferredCategory = null, string? fallbackAddress = null)
        {
            Register? r = Find(description, preferredCategory);
            string? addr = r?.Address ?? (fallbackAddress != null && Has(fallbackAddress) ? fallbackAddress : null);
            if (addr == null) return fallback;
            return long.TryParse(values[addr], NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out long v) ? v : fallback;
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

        #region state file ("68")

        // The state file: one line per register address, in table order:
        //   <address><TAB><value><TAB><description>
        // after a header line "# DeviceSim state: device <DEVICE>, template <file>". Lines starting
        // with '#' are comments. On load only the value is used, and only for addresses the template
        // knows; a file written for another device is ignored.

        public void SaveState(string path, string device, string templateName)
        {
            var sb = new StringBuilder();
            sb.Append("# DeviceSim state: device ").Append(device).Append(", template ").Append(templateName).Append('\n');
            sb.Append("# written by a \"68\" store; format: address<TAB>value<TAB>description\n");
            var seen = new HashSet<string>(StringComparer.Ordinal);
            foreach (var reg in Entries)
            {
                if (!seen.Add(reg.Address)) continue;
                sb.Append(reg.Address).Append('\t').Append(values[reg.Address]).Append('\t').Append(reg.Description).Append('\n');
            }
            string full = System.IO.Path.GetFullPath(path);
            string? dir = System.IO.Path.GetDirectoryName(full);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            string tmp = full + ".tmp" + Environment.ProcessId;
            File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
            File.Move(tmp, full, true);
        }

        /// <summary>Loads kept values over the template values. Returns how many were applied.</summary>
        public int LoadState(string path, string device, List<string> notes)
        {
            if (!File.Exists(path)) { notes.Add("state file " + path + " does not exist yet: template values"); return 0; }
            string[] lines = File.ReadAllLines(path, Encoding.UTF8);
            var header = lines.FirstOrDefault(l => l.StartsWith("# DeviceSim state: device ", StringComparison.Ordinal));
            if (header != null)
            {
                string dev = header.Substring("# DeviceSim state: device ".Length).Split(',')[0].Trim();
                if (!string.Equals(dev, device, StringComparison.OrdinalIgnoreCase))
                {
                    notes.Add($"state file {path} was written for {dev}, not {device}: ignored");
                    return 0;
                }
            }
            int applied = 0;
            foreach (string line in lines)
            {
                if (line.Length == 0 || line[0] == '#') continue;
                if (line.Length < 3 || line[2] != '\t') { notes.Add("state file: line not understood: " + line); continue; }
                string addr = line.Substring(0, 2);
                string rest = line.Substring(3);
                int tab = rest.IndexOf('\t');
                string val = tab >= 0 ? rest.Substring(0, tab) : rest;
                if (!Has(addr)) { notes.Add("state file: address " + addr + " is not in the template: skipped"); continue; }
                values[addr] = TryNormalise(val, out string n) ? n : val;
                applied++;
            }
            notes.Add($"state file {path}: {applied} kept values loaded");
            return applied;
        }

        #endregion

        #region register list ("9a")

        /// <summary>The program's next-address rule (CustomExtensions.incMelleria): the second
        /// character counts '0'..'9'; after '9' it wraps to '0' and the first character moves on to
        /// the next ASCII character ("09" -> "10", "99" -> ":0", ":9" -> ";0").</summary>
        public static string Next(string addr)
        {
            char first = addr[0];
            char second = addr[1];
            if (second >= '9') { second = '0'; first++; }
            else second++;
            return first.ToString() + second.ToString();
        }

        /// <summary>loadData drops every piece that holds "{F0" or "{F1", is a lone "{" or is shorter
        /// than two characters; a category that would be dropped cannot carry a tag.</summary>
        static bool CategoryKept(string name) =>
            !(name.StartsWith("F0", StringComparison.Ordinal) || name.StartsWith("F1", StringComparison.Ordinal) || name.Length == 0);

        /// <summary>Document order of the template: "{CATEGORY}" per menu item and "NAME}" per entry.
        /// A tag "[aa]" stands directly before an entry whose address is not the previous entry's
        /// advanced by Next(), or before the category of a menu item whose first entry it addresses;
        /// the list always starts with a tag.</summary>
        public string BuildList()
        {
            var sb = new StringBuilder();
            string? expected = null;   // the address loadData gives the next entry without a tag
            bool started = false;
            for (int m = 0; m < Menus.Count; m++)
            {
                Menu menu = Menus[m];
                string cat = Clean(menu.Name, "category");
                if (CategoryKept(cat))
                {
                    Register? nextEntry = Menus.Skip(m).SelectMany(x => x.Entries).FirstOrDefault();
                    if (nextEntry != null && (!started || nextEntry.Address != expected))
                    {
                        sb.Append('[').Append(nextEntry.Address).Append(']');
                        expected = nextEntry.Address;
                        started = true;
                    }
                }
                else
                {
                    Warnings.Add($"category \"{menu.Name}\" is one loadData drops: its entries show under the category before it");
                }
                sb.Append('{').Append(cat).Append('}');

                foreach (Register reg in menu.Entries)
                {
                    string name = Clean(reg.Description, "entry");
                    // An untagged piece shorter than two characters would be dropped by loadData.
                    if (!started || reg.Address != expected || name.Length < 2)
                    {
                        sb.Append('[').Append(reg.Address).Append(']');
                        started = true;
                    }
                    sb.Append(name).Append('}');
                    expected = Next(reg.Address);
                }
            }
            return sb.ToString();
        }

        string Clean(string text, string what)
        {
            var sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                char o = c;
                if (c == '{' || c == '[') o = '(';
                else if (c == '}' || c == ']') o = ')';
                else if (c < ' ' || c > '~') o = '?';
                sb.Append(o);
            }
            string s = sb.ToString();
            if (s != text)
                Warnings.Add($"{what} \"{text}\" holds characters the register list cannot carry: sent as \"{s}\"");
            return s;
        }

        /// <summary>Parses a register list the way Form1.loadData does (after the reply was cut to
        /// its first '['), giving (address, category, description) per entry. Used to check BuildList.</summary>
        public static List<(string Address, string Category, string Description)> ParseLikeProgram(string list)
        {
            var result = new List<(string, string, string)>();
            string s = list.Substring(Math.Max(0, list.IndexOf('[')));
            List<string> parts = s.Split('}').ToList();
            for (int i = 0; i < parts.Count; i++)
            {
                if (parts[i].Contains("{F0") || parts[i].Contains("{F1") || parts[i] == "{" || parts[i].Length < 2)
                {
                    parts.RemoveAt(i);
                    i--;
                }
            }
            string reg = "00";
            string cat = "";
            foreach (string part in parts)
            {
                string item = part;
                if (item.Contains('[') && item.Contains(']'))
                {
                    reg = item.Substring(item.IndexOf('[') + 1, 2);
                    item = Regex.Replace(item, @"\[.*?\]", string.Empty);
                }
                if (item.Contains('{'))
                    cat = item.Substring(item.IndexOf('{') + 1);
                else
                    result.Add((reg, cat, item));
                if (!item.Contains('{'))
                    reg = Next(reg);
            }
            return result;
        }

        /// <summary>Checks that the list parses back to this table's addresses and descriptions and
        /// that it meets what the program's reads need. Returns problems found (none is good).</summary>
        public List<string> CheckList(string list)
        {
            var problems = new List<string>();
            var parsed = ParseLikeProgram(list);
            if (parsed.Count != Entries.Count)
                problems.Add($"the list parses to {parsed.Count} entries, the table has {Entries.Count}");
            for (int i = 0; i < Math.Min(parsed.Count, Entries.Count); i++)
            {
                if (parsed[i].Address != Entries[i].Address || parsed[i].Description != Entries[i].Description)
                {
                    problems.Add($"entry {i}: list gives {parsed[i].Address} \"{parsed[i].Description}\", table has {Entries[i].Address} \"{Entries[i].Description}\"");
                    break;
                }
            }
            if (!list.StartsWith("[", StringComparison.Ordinal)) problems.Add("the list does not start with a tag");
            if (list.Length + 3 < 100) problems.Add($"the list is {list.Length} characters: the program wants a reply of at least 100");
            if (!list.EndsWith(")}", StringComparison.Ordinal)) problems.Add("the list does not end in \")}\" (its last entry should end with \")\"): a USB-mode read waits for \")}\"+ETX");
            if (list.Contains('\u0003')) problems.Add("the list holds an ETX");
            return problems;
        }

        #endregion
    }
}
