/*
 * Runs the main form against a Device instance for one model and checks what reaches it. Each test
 * loads a Form1 session onto the device and drives grid cells, check boxes, combo boxes and menu
 * entries. It then compares the writes recorded for the device, the device's output lines and the
 * grid after the reload. Ui.Dialogs captures every message shown during an action as a list of
 * texts, so an empty list means no dialog appeared. Write tuples are matched by register code in
 * Item1, register name in Item2 and written value in Item3. Each using block disposes the device
 * and each finally closes the form, so a failing assertion still tears both down.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace TeldaVik.Tests
{
    public class DeviceJobTests
    {
        /// <summary>
        /// Finds the first grid row whose column 1 holds the description and puts the text into
        /// column 2. It then calls the form's CellEndEdit handler directly, because assigning Value
        /// in code raises no end-of-edit event, and the tests expect the write only after the
        /// handler runs. First throws when no row matches, so a misspelt description fails the test
        /// instead of editing nothing.
        /// </summary>
        static void EditCell(Form1 form, string desc, string text)
        {
            DataGridView grid = Ui.Get<DataGridView>(form, "editGrid");
            int row = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[1].Value == desc).Index;
            grid.Rows[row].Cells[2].Value = text;
            Ui.Call(form, "editGrid_CellEndEdit", grid, new DataGridViewCellEventArgs(2, row));
        }

        [Fact]
        public void Edited_register_is_written_and_read_back_and_a_bad_entry_resets_to_zero()
        {
            using (var dev = new Device("A341"))
            {
                Form1 form = Session.Load(dev);
                try
                {
                    // The culture is switched to German so that "1,5" is a valid decimal with a
                    // comma. Restoring it in finally keeps every later test on the original
                    // culture even if the edit throws.
                    var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                    try { Assert.Empty(Ui.Dialogs(() => EditCell(form, "Sampling Time 1", "1,5"))); }
                    finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
                    // The entry 1.5 is written as 1500, and the grid shows the same 1500 after the
                    // form reads the register back.
                    Assert.Equal(1500, Session.Written(dev, "Sampling Time 1"));
                    Assert.Equal("1500", Session.Grid(form, "Sampling Time 1"));
                    Assert.Contains(dev.Output, l => l.Contains("read A3"));

                    // The write count is taken before the bad entry. The check below can then
                    // prove that "abc" caused no write at all, while the cell itself is reset to
                    // 0.
                    int writes = Session.Writes(dev).Count;
                    EditCell(form, "Wait Time 1", "abc");
                    Assert.Equal("0", Session.Grid(form, "Wait Time 1"));
                    Assert.Equal(writes, Session.Writes(dev).Count);
                }
                finally { form.Close(); }
            }
        }

        [Fact]
        public void Apply_writes_both_A341_encoders_and_reloads()
        {
            using (var dev = new Device("A341"))
            {
                Form1 form = Session.Load(dev);
                try
                {
                    Setup.Choose(form, 0, 2, "FM-25", 3);       // 0-20 mA
                    // Turning encoder B on with its own meter makes Apply compute a second input
                    // value, using the second meter's qmax and kFactor.
                    Ui.Get<CheckBox>(form, "encBCheck").Checked = true;
                    Ui.Get<ComboBox>(form, "fmSelect2").SelectedIndex = 0;     // FM-10
                    Ui.Get<ComboBox>(form, "opModeBox").SelectedIndex = 2;     // =A+B
                    // WaitLoaded is needed because the reloaded grid value is checked at the end,
                    // and the reload follows the writes.
                    var msgs = Ui.Dialogs(() => { Ui.Menu(form, "applySettingsToolStripMenuItem").PerformClick(); Ui.WaitLoaded(form); });
                    Assert.Equal(new string[0], msgs);
                    Assert.Equal(1000, Session.Written(dev, "Input Value 1"));    // 3 * 25 * 800 / 60
                    Assert.Equal(333, Session.Written(dev, "Input Value 2"));     // 1 * 10 * 2000 / 60
                    Assert.Equal(2, Session.Written(dev, "Operational Mode"));
                    Assert.Equal(3, Session.Written(dev, "Analogue Format"));
                    Assert.Equal(1, Session.Written(dev, "Encoder Properties 1"));
                    Assert.Equal("1000", Session.Grid(form, "Input Value 1"));    // reloaded
                }
                finally { form.Close(); }
            }
        }

        /// <summary>
        /// Each row gives a device model, its index in the device list, the register that must hold
        /// the computed frequency and the expected number. The base is 25 * 800 / 60 = 333.33 Hz:
        /// the A350 gets 333, the FU252 gets ten times that as 3333, and the FU210 gets 333333 for
        /// three decimals.
        /// </summary>
        [Theory]
        [InlineData("A350", 1, "BASE FREQUENCY (HZ)", 333)]    // 25 * 800 / 60
        [InlineData("FU252", 2, "Teach Max A", 3333)]          // 10 * 25 * 800 / 60
        [InlineData("FU210", 3, "ANALOG END", 333333)]         // 333.33 Hz with three decimals
        public void Apply_writes_the_computed_values_per_device(string device, int index, string register, long value)
        {
            using (var dev = new Device(device))
            {
                Form1 form = Session.Load(dev);
                try
                {
                    Setup.Choose(form, index, 1, "FM-25", 1);
                    Assert.Empty(Ui.Dialogs(() => { Ui.Menu(form, "applySettingsToolStripMenuItem").PerformClick(); Ui.WaitLoaded(form); }));
                    Assert.Equal(value, Session.Written(dev, register));
                }
                finally { form.Close(); }
            }
        }

        [Fact]
        public void Device_mismatch_is_refused()
        {
            using (var dev = new Device("FU252"))
            {
                Form1 form = Session.Load(dev);
                try
                {
                    // Device index 0 is the one used with the A341 in the other tests, but an
                    // FU252 is connected here. Apply must stop with the mismatch text before
                    // writing anything.
                    Setup.Choose(form, 0, 1, "FM-25", 1);
                    var msgs = Ui.Dialogs(() => Ui.Menu(form, "applySettingsToolStripMenuItem").PerformClick());
                    Assert.Equal(new[] { (string)Ui.Res("currconnNotEqual") }, msgs);
                    Assert.Empty(Session.Writes(dev));
                }
                finally { form.Close(); }
            }
        }

        [Fact]
        public void Linearisation_points_reach_the_device_with_repeats_skipped_and_a_full_FU210_table()
        {
            using (var dev = new Device("A341"))
            {
                Form1 form = Session.Load(dev);
                try
                {
                    Setup.Choose(form, 0, 1, "FM-50", 1);
                    Ui.Get<TrackBar>(form, "decPlaces").Value = 2;
                    Ui.Get<CheckBox>(form, "linOn").Checked = true;
                    // Points are passed as x, y pairs. The second pair repeats the first, so the
                    // written table has to skip it and shift the next point up.
                    Setup.Points(form, "linGrid", 10, 600, 10, 600, 30, 1200);
                    Ui.Get<CheckBox>(form, "encBCheck").Checked = true;      // its own pass for the second table
                    Ui.Get<ComboBox>(form, "fmSelect2").SelectedIndex = 0;
                    Setup.Points(form, "linGrid2", 20, 600);
                    Assert.Empty(Ui.Dialogs(() => { Ui.Menu(form, "applySettingsToolStripMenuItem").PerformClick(); Ui.WaitLoaded(form); }));
                    // Only the last value written to each register code counts, because Apply can
                    // write a register more than once, first clearing it and then filling it.
                    var last = Session.Writes(dev).GroupBy(w => w.Item1).ToDictionary(g => g.Key, g => g.Last().Item3);
                    Assert.Equal(50, last["F2"]);         // P2(x)
                    Assert.Equal(150, last["F4"]);        // P3(x): the repeated row is skipped
                    Assert.Equal(999999, last["F6"]);     // P4(x): the closing point
                    Assert.Equal(0, last["F8"]);          // P5(x): cleared before, by encoder A's own pass
                    Assert.Equal(1, Session.Written(dev, "Linearisation Mode 1"));
                    // Rows[1] holds the first entered point, as the project tests also show, so
                    // Rows[3] is the third pair, 30 and 1200, whose computed flow is checked to
                    // three decimals.
                    Assert.Equal(1.5, (double)Ui.Get<DataGridView>(form, "linGrid").Rows[3].Cells[3].Value, 3);  // Q = 30 * 60 / 1200
                }
                finally { form.Close(); }
            }
            using (var dev = new Device("FU210"))
            {
                Form1 form = Session.Load(dev);
                try
                {
                    Setup.Choose(form, 3, 1, "FM-25", 1);
                    Ui.Get<CheckBox>(form, "linOn").Checked = true;
                    // Range(1, 23) gives the pairs (1, 60), (2, 120) up to (23, 1380). The last x,
                    // 23, must arrive as 23000 in P24(X).
                    Setup.Points(form, "linGrid", Enumerable.Range(1, 23).SelectMany(i => new double[] { i, 60 * i }).ToArray());  // all 24 rows
                    var msgs = Ui.Dialogs(() => { Ui.Menu(form, "applySettingsToolStripMenuItem").PerformClick(); Ui.WaitLoaded(form); });
                    Assert.Equal(23000, Session.Written(dev, "P24(X)"));
                    // Distinct collapses repeated copies of the warning, so this message must
                    // appear at least once and no other message may appear.
                    Assert.Equal(new[] { "Device Register changed. Not all values were sent." }, msgs.Distinct());  // no P25 for the end point
                }
                finally { form.Close(); }
            }
        }

        [Fact]
        public void Values_stored_to_EEPROM_survive_a_restart()
        {
            // The same state path goes to both Device instances, so the second one starts from
            // what the first stored. Deleting the file first keeps values from an earlier run out.
            string state = Path.Combine(Path.GetTempPath(), "tv_eeprom.state");
            File.Delete(state);
            using (var dev = new Device("A350", null, "--state", state))
            {
                Form1 form = Session.Load(dev);
                try
                {
                    EditCell(form, "WAIT TIME (S)", "3,45");     // seconds; the register counts 10^-2 s
                    // The dialogs raised by the store menu entry are captured and ignored; only
                    // the store command in the device output is checked.
                    Ui.Dialogs(() => Ui.Menu(form, "saveEEPROMToolstrip").PerformClick());
                    Assert.Contains(dev.Output, l => l.Contains("command 68 store"));
                }
                finally { form.Close(); }
            }
            // A fresh device and form read the register back. The edited 3.45 s shows as 345 only
            // if the stored value survived into the state file.
            using (var dev = new Device("A350", null, "--state", state))
            {
                Form1 form = Session.Load(dev);
                try { Assert.Equal("345", Session.Grid(form, "WAIT TIME (S)")); }
                finally { form.Close(); }
            }
        }

        [Fact]
        public void Live_view_shows_the_device_values()
        {
            using (var dev = new Device("FU210"))
            {
                Form1 form = Session.Load(dev);
                try
                {
                    Ui.Get<CheckBox>(form, "liveCheck").Checked = true;
                    // WaitUntil polls for up to 5000 ms until the unit label reads Hz, and Pump
                    // then lets more timer ticks run before the device output and bars are
                    // checked.
                    Ui.WaitUntil(() => Ui.Get<Label>(form, "liveLabelMid2").Text == "Hz", 5000);
                    Ui.Pump(600);
                    Assert.Contains(dev.Output, l => l.Contains("read :2"));
                    Assert.True(Ui.Get<ProgressBar>(form, "liveRight2").Value > 0);
                    Assert.NotEqual("", Ui.Get<Label>(form, "liveLabelVal").Text);
                    // Unchecking live view must also disable the timer, so no further reads are
                    // sent after the view is off.
                    Ui.Get<CheckBox>(form, "liveCheck").Checked = false;
                    Assert.False(Ui.Get<Timer>(form, "liveTimer").Enabled);
                }
                finally { form.Close(); }
            }
            using (var dev = new Device("A350"))
            {
                Form1 form = Session.Load(dev);
                try
                {
                    // With the full-scale register at 0, a tick is invoked directly with a null
                    // sender instead of waiting for the timer. The right-hand label must still
                    // show 0.
                    EditCell(form, "DISPLAY VALUE", "0");     // the full scale of both bars
                    Ui.Call(form, "liveTimer_Tick", null, System.EventArgs.Empty);
                    Assert.Equal("0", Ui.Get<Label>(form, "liveLabelRight2").Text);
                }
                finally { form.Close(); }
            }
        }

        [Fact]
        public void Download_writes_every_register_and_upload_writes_a_file_back()
        {
            string file = Path.Combine(Path.GetTempPath(), "tv_download.xml");
            File.Delete(file);
            using (var dev = new Device("A341"))
            {
                Form1 form = Session.Load(dev);
                try
                {
                    // The callback answers the export dialog by setting the target path, clicking
                    // download and closing it. The test then waits for the main form to finish
                    // loading before reading the file.
                    Ui.Dialogs(() => Ui.Menu(form, "exportToOS60xmlToolStripMenuItem").PerformClick(), f =>
                    {
                        Ui.Get<TextBox>(f, "pathtext").Text = file;
                        Ui.Get<Button>(f, "downloadBtn").PerformClick();
                        f.Close();
                    });
                    Ui.WaitLoaded(form);
                    XDocument doc = XDocument.Load(file);
                    // The file carries its own unit name, which is not the model string the Device
                    // was started with.
                    Assert.Equal("SD340", doc.Descendants("UnitInfoItem").First().Element("Value").Value);
                    var items = doc.Descendants("ParameterItem").ToList();
                    // There is one ParameterItem per grid row, so every register shown in the
                    // editor is exported.
                    Assert.Equal(Ui.Get<DataGridView>(form, "editGrid").Rows.Count, items.Count);
                    Assert.Equal("6000", items.Single(p => p.Element("Name").Value == "Display Value 1").Element("Value").Value);

                    // change a value in the file and upload it
                    items.Single(p => p.Element("Name").Value == "Display Value 1").Element("Value").Value = "4321";
                    // Serial Number is changed in the file so the check below can prove the upload
                    // still never writes it.
                    items.Single(p => p.Element("Name").Value == "Serial Number").Element("Value").Value = "7";
                    // A negative value checks that signed values pass through the upload unchanged
                    // as -5.
                    items.Single(p => p.Element("Name").Value == "Display Value 2").Element("Value").Value = "-5";
                    // the A341 names its points P1(x).. in both tables: each must reach its own category's register
                    var p1x = doc.Descendants("MenuItem").Where(m => m.Element("Name").Value.StartsWith("Linearisation "))
                        .Select(m => m.Descendants("ParameterItem").First(p => p.Element("Name").Value == "P1(x)")).ToList();
                    p1x[0].Element("Value").Value = "111";
                    p1x[1].Element("Value").Value = "222";
                    doc.Save(file);
                    string status = null;
                    var msgs = Ui.Dialogs(() => Ui.Menu(form, "uploadOS60xmlToolStripMenuItem").PerformClick(), f =>
                    {
                        // The file is handed over by calling the dialog's drag-drop handler, and
                        // button1 starts the upload. The status label is read before the dialog is
                        // closed.
                        Ui.Drop(f, "pt_DragDrop", file);
                        Ui.Get<Button>(f, "button1").PerformClick();
                        status = Ui.Get<Label>(f, "stat").Text;
                        f.Close();
                    });
                    Ui.WaitLoaded(form);
                    Assert.Empty(msgs);
                    Assert.Equal((string)Ui.Res("stat_success"), status);
                    Assert.Equal(4321, Session.Written(dev, "Display Value 1"));
                    Assert.Equal(-5, Session.Written(dev, "Display Value 2"));
                    // The last write per register code shows which category's register each P1(x)
                    // reached, even if a register was written more than once.
                    var last = Session.Writes(dev).GroupBy(w => w.Item1).ToDictionary(g => g.Key, g => g.Last().Item3);
                    Assert.Equal(111, last["F0"]);        // Linearisation 1, P1(x)
                    Assert.Equal(222, last["J0"]);        // Linearisation 2, P1(x)
                    Assert.DoesNotContain(Session.Writes(dev), w => w.Item2 == "Serial Number" || w.Item2 == "Reserved");
                    Assert.Contains(dev.Output, l => l.Contains("command 68 store"));
                    Assert.Equal("4321", Session.Grid(form, "Display Value 1"));
                }
                finally { form.Close(); }
            }
        }

        [Fact]
        public void Upload_refuses_another_devices_file_and_a_broken_file()
        {
            using (var dev = new Device("A341"))
            {
                Form1 form = Session.Load(dev);
                try
                {
                    string broken = Path.Combine(Path.GetTempPath(), "tv_broken.xml");
                    File.WriteAllText(broken, "<Data><nothing/></Data>");
                    bool enabledForOther = true;
                    var msgs = Ui.Dialogs(() => Ui.Menu(form, "uploadOS60xmlToolStripMenuItem").PerformClick(), f =>
                    {
                        // Any form other than the upload dialog is the open-file dialog raised by
                        // button2, and it is answered with the broken file's path.
                        if (!(f is UploadAgent)) { Ui.FileAnswer(broken)(f); return; }
                        // The flag takes button1's state after each drop until it becomes false
                        // once. The assertion below therefore needs at least one of the two drops,
                        // the FU252 file or the broken one, to leave the button disabled.
                        foreach (string path in new[] { Path.Combine(Device.Root, "src", "fu252_clean.xml"), broken })
                        {
                            Ui.Drop(f, "pt_DragDrop", path);
                            if (enabledForOther) enabledForOther = Ui.Get<Button>(f, "button1").Enabled;
                        }
                        Ui.Get<Button>(f, "button2").PerformClick();    // the same file picked in the open dialog
                        f.Close();
                    });
                    Ui.WaitLoaded(form);
                    Assert.False(enabledForOther);
                    // The same message must appear exactly twice, and no register may be written
                    // by either attempt.
                    Assert.Equal(new[] { (string)Ui.Res("filedoesnotexist"), (string)Ui.Res("filedoesnotexist") }, msgs);
                    Assert.Empty(Session.Writes(dev));
                }
                finally { form.Close(); }
            }
        }

        [Fact]
        public void Test_command_reaches_the_device_and_steps_the_address()
        {
            using (var dev = new Device("FU252"))
            {
                Form1 form = Session.Load(dev);
                try
                {
                    // The test command goes out through button2 with code 21 and value 4. Pump
                    // gives the send time to finish before the last write and the stepped command
                    // box are read.
                    Ui.Get<TextBox>(form, "testset_cmd").Text = "21";
                    Ui.Get<TextBox>(form, "testset_answer").Text = "4";
                    Ui.Get<Button>(form, "button2").PerformClick();
                    Ui.Pump(100);
                    Assert.Equal("21", Session.Writes(dev).Last().Item1);
                    Assert.Equal(4, Session.Writes(dev).Last().Item3);
                    Assert.Equal("22", Ui.Get<TextBox>(form, "testset_cmd").Text);
                }
                finally { form.Close(); }
            }
        }
    }
}
