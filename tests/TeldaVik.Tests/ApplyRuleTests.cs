/*
 * Drives Form1's applySettings through its special-export path for each device type and checks the
 * computed register values by description. Each test starts a fresh form with Ui.Start, picks
 * device, signal and meter with Setup.Choose, sets further controls by name, reads the result map
 * from Setup.Computed, and closes the form in finally so a failed assert leaves no window open.
 * The test names show the first Choose index: 0 is the A341, 1 the A350, 2 the FU252 and 3 the
 * FU210. Every expected value carries a leading sign.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace TeldaVik.Tests
{
    // What applySettings computes per device, read through the special export's path (nothing is
    // written to a device there).
    public class ApplyRuleTests
    {
        [Fact]
        public void A341_scales_input_and_display_values_swaps_the_mA_codes_and_sets_the_channel_mode()
        {
            Form1 form = Ui.Start();
            try
            {
                // The trailing 2 leads the Input Value product: 2 * 50 * 400 / 60 = 666.67, which
                // is expected rounded up to +667.
                Setup.Choose(form, 0, 3, "FM-50", 2);       // 4-20 mA, qmax 50, k 400
                Ui.Get<TrackBar>(form, "decPlaces").Value = 2;
                var v = Setup.Computed(form);
                Assert.Equal("+667", v["Input Value 1"]);     // 2 * 50 * 400 / 60
                Assert.Equal("+5000", v["Display Value 1"]);  // 50 * 10^2
                Assert.Equal("+2", v["Analogue Format"]);
                Assert.Equal("+1", v["Encoder Properties 1"]);
                // Computed is called again after the tick, so the encoder mode comes from a fresh
                // run and moves from +1 to +5.
                Ui.Get<CheckBox>(form, "chk_onechannel").Checked = true;
                Assert.Equal("+5", Setup.Computed(form)["Encoder Properties 1"]);
            }
            finally { form.Close(); }
        }

        [Fact]
        public void A341_encoder_B_uses_the_second_meter_and_operation()
        {
            Form1 form = Ui.Start();
            try
            {
                // Encoder B gets its own meter, factor and operation, so encoder A's FM-50 plays
                // no part in Input Value 2.
                Setup.Choose(form, 0, 1, "FM-50");
                Ui.Get<CheckBox>(form, "encBCheck").Checked = true;
                Ui.Get<ComboBox>(form, "fmSelect2").SelectedIndex = 0;     // FM-10: 10, 2000
                Ui.Get<NumericUpDown>(form, "ipfUPDN2").Value = 3;
                Ui.Get<ComboBox>(form, "opModeBox").SelectedIndex = 4;     // =A*B
                // The true argument appears only where encoder B values are read, here and in the
                // linearisation test.
                var v = Setup.Computed(form, true);
                Assert.Equal("+1000", v["Input Value 2"]);    // 3 * 10 * 2000 / 60
                Assert.Equal("+4", v["Operational Mode"]);
                Assert.True(v.ContainsKey("Decimal Point 12"));
            }
            finally { form.Close(); }
        }

        [Fact]
        public void A350_shifts_the_analog_code_and_takes_the_colour()
        {
            Form1 form = Ui.Start();
            try
            {
                // With factor 1 the base frequency is 333.33, expected rounded down to +333.
                Setup.Choose(form, 1, 3, "FM-25", 1);
                var v = Setup.Computed(form);
                Assert.Equal("+2", v["ANALOG FORMAT"]);
                Assert.Equal("+1", v["COLOR"]);
                Assert.Equal("+333", v["BASE FREQUENCY (HZ)"]);   // 25 * 800 / 60
                Assert.Equal("+23", v["SCALE UNITS"]);
            }
            finally { form.Close(); }
        }

        [Fact]
        public void FU252_teach_max_uses_factor_ten_and_FU210_picks_the_frequency_base()
        {
            Form1 form = Ui.Start();
            try
            {
                // Teach Max carries an extra factor of ten, so 3333.33 is expected as +3333.
                Setup.Choose(form, 2, 2, "FM-25", 1);
                var v = Setup.Computed(form);
                Assert.Equal("+3333", v["Teach Max A"]);      // 10 * 25 * 800 / 60
                Assert.Equal("+3", v["Analogue Mode"]);

                // An end frequency of 333.33 Hz fits with three decimals, so FREQUENCY BASE is 3
                // and ANALOG END is scaled by 1000.
                Setup.Choose(form, 3, 1, "FM-25", 1);
                v = Setup.Computed(form);
                Assert.Equal("+3", v["FREQUENCY BASE"]);
                Assert.Equal("+333333", v["ANALOG END"]);     // 333.33 * 1000
                Assert.Equal("+0", v["ANALOG FORMAT"]);
                Setup.Choose(form, 3, 1, "FM-25", 500);       // above 99999.999 Hz: two decimals
                v = Setup.Computed(form);
                Assert.Equal("+2", v["FREQUENCY BASE"]);
                // 500 * 25 * 800 / 60 = 166666.67 Hz does not fit with three decimals, so it is
                // scaled by 100 and rounds to +16666667.
                Assert.Equal("+16666667", v["ANALOG END"]);
            }
            finally { form.Close(); }
        }

        [Fact]
        public void Missing_dropdowns_and_overflow_give_their_messages()
        {
            Form1 form = Ui.Start();
            try
            {
                // Nothing is chosen yet, so the dropdown reminder is expected as the only dialog.
                var msgs = Ui.Dialogs(() => Ui.Call(form, "applySettings", true, false));
                Assert.Equal(new[] { (string)Ui.Res("msgCheckDD") }, msgs);

                // The product is 33333333.33, and the check only asks that the overflow warning be
                // among the dialogs shown.
                Setup.Choose(form, 0, 1, "FM-10", 100000);    // 100000 * 10 * 2000 / 60
                msgs = Ui.Dialogs(() => Ui.Call(form, "applySettings", true, false));
                Assert.Contains((string)Ui.Res("warnOverflow"), msgs);
            }
            finally { form.Close(); }
        }

        [Fact]
        public void Linearisation_points_skip_repeats_right_align_on_FU252_and_offset_4_20mA()
        {
            Form1 form = Ui.Start();
            try
            {
                Setup.Choose(form, 0, 1, "FM-50", 1);
                Ui.Get<TrackBar>(form, "decPlaces").Value = 2;
                Ui.Get<CheckBox>(form, "linOn").Checked = true;
                // Three points as flow and value pairs, the second repeating the first; rows 4 and
                // 5 are then blanked so trimtable has empty rows to remove.
                Setup.Points(form, "linGrid", 10, 600, 10, 600, 30, 1200);
                DataGridView grid = Ui.Get<DataGridView>(form, "linGrid");
                grid.Rows[4].Cells[1].Value = grid.Rows[4].Cells[2].Value = "";   // as a tab-only pasted line leaves them
                grid.Rows[5].Cells[1].Value = grid.Rows[5].Cells[2].Value = "";
                Ui.Get<ToolStripButton>(form, "trimtable").PerformClick();
                Assert.Equal(4, grid.Rows.Count);     // the zero row and three points
                var v = Setup.Computed(form);
                Assert.Equal("+50", v["P2(x)"]);       // 100 * 60 * 10 / 1200, twice: the repeat is skipped
                Assert.Equal("+150", v["P3(x)"]);      // the third row moves up to P3
                Assert.Equal("+999999", v["P4(x)"]);   // closing 100% point

                Ui.Get<CheckBox>(form, "encBCheck").Checked = true;
                Ui.Get<ComboBox>(form, "fmSelect2").SelectedIndex = 0;
                Ui.Get<ToolStripButton>(form, "restorerows2").PerformClick();     // the Apply above trimmed it to its zero row
                // Encoder B's table has one point, so its flow of 20 becomes Input Value 2 instead
                // of a meter product.
                Setup.Points(form, "linGrid2", 20, 600);
                Assert.Equal("+20", Setup.Computed(form, true)["Input Value 2"]);   // the last flow of encoder B's own table
            }
            finally { form.Close(); }

            form = Ui.Start();
            try
            {
                Setup.Choose(form, 2, 3, "FM-50", 1);  // FU252, 4-20 mA
                Ui.Get<CheckBox>(form, "linOn").Checked = true;
                Dictionary<string, string> v;
                // Two points plus the zero row make three rows, placed at the end of the FU252
                // point range.
                Setup.Points(form, "linGrid", 10, 600, 30, 1200);
                v = Setup.Computed(form);
                // The zero row gets +20000, one fifth of the +100000 end point, which matches 4 mA
                // out of 20 mA.
                Assert.Equal("+20000", v["P14(x)"]);   // three rows end at P16
                Assert.Equal("+100000", v["P16(x)"]);
                // Right alignment leaves the points before P14 out, so P13 is absent from the map.
                Assert.False(v.ContainsKey("P13(x)"));
            }
            finally { form.Close(); }
        }
    }
}
