/*
 * Checks the flow-meter choices on a form started without a device. Picking a listed meter fills
 * the analogue value and tooltip from its qmax and kFactor, and a separator row falls back to a
 * real meter. The custom dialog refuses bad input and can be cancelled, an added definition is
 * appended to flowmeters.par and listed after a restart, and the warning panel follows the
 * computed frequency. Ui helpers reach named controls and private fields such as currentFlowMeter,
 * and each form is closed in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TeldaVik.Tests
{
    public class MeterTests
    {
        [Fact]
        public void Picking_a_meter_sets_qmax_and_tooltip_and_separators_are_skipped()
        {
            Form1 form = Ui.Start();
            try
            {
                ComboBox fm = Ui.Get<ComboBox>(form, "fmSelect");
                fm.SelectedIndex = fm.Items.IndexOf("FM-25");
                Assert.Equal("25", Ui.Get<TextBox>(form, "customAnalogVal").Text);
                Assert.Equal("qMax = 25, kFactor = 800", Ui.Get<ToolTip>(form, "toolTip1").GetToolTip(fm));

                // Selecting the first separator row must not stay selected: the combo moves on to
                // FM-100, and the current meter takes its qmax of 100.
                fm.SelectedIndex = fm.Items.Cast<string>().ToList().FindIndex(x => x.StartsWith("---"));
                Assert.Equal("FM-100", fm.Text);
                Assert.Equal(100, Ui.Get<Form1.FlowMeter>(form, "currentFlowMeter").qmax);
            }
            finally { form.Close(); }
        }

        [Fact]
        public void Custom_meter_dialog_takes_valid_numbers_refuses_others_and_cancel_goes_back()
        {
            Form1 form = Ui.Start();
            try
            {
                ComboBox fm = Ui.Get<ComboBox>(form, "fmSelect");
                int custom = fm.Items.IndexOf("*CUSTOM*");
                // The callback first submits "abc", which is refused while the dialog stays open,
                // then valid numbers. Exactly one message is captured over both clicks.
                var msgs = Ui.Dialogs(() => fm.SelectedIndex = custom, f =>
                {
                    Ui.Get<TextBox>(f, "qmaxBox").Text = "abc";
                    Ui.Get<Button>(f, "okBtn").PerformClick();      // refused, the dialog stays
                    // "12,5" is read back as 12.5, so the comma is accepted as the decimal mark
                    // here.
                    Ui.Get<TextBox>(f, "qmaxBox").Text = "12,5";
                    Ui.Get<TextBox>(f, "kfctBox").Text = "300";
                    Ui.Get<Button>(f, "okBtn").PerformClick();
                });
                Assert.Single(msgs);
                Form1.FlowMeter meter = Ui.Get<Form1.FlowMeter>(form, "currentFlowMeter");
                Assert.Equal("*CUSTOM*", meter.name);
                Assert.Equal(12.5, meter.qmax);
                Assert.Equal(300, meter.kFactor);

                fm.SelectedIndex = 0;
                // Cancelling the custom dialog leaves the selection one entry above *CUSTOM*, not
                // at index 0 where it was before.
                Ui.Dialogs(() => fm.SelectedIndex = custom, f => Ui.Get<Button>(f, "cancelBtn").PerformClick());
                Assert.Equal(custom - 1, fm.SelectedIndex);
            }
            finally { form.Close(); }
        }

        [Fact]
        public void Added_meter_definition_is_listed_at_the_next_start()
        {
            // The meter file next to the test binaries is read first and written back in finally,
            // so the FM-Test line does not remain for other tests.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "flowmeters.par");
            string before = File.ReadAllText(file);
            Form1 form = Ui.Start();
            try
            {
                var msgs = Ui.Dialogs(() => Ui.Menu(form, "addFlowmeterDefinitionToolStripMenuItem").PerformClick(), f =>
                {
                    Ui.Get<TextBox>(f, "nameBox").Text = "FM-Test";
                    Ui.Get<TextBox>(f, "qmaxBox").Text = "42.5";
                    Ui.Get<TextBox>(f, "kfctBox").Text = "7";
                    Ui.Get<Button>(f, "okBtn").PerformClick();
                });
                Assert.Equal(new[] { (string)Ui.Res("fmdeftutorial") }, msgs);
                // The definition is appended as name;qmax;kFactor, with 42.5 kept with a decimal
                // point.
                Assert.EndsWith("FM-Test;42.5;7", File.ReadAllText(file).TrimEnd());
                form.Close();

                // A second start has to read the file again for FM-Test to be listed with its
                // values in the tooltip.
                form = Ui.Start();
                ComboBox fm = Ui.Get<ComboBox>(form, "fmSelect");
                fm.SelectedIndex = fm.Items.IndexOf("FM-Test");
                Assert.Equal("qMax = 42.5, kFactor = 7", Ui.Get<ToolTip>(form, "toolTip1").GetToolTip(fm));
            }
            finally
            {
                form.Close();
                File.WriteAllText(file, before);
            }
        }

        [Fact]
        public void Warning_panel_shows_above_the_frequency_limit_and_custom_value_follows_the_meter()
        {
            Form1 form = Ui.Start();
            try
            {
                Setup.Choose(form, 0, 1, "FM-25", 1);     // 25 * 800 / 60 = 333 Hz
                Panel warning = Ui.Get<Panel>(form, "warningPanel");
                Assert.False(warning.Visible);
                // The input factor multiplies the 333.33 Hz base. 301 lands just above the limit,
                // while 300 gives exactly 100000 Hz, so the limit itself does not show the
                // warning.
                Ui.Get<NumericUpDown>(form, "ipfUPDN1").Value = 301;    // 100333 Hz
                Assert.True(warning.Visible);
                Ui.Get<NumericUpDown>(form, "ipfUPDN1").Value = 300;    // 100000 Hz is still allowed
                Assert.False(warning.Visible);

                CheckBox custom = Ui.Get<CheckBox>(form, "customAnalogCheck");
                TextBox value = Ui.Get<TextBox>(form, "customAnalogVal");
                custom.Checked = true;
                value.Text = "99";
                // Turning the custom value off must overwrite the typed 99 with the meter's qmax
                // again.
                custom.Checked = false;
                Assert.Equal("25", value.Text);
            }
            finally { form.Close(); }
        }

        [Fact]
        public void Datasheet_link_writes_the_device_diagram_to_the_temp_folder()
        {
            Form1 form = Ui.Start();
            try
            {
                // Index 2 is the FU252, whose diagram resource is written under this fixed temp
                // name. Deleting the file first makes the byte comparison prove it was written by
                // this click.
                string pdf = Path.Combine(Path.GetTempPath(), "fu252_conn_diagram.pdf");
                File.Delete(pdf);
                Ui.Get<ComboBox>(form, "dropdownDevSelect").SelectedIndex = 2;
                LinkLabel link = Ui.Get<LinkLabel>(form, "datasheetLink");
                var msgs = Ui.Dialogs(() => Ui.Call(form, "datasheetLink_LinkClicked", link, new LinkLabelLinkClickedEventArgs(link.Links[0])));
                Assert.Equal((byte[])Ui.Res("fu252_conn_diagram"), File.ReadAllBytes(pdf));
                // handed to the system's opener; where none exists the code's own message shows
                Assert.True(msgs.Count == 0 ? link.LinkVisited : msgs.SequenceEqual(new[] { "PDF Files missing..." }));
            }
            finally { form.Close(); }
        }
    }
}
