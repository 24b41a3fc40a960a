/*
 * Covers project files, the special XML export and file-type registration. A project saved through
 * the menu must reopen with its settings and both tables when its path is given at start. The
 * export must fill a per-device template whose comment block the open command reads back.
 * importFile must reject foreign content and accept a minimal file, and registration must write
 * registry keys under the current user. Temp files get a tv_ prefix and are deleted before use, so
 * a leftover file cannot satisfy an assertion.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using Xunit;

namespace TeldaVik.Tests
{
    public class ProjectTests
    {
        static string Temp(string name)
        {
            string p = Path.Combine(Path.GetTempPath(), "tv_" + name);
            File.Delete(p);
            return p;
        }

        [Fact]
        public void Saved_project_opens_again_with_every_setting_and_both_tables_also_from_the_command_line()
        {
            string path = Temp("saved.vseprj");
            Form1 form = Ui.Start();
            try
            {
                Setup.Choose(form, 0, 3, "FM-25", 5);
                Ui.Get<CheckBox>(form, "datasetCheckbox").Checked = true;
                Ui.Get<CheckBox>(form, "encBCheck").Checked = true;
                Ui.Get<ComboBox>(form, "fmSelect2").SelectedIndex = 1;
                Ui.Get<ComboBox>(form, "opModeBox").SelectedIndex = 2;
                Ui.Get<TrackBar>(form, "decPlaces").Value = 3;
                Ui.Get<CheckBox>(form, "linOn").Checked = true;
                Setup.Points(form, "linGrid", 10, 600);
                Setup.Points(form, "linGrid2", 7, 300);
                // The save dialog is answered with the temp path, and no message may appear while
                // saving.
                var msgs = Ui.Dialogs(() => Ui.Menu(form, "speichernUnterxmlToolStripMenuItem").PerformClick(), Ui.FileAnswer(path));
                Assert.Empty(msgs);
            }
            finally { form.Close(); }

            // the path as the last argument opens the project
            Form1 opened = null;
            // The path is given as the start argument. Any dialog raised while the project loads
            // is captured in seen, so an empty list means the file was read without complaint.
            var seen = Ui.Dialogs(() => opened = Ui.Start(path));
            try
            {
                Assert.Empty(seen);     // no "Problem with File"
                Assert.Equal(0, Ui.Get<ComboBox>(opened, "dropdownDevSelect").SelectedIndex);
                Assert.Equal(3, Ui.Get<ComboBox>(opened, "anSelect").SelectedIndex);
                Assert.Equal("FM-25", Ui.Get<ComboBox>(opened, "fmSelect").Text);
                Assert.Equal(5, Ui.Get<NumericUpDown>(opened, "ipfUPDN1").Value);
                Assert.Equal(3, Ui.Get<TrackBar>(opened, "decPlaces").Value);
                Assert.Equal(1, Ui.Get<ComboBox>(opened, "colorSelect").SelectedIndex);
                Assert.True(Ui.Get<CheckBox>(opened, "encBCheck").Checked);
                Assert.Equal(2, Ui.Get<ComboBox>(opened, "opModeBox").SelectedIndex);
                Assert.Equal(1, Ui.Get<ComboBox>(opened, "fmSelect2").SelectedIndex);
                DataGridView lin = Ui.Get<DataGridView>(opened, "linGrid");
                Assert.Equal("10", lin.Rows[1].Cells[1].Value.ToString());
                Assert.Equal("600", lin.Rows[1].Cells[2].Value.ToString());
                Assert.Equal("7", Ui.Get<DataGridView>(opened, "linGrid2").Rows[1].Cells[1].Value.ToString());
                // Enabling encoder B in the saved project must bring the second linearisation tab
                // back into the tab control.
                Assert.Contains(Ui.Get<TabPage>(opened, "tab_lin2"), Ui.Get<TabControl>(opened, "tabView").TabPages.Cast<TabPage>());
            }
            finally { opened.Close(); }
        }

        [Fact]
        public void Special_export_fills_the_template_and_open_reads_its_project_block_back()
        {
            string path = Temp("special.xml");
            Form1 form = Ui.Start();
            try
            {
                Setup.Choose(form, 0, 2, "FM-25", 3);
                Ui.Get<CheckBox>(form, "linOn").Checked = true;
                Setup.Points(form, "linGrid", 1000, 600);     // the table writes its last flow as Input Value 1: 1000 as without it
                // The callback answers two kinds of dialog: the comment popup gets an operator and
                // a comment containing brackets, and any other form is treated as the save dialog.
                var msgs = Ui.Dialogs(() => Ui.Menu(form, "experimentalExportSpecialXMLToolStripMenuItem").PerformClick(), f =>
                {
                    if (f is SaveCommentPopup)
                    {
                        Ui.Get<TextBox>(f, "opBox").Text = "Anna";
                        Ui.Get<TextBox>(f, "comBox").Text = "pump <3> [A]";
                        Ui.Get<Button>(f, "saveBtnForm2").PerformClick();
                    }
                    else Ui.FileAnswer(path)(f);
                });
                Assert.Single(msgs);    // the note that not everything is saved
            }
            finally { form.Close(); }

            XDocument doc = XDocument.Load(path);
            Func<string, string> value = name => doc.Descendants("ParameterItem").Single(p => p.Element("Name").Value == name).Element("Value").Value;
            // Values in the filled template carry an explicit plus sign.
            Assert.Equal("+1000", value("Input Value 1"));       // 3 * 25 * 800 / 60
            Assert.Equal("+3", value("Analogue Format"));        // 0-20 mA is 3 on the A341
            // First returns encoder A's P2(x), because the template lists that table before
            // encoder B's.
            Assert.Equal("+100", doc.Descendants("ParameterItem").First(p => p.Element("Name").Value == "P2(x)").Element("Value").Value);   // 60 * 1000 / 600 in encoder A's table, the first of the two
            string block = doc.Root.Element("Infolist").Element("Comment").Value;
            Assert.StartsWith("[file]", block);
            // The comment "pump <3> [A]" shows up as "pump 3" in the block, so the brackets around
            // 3 are removed when it is stored.
            Assert.Contains("pump 3", block);

            Form1 opened = Ui.Start();
            try
            {
                // Opening the exported XML restores the settings from the [file] block stored in
                // its comment element.
                Ui.Dialogs(() => Ui.Menu(opened, "öffnenToolStripMenuItem").PerformClick(), Ui.FileAnswer(path));
                Assert.Equal(2, Ui.Get<ComboBox>(opened, "anSelect").SelectedIndex);
                Assert.Equal(3, Ui.Get<NumericUpDown>(opened, "ipfUPDN1").Value);
                Assert.Contains("Anna", Ui.Get<TextBox>(opened, "xmlInfoBox").Text);
                Assert.Contains("FM-25", Ui.Get<TextBox>(opened, "configBox").Text);

                // a parameter XML without the block is refused with its message
                doc.Root.Element("Infolist").Element("Comment").Value = "";
                doc.Save(path);
                var msgs = Ui.Dialogs(() => Ui.Menu(opened, "öffnenToolStripMenuItem").PerformClick(), Ui.FileAnswer(path));
                Assert.Equal(new[] { (string)Ui.Res("xmlNotEasy") }, msgs);
            }
            finally { opened.Close(); }
        }

        [Fact]
        public void Special_export_picks_the_template_of_each_device_and_firmware()
        {
            // Each tuple gives the device index, the firmware flag, the unit name expected in the
            // template and a parameter name the template must contain. Index 3 is run with both
            // flag values.
            foreach (var (device, oldSW, unit, point) in new[] { (1, false, "DX350", "P1(X)"), (2, false, "FU252", "P16(x)"), (3, true, "ZU210", "WAIT TIME 1 (S)"), (3, false, "ZU210", "P24(Y)") })
            {
                string path = Temp("export" + device + oldSW + ".xml");
                Form1 form = Ui.Start();
                try
                {
                    Setup.Choose(form, device, 1, "FM-50");
                    // Ui.Set writes the form's fu210OldSW field directly, and that flag picks
                    // between the two templates checked for index 3.
                    Ui.Set(form, "fu210OldSW", oldSW);
                    Ui.Dialogs(() => Ui.Menu(form, "experimentalExportSpecialXMLToolStripMenuItem").PerformClick(), f =>
                    {
                        if (f is SaveCommentPopup) Ui.Get<Button>(f, "saveBtnForm2").PerformClick();
                        else Ui.FileAnswer(path)(f);
                    });
                }
                finally { form.Close(); }
                XDocument doc = XDocument.Load(path);
                Assert.Contains(unit, doc.Descendants("UnitInfoItem").First().Element("Value").Value);
                Assert.Contains(doc.Descendants("ParameterItem"), p => p.Element("Name").Value == point);
                Assert.Contains("EasyLoader", doc.Root.Element("Infolist").Element("Comment").Value);
            }
        }

        [Fact]
        public void ImportFile_refuses_foreign_files_and_tolerates_missing_optional_parts()
        {
            Form1 form = Ui.Start();
            try
            {
                string foreign = Temp("foreign.vseprj");
                File.WriteAllText(foreign, "<file><name>something else</name></file>");
                // importFile gets a path and false here, and XML text and true further down. The
                // file's name element does not match, so only the corrupted-file message appears.
                Assert.Equal(new[] { (string)Ui.Res("wrongCorrupted") }, Ui.Dialogs(() => Ui.Call(form, "importFile", foreign, false)));

                // no configBox, no encoder B block, no q points: still opens
                var points = Enumerable.Range(1, 24).Select(i => new XElement("p" + i.ToString("D2"), new XElement("x", i == 2 ? 5 : 0), new XElement("y", i == 2 ? 50 : 0)));
                string minimal = new XElement("file", new XElement("name", "TELDANO EasyLoader Project File"), new XElement("operator", "o"), new XElement("comment", "c"),
                    new XElement("devSel", 2), new XElement("anSel", 1), new XElement("fmSelect", 0), new XElement("ipf", 2), new XElement("linOn", "true"),
                    new XElement("customAnChk", "false"), new XElement("customAn", 10), new XElement("biDir", "false"), new XElement("decPlaces", 1),
                    new XElement("colorSelect", 0), points).ToString();
                Assert.Empty(Ui.Dialogs(() => Ui.Call(form, "importFile", minimal, true)));
                Assert.Equal(2, Ui.Get<ComboBox>(form, "dropdownDevSelect").SelectedIndex);
                Assert.Equal("5", Ui.Get<DataGridView>(form, "linGrid").Rows[1].Cells[1].Value.ToString());

                // without operator the settings are not read: the file's problem is reported
                string noOperator = minimal.Replace("<operator>o</operator>", "").Replace("<devSel>2</devSel>", "<devSel>0</devSel>");
                Assert.Equal(new[] { "Problem with File" }, Ui.Dialogs(() => Ui.Call(form, "importFile", noOperator, true)));
                Assert.Equal(2, Ui.Get<ComboBox>(form, "dropdownDevSelect").SelectedIndex);
            }
            finally { form.Close(); }
        }

        [Fact]
        public void Register_file_type_writes_extension_and_open_command()
        {
            Form1 form = Ui.Start();
            try
            {
                var msgs = Ui.Dialogs(() => Ui.Get<Button>(form, "registerExt").PerformClick());
                Assert.Equal(new[] { (string)Ui.Res("done") }, msgs);
                // The default value of the .vseprj key is the program id, which leads to the open
                // command and the icon path. The command must hand the file over as a quoted %1.
                string progId = (string)Registry.CurrentUser.OpenSubKey(@"Software\Classes\.vseprj").GetValue("");
                string command = (string)Registry.CurrentUser.OpenSubKey(@"Software\Classes\" + progId + @"\shell\open\command").GetValue("");
                Assert.EndsWith("\"%1\"", command);
                Assert.Contains(".exe", command);
                string icon = (string)Registry.CurrentUser.OpenSubKey(@"Software\Classes\" + progId + @"\DefaultIcon").GetValue("");
                // The registered icon path must point to a file holding the same bytes as the
                // fileicon resource.
                Assert.Equal((byte[])Ui.Res("fileicon"), File.ReadAllBytes(icon));
            }
            finally { form.Close(); }
        }

        [Fact]
        public void Close_from_the_file_menu_closes_the_window()
        {
            Form1 form = Ui.Start();
            // The form is activated and messages are pumped before and after the click, so the
            // menu handler and the window close are both processed before the checks.
            form.Activate();
            Ui.Pump(100);
            Ui.Menu(form, "closeToolStripMenuItem").PerformClick();
            Ui.Pump(100);
            Assert.True(form.IsDisposed || !form.Visible);
            // The live timer must be off after closing, and this is checked even if the form is
            // already disposed.
            Assert.False(Ui.Get<Timer>(form, "liveTimer").Enabled);
        }
    }
}
