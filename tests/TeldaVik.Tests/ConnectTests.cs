using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TeldaVik.Tests
{
    public class ConnectTests
    {
        [Fact]
        public void Named_port_connects_identifies_toggles_and_reset_reconnects()
        {
            using (var dev = new Device("A350"))
            {
                Form1 form = Session.Connect(dev);
                try
                {
                    Button btn = Ui.Get<Button>(form, "connect_Btn");
                    Assert.Equal("Disconnect", btn.Text);
                    // The connected device and dropdown index 1 are checked without the test ever
                    // selecting a device in the form.
                    Assert.Equal(Ui.Dev("devA350"), Ui.Get<object>(form, "connectedDevice"));
                    Assert.Equal(1, Ui.Get<ComboBox>(form, "dropdownDevSelect").SelectedIndex);
                    Assert.Contains("A350", Ui.Menu(form, "deviceToolStripMenuItem").Text);

                    int pings = dev.Output.Count(l => l.Contains("read 98"));
                    Ui.Dialogs(() => Ui.Menu(form, "resetConnToolStripMenuItem").PerformClick());
                    Assert.Equal("Disconnect", btn.Text);
                    Assert.Equal(pings + 1, dev.Output.Count(l => l.Contains("read 98")));

                    Ui.Get<Button>(form, "button1").PerformClick();     // the high-speed test sends the A350's speed code
                    // The output is polled for up to 5000 ms rather than checked right after the
                    // click.
                    Ui.WaitUntil(() => dev.Output.Any(l => l.Contains("command 91 serial speed 2 ")), 5000);

                    // A second click disconnects: the caption returns to Connect and the serial
                    // port is closed.
                    btn.PerformClick();
                    Assert.Equal("Connect", btn.Text);
                    Assert.False(Ui.Get<System.IO.Ports.SerialPort>(form, "port").IsOpen);
                }
                finally { form.Close(); }
            }
        }

        [Fact]
        public void Auto_searches_the_listed_ports_and_no_device_gives_its_message()
        {
            using (var dev = new Device("FU252", "/dev/ttyUSB47"))
            {
                Form1 form = Ui.Start();
                try
                {
                    ComboBox box = Ui.Get<ComboBox>(form, "portNumberComboBox");
                    Assert.Equal("(auto)", box.Text);
                    // No dialog at all is expected while the search finds the FU252, after which
                    // the box shows the found port.
                    Assert.Empty(Ui.Dialogs(() => Ui.Get<Button>(form, "connect_Btn").PerformClick()));
                    Assert.Equal(Ui.Dev("devFU252"), Ui.Get<object>(form, "connectedDevice"));
                    Assert.Equal("/dev/ttyUSB47", box.Text);
                    Ui.Get<Button>(form, "connect_Btn").PerformClick();
                }
                finally { form.Close(); }
            }

            Form1 lonely = Ui.Start();
            try
            {
                // Nothing serves this path, so the attempt is expected to give the devNC message
                // alone and leave the Connect caption.
                Ui.Get<ComboBox>(lonely, "portNumberComboBox").Text = "/tmp/tv_nothing_here";
                var msgs = Ui.Dialogs(() => Ui.Get<Button>(lonely, "connect_Btn").PerformClick());
                Assert.Equal(new[] { (string)Ui.Res("devNC") }, msgs);
                Assert.Equal("Connect", Ui.Get<Button>(lonely, "connect_Btn").Text);
            }
            finally { lonely.Close(); }
        }
    }

    public class LoadTests
    {
        /// <summary>
        /// FU210 runs twice: with --old-firmware the grid is compared with fu210_clean.xml, without
        /// it with fu210_clean_new.xml.
        /// </summary>
        [Theory]
        [InlineData("A341", "a341_clean.xml", "")]
        [InlineData("A350", "a350_clean.xml", "")]
        [InlineData("FU252", "fu252_clean.xml", "")]
        [InlineData("FU210", "fu210_clean.xml", "--old-firmware")]
        [InlineData("FU210", "fu210_clean_new.xml", "")]
        public void Load_lists_every_register_and_the_current_settings(string device, string template, string option)
        {
            using (var dev = new Device(device, null, option))
            {
                Form1 form = Session.Load(dev);
                try
                {
                    // Every ParameterItem in the template should fill one editGrid row, with the
                    // last item's name on the last row.
                    var items = System.Xml.Linq.XDocument.Load(Path.Combine(Device.Root, "src", template)).Descendants("ParameterItem").ToList();
                    DataGridView grid = Ui.Get<DataGridView>(form, "editGrid");
                    Assert.Equal(items.Count, grid.Rows.Count);
                    Assert.Equal(items.Last().Element("Name").Value, grid.Rows[grid.Rows.Count - 1].Cells[1].Value);
                    // the list names addresses only where they jump; the others follow by the next-address rule
                    var registers = Ui.Get<System.Collections.Generic.List<Form1.devReg>>(form, device.ToLower() + "_register");
                    Assert.Equal(items.Select(i => i.Element("Code").Value), registers.Select(r => r.register));
                    Assert.All(grid.Rows.Cast<DataGridViewRow>(), r => Assert.NotNull(r.Cells[0].Value));
                    Assert.True(Ui.Get<DataGridView>(form, "conf_display").Rows.Count > 5);
                    Assert.True(Ui.Menu(form, "applySettingsToolStripMenuItem").Enabled);
                    Assert.Equal(option != "", Ui.Menu(form, "oldFirmwareToolStripMenuItem").Available);
                }
                finally { form.Close(); }
            }
        }

        [Fact]
        public void Next_register_address_wraps_the_digit_into_the_first_character()
        {
            // incRegister is found by reflection in Form1's assembly and invoked as a static
            // method taking the address alone.
            var next = typeof(Form1).Assembly.GetType("CustomExtensions.StringExtension").GetMethod("incRegister");
            // A carry steps the first character to the next ASCII one, so "99" gives ":0" and "A9"
            // gives "B0", the same rule as DeviceSim's Next.
            Assert.Equal(new[] { "10", ":0", ";0", "B0", "A6" }, new[] { "09", "99", ":9", "A9", "A5" }.Select(a => (string)next.Invoke(null, new object[] { a })));
        }

        [Fact]
        public void Current_settings_table_scales_raw_values_by_exponent_and_decimals()
        {
            using (var dev = new Device("A341"))
            {
                Form1 form = Session.Load(dev);
                try
                {
                    // Rows are keyed by the description in column 1; column 0 holds the shown
                    // name, column 2 the scaled number and column 3 the unit.
                    var rows = Ui.Get<DataGridView>(form, "conf_display").Rows.Cast<DataGridViewRow>()
                        .ToDictionary(r => (string)r.Cells[1].Value, r => r.Cells);
                    Assert.Equal("Sampling Time", rows["Sampling Time 1"][0].Value);
                    Assert.Equal(1.0, rows["Sampling Time 1"][2].Value);     // 1000 ms * 10^-3
                    Assert.Equal("s", rows["Sampling Time 1"][3].Value);
                    Assert.Equal(60.0, rows["Display Value 1"][2].Value);    // 6000 with 2 decimals
                    Assert.Equal(300.0, rows["Display Update"][2].Value);    // 30 * 10^1
                    // Reserved registers are expected to be left out of the settings table.
                    Assert.False(rows.ContainsKey("Reserved"));
                }
                finally { form.Close(); }
            }
        }
    }
}
