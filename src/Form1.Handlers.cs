/*
 * Event handlers of the main form cover several jobs. They save the project's settings to an XML
 * file, keep the linearization grid numbered, and react to direction, pulse and analog edits by
 * turning the apply menu item Gold and rechecking a flow warning. They start a parameter download
 * followed by a data reload on a worker thread, poll device registers into two centre-zero live
 * bars on a timer, open embedded connection diagrams, and add flowmeter definitions. The Gold
 * colour of applySettingsToolStripMenuItem, together with saveNeeded, is the shared marker of
 * pending changes, and a successful save clears both.
 */
using LinqToExcel;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Xml.Linq;
using System.Diagnostics;
using System.ComponentModel;

namespace TeldaVik
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Saves the current form state as one XML document with root "file". Scalar settings are
        /// written first, then 24 point pairs p01 to p24 from linGrid, then 24 pairs q01 to q24
        /// from linGrid2. Each pair takes x from cell 1 and y from cell 2 of the matching row,
        /// since cell 0 only holds the row number. Rows that do not exist are written as x=0, y=0,
        /// so the file always has exactly 24 pairs per table. For example, a linGrid with 3 rows
        /// fills p01 to p03 and zeros p04 to p24.
        /// </summary>
        private void speichernUnterxmlToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clearing the name first makes an empty name after the dialog mean the user
            // cancelled. The dialog's return value is not checked, so without this reset a name
            // left from an earlier save would be reused silently.
            savePrj.FileName = "";
            savePrj.ShowDialog();
            if (savePrj.FileName != "")
            {
                // Selections are stored as indices and text boxes as their raw text.
                // decPlaces.Value and the check states are stored as their string forms, and the
                // date uses the current culture's format. A reader must therefore match these
                // forms, not typed XML values.
                XDocument save_project_file = new XDocument(
                        new XElement("file",
                            new XElement("name", "TELDANO EasyLoader Project File"),
                            new XElement("date", DateTime.Now.ToString()),
                            new XElement("devSel", dropdownDevSelect.SelectedIndex),
                            new XElement("anSel", anSelect.SelectedIndex),
                            new XElement("fmSelect", fmSelect.SelectedIndex),
                            new XElement("ipf", ipfUPDN1.Text),
                            new XElement("customAnChk", customAnalogCheck.Checked),
                            new XElement("customAn", customAnalogVal.Text),
                            new XElement("linOn", linOn.Checked),
                            new XElement("biDir", vorzeichenOn.Checked),
                            new XElement("decPlaces", decPlaces.Value),
                            new XElement("colorSelect", colorSelect.SelectedIndex),
                            // importFile reads operator and comment first, and the encoder B
                            // settings and the second table as the special export writes them.
                            new XElement("operator", ""),
                            new XElement("comment", ""),
                            new XElement("fmSelect2", fmSelect2.SelectedIndex),
                            new XElement("a341_twoenc_check", datasetCheckbox.Checked),
                            new XElement("twoencmode", opModeBox.SelectedIndex),
                            new XElement("both", encBCheck.Checked),
                            new XElement("ipf2", ipfUPDN2.Text),
                            new XElement("configBox", configBox.Text),
                            new XElement("p01",
                                 new XElement("x", linGrid.Rows.Count >= 1 ? linGrid.Rows[0].Cells[1].Value : 0),
                                 new XElement("y", linGrid.Rows.Count >= 1 ? linGrid.Rows[0].Cells[2].Value : 0)),
                            new XElement("p02",
                                 new XElement("x", linGrid.Rows.Count >= 2 ? linGrid.Rows[1].Cells[1].Value : 0),
                                 new XElement("y", linGrid.Rows.Count >= 2 ? linGrid.Rows[1].Cells[2].Value : 0)),
                            new XElement("p03",
                                 new XElement("x", linGrid.Rows.Count >= 3 ? linGrid.Rows[2].Cells[1].Value : 0),
                                 new XElement("y", linGrid.Rows.Count >= 3 ? linGrid.Rows[2].Cells[2].Value : 0)),
                            new XElement("p04",
                                 new XElement("x", linGrid.Rows.Count >= 4 ? linGrid.Rows[3].Cells[1].Value : 0),
                                 new XElement("y", linGrid.Rows.Count >= 4 ? linGrid.Rows[3].Cells[2].Value : 0)),
                            new XElement("p05",
                                 new XElement("x", linGrid.Rows.Count >= 5 ? linGrid.Rows[4].Cells[1].Value : 0),
                                 new XElement("y", linGrid.Rows.Count >= 5 ? linGrid.Rows[4].Cells[2].Value : 0)),
                            new XElement("p06",
                                 new XElement("x", linGrid.Rows.Count >= 6 ? linGrid.Rows[5].Cells[1].Value : 0),
                                 new XElement("y", linGrid.Rows.Count >= 6 ? linGrid.Rows[5].Cells[2].Value : 0)),
                            new XElement("p07",
                                 new XElement("x", linGrid.Rows.Count >= 7 ? linGrid.Rows[6].Cells[1].Value : 0),
                                 new XElement("y", linGrid.Rows.Count >= 7 ? linGrid.Rows[6].Cells[2].Value : 0)),
                            new XElement("p08",
                                 new XElement("x", linGrid.Rows.Count >= 8 ? linGrid.Rows[7].Cells[1].Value : 0),
                                 new XElement("y", linGrid.Rows.Count >= 8 ? linGrid.Rows[7].Cells[2].Value : 0)),
                            new XElement("p09",
                                 new XElement("x", linGrid.Rows.Count >= 9 ? linGrid.Rows[8].Cells[1].Value : 0),
                                 new XElement("y", linGrid.Rows.Count >= 9 ? linGrid.Rows[8].Cells[2].Value : 0)),
                            new XElement("p10",
                                 new XElement("x", linGrid.Rows.Count >= 10 ? linGrid.Rows[9].Cells[1].Value : 0),
                                 new XElement("y", linGrid.Rows.Count >= 10 ? linGrid.Rows[9].Cells[2].Value : 0)),
                            new XElement("p11",
                                 new XElement("x", linGrid.Rows.Count >= 11 ? linGrid.Rows[10].Cells[1].Value : 0),
                                 new XElement("y", linGrid.Rows.Count >= 11 ? linGrid.Rows[10].Cells[2].Value : 0)),
                            new XElement("p12",
                                 new XElement("x", linGrid.Rows.Count >= 12 ? linGrid.Rows[11].Cells[1].Value : 0),
                                 new XElement("y", linGrid.Rows.Count >= 12 ? linGrid.Rows[11].Cells[2].Value : 0)),
                            new XElement("p13",
                                 new XElement("x", linGrid.Rows.Count >= 13 ? linGrid.Rows[12].Cells[1].Value : 0),
                                 new XElement("y", linGrid.Rows.Count >= 13 ? linGrid.Rows[12].Cells[2].Value : 0)),
                            new XElement("p14",
                                 new XElement("x", linGrid.Rows.Count >= 14 ? linGrid.Rows[13].Cells[1].Value : 0),
                                 new XElement("y", linGrid.Rows.Count >= 14 ? linGrid.Rows[13].Cells[2].Value : 0)),
                            new XElement("p15",
                                 new XElement("x", linGrid.Rows.Count >= 15 ? linGrid.Rows[14].Cells[1].Value : 0),
                                 new XElement("y", linGrid.Rows.Count >= 15 ? linGrid.Rows[14].Cells[2].Value : 0)),
                            new XElement("p16",
                                 new XElement("x", linGrid.Rows.Count >= 16 ? linGrid.Rows[15].Cells[1].Value : 0),
                                 new XElement("y", linGrid.Rows.Count >= 16 ? linGrid.Rows[15].Cells[2].Value : 0)),
                            new XElement("p17",
                                 new XElement("x", linGrid.Rows.Count >= 17 ? linGrid.Rows[16].Cells[1].Value : 0),
                                 new XElement("y", linGrid.Rows.Count >= 17 ? linGrid.Rows[16].Cells[2].Value : 0)),
                            new XElement("p18",
                                 new XElement("x", linGrid.Rows.Count >= 18 ? linGrid.Rows[17].Cells[1].Value : 0),
                                 new XElement("y", linGrid.Rows.Count >= 18 ? linGrid.Rows[17].Cells[2].Value : 0)),
                            new XElement("p19",
                                 new XElement("x", linGrid.Rows.Count >= 19 ? linGrid.Rows[18].Cells[1].Value : 0),
                                 new XElement("y", linGrid.Rows.Count >= 19 ? linGrid.Rows[18].Cells[2].Value : 0)),
                            new XElement("p20",
                                 new XElement("x", linGrid.Rows.Count >= 20 ? linGrid.Rows[19].Cells[1].Value : 0),
                                 new XElement("y", linGrid.Rows.Count >= 20 ? linGrid.Rows[19].Cells[2].Value : 0)),
                            new XElement("p21",
                                 new XElement("x", linGrid.Rows.Count >= 21 ? linGrid.Rows[20].Cells[1].Value : 0),
                                 new XElement("y", linGrid.Rows.Count >= 21 ? linGrid.Rows[20].Cells[2].Value : 0)),
                            new XElement("p22",
                                 new XElement("x", linGrid.Rows.Count >= 22 ? linGrid.Rows[21].Cells[1].Value : 0),
                                 new XElement("y", linGrid.Rows.Count >= 22 ? linGrid.Rows[21].Cells[2].Value : 0)),
                            new XElement("p23",
                                 new XElement("x", linGrid.Rows.Count >= 23 ? linGrid.Rows[22].Cells[1].Value : 0),
                                 new XElement("y", linGrid.Rows.Count >= 23 ? linGrid.Rows[22].Cells[2].Value : 0)),
                            new XElement("p24",
                                 new XElement("x", linGrid.Rows.Count >= 24 ? linGrid.Rows[23].Cells[1].Value : 0),
                                 new XElement("y", linGrid.Rows.Count >= 24 ? linGrid.Rows[23].Cells[2].Value : 0)),
                            Enumerable.Range(0, 24).Select(i => new XElement("q" + (i + 1).ToString("D2"),
                                 new XElement("x", linGrid2.Rows.Count > i ? linGrid2.Rows[i].Cells[1].Value : 0),
                                 new XElement("y", linGrid2.Rows.Count > i ? linGrid2.Rows[i].Cells[2].Value : 0)))));
                // Overwrites any existing file at the chosen path. An I/O exception is not caught
                // here and leaves saveNeeded and the Gold colour unchanged, because the two lines
                // below are never reached.
                save_project_file.Save(savePrj.FileName);

                // Only a completed save clears the pending-change state. The Gold colour set by
                // the change handlers goes back to the normal control colour.
                saveNeeded = false;
                applySettingsToolStripMenuItem.BackColor = System.Drawing.SystemColors.Control;
            }
            else
            {
                // Reached when the dialog was cancelled or left without a name; nothing is
                // written.
                MessageBox.Show(Properties.Resources.msgErrornotsaved);
            }
        }

        /// <summary>
        /// After any row removal, column 0 is renumbered 1-based so the visible numbers stay
        /// consecutive. For example, removing the second of rows 1,2,3,4 leaves 1,2,3. Row 0 is
        /// then marked again as the fixed, read-only, grey zero point. The handler indexes Rows[0]
        /// without checking, so it expects at least one row to remain.
        /// </summary>
        private void linGrid_RowsRemoved(object sender, DataGridViewRowEventArgs e)
        {
            for (int a = 0; a < linGrid.Rows.Count; a++)
            {
                linGrid.Rows[a].Cells[0].Value = a + 1;
            }

            //nullnulll makieren
            linGrid.Rows[0].ReadOnly = true;
            linGrid.Rows[0].DefaultCellStyle.BackColor = Color.LightGray;

            linGrid.Rows[0].ReadOnly = true;
            linGrid.Rows[0].DefaultCellStyle.BackColor = Color.LightGray;
        }

        private void dateiToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void openLinPointsxlsxToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Switching between bi-directional and unidirectional marks the settings as unapplied and
        /// sets vorzChar to "±" or "0" for later use. On an A341, the decimal-places limit is 4
        /// when bi-directional and 5 otherwise. Lowering NumericUpDown.Maximum below the current
        /// Value pulls Value down to it, so decCount is refreshed afterwards from the possibly
        /// changed value.
        /// </summary>
        private void vorzeichenOn_CheckedChanged(object sender, EventArgs e)
        {
            applySettingsToolStripMenuItem.BackColor = Color.Gold;

            if (vorzeichenOn.Checked)  //di-directional
            {
                vorzChar = "±";
            }
            else  //unidirectional
            {
                vorzChar = "0";
            }


            if (currentDevice == devType.devA341)
            {
                if (vorzeichenOn.Checked)
                {
                    decPlaces.Maximum = 4;
                }
                else
                {
                    decPlaces.Maximum = 5;
                }

                decCount.Text = decPlaces.Value.ToString();
                // The decimal-places handler is called directly with null sender and arguments, so
                // that handler must not rely on either.
                decimalPlaces_ValueChanged(null,null);
            }
        }

        private void editGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {

        }


        /// <summary>
        /// Any pulse-count edit marks the settings as unapplied and re-evaluates the high-flow
        /// warning with the new value.
        /// </summary>
        private void IPFBox_TextChanged(object sender, EventArgs e)
        {
            applySettingsToolStripMenuItem.BackColor = Color.Gold;
            warningPanelCheck();
        }

        /// <summary>
        /// Shows warningPanel when either encoder's computed rate exceeds 100000. Encoder A's rate
        /// is pulses × customAnalogVal × kFactor / 60. For example, 1000 × 50 × 150 / 60 = 125000,
        /// which shows the panel. Encoder B counts only when encBCheck is set on an A341, and it
        /// uses the second flowmeter's qmax in place of the custom analog value. With no flowmeter
        /// selected, the panel keeps its current state. Any conversion or lookup failure, such as
        /// empty or non-numeric text or a missing second flowmeter, hides the panel.
        /// </summary>
        private void warningPanelCheck()
        {
            if (currentFlowMeter == null) return;
            try
            {
                double currentflow = (((Convert.ToDouble(ipfUPDN1.Value.ToString()) * Convert.ToDouble(customAnalogVal.Text) * currentFlowMeter.kFactor) / 60));
                double currentflow_encB = (encBCheck.Checked && currentDevice == devType.devA341 ? (((Convert.ToDouble(ipfUPDN2.Value.ToString()) * currentFlowMeter2.qmax * currentFlowMeter2.kFactor) / 60)) : 0);
                if (currentflow > 100000 || currentflow_encB > 100000)
                {
                    warningPanel.Visible = true;
                }
                else
                {
                    warningPanel.Visible = false;
                }
            }
            catch
            {
                warningPanel.Visible = false;
            }
        }

        /// <summary>
        /// The custom analog value is a factor in the warning formula, so an edit both marks the
        /// settings as unapplied and reruns the check.
        /// </summary>
        private void customAnalogVal_TextChanged(object sender, EventArgs e)
        {
            applySettingsToolStripMenuItem.BackColor = Color.Gold;
            warningPanelCheck();
        }

        /// <summary>
        /// The button and the menu item below share installProgram, so both paths register the same
        /// way.
        /// </summary>
        private void registerExt_Click(object sender, EventArgs e)
        {
            installProgram();
        }

        private void registervseprjFileExtensionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            installProgram();
        }

        private void decLabel_Click(object sender, EventArgs e)
        {
        }

        private void decPlaces_Scroll(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Refuses to export when editGrid has fewer rows than delay. Otherwise it returns silently
        /// while a load is still running, since a second download would compete for the port.
        /// loadThread must therefore already hold a Thread object.
        /// </summary>
        private void exportToOS60xmlToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (editGrid.Rows.Count < delay)
            {
                MessageBox.Show(Properties.Resources.msgErr);
            }
            else
            {
                if (loadThread.IsAlive)
                {
                    return;
                }

                if (currentDevice != devType.devNone && port != null)  //this will also export parameters!
                {
                    // A device outside the four cases leaves the name "none" and a null register
                    // list, and these are passed on to DownloadAgent unchanged.
                    string chosenDevice = "none";

                    List<devReg> listsource = null;
                    switch (currentDevice)
                    {
                        case devType.devA341:
                            chosenDevice = "A341";
                            listsource = a341_register;
                            break;
                        case devType.devA350:
                            chosenDevice = "A350";
                            listsource = a350_register;
                            break;
                        case devType.devFU210:
                            chosenDevice = "FU210";
                            listsource = fu210_register;
                            break;
                        case devType.devFU252:
                            chosenDevice = "FU252";
                            listsource = fu252_register;
                            break;
                    }

                    // The agent gets the device name, the open port and that device's register
                    // table. ShowDialog blocks until the user closes it, so the reload below only
                    // starts after the download dialog has finished.
                    DownloadAgent dA = new DownloadAgent(chosenDevice, port, listsource);
                    dA.ShowDialog();                //dialog form handles data download!

                    // The check is repeated because a load could have been started while the modal
                    // dialog was open. The progress bar and high-speed serial mode are set before
                    // loadData starts so that the reload runs with them.
                    if (!loadThread.IsAlive)
                    {
                        setProgressBar('y');
                        setRS232HighspeedMode();

                        // A finished Thread cannot be restarted, so each reload needs a new Thread
                        // object.
                        loadThread = new Thread(loadData);
                        loadThread.Start();
                    }
                }
                else
                {
                    MessageBox.Show(Properties.Resources.devnotconn);
                }
            }
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form.ActiveForm.Close();
        }

        /// <summary>
        /// Live view is only allowed while connected. The connect button still showing the
        /// "connect" caption means no connection, so the box is unchecked again. That uncheck
        /// raises this handler once more, and the nested call collapses the group. When checked,
        /// the group expands to 240 pixels and polling starts; otherwise it shrinks to 21 pixels
        /// and the timer stops.
        /// </summary>
        private void liveCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (connect_Btn.Text == Properties.Resources.conn)
            {
                liveCheck.Checked = false;
            }
            if (liveCheck.Checked)
            {
                liveGroup.Height = 240;
                liveTimer.Enabled = true;
                return;
            }

            liveGroup.Height = 21;
            liveTimer.Enabled = false;
        }

        /// <summary>
        /// Draws a centre-zero bar from two progress bars: the right one for positive values, the
        /// left one for negative. A zero full scale returns before any label changes, so the
        /// previous labels and bar stay on screen.
        /// </summary>
        private void setLiveBar(double currentval, double maxval, string unit = "l/min")
        {
            if (maxval == 0) return;
            liveLabelRight.Text = maxval.ToString("0.0");
            liveLabelLeft.Text = (-1 * maxval).ToString("0.0");
            liveLabelVal.Text = currentval.ToString("0.000");
            liveLabelMid.Text = unit;

            // The value is scaled to percent of full scale and clamped to -100..100. For example,
            // 3.2 of 8 gives 40, so the right bar shows 40 and the left shows 0. -12 of 10 gives
            // -120, clamped to -100, so the left bar shows 100. Math.Round rounds halves to even,
            // so 0.5 percent becomes 0 and both bars clear.
            int result = Convert.ToInt32(Math.Round(currentval / maxval * 100.0));
            result = Math.Max(-100, result);
            result = Math.Min(100, result);

            if (result > 0)
            {
                liveLeft.Value = 0;
                liveRight.Value = result;
            }
            else if (result < 0)
            {
                liveLeft.Value = -1 * result;
                liveRight.Value = 0;
            }
            else
            {
                liveLeft.Value = 0;
                liveRight.Value = 0;
            }
        }

        /// <summary>
        /// Same centre-zero drawing as setLiveBar for the second pair of bars. Unlike setLiveBar,
        /// the labels are written before the zero check. fullnumbers prints whole numbers for
        /// counts that have no fractional part.
        /// </summary>
        private void setLiveBar2(double currentval, double maxval, string unit = "l/min", bool fullnumbers = false)
        {
            if (fullnumbers)
            {
                liveLabelRight2.Text = maxval.ToString("0");
                liveLabelLeft2.Text = (-1 * maxval).ToString("0");
                liveLabelVal2.Text = currentval.ToString("0");
            }
            else
            {
                liveLabelRight2.Text = maxval.ToString("0.0");
                liveLabelLeft2.Text = (-1 * maxval).ToString("0.0");
                liveLabelVal2.Text = currentval.ToString("0.000");
            }
            liveLabelMid2.Text = unit;

            // As in setLiveBar, a zero full scale keeps the bar at its previous value: the
            // quotient would be infinite or NaN, and Convert.ToInt32 would throw.
            if (maxval == 0) return;
            int result = Convert.ToInt32(Math.Round(currentval / maxval * 100.0));
            result = Math.Max(-100, result);
            result = Math.Min(100, result);

            if (result > 0)
            {
                liveLeft2.Value = 0;
                liveRight2.Value = result;
            }
            else if (result < 0)
            {
                liveLeft2.Value = -1 * result;
                liveRight2.Value = 0;
            }
            else
            {
                liveLeft2.Value = 0;
                liveRight2.Value = 0;
            }
        }

        /// <summary>
        /// Polls the connected device on each tick and feeds the two bars. The interval is changed
        /// inside the tick, so the new rate (150 ms for A341 and A350, 500 ms for FU252 and FU210)
        /// applies from the next tick. Each getRegisterValue call reads one register code as text.
        /// The text is converted with the current culture.
        /// </summary>
        private void liveTimer_Tick(object sender, EventArgs e)
        {
            //check for firmware update... if yes, don't do anything
            if (gifBox.Visible) return;

            string value = "";
            string maxv = "";
            double exponent = 0;
            try
            {
                if (connectedDevice == devType.devA341)
                {
                    // Flow, full scale and exponent share one decimal exponent. For example, a raw
                    // 12345 with exponent 2 shows 123.45 l/min.
                    liveTimer.Interval = 150;

                    liveLabelDesc.Text = Properties.Resources.flowratedesc;
                    value = getRegisterValue(";4", false);
                    maxv = getRegisterValue("C4", false);
                    exponent = Convert.ToDouble(getRegisterValue("A1", false));
                    setLiveBar(Convert.ToDouble(value) / Math.Pow(10, exponent), Convert.ToDouble(maxv) / Math.Pow(10, exponent), "l/min");

                    liveLabelDesc2.Text = Properties.Resources.anVal;
                    value = getRegisterValue(":8", false);
                    // The raw analog value is scaled by the selected output type. For example,
                    // with mA, 10000 / 500 gives 20 mA against a 20 mA full scale; with voltage,
                    // 5000 / 1000 gives 5 V against 10 V.
                    if (anSelect.Text.Contains("mA"))
                    {
                        setLiveBar2(Convert.ToDouble(value) / 500d, 20d, "mA");
                    }
                    else
                    {
                        setLiveBar2(Convert.ToDouble(value) / 1000d, 10d, "Volt");
                    }
                }
                else if (connectedDevice == devType.devA350)
                {
                    liveTimer.Interval = 150;

                    liveLabelDesc.Text = Properties.Resources.flowratedesc;
                    value = getRegisterValue(":1", false);
                    maxv = getRegisterValue("12", false);
                    exponent = Convert.ToDouble(getRegisterValue("14", false));
                    setLiveBar(Convert.ToDouble(value) / Math.Pow(10, exponent), Convert.ToDouble(maxv) / Math.Pow(10, exponent), "l/min");

                    liveLabelDesc2.Text = Properties.Resources.measres;
                    value = getRegisterValue(":0", false);
                    maxv = getRegisterValue("12", false);
                    // The second bar shows the raw measurement against the same full-scale
                    // register used for flow, as whole numbers with no unit.
                    setLiveBar2(Convert.ToDouble(value), Convert.ToDouble(maxv), "", true);
                }
                else if (connectedDevice == devType.devFU252)
                {
                    liveTimer.Interval = 500;

                    value = getRegisterValue(";3", false);
                    if (anSelect.Text.Contains("mA"))
                    {
                        setLiveBar(Convert.ToDouble(value) / 500d, 20d, "mA");
                    }
                    else
                    {
                        setLiveBar(Convert.ToDouble(value) / 1000d, 10d, "Volt");
                    }

                    // This device has no second quantity. The labels are cleared and marked "NO
                    // DATA", but the second bar's values are left untouched.
                    liveLabelDesc2.Text = "";
                    liveLabelLeft2.Text = "";
                    liveLabelRight2.Text = "";
                    liveLabelMid2.Text = "";
                    liveLabelVal2.Text = "NO DATA";
                }
                else if (connectedDevice == devType.devFU210)
                {
                    liveTimer.Interval = 500;

                    value = getRegisterValue(":1", false);
                    if (anSelect.Text.Contains("mA"))
                    {
                        setLiveBar(Convert.ToDouble(value) / 500d, 20d, "mA");
                    }
                    else
                    {
                        setLiveBar(Convert.ToDouble(value) / 1000d, 10d, "Volt");
                    }

                    liveLabelDesc2.Text = Properties.Resources.frqqq;
                    value = getRegisterValue(":2", false);
                    maxv = getRegisterValue("I0", false);
                    // Both the reading and its maximum are in hundredths of a hertz. For example,
                    // a raw 5000 is 50 Hz.
                    setLiveBar2(Convert.ToDouble(value) / 100d, Convert.ToDouble(maxv) / 100d, "Hz");
                }
            }
            catch (FormatException)  //if no data is there
            {
            }
        }

        /// <summary>
        /// Copies the embedded connection diagram for the selected device into the temp folder and
        /// opens it with the program associated with PDF files. The checks are separate ifs, so a
        /// selection text containing two device names would open both diagrams. An existing temp
        /// file of the same name is overwritten. Any failure, in writing or in starting the viewer,
        /// ends in the same "missing" message.
        /// </summary>
        private void datasheetLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (dropdownDevSelect.Text.Contains("A341"))
                {
                    string tempPath = Path.GetTempPath() + "a341_conn_diagram.pdf";
                    File.WriteAllBytes(tempPath, Properties.Resources.a341_conn_diagram);
                    System.Diagnostics.Process.Start(tempPath);
                    datasheetLink.LinkVisited = true;
                }

                if (dropdownDevSelect.Text.Contains("A350"))
                {
                    string tempPath = Path.GetTempPath() + "a350_conn_diagram.pdf";
                    File.WriteAllBytes(tempPath, Properties.Resources.a350_conn_diagram);
                    System.Diagnostics.Process.Start(tempPath);
                    datasheetLink.LinkVisited = true;
                }

                if (dropdownDevSelect.Text.Contains("FU252"))
                {
                    string tempPath = Path.GetTempPath() + "fu252_conn_diagram.pdf";
                    File.WriteAllBytes(tempPath, Properties.Resources.fu252_conn_diagram);
                    System.Diagnostics.Process.Start(tempPath);
                    datasheetLink.LinkVisited = true;
                }

                if (dropdownDevSelect.Text.Contains("FU210"))
                {
                    string tempPath = Path.GetTempPath() + "fu210_conn_diagram.pdf";
                    File.WriteAllBytes(tempPath, Properties.Resources.fu210_conn_diagram);
                    System.Diagnostics.Process.Start(tempPath);
                    datasheetLink.LinkVisited = true;
                }
            }
            catch
            {
                MessageBox.Show("PDF Files missing...");
            }
        }

        /// <summary>
        /// Opens the definition dialog empty, with name "" and both numbers zero. accepted is
        /// cleared before showing, so only an explicit confirmation in the dialog counts. The
        /// entered name, maximum flow and k-factor are passed to addToFlowmeterParFile. The dialog
        /// is disposed on both paths, after its fields have been read.
        /// </summary>
        private void addFlowmeterDefinitionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CustomFMAdder add_fm = new CustomFMAdder("",0d,0d);
            add_fm.accepted = false;
            add_fm.ShowDialog();

            bool success = false;
            if (add_fm.accepted)
            {
                success = addToFlowmeterParFile(add_fm.in_name, add_fm.in_maxq, add_fm.in_kfct);
                add_fm.Dispose();
            }
            else
            {
                add_fm.Dispose();
                return;
            }

            // The tutorial message appears only when the parameter file was updated; a failed add
            // shows nothing here.
            if (success)
            {
                MessageBox.Show(Properties.Resources.fmdeftutorial, Properties.Resources.addFMdef);
            }
        }
    }
}
