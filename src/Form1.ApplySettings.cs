/*
 * Validates the form's inputs, then pushes one full configuration to the selected device type
 * (A341, A350, FU252 or FU210) by looking up each register by its description and handing a value
 * derived from the controls and flow-meter data to setRegisterValue. In export simulation mode
 * each lookup is replaced by a placeholder devReg holding only the description, so every register
 * is processed without a device register list. When linearisation is on, trimtable_Click runs
 * first and then the point table is scaled and written; for every type except FU252 this step also
 * rewrites several registers already set in the general section, so its values are the ones that
 * stand. A live run ends by starting loadData on a background thread, and every successful run
 * marks the apply menu item and enables applyTimer.
 */
namespace TeldaVik
{
    using System;
    using System.Drawing;
    using System.IO.Ports;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using LinqToExcel;

    public partial class Form1 : Form
    {
               #region functions
        /// <summary>
        /// Returns 0 when all writes have been issued, 1 when a required dropdown has no selection,
        /// 2 when editGrid has fewer rows than delay, and 3 when a linearisation table cannot be
        /// parsed or is empty; the checks run in that order and each returns before any register is
        /// touched. simExport turns every lookup into a placeholder and skips the editGrid check,
        /// the register clearing and the load thread. a341encB selects the second-encoder register
        /// names and linGrid2 for the A341, and also decides which grid count_max is taken from for
        /// every device type.
        /// </summary>
        private int applySettings(bool simExport = false, bool a341encB = false)
        {
            // liveCheck is cleared before any validation, so it stays unchecked even when one of
            // the early returns below is taken.
            liveCheck.Checked = false;
            // colorSelect is required only for the A350, and fmSelect2 only for an A341 with
            // encBCheck ticked; the other three dropdowns are always required. Note that this test
            // reads the encBCheck checkbox, not the a341encB parameter.
            if (dropdownDevSelect.SelectedIndex < 0 || anSelect.SelectedIndex < 0 || fmSelect.SelectedIndex < 0 || (colorSelect.SelectedIndex < 0 && currentDevice == devType.devA350) || (fmSelect2.SelectedIndex < 0 && currentDevice == devType.devA341 && encBCheck.Checked))
            {
                MessageBox.Show(Properties.Resources.msgCheckDD);
                return 1;
            }

            // In simulation export the row count is not checked, so an export can proceed with a
            // short editGrid.
            if (editGrid.Rows.Count < delay && !simExport)
            {
                MessageBox.Show(Properties.Resources.msgDLREG);
                return 2;
            }

            // These sums serve only to detect an all-zero table. Each column-1 value is made
            // positive and converted with Convert.ToInt64, which rounds half to even: rows 0, 2.5
            // and -3 give 0 + 2 + 3 = 5, while a table whose values are all 0.5 or smaller sums to
            // 0 and counts as empty. A null cell converts to 0; text that is not a number throws
            // and lands in the catch below.
            Int64 total_linpoints = 0;
            Int64 total_linpoints2 = 0;
            try
            {
                for (int i = 0; i < linGrid.Rows.Count; i++)
                {
                    total_linpoints += Convert.ToInt64(Math.Abs(Convert.ToDouble(linGrid.Rows[i].Cells[1].Value)));
                }

                for (int idx = 0; idx < linGrid2.Rows.Count; idx++)
                {
                    total_linpoints2 += Convert.ToInt64(Math.Abs(Convert.ToDouble(linGrid2.Rows[idx].Cells[1].Value)));
                }
            }
            catch
            {
                // This parse failure shares return code 3 with the empty-table case below, so
                // callers cannot tell the two apart by the result.
                MessageBox.Show("Error! Please check linearisation table.");
                return 3;
            }

            // Only linGrid is required to be non-zero, except for an A341 with encBCheck ticked,
            // where both grids must be. With linOn unticked the tables are not checked at all.
            if ((linOn.Checked && total_linpoints == 0) || (linOn.Checked && currentDevice == devType.devA341 && encBCheck.Checked && (total_linpoints == 0 || total_linpoints2 == 0)))
            {
                MessageBox.Show(Properties.Resources.msgLinEmpty);
                return 3;
            }

            // The progress bar is set and the configuration box drawn before the first register
            // write; both calls happen for live runs and exports alike.
            setProgressBar('y');
            drawConfigBox();
            // Every A341 step follows the same pattern: find the register by exact description in
            // a341_register, swap in a placeholder when simExport is set, then write. In a live
            // run a description that is not found calls error() and processing continues with the
            // next register instead of stopping, so later registers are still written.
            if (currentDevice == devType.devA341)
            {
                devReg currentRegx = null;

                // encoder properties register
                currentRegx = null;
                // The encoder properties register is always the one for encoder 1, even on the
                // encoder-B pass; one-channel mode writes 5, otherwise 1.
                currentRegx = a341_register.Find(delegate(devReg x) { return x.getDesc() == "Encoder Properties 1"; });
                if (simExport)
                    currentRegx = new devReg { regDesc = "Encoder Properties 1" };

                if (currentRegx != null)
                    setRegisterValue(currentRegx.register, (chk_onechannel.Checked ? 5 : 1), simExport, currentRegx.regDesc);
                else
                    error();

                // decimal point

                currentRegx = null;
                // temp_desc is reused for several registers below. The anonymous delegate captures
                // the variable itself, but Find runs immediately, so reassigning temp_desc later
                // does not affect a lookup that has already finished.
                string temp_desc = (!a341encB ? "Decimal Point 1" : "Decimal Point 2");
                currentRegx = a341_register.Find(delegate(devReg x) { return x.getDesc() == temp_desc; });
                if (simExport)
                    currentRegx = new devReg { regDesc = temp_desc };

                if (currentRegx != null)
                    setRegisterValue(currentRegx.register, decPlaces.Value, simExport, currentRegx.regDesc);
                else
                    error();

                // On the encoder-B pass the same decPlaces value is also written to the register
                // described as Decimal Point 12, in addition to Decimal Point 2.
                if (a341encB)
                {
                    currentRegx = null;
                    currentRegx = a341_register.Find(delegate(devReg x) { return x.getDesc() == "Decimal Point 12"; });
                    if (simExport)
                        currentRegx = new devReg { regDesc = "Decimal Point 12" };

                    if (currentRegx != null)
                        setRegisterValue(currentRegx.register, decPlaces.Value, simExport, currentRegx.regDesc);
                    else
                        error();
                }

                // operational mode
                currentRegx = null;

                // On the encoder-A pass the operational mode is always 0; only the encoder-B pass
                // derives it from opModeBox.
                if (!a341encB)
                {
                    currentRegx = a341_register.Find(delegate(devReg x) { return x.getDesc() == "Operational Mode"; });
                    if (simExport)
                        currentRegx = new devReg { regDesc = "Operational Mode" };

                    if (currentRegx != null)
                        setRegisterValue(currentRegx.register, 0, simExport, currentRegx.regDesc);
                    else
                        error();
                } else
                {
                    int opmode_idx = 0;
                    // The index is matched against the exact text in opModeBox. Any text not
                    // listed leaves opmode_idx at 0, the same value as "A"; for example "=A*B"
                    // writes 4.
                    switch (opModeBox.Text)
                    {
                        case "A":
                            opmode_idx = 0;
                            break;
                        case "A & B":
                            opmode_idx = 1;
                            break;
                        case "=A+B":
                            opmode_idx = 2;
                            break;
                        case "=A-B":
                            opmode_idx = 3;
                            break;
                        case "=A*B":
                            opmode_idx = 4;
                            break;
                        case "=A/B":
                            opmode_idx = 5;
                            break;
                        case "=B/A":
                            opmode_idx = 6;
                            break;
                        case "%A/B":
                            opmode_idx = 7;
                            break;
                        case "%B/A":
                            opmode_idx = 8;
                            break;
                    }

                    currentRegx = a341_register.Find(delegate(devReg x) { return x.getDesc() == "Operational Mode"; });
                    if (simExport)
                        currentRegx = new devReg { regDesc = "Operational Mode" };

                    if (currentRegx != null)
                        setRegisterValue(currentRegx.register, opmode_idx, simExport, currentRegx.regDesc);
                    else
                        error();
                }


                // display update
                currentRegx = null;
                // Display Update is written with a fixed 30 on both encoder passes.
                currentRegx = a341_register.Find(delegate(devReg x) { return x.getDesc() == "Display Update"; });

                if (simExport)
                    currentRegx = new devReg { regDesc = "Display Update" };
                if (currentRegx != null)
                    setRegisterValue(currentRegx.register, 30, simExport, currentRegx.regDesc);
                else
                    error();

                // sampling time
                currentRegx = null;
                // Sampling time is a fixed 30 for whichever encoder is being configured.
                temp_desc = (!a341encB ? "Sampling Time 1" : "Sampling Time 2");
                currentRegx = a341_register.Find(delegate(devReg x) { return x.getDesc() == temp_desc; });

                if (simExport)
                    currentRegx = new devReg { regDesc = temp_desc };
                if (currentRegx != null)
                    setRegisterValue(currentRegx.register, 30, simExport, currentRegx.regDesc);
                else
                    error();

                // input occ
                currentRegx = null;
                // Encoder A's input value is _DIV10 × ipfUPDN1 × customAnalogVal × kFactor / 60;
                // for example ipfUPDN1 2, customAnalogVal 120 and kFactor 50 give 200 × _DIV10.
                // Encoder B uses ipfUPDN2 and currentFlowMeter2.qmax in place of customAnalogVal.
                // The result is rounded by Convert.ToInt64, and this value is replaced later when
                // linearisation is on.
                temp_desc = (!a341encB ? "Input Value 1" : "Input Value 2");
                currentRegx = a341_register.Find(delegate(devReg x) { return x.getDesc() == temp_desc; });

                if (simExport)
                    currentRegx = new devReg { regDesc = temp_desc };
                if (currentRegx != null)
                {
                    if (!a341encB)
                        setRegisterValue(currentRegx.register, Convert.ToInt64(_DIV10 * Convert.ToDouble(ipfUPDN1.Text) * Convert.ToDouble(customAnalogVal.Text) * currentFlowMeter.kFactor / 60), simExport, currentRegx.regDesc);
                    else
                        setRegisterValue(currentRegx.register, Convert.ToInt64(_DIV10 * Convert.ToDouble(ipfUPDN2.Text) * currentFlowMeter2.qmax * currentFlowMeter2.kFactor / 60), simExport, currentRegx.regDesc);

                    // The overflow warning always recomputes encoder A's product from ipfUPDN1,
                    // customAnalogVal and currentFlowMeter, even on the encoder-B pass. It only
                    // warns: the value has already been written above and processing continues.
                    if (Convert.ToInt64(_DIV10 * Convert.ToDouble(ipfUPDN1.Text) * Convert.ToDouble(customAnalogVal.Text) * currentFlowMeter.kFactor / 60) > 999999)
                        MessageBox.Show(Properties.Resources.warnOverflow);
                }
                else
                    error();

                // display occ
                currentRegx = null;
                // The display value is _DIV10 × full scale × 10^decPlaces, where full scale is
                // customAnalogVal for encoder A and currentFlowMeter2.qmax for encoder B; for
                // example 120 with two decimal places gives 12000 × _DIV10. The warning threshold,
                // like the one above, is 999999.
                temp_desc = (!a341encB ? "Display Value 1" : "Display Value 2");
                currentRegx = a341_register.Find(delegate(devReg x) { return x.getDesc() == temp_desc; });

                if (simExport)
                    currentRegx = new devReg { regDesc = temp_desc };
                if (currentRegx != null)
                {
                    if (!a341encB)
                        setRegisterValue(currentRegx.register, Convert.ToInt64(_DIV10 * Convert.ToDouble(customAnalogVal.Text) * Math.Pow(10, decPlaces.Value)), simExport, currentRegx.regDesc);
                    else
                        setRegisterValue(currentRegx.register, Convert.ToInt64(_DIV10 * currentFlowMeter2.qmax * Math.Pow(10, decPlaces.Value)), simExport, currentRegx.regDesc);

                    if (Convert.ToInt64(_DIV10 * Convert.ToDouble(customAnalogVal.Text) * Math.Pow(10, decPlaces.Value)) > 999999)
                        MessageBox.Show(Properties.Resources.warnOverflow);
                }
                else
                    error();

                // analog format
                currentRegx = null;
                currentRegx = a341_register.Find(delegate(devReg x) { return x.getDesc() == "Analogue Format"; });

                if (simExport)
                    currentRegx = new devReg { regDesc = "Analogue Format" };
                // The A341 analogue format swaps selection indices 2 and 3 and passes every other
                // index through unchanged, so selecting item 2 writes 3 and selecting item 3
                // writes 2. The FU252 block below uses the same swap.
                int anselectidx = anSelect.SelectedIndex;
                if (anSelect.SelectedIndex == 2) anselectidx = 3;
                else if (anSelect.SelectedIndex == 3) anselectidx = 2;
                if (currentRegx != null)
                    setRegisterValue(currentRegx.register, anselectidx, simExport, currentRegx.regDesc);
                else
                    error();

                // analog end
                currentRegx = null;
                currentRegx = a341_register.Find(delegate(devReg x) { return x.getDesc() == "Analogue End"; });

                if (simExport)
                    currentRegx = new devReg { regDesc = "Analogue End" };

                // Analogue End has no suffix, so both encoder passes write the same register. It
                // is customAnalogVal × 10^decPlaces without _DIV10, for example 120 with two
                // decimal places gives 12000. The linearisation section later replaces it with a
                // value that includes _DIV10.
                if (currentRegx != null)
                    setRegisterValue(currentRegx.register, Convert.ToInt64(Convert.ToDouble(customAnalogVal.Text) * Math.Pow(10, decPlaces.Value)), simExport, currentRegx.regDesc);

                else
                    error();

                // linearisiation mode
                currentRegx = null;
                // The linearisation mode register for the chosen encoder gets 1 when linOn is
                // ticked and 0 otherwise.
                temp_desc = (!a341encB ? "Linearisation Mode 1": "Linearisation Mode 2");
                currentRegx = a341_register.Find(delegate (devReg x) { return x.getDesc() == temp_desc; });

                if (simExport)
                    currentRegx = new devReg { regDesc = temp_desc };

                if (currentRegx != null)
                    setRegisterValue(currentRegx.register, (linOn.Checked ? 1 : 0), simExport, currentRegx.regDesc);
                else
                    error();
            }

            // The A350 block uses upper-case descriptions from a350_register. Where the same
            // description exists in more than one category, the lookup also matches getCat() ==
            // "MODE SPEED"; the placeholder built for simulation sets a category only for some of
            // these registers.
            if (currentDevice == devType.devA350)
            {
                // decimal point: decplaces value
                devReg currentReg = null;

                currentReg = null;
                currentReg = a350_register.Find(delegate (devReg x) { return x.getDesc() == "DECIMAL POINT"; });

                if (simExport)
                    currentReg = new devReg { regDesc = "DECIMAL POINT" };
                if (currentReg != null)
                    setRegisterValue(currentReg.register, decPlaces.Value, simExport, currentReg.regDesc);
                else
                    error();

                // operational mode: scale factor
                currentReg = null;
                currentReg = a350_register.Find(delegate (devReg x) { return x.getDesc() == "OPERATIONAL MODE"; });

                if (simExport)
                    currentReg = new devReg { regDesc = "OPERATIONAL MODE" };
                // Operational mode is always 0 and FOR/REV DETECTION always 1, whatever the form
                // shows; only the decimal point, colour, scaling, analog format and linearisation
                // registers take values from the controls.
                if (currentReg != null)
                    setRegisterValue(currentReg.register, 0, simExport, currentReg.regDesc);
                else
                    error();

                // scale unit: Flow DU Litre/Minute
                currentReg = null;
                currentReg = a350_register.Find(delegate (devReg x) { return x.getDesc() == "SCALE UNITS"; });

                if (simExport)
                    currentReg = new devReg { regDesc = "SCALE UNITS" };
                if (currentReg != null)
                    setRegisterValue(currentReg.register, 23, simExport, currentReg.regDesc);
                else
                    error();

                // forward_reverse_detection: Forward Only
                currentReg = null;
                currentReg = a350_register.Find(delegate (devReg x) { return x.getDesc() == "FOR/REV DETECTION"; });

                if (simExport)
                    currentReg = new devReg { regDesc = "FOR/REV DETECTION" };
                if (currentReg != null)
                    setRegisterValue(currentReg.register, 1, simExport, currentReg.regDesc);
                else
                    error();

                // display color
                currentReg = null;
                currentReg = a350_register.Find(delegate (devReg x) { return x.getDesc() == "COLOR"; });

                if (simExport)
                    currentReg = new devReg { regDesc = "COLOR" };
                if (currentReg != null)
                    setRegisterValue(currentReg.register, colorSelect.SelectedIndex, simExport, currentReg.regDesc);
                else
                    error();

                // sampling time
                currentReg = null;
                // This lookup requires the category as well as the description, but the simulation
                // placeholder carries only the description.
                currentReg = a350_register.Find(delegate (devReg x) { return (x.getDesc() == "SAMPLING TIME (S)" && x.getCat() == "MODE SPEED"); });

                if (simExport)
                    currentReg = new devReg { regDesc = "SAMPLING TIME (S)" };
                if (currentReg != null)
                    setRegisterValue(currentReg.register, 30, simExport, currentReg.regDesc);
                else
                    error();

                // base_freq: input OCC
                currentReg = null;
                currentReg = a350_register.Find(delegate (devReg x) { return (x.getDesc() == "BASE FREQUENCY (HZ)" && x.getCat() == "MODE SPEED"); });

                if (simExport)
                    currentReg = new devReg { regDesc = "BASE FREQUENCY (HZ)", regCat = "MODE SPEED" };
                // Base frequency uses the same formula as the A341 encoder-A input value. The
                // overflow warning here fires above 500000, a different limit from the A341 one,
                // and again does not stop the write.
                if (currentReg != null)
                    setRegisterValue(currentReg.register, Convert.ToInt64(_DIV10 * Convert.ToDouble(ipfUPDN1.Text) * Convert.ToDouble(customAnalogVal.Text) * currentFlowMeter.kFactor / 60), simExport, currentReg.regDesc);
                else
                    error();

                if (Convert.ToInt64(_DIV10 * Convert.ToDouble(ipfUPDN1.Text) * Convert.ToDouble(customAnalogVal.Text) * currentFlowMeter.kFactor / 60) > 500000)
                    MessageBox.Show(Properties.Resources.warnOverflow);

                // display occ
                currentReg = null;
                currentReg = a350_register.Find(delegate (devReg x) { return (x.getDesc() == "DISPLAY VALUE" && x.getCat() == "MODE SPEED"); });

                if (simExport)
                    currentReg = new devReg { regDesc = "DISPLAY VALUE", regCat = "MODE SPEED" };
                // The display value is _DIV10 × customAnalogVal × 10^decPlaces, and for the A350
                // the warning threshold is 99999999.
                if (currentReg != null)
                    setRegisterValue(currentReg.register, Convert.ToInt64(_DIV10 * Convert.ToDouble(customAnalogVal.Text) * Math.Pow(10, decPlaces.Value)), simExport, currentReg.regDesc);
                else
                    error();

                if (Convert.ToInt64(_DIV10 * Convert.ToDouble(customAnalogVal.Text) * Math.Pow(10, decPlaces.Value)) > 99999999)
                    MessageBox.Show(Properties.Resources.warnOverflow);

                // analog format: override_alarm_invert, anSelect.SelectedIndex - 1
                currentReg = null;
                currentReg = a350_register.Find(delegate (devReg x) { return x.getDesc() == "ANALOG FORMAT"; });

                if (simExport)
                    currentReg = new devReg { regDesc = "ANALOG FORMAT" };
                // For the A350 the format index is the selection minus one, with index 0 kept at
                // 0. Selections 0 and 1 therefore both write 0, and selection 3 writes 2. The
                // FU210 block below uses the same mapping.
                int anselectidx = anSelect.SelectedIndex;
                if (anSelect.SelectedIndex > 0) anselectidx--;
                if (currentReg != null)
                    setRegisterValue(currentReg.register, anselectidx, simExport, currentReg.regDesc);
                else
                    error();

                // analog end
                currentReg = null;
                currentReg = a350_register.Find(delegate (devReg x) { return x.getDesc() == "ANALOG END"; });

                if (simExport)
                    currentReg = new devReg { regDesc = "ANALOG END" };
                if (currentReg != null)
                    setRegisterValue(currentReg.register, Convert.ToInt64(Convert.ToDouble(customAnalogVal.Text) * Math.Pow(10, decPlaces.Value)), simExport, currentReg.regDesc);
                else
                    error();

                // linearisiation mode
                currentReg = null;
                // Two spellings are tried: "LINIARIZATION MODE" first, then "LINEARIZATION MODE"
                // in the else branch. In simulation the placeholder already carries the second
                // spelling, so the fallback branch is never entered.
                currentReg = a350_register.Find(delegate (devReg x) { return x.getDesc() == "LINIARIZATION MODE"; });

                if (simExport)
                    currentReg = new devReg { regDesc = "LINEARIZATION MODE" };
                if (currentReg != null)
                    setRegisterValue(currentReg.register, (linOn.Checked ? 1 : 0), simExport, currentReg.regDesc);
                else
                {
                    currentReg = null;
                    currentReg = a350_register.Find(delegate (devReg x) { return x.getDesc() == "LINEARIZATION MODE"; });

                    if (simExport)
                        currentReg = new devReg { regDesc = "LINEARIZATION MODE" };
                    if (currentReg != null)
                        setRegisterValue(currentReg.register, (linOn.Checked ? 1 : 0), simExport, currentReg.regDesc);
                    else
                        error();
                }

            }

            // The FU252 block looks up mixed-case descriptions in fu252_register. Direction, and
            // both sampling times, are written as fixed zeros.
            if (currentDevice == devType.devFU252)
            {
                // Direction
                devReg currentRegFU = null;

                currentRegFU = null;
                currentRegFU = fu252_register.Find(delegate (devReg x) { return (x.getDesc() == "Direction"); });

                if (simExport)
                    currentRegFU = new devReg { regDesc = "Direction" };
                if (currentRegFU != null)
                    setRegisterValue(currentRegFU.register, 0, simExport, currentRegFU.regDesc);
                else
                    error();

                // Linearisation On/OFF
                currentRegFU = null;
                currentRegFU = fu252_register.Find(delegate (devReg x) { return (x.getDesc() == "Linearisation Mode"); });

                if (simExport)
                    currentRegFU = new devReg { regDesc = "Linearisation Mode" };
                if (currentRegFU != null)
                    setRegisterValue(currentRegFU.register, (linOn.Checked ? 1 : 0), simExport, currentRegFU.regDesc);
                else
                    error();

                // Sampling Time A
                currentRegFU = null;
                currentRegFU = fu252_register.Find(delegate (devReg x) { return (x.getDesc() == "Sampling Time A"); });

                if (simExport)
                    currentRegFU = new devReg { regDesc = "Sampling Time A" };
                if (currentRegFU != null)
                    setRegisterValue(currentRegFU.register, 0, simExport, currentRegFU.regDesc);
                else
                    error();

                // Sampling Time B
                currentRegFU = null;
                currentRegFU = fu252_register.Find(delegate (devReg x) { return (x.getDesc() == "Sampling Time B"); });

                if (simExport)
                    currentRegFU = new devReg { regDesc = "Sampling Time B" };
                if (currentRegFU != null)
                    setRegisterValue(currentRegFU.register, 0, simExport, currentRegFU.regDesc);
                else
                    error();

                // teach max A
                currentRegFU = null;
                currentRegFU = fu252_register.Find(delegate (devReg x) { return (x.getDesc() == "Teach Max A"); });

                if (simExport)
                    currentRegFU = new devReg { regDesc = "Teach Max A" };
                // Teach Max A and B both get 10 × ipfUPDN1 × customAnalogVal × kFactor / 60. This
                // uses a literal 10 where the other device types use _DIV10. With linearisation
                // on, both registers are overwritten later from the table's maximum flow.
                if (currentRegFU != null)
                    setRegisterValue(currentRegFU.register, Convert.ToInt64(10 * Convert.ToDouble(ipfUPDN1.Text) * Convert.ToDouble(customAnalogVal.Text) * currentFlowMeter.kFactor / 60), simExport, currentRegFU.regDesc);
                else
                    error();

                // teach max B
                currentRegFU = null;
                currentRegFU = fu252_register.Find(delegate (devReg x) { return (x.getDesc() == "Teach Max B"); });

                if (simExport)
                    currentRegFU = new devReg { regDesc = "Teach Max B" };
                if (currentRegFU != null)
                    setRegisterValue(currentRegFU.register, Convert.ToInt64(10 * Convert.ToDouble(ipfUPDN1.Text) * Convert.ToDouble(customAnalogVal.Text) * currentFlowMeter.kFactor / 60), simExport, currentRegFU.regDesc);
                else
                    error();

                // Analog Mode
                currentRegFU = null;
                currentRegFU = fu252_register.Find(delegate (devReg x) { return (x.getDesc() == "Analogue Mode"); });

                if (simExport)
                    currentRegFU = new devReg { regDesc = "Analogue Mode" };

                // The FU252 analogue mode uses the same 2↔3 index swap as the A341 analogue
                // format.
                int anselectidx = anSelect.SelectedIndex;
                if (anSelect.SelectedIndex == 2) anselectidx = 3;
                else if (anSelect.SelectedIndex == 3) anselectidx = 2;
                if (currentRegFU != null)
                    setRegisterValue(currentRegFU.register, anselectidx, simExport, currentRegFU.regDesc);
                else
                    error();
            }

            // The FU210 block writes fixed values: MODE 1, ENCODER PROPERTIES 2 and ENCODER
            // DIRECTION 0. It then chooses one of two description sets for the filter and timing
            // registers.
            if (currentDevice == devType.devFU210)
            {
                // Mode
                devReg currentRegFU = null;
                currentRegFU = null;
                currentRegFU = fu210_register.Find(delegate (devReg x) { return (x.getDesc() == "MODE"); });

                if (simExport)
                    currentRegFU = new devReg { regDesc = "MODE" };
                if (currentRegFU != null)
                    setRegisterValue(currentRegFU.register, 1, simExport, currentRegFU.regDesc);
                else
                    error();


                // Encoder properties
                currentRegFU = null;
                currentRegFU = fu210_register.Find(delegate (devReg x) { return (x.getDesc() == "ENCODER PROPERTIES"); });

                if (simExport)
                    currentRegFU = new devReg { regDesc = "ENCODER PROPERTIES" };
                if (currentRegFU != null)
                    setRegisterValue(currentRegFU.register, 2, simExport, currentRegFU.regDesc);
                else
                    error();

                // Encoder polarity
                currentRegFU = null;
                currentRegFU = fu210_register.Find(delegate (devReg x) { return (x.getDesc() == "ENCODER DIRECTION"); });

                if (simExport)
                    currentRegFU = new devReg { regDesc = "ENCODER DIRECTION" };
                if (currentRegFU != null)
                    setRegisterValue(currentRegFU.register, 0, simExport, currentRegFU.regDesc);
                else
                    error();

                // fu210OldSW selects between two sets of register names. The old set has a single
                // "AVERAGE FILTER" and "(S)" in upper case; the other has two filters whose
                // descriptions end in a space, and "(s)" in lower case. Lookups compare strings
                // exactly, so case and the trailing space must match the register list. Both sets
                // write filter 0, sampling times 1 and wait times 100.
                if (fu210OldSW)
                {
                    // average filter
                    currentRegFU = null;
                    currentRegFU = fu210_register.Find(delegate (devReg x) { return (x.getDesc() == "AVERAGE FILTER"); });

                    if (simExport)
                        currentRegFU = new devReg { regDesc = "AVERAGE FILTER" };
                    if (currentRegFU != null)
                        setRegisterValue(currentRegFU.register, 0, simExport, currentRegFU.regDesc);
                    else
                        error();

                    // sampling time 1
                    currentRegFU = null;
                    currentRegFU = fu210_register.Find(delegate (devReg x) { return (x.getDesc() == "SAMPLING TIME 1 (S)"); });

                    if (simExport)
                        currentRegFU = new devReg { regDesc = "SAMPLING TIME 1 (S)" };
                    if (currentRegFU != null)
                        setRegisterValue(currentRegFU.register, 1, simExport, currentRegFU.regDesc);
                    else
                        error();

                    // sampling time 2
                    currentRegFU = null;
                    currentRegFU = fu210_register.Find(delegate (devReg x) { return (x.getDesc() == "SAMPLING TIME 2 (S)"); });

                    if (simExport)
                        currentRegFU = new devReg { regDesc = "SAMPLING TIME 2 (S)" };
                    if (currentRegFU != null)
                        setRegisterValue(currentRegFU.register, 1, simExport, currentRegFU.regDesc);
                    else
                        error();

                    // wait time 1
                    currentRegFU = null;
                    currentRegFU = fu210_register.Find(delegate (devReg x) { return (x.getDesc() == "WAIT TIME 1 (S)"); });

                    if (simExport)
                        currentRegFU = new devReg { regDesc = "WAIT TIME 1 (S)" };
                    if (currentRegFU != null)
                        setRegisterValue(currentRegFU.register, 100, simExport, currentRegFU.regDesc);
                    else
                        error();

                    // wait time 2
                    currentRegFU = null;
                    currentRegFU = fu210_register.Find(delegate (devReg x) { return (x.getDesc() == "WAIT TIME 2 (S)"); });

                    if (simExport)
                        currentRegFU = new devReg { regDesc = "WAIT TIME 2 (S)" };
                    if (currentRegFU != null)
                        setRegisterValue(currentRegFU.register, 100, simExport, currentRegFU.regDesc);
                    else
                        error();
                }
                else
                {
                    // average filter
                    currentRegFU = null;
                    currentRegFU = fu210_register.Find(delegate (devReg x) { return (x.getDesc() == "AVERAGE FILTER 1 "); });

                    if (simExport)
                        currentRegFU = new devReg { regDesc = "AVERAGE FILTER 1 " };
                    if (currentRegFU != null)
                        setRegisterValue(currentRegFU.register, 0, simExport, currentRegFU.regDesc);
                    else
                        error();

                    currentRegFU = null;
                    currentRegFU = fu210_register.Find(delegate (devReg x) { return (x.getDesc() == "AVERAGE FILTER 2 "); });

                    if (simExport)
                        currentRegFU = new devReg { regDesc = "AVERAGE FILTER 2 " };
                    if (currentRegFU != null)
                        setRegisterValue(currentRegFU.register, 0, simExport, currentRegFU.regDesc);
                    else
                        error();

                    // sampling time 1
                    currentRegFU = null;
                    currentRegFU = fu210_register.Find(delegate (devReg x) { return (x.getDesc() == "SAMPLING TIME 1 (s)"); });

                    if (simExport)
                        currentRegFU = new devReg { regDesc = "SAMPLING TIME 1 (s)" };
                    if (currentRegFU != null)
                        setRegisterValue(currentRegFU.register, 1, simExport, currentRegFU.regDesc);
                    else
                        error();

                    // sampling time 2
                    currentRegFU = null;
                    currentRegFU = fu210_register.Find(delegate (devReg x) { return (x.getDesc() == "SAMPLING TIME 2 (s)"); });

                    if (simExport)
                        currentRegFU = new devReg { regDesc = "SAMPLING TIME 2 (s)" };
                    if (currentRegFU != null)
                        setRegisterValue(currentRegFU.register, 1, simExport, currentRegFU.regDesc);
                    else
                        error();

                    // wait time 1
                    currentRegFU = null;
                    currentRegFU = fu210_register.Find(delegate (devReg x) { return (x.getDesc() == "WAIT TIME 1 (s)"); });

                    if (simExport)
                        currentRegFU = new devReg { regDesc = "WAIT TIME 1 (s)" };
                    if (currentRegFU != null)
                        setRegisterValue(currentRegFU.register, 100, simExport, currentRegFU.regDesc);
                    else
                        error();

                    // wait time 2
                    currentRegFU = null;
                    currentRegFU = fu210_register.Find(delegate (devReg x) { return (x.getDesc() == "WAIT TIME 2 (s)"); });

                    if (simExport)
                        currentRegFU = new devReg { regDesc = "WAIT TIME 2 (s)" };
                    if (currentRegFU != null)
                        setRegisterValue(currentRegFU.register, 100, simExport, currentRegFU.regDesc);
                    else
                        error();
                }

                // Linearization ON/OFF
                currentRegFU = null;
                currentRegFU = fu210_register.Find(delegate (devReg x) { return (x.getDesc() == "LINEARIZATION MODE"); });

                if (simExport)
                    currentRegFU = new devReg { regDesc = "LINEARIZATION MODE" };
                if (currentRegFU != null)
                    setRegisterValue(currentRegFU.register, (linOn.Checked ? 1 : 0), simExport, currentRegFU.regDesc);
                else
                    error();

                // freq mode
                currentRegFU = null;
                currentRegFU = fu210_register.Find(delegate (devReg x) { return (x.getDesc() == "FREQUENCY MODE"); });

                if (simExport)
                    currentRegFU = new devReg { regDesc = "FREQUENCY MODE" };
                // FREQUENCY MODE writes 0 in one-channel mode and 5 otherwise, which is the
                // reverse of the A341 encoder properties pairing (5 for one channel).
                if (currentRegFU != null)
                    setRegisterValue(currentRegFU.register, (chk_onechannel.Checked ? 0 : 5), simExport, currentRegFU.regDesc);
                else
                    error();

                // Analog Mode
                currentRegFU = null;
                currentRegFU = fu210_register.Find(delegate (devReg x) { return (x.getDesc() == "ANALOG FORMAT"); });

                if (simExport)
                    currentRegFU = new devReg { regDesc = "ANALOG FORMAT" };

                int anselectidx = anSelect.SelectedIndex;
                if (anSelect.SelectedIndex > 0) anselectidx--;
                if (currentRegFU != null)
                    setRegisterValue(currentRegFU.register, anselectidx, simExport, currentRegFU.regDesc);
                else
                    error();

                // max_flow_data is ipfUPDN1 × customAnalogVal × kFactor / 60, with no _DIV10
                // factor. Below 99999.999 the device gets FREQUENCY BASE 3 and values are scaled
                // by 1000; at or above it, base 2 and scaling by 100. For example 2 × 120 × 50 /
                // 60 = 200 gives base 3 and ANALOG END 200000.
                double max_flow_data = Convert.ToDouble(ipfUPDN1.Text) * Convert.ToDouble(customAnalogVal.Text) * currentFlowMeter.kFactor / 60;
                double multiplier = 100;
                int freqBase = 2;
                if (max_flow_data < 99999.999)
                {
                    freqBase = 3;
                    multiplier = 1000;
                }

                currentRegFU = null;
                currentRegFU = fu210_register.Find(delegate (devReg x) { return (x.getDesc() == "FREQUENCY BASE"); });

                if (simExport)
                    currentRegFU = new devReg { regDesc = "FREQUENCY BASE" };
                if (currentRegFU != null)
                    setRegisterValue(currentRegFU.register, freqBase, simExport, currentRegFU.regDesc);
                else
                    error();

                // ANALOG END must use the same multiplier that was chosen together with FREQUENCY
                // BASE; otherwise the written end value would not match the base just set. Both
                // registers are rewritten when linearisation is on.
                currentRegFU = null;
                currentRegFU = fu210_register.Find(delegate (devReg x) { return (x.getDesc() == "ANALOG END"); });

                if (simExport)
                    currentRegFU = new devReg { regDesc = "ANALOG END" };
                if (currentRegFU != null)
                    setRegisterValue(currentRegFU.register, Convert.ToInt64(max_flow_data * multiplier), simExport, currentRegFU.regDesc);
                else
                    error();

            }

            // linearisation table
            if (linOn.Checked)
            {
                // exec trimtable routine first
                trimtable_Click(null, null);

                // get total count of linearisation data
                Int64[,] linpoints = new Int64[2, 25]; // no point grid holds more than 24 rows, so the end point at index count_max fits
                // count_max comes from linGrid2 whenever a341encB is set, whatever the device, and
                // it is read after trimtable_Click has run on the grid. The A341, A350 and FU210
                // loops run from 0 to count_max inclusive, adding a synthetic end point after the
                // last row; the FU252 loop stops before count_max and has no end point.
                int count_max;
                if (!a341encB)
                    count_max = linGrid.Rows.Count;
                else
                    count_max = linGrid2.Rows.Count;

                // Before the loop, live runs clear the A341 points with clearLinpoints for the
                // chosen encoder, so points beyond the new table do not keep old values.
                // Simulation export skips this clearing.
                if (currentDevice == devType.devA341)
                {
                    devReg currentRegLin = null;
                    // for repeatitive X value on the SIM410 devices

                    int i_offset = 0;
                    Int64 i_offset_xvalue = -1; // -1 since xvalue mod10 won't give -1 anyway

                    // clearing out registers
                    if (!simExport) clearLinpoints(devType.devA341, a341encB);

                    // get all registers
                    for (int i = 0; i <= count_max; i++) // count_max: last point is always 100% for both flow and analog amount
                    {
                        // Each x value is 10^decPlaces × _DIV10 × 60 × flow (column 1) divided by
                        // the last row's column 2, rounded half to even. For example, with 0
                        // decimal places, flow 10 and a last-row column 2 of 50, this gives 12 ×
                        // _DIV10. The extra index count_max gets 999999.
                        if (i == count_max)
                        {
                            linpoints[0, i] = 999999;
                        } else
                        {
                            if (!a341encB)
                                linpoints[0, i] = Convert.ToInt64(Math.Round(Math.Pow(10, decPlaces.Value) * _DIV10 * 60 * (Convert.ToDouble(linGrid.Rows[i].Cells[1].Value)) / Convert.ToDouble(linGrid.Rows[linGrid.Rows.Count - 1].Cells[2].Value)));
                            else
                                linpoints[0, i] = Convert.ToInt64(Math.Round(Math.Pow(10, decPlaces.Value) * _DIV10 * 60 * (Convert.ToDouble(linGrid2.Rows[i].Cells[1].Value)) / Convert.ToDouble(linGrid2.Rows[linGrid2.Rows.Count - 1].Cells[2].Value)));
                        }

                        // y is computed like x but divided by the row's own column 2 instead of
                        // the last row's. So with flow 10, a row value of 40 and a last-row value
                        // of 50, x scales as 12 and y as 15. The first y is forced to 0 and the
                        // end point gets 999999.
                        if (i == 0)
                        {
                            linpoints[1, i] = 0;
                        } else if (i == count_max)
                        {
                            linpoints[1, i] = 999999;
                        } else
                        {
                            if (!a341encB)
                                linpoints[1, i] = Convert.ToInt64(Math.Round(Math.Pow(10, decPlaces.Value) * _DIV10 * 60 * (Convert.ToDouble(linGrid.Rows[i].Cells[1].Value)) / Convert.ToDouble(linGrid.Rows[i].Cells[2].Value)));
                            else
                                linpoints[1, i] = Convert.ToInt64(Math.Round(Math.Pow(10, decPlaces.Value) * _DIV10 * 60 * (Convert.ToDouble(linGrid2.Rows[i].Cells[1].Value)) / Convert.ToDouble(linGrid2.Rows[i].Cells[2].Value)));
                        }

                        // Names are built before the duplicate check, from i + 1 - i_offset, so
                        // each skipped point pulls later names down by one and the written
                        // registers stay contiguous. For example, x values 0, 12, 12, 30 are
                        // written as P1, P2, (skipped), P3.
                        string RegisterNameLinX = "P" + (i + 1 - i_offset) + "(x)";
                        string RegisterNameLinY = "P" + (i + 1 - i_offset) + "(y)";

                        // Only the x value most recently written is compared, so a repeat that is
                        // not adjacent is still written as a new point. A skipped point writes
                        // neither its x nor its y.
                        if (i_offset_xvalue == linpoints[0, i])
                        {
                            i_offset++;
                        } else
                        {
                            i_offset_xvalue = linpoints[0, i];

                            currentRegLin = null;
                            // Encoder A takes the first register with this P name and encoder B
                            // the last, which depends on a341_register listing each name once per
                            // encoder, with encoder A first.
                            if (!a341encB)
                                currentRegLin = a341_register.Find(delegate (devReg x) { return (x.getDesc() == RegisterNameLinX); });
                            else
                                currentRegLin = a341_register.FindLast(delegate (devReg x) { return (x.getDesc() == RegisterNameLinX); });

                            if (simExport)
                                currentRegLin = new devReg { regDesc = RegisterNameLinX };
                            if (currentRegLin != null)
                                setRegisterValue(currentRegLin.register, linpoints[0, i], simExport, currentRegLin.regDesc);
                            else
                                error();

                            if (!a341encB)
                                currentRegLin = a341_register.Find(delegate (devReg x) { return (x.getDesc() == RegisterNameLinY); });
                            else
                                currentRegLin = a341_register.FindLast(delegate (devReg x) { return (x.getDesc() == RegisterNameLinY); });

                            if (simExport)
                                currentRegLin = new devReg { regDesc = RegisterNameLinY };

                            if (currentRegLin != null)
                                setRegisterValue(currentRegLin.register, linpoints[1, i], simExport, currentRegLin.regDesc);
                            else
                                error();
                        }
                    }
                
                    currentRegLin = null;

                    // Input Occ (point 25)
                    string temp_desc = (!a341encB ? "Input Value 1" : "Input Value 2");
                    // This replaces the Input Value written in the general A341 section with the
                    // rounded flow of the encoder's last grid row, at index count_max - 1.
                    currentRegLin = a341_register.Find(delegate (devReg x) { return (x.getDesc() == temp_desc); });

                    if (simExport)
                        currentRegLin = new devReg { regDesc = temp_desc };
                    // Formatting with "0" rounds to a whole number, so Replace has no decimal
                    // separator to remove and the value is the last row's flow rounded, read from
                    // the encoder's own grid.
                    if (currentRegLin != null)
                        setRegisterValue(currentRegLin.register, Convert.ToInt64(Convert.ToDouble((!a341encB ? linGrid : linGrid2).Rows[count_max - 1].Cells[1].Value).ToString("0").Replace(".", "")), simExport, currentRegLin.regDesc);
                    else
                        error();

                    // Display OCC (point 24, hard coded USgpm)
                    currentRegLin = null;

                    // The display value becomes the scaled x of the last real row, linpoints[0,
                    // count_max - 1], not the 999999 end point.
                    temp_desc = (!a341encB ? "Display Value 1" : "Display Value 2");
                    currentRegLin = a341_register.Find(delegate (devReg x) { return (x.getDesc() == temp_desc); });

                    if (simExport)
                        currentRegLin = new devReg { regDesc = temp_desc };
                    if (currentRegLin != null)
                        setRegisterValue(currentRegLin.register, linpoints[0, count_max - 1], simExport, currentRegLin.regDesc);
                    else
                        error();

                    // Analogue End (OCC point)

                    double dispval = 0;
                    // Analogue End is rewritten here, now including _DIV10, from either
                    // customAnalogVal or currentFlowMeter.qmax depending on customAnalogCheck.
                    // currentFlowMeter is used even on the encoder-B pass.
                    if (customAnalogCheck.Checked)
                        dispval = (_DIV10 * Convert.ToDouble(customAnalogVal.Text) * Math.Pow(10, decPlaces.Value));
                    else
                        dispval = (_DIV10 * currentFlowMeter.qmax * Math.Pow(10, decPlaces.Value));

                    currentRegLin = null;
                    currentRegLin = a341_register.Find(delegate (devReg x) { return (x.getDesc() == "Analogue End"); });

                    if (simExport)
                        currentRegLin = new devReg { regDesc = "Analogue End" };
                    if (currentRegLin != null)
                        setRegisterValue(currentRegLin.register, Convert.ToInt64(dispval), simExport, currentRegLin.regDesc);
                    else
                        error();
                }

                // The A350 uses the same scaling and duplicate skipping as the A341, with 99999999
                // as the end value and upper-case (X)/(Y) register names. It always reads linGrid,
                // and a350_register is searched with Find only.
                if (currentDevice == devType.devA350)
                {
                    // xyaxis
                    devReg currentRegLin = null;

                    // repeat points counter
                    Int64 i_offset_xvalue = -1;
                    int i_offset = 0;

                    // clearing out registers
                    if (!simExport) clearLinpoints(devType.devA350);

                    // get all registers
                    for (int i = 0; i <= count_max; i++) // count_max: last point is always 100% for both flow and analog amount
                    {
                        // The A350 end point is 99999999 for both axes, matching the larger A350
                        // display range checked above.
                        if (i == count_max)
                        {
                            linpoints[0, i] = 99999999;
                        } else
                        {
                            linpoints[0, i] = Convert.ToInt64(Math.Round(Math.Pow(10, decPlaces.Value) * _DIV10 * 60 * (Convert.ToDouble(linGrid.Rows[i].Cells[1].Value)) / Convert.ToDouble(linGrid.Rows[linGrid.Rows.Count - 1].Cells[2].Value)));
                        }

                        if (i == 0)
                        {
                            linpoints[1, i] = 0;
                        } else if (i == count_max)
                        {
                            linpoints[1, i] = 99999999;
                        } else
                        {
                            linpoints[1, i] = Convert.ToInt64(Math.Round(Math.Pow(10, decPlaces.Value) * _DIV10 * 60 * (Convert.ToDouble(linGrid.Rows[i].Cells[1].Value)) / Convert.ToDouble(linGrid.Rows[i].Cells[2].Value)));
                        }

                        string RegisterNameLinX = "P" + (i + 1 - i_offset) + "(X)";
                        string RegisterNameLinY = "P" + (i + 1 - i_offset) + "(Y)";
                        
                        // skip point when its overlapping (repeatable point) with previous one
                        if (i_offset_xvalue == linpoints[0, i])
                        {
                            i_offset++;
                        } else
                        {
                            i_offset_xvalue = linpoints[0, i];

                            currentRegLin = null;
                            currentRegLin = a350_register.Find(delegate (devReg x) { return (x.getDesc() == RegisterNameLinX); });

                            if (simExport)
                                currentRegLin = new devReg { regDesc = RegisterNameLinX };
                            if (currentRegLin != null)
                                setRegisterValue(currentRegLin.register, linpoints[0, i], simExport, currentRegLin.regDesc);
                            else
                                error();


                            // Only the x value is compared with the previous point; when it
                            // differs, both the X and the Y register are written for that point.
                            currentRegLin = a350_register.Find(delegate (devReg x) { return (x.getDesc() == RegisterNameLinY); });

                            if (simExport)
                                currentRegLin = new devReg { regDesc = RegisterNameLinY };

                            if (currentRegLin != null)
                                setRegisterValue(currentRegLin.register, linpoints[1, i], simExport, currentRegLin.regDesc);
                            else
                                error();
                        }
                    }

                    currentRegLin = null;

                    // Base Freq (point 25)
                    currentRegLin = a350_register.Find(delegate (devReg x) { return (x.getDesc() == "BASE FREQUENCY (HZ)" && x.getCat() == "MODE SPEED"); });

                    if (simExport)
                        currentRegLin = new devReg { regDesc = "BASE FREQUENCY (HZ)" };
                    if (currentRegLin != null)
                        setRegisterValue(currentRegLin.register, Convert.ToInt64(Convert.ToDouble(linGrid.Rows[linGrid.Rows.Count - 1].Cells[1].Value).ToString("0").Replace(".", "")), simExport, currentRegLin.regDesc);
                    else
                        error();

                    // Display OCC (point 24)
                    currentRegLin = null;
                    // As on the A341, the display value is the last real row's x, and ANALOG END
                    // below gains the _DIV10 factor the general section left out.
                    currentRegLin = a350_register.Find(delegate (devReg x) { return (x.getDesc() == "DISPLAY VALUE" && x.getCat() == "MODE SPEED"); });

                    if (simExport)
                        currentRegLin = new devReg { regDesc = "DISPLAY VALUE" };
                    if (currentRegLin != null)
                        setRegisterValue(currentRegLin.register, linpoints[0, count_max - 1], simExport, currentRegLin.regDesc);
                    else
                        error();

                    // Analogue End (OCC point)

                    double dispval = 0;
                    // dispval is 10^decPlaces × _DIV10 × full scale, where full scale is
                    // customAnalogVal when customAnalogCheck is ticked and otherwise the flow
                    // meter's qmax.
                    if (customAnalogCheck.Checked)
                        dispval = (Math.Pow(10, decPlaces.Value) * _DIV10 * Convert.ToDouble(customAnalogVal.Text));
                    else
                        dispval = (Math.Pow(10, decPlaces.Value) * _DIV10 * currentFlowMeter.qmax);

                    currentRegLin = null;
                    currentRegLin = a350_register.Find(delegate (devReg x) { return (x.getDesc() == "ANALOG END"); });

                    if (simExport)
                        currentRegLin = new devReg { regDesc = "ANALOG END" };
                    if (currentRegLin != null)
                        setRegisterValue(currentRegLin.register, Convert.ToInt64(dispval), simExport, currentRegLin.regDesc);
                    else
                        error();
                }

                // The FU252 scales points relative to analogMaxFX, the last row's column 2 ×
                // customAnalogVal / 60. Before the loop this value is written back into the last
                // row's column 1 as text, which changes the grid the user sees, so the last point
                // always maps to full scale.
                if (currentDevice == devType.devFU252)
                {
                    devReg currentRegLin = null;
                    double analogMaxFX = Convert.ToDouble(linGrid.Rows[linGrid.Rows.Count - 1].Cells[2].Value) * Convert.ToDouble(customAnalogVal.Text) / 60;

                    linGrid.Rows[linGrid.Rows.Count - 1].Cells[1].Value = analogMaxFX.ToString(); // last point of flow is max flow

                    // clear
                    if (!simExport) clearLinpoints(devType.devFU252);

                    // get all registers
                    for (Int32 i = 0; i < count_max; i++) // count_max: last point is always 100% for both flow and analog amount
                    {
                        // Last Point = 100% | first point == 20% (in 4-20mA)
                        if (anSelect.SelectedIndex == 3) // 4-20mA
                        {
                            // For 4-20mA (index 3) x spans 20000 to 100000: round(80000 × flow /
                            // analogMaxFX + 20000), with the first point forced to 20000. For
                            // other outputs x is round(100000 × flow / analogMaxFX), and the first
                            // point is computed rather than forced. For example, flow 5 with
                            // analogMaxFX 10 gives 60000 or 50000.
                            if (i == 0)
                            {
                                linpoints[0, i] = 20000;
                            } else {
                                linpoints[0, i] = Convert.ToInt64(Math.Round(80000 * Convert.ToDouble(linGrid.Rows[i].Cells[1].Value) / analogMaxFX + 20000));
                            }
                        } else
                        {
                            linpoints[0, i] = Convert.ToInt64(Math.Round(100000 * Convert.ToDouble(linGrid.Rows[i].Cells[1].Value) / analogMaxFX));
                        }

                        if (i == 0)
                        {
                            if (anSelect.SelectedIndex == 3)
                                linpoints[1, i] = 20000;
                            else
                                linpoints[1, i] = 0;

                        } else
                        {
                            // y uses the row's own maximum, column 2 × customAnalogVal / 60. For
                            // example, flow 5 with column 2 of 30 and customAnalogVal 120 gives
                            // maxFlow 60 and y = round(100000 × 5 / 60) = 8333 outside 4-20mA.
                            double maxFlow = Convert.ToDouble(linGrid.Rows[i].Cells[2].Value) * Convert.ToDouble(customAnalogVal.Text) / 60;
                            if (anSelect.SelectedIndex == 3)
                                linpoints[1, i] = Convert.ToInt64(Math.Round(80000 * Convert.ToDouble(linGrid.Rows[i].Cells[1].Value) / maxFlow + 20000));
                            else
                                linpoints[1, i] = Convert.ToInt64(Math.Round(100000 * Convert.ToDouble(linGrid.Rows[i].Cells[1].Value) / maxFlow));
                        }

                        // FU252 points fill the top of the register range: the first row goes to
                        // P(devmaxcnt_fu - count_max + 1) and the last to P(devmaxcnt_fu). With
                        // devmaxcnt_fu at 10 and four rows, that is P7 to P10. No duplicate x
                        // values are skipped here.
                        string RegisterNameLinX = "P" + (devmaxcnt_fu - count_max + i + 1) + "(x)";
                        string RegisterNameLinY = "P" + (devmaxcnt_fu - count_max + i + 1) + "(y)";

                        currentRegLin = null;
                        currentRegLin = fu252_register.Find(delegate (devReg x) { return (x.getDesc() == RegisterNameLinX); });

                        if (simExport)
                            currentRegLin = new devReg { regDesc = RegisterNameLinX };
                        if (currentRegLin != null)
                            setRegisterValue(currentRegLin.register, linpoints[0, i], simExport, currentRegLin.regDesc);
                        else
                            error();

                        currentRegLin = fu252_register.Find(delegate (devReg x) { return (x.getDesc() == RegisterNameLinY); });

                        if (simExport)
                            currentRegLin = new devReg { regDesc = RegisterNameLinY };

                        if (currentRegLin != null)
                            setRegisterValue(currentRegLin.register, linpoints[1, i], simExport, currentRegLin.regDesc);
                        else
                            error();
                    }

                    // set teach max a & b based on analog and max flow data
                    currentRegLin = null;
                    // Teach Max A and B are both overwritten with round(10 × analogMaxFX),
                    // replacing the kFactor-based values written in the general FU252 section.
                    currentRegLin = fu252_register.Find(delegate (devReg x) { return (x.getDesc() == "Teach Max A"); });

                    if (simExport)
                        currentRegLin = new devReg { regDesc = "Teach Max A" };
                    if (currentRegLin != null)
                        setRegisterValue(currentRegLin.register, Convert.ToInt64(Math.Round(10 * analogMaxFX)), simExport, currentRegLin.regDesc);
                    else
                        error();

                    currentRegLin = null;
                    currentRegLin = fu252_register.Find(delegate (devReg x) { return (x.getDesc() == "Teach Max B"); });

                    if (simExport)
                        currentRegLin = new devReg { regDesc = "Teach Max B" };
                    if (currentRegLin != null)
                        setRegisterValue(currentRegLin.register, Convert.ToInt64(Math.Round(10 * analogMaxFX)), simExport, currentRegLin.regDesc);
                    else
                        error();
                }

                // As on the A350, FU210 registers are cleared first in live runs, repeated x
                // values are skipped, and 99999999 marks the end point.
                if (currentDevice == devType.devFU210)
                {
                    // x y axis
                    // xyaxis
                    devReg currentRegLin = null;

                    // repeat points counter
                    Int64 i_offset_xvalue = -1;
                    int i_offset = 0;

                    // clearing out registers
                    if (!simExport) clearLinpoints(devType.devFU210);

                    // get all registers
                    double maxFlowFU = Convert.ToDouble(customAnalogVal.Text) * Convert.ToDouble(linGrid.Rows[linGrid.Rows.Count - 1].Cells[2].Value) / 60; // Analog End / max flow

                    // The base and multiplier are chosen again here from maxFlowFU, which is
                    // customAnalogVal × the last row's column 2 / 60, rather than from the
                    // ipfUPDN1/kFactor value used above. The FREQUENCY BASE and ANALOG END written
                    // below replace the earlier ones, so this maximum is the one that decides the
                    // scaling.
                    double multiplier = 100;
                    int freqBase = 2;
                    if (maxFlowFU < 99999.999)
                    {
                        freqBase = 3;
                        multiplier = 1000;
                    }

                    for (int i = 0; i <= count_max; i++) // count_max: last point is always 100% for both flow and analog amount
                    {
                        if (i == count_max)
                        {
                            linpoints[0, i] = 99999999;
                        } else
                        {
                            // FU210 x values are the raw flow times the multiplier with no
                            // normalisation; for example flow 2.5 with multiplier 1000 gives 2500.
                            linpoints[0, i] = Convert.ToInt64(Math.Round(multiplier * Convert.ToDouble(linGrid.Rows[i].Cells[1].Value)));
                        }

                        if (i == 0)
                        {
                            linpoints[1, i] = 0;
                        } else if (i == count_max)
                        {
                            linpoints[1, i] = 99999999;
                        } else
                        {
                            // y rescales the flow by the last row's column 2 over this row's, for
                            // example 1000 × 2.5 × 50 / 40 = 3125. The first y is forced to 0.
                            linpoints[1, i] = Convert.ToInt64(Math.Round(multiplier * Convert.ToDouble(linGrid.Rows[i].Cells[1].Value) * Convert.ToDouble(linGrid.Rows[linGrid.Rows.Count - 1].Cells[2].Value) / Convert.ToDouble(linGrid.Rows[i].Cells[2].Value)));
                        }

                        string RegisterNameLinX = "P" + (i + 1 - i_offset) + "(X)";
                        string RegisterNameLinY = "P" + (i + 1 - i_offset) + "(Y)";

                        // skip point when its overlapping (repeatable point) with previous one
                        if (i_offset_xvalue == linpoints[0, i])
                        {
                            i_offset++;
                        } else
                        {
                            i_offset_xvalue = linpoints[0, i];

                            currentRegLin = null;
                            currentRegLin = fu210_register.Find(delegate (devReg x) { return (x.getDesc() == RegisterNameLinX); });

                            if (simExport)
                                currentRegLin = new devReg { regDesc = RegisterNameLinX };
                            if (currentRegLin != null)
                                setRegisterValue(currentRegLin.register, linpoints[0, i], simExport, currentRegLin.regDesc);
                            else
                                error();


                            currentRegLin = fu210_register.Find(delegate (devReg x) { return (x.getDesc() == RegisterNameLinY); });

                            if (simExport)
                                currentRegLin = new devReg { regDesc = RegisterNameLinY };

                            if (currentRegLin != null)
                                setRegisterValue(currentRegLin.register, linpoints[1, i], simExport, currentRegLin.regDesc);
                            else
                                error();
                        }
                    }


                    // Base Freq (point 25)
                    currentRegLin = null;
                    currentRegLin = fu210_register.Find(delegate (devReg x) { return (x.getDesc() == "FREQUENCY BASE"); });

                    if (simExport)
                        currentRegLin = new devReg { regDesc = "FREQUENCY BASE" }; // xx.xx = 2, xx.xxx = 3
                    if (currentRegLin != null)
                        setRegisterValue(currentRegLin.register, freqBase, simExport, currentRegLin.regDesc);
                    else
                        error();

                    // Analogue End (OCC point)
                    currentRegLin = null;
                    currentRegLin = fu210_register.Find(delegate (devReg x) { return (x.getDesc() == "ANALOG END"); });

                    if (simExport)
                        currentRegLin = new devReg { regDesc = "ANALOG END" };
                    // ANALOG END uses the same multiplier that was paired with freqBase above, so
                    // the two registers agree.
                    if (currentRegLin != null)
                        setRegisterValue(currentRegLin.register, Convert.ToInt64(Math.Round(maxFlowFU * multiplier)), simExport, currentRegLin.regDesc);
                    else
                        error();
                }
            }

            // write setting param
            if (!loadThread.IsAlive && !simExport)
            {
                // A new loadData thread is started only when the previous one has finished. If it
                // is still running, nothing new starts here, yet the method continues and still
                // returns 0.
                setProgressBar('y');
                loadThread = new Thread(loadData);
                loadThread.Start();
            }

            // Only a simulation export sets the 'g' progress state here; a live run leaves the
            // state set before the thread was started.
            if (simExport)
                setProgressBar('g');

            // These two steps run for live runs and exports alike, but only when every validation
            // check above has passed.
            applySettingsToolStripMenuItem.BackColor = Color.LightGreen;
            applyTimer.Enabled = true;
            
            return 0;
        }
        #endregion
    }
}
