/*
 * Builds and edits the device-settings view of the form. For the selected device type it assembles
 * a table of register descriptions with English and German labels, units and power-of-ten scales,
 * reads each matching register, scales the raw number and fills a four-column grid. findregs is
 * the shared state: displayCurrentSettings rebuilds it through getConfRegs, and
 * editGrid_CellEndEdit later reads it to turn typed decimals back into raw integers before writing
 * them to the connected device. cleanupValue and cleanupValueS turn register text into numbers by
 * keeping only digits and separators. The remaining handlers react to flow-meter and analog
 * choices: they mark the apply-settings menu item gold, open a dialog for the custom meter and
 * update tooltips.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using LinqToExcel;

namespace TeldaVik
{
    public partial class Form1 : Form
    {
        //Optische Objektänderungen

        private void schließenToolStripMenuItem_Click(object sender, EventArgs e)
        {
           // Closes whichever form is currently active, as returned by the static Form.ActiveForm,
           // rather than naming this instance.
           ActiveForm.Close();
        }

        //--------------------------------------
        private void getConfRegs()
        {
            // Clearing first keeps repeated calls from appending duplicates. Each tuple holds the
            // register description as matched against regDesc, the English label, the German
            // label, the unit, and the power of ten applied to the raw value. A device type
            // without a branch below leaves the list empty.
            findregs.Clear();

            if (currentDevice == devType.devA341)
            {
                findregs.Add(new Tuple<string, string, string, string, int>("DataSet Id", "Current Dataset", "Aktueller Datensatz", "", 0));

                findregs.Add(new Tuple<string, string, string, string, int>("Operational Mode", "Operational Mode", "Betriebsmodus", "", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("Direction 1", "Direction Inversion", "Richtung umkehren", "", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("Encoder Properties 1", "Encoder Configuration", "Eingangsbeschaltung", "", 0));
                // Exponent 1 multiplies the raw value by ten, so a raw 5 is shown as 50 ms.
                findregs.Add(new Tuple<string, string, string, string, int>("Display Update", "Display Update Time", "Display Aktualisierungszeit", "ms", 1));
                // Exponent -3 turns raw milliseconds into seconds, so a raw 250 is shown as 0.25
                // s.
                findregs.Add(new Tuple<string, string, string, string, int>("Sampling Time 1", "Sampling Time", "Abtastzeit", "s", -3));
                findregs.Add(new Tuple<string, string, string, string, int>("Wait Time 1", "Wait Time (Cutoff period)", "Wartezeit (Nullstetzung)", "s", -3));
                findregs.Add(new Tuple<string, string, string, string, int>("Filter 1", "Filter Setting", "Filterlevel", "", 0));
                
                // This entry comes before "Display Value 1", so displayCurrentSettings has already
                // set its decimal multiplier when it reaches the display value.
                findregs.Add(new Tuple<string, string, string, string, int>("Decimal Point 1", "Decimal Places", "Dezimalstellen", "", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("Input Value 1", "Input Frequency", "Eingangsfrequenz", "Hz", 0));
                // This row alone gets the decimal-places multiplier in displayCurrentSettings, on
                // top of its exponent of 0.
                findregs.Add(new Tuple<string, string, string, string, int>("Display Value 1", "Display Value", "Entsprechender Anzeigewert", "l/min", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("Analogue Format", "Analog Output Configuration", "Analogausgangsbeschaltung", "", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("Analogue End", "Analog full-scale display value", "Analog Vollausschlag Anzeigewert", "", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("Linearisation Mode 1", "Linearisation active?", "Linearisierung aktiv?", "", 0));
                return;
            }
            if (currentDevice == devType.devA350)
            {
                findregs.Add(new Tuple<string, string, string, string, int>("OPERATIONAL MODE", "Operational Mode", "Betriebsmodus", "", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("COUNTING DIRECTION", "Direction Inversion", "Richtung umkehren", "", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("FOR/REV DETECTION", "Direction Detection", "Richtungserkennung", "", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("ENCODER PROPERTIES", "Encoder Configuration", "Eingangsbeschaltung", "", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("SCALE UNITS", "Display Unit", "Anzeige Einheit", "", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("COLOR", "Display Color", "Farbe der Anzeige", "", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("UP-DATE-TIME (S)", "Display Update Time", "Display Aktualisierungszeit", "s", -3));
                findregs.Add(new Tuple<string, string, string, string, int>("SAMPLING TIME (S)", "Sampling Time", "Abtastzeit", "s", -3));
                // For this device, wait time uses exponent -2 (raw 150 shows as 1.5 s), while
                // update and sampling times use -3.
                findregs.Add(new Tuple<string, string, string, string, int>("WAIT TIME (S)", "Wait Time (Cutoff period)", "Wartezeit (Nullstetzung)", "s", -2));
                findregs.Add(new Tuple<string, string, string, string, int>("AVERAGE FILTER", "Filter Setting", "Filterlevel", "", 0));
                // As in the first branch, this entry precedes "DISPLAY VALUE", which is scaled by
                // it.
                findregs.Add(new Tuple<string, string, string, string, int>("DECIMAL POINT", "Decimal Places", "Dezimalstellen", "", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("BASE FREQUENCY (HZ)", "Input Frequency", "Eingangsfrequenz", "Hz", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("DISPLAY VALUE", "Display Value", "Entsprechender Anzeigewert", "l/min", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("ANALOG FORMAT", "Analog Output Configuration", "Analogausgangsbeschaltung", "", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("ANALOG END", "Analog full-scale display value", "Analog Vollausschlag Anzeigewert", "", 0));
                // Both spellings are listed. Only a description that exists in the device's
                // register list yields a grid row, so whichever one the device uses appears once.
                findregs.Add(new Tuple<string, string, string, string, int>("LINIARIZATION MODE", "Linearisation active?", "Linearisierung aktiv?", "", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("LINEARIZATION MODE", "Linearisation active?", "Linearisierung aktiv?", "", 0));
                return;
            }
            if (currentDevice == devType.devFU252)
            {
                // This device has no decimal-places or display-value entry, so no row here gets
                // the decimal multiplier.
                findregs.Add(new Tuple<string, string, string, string, int>("Analogue Mode", "Analog Output Configuration", "Analogausgangsbeschaltung", "", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("Direction", "Direction Inversion", "Richtung umkehren", "", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("Sampling Time A", "Sampling Time Ch. A", "Abtastzeit Eingang A", "s", -3));
                findregs.Add(new Tuple<string, string, string, string, int>("Sampling Time B", "Sampling Time Ch. B", "Abtastzeit Eingang B", "s", -3));
                // Exponent -2, so a raw 150 shows as 1.5 s, while the sampling times above use -3.
                findregs.Add(new Tuple<string, string, string, string, int>("Wait Time A", "Wait Time (Cutoff period) A", "Wartezeit (Nullstetzung) A", "s", -2));
                findregs.Add(new Tuple<string, string, string, string, int>("Wait Time B", "Wait Time (Cutoff period) B", "Wartezeit (Nullstetzung) B", "s", -2));
                findregs.Add(new Tuple<string, string, string, string, int>("Filter A", "Filter Setting A", "Filterlevel A", "", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("Filter B", "Filter Setting B", "Filterlevel B", "", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("Filter AB", "Filter Setting AB", "Filterlevel AB", "", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("Input Filter", "Hardware Filter", "Filterlevel Hardware", "", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("Teach Max A", "Analog full-scale frequency Ch. A", "Analog Vollausschlag Frequenz A", "Hz", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("Teach Max B", "Analog full-scale frequency Ch. B", "Analog Vollausschlag Frequenz B", "Hz", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("Linearisation Mode", "Linearisation active?", "Linearisierung aktiv?", "", 0));
                return;
            }
            if (currentDevice == devType.devFU210)
            {
                findregs.Add(new Tuple<string, string, string, string, int>("MODE", "Operational Mode", "Betriebsmodus", "", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("FREQUENCY MODE", "Measurement Mode", "Messmodus", "", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("ENCODER PROPERTIES", "Encoder Configuration", "Eingangsbeschaltung", "", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("ENCODER DIRECTION", "Direction Inversion", "Richtung umkehren", "", 0));
                // The unit text carries the power of ten itself; the exponent stays 0, so the raw
                // divider is shown unscaled.
                findregs.Add(new Tuple<string, string, string, string, int>("FREQUENCY BASE", "Frequency Base Divider", "Frequenz-Basis (Teiler)", "*10^-x Hz", 0));

                // Descriptions must match regDesc exactly, so the two register sets differ only in
                // details such as "(S)" against "(s)". The newer set also splits the filter into
                // two entries whose names end with a space.
                if (fu210OldSW) //Alte BaseVariablen
                {
                    findregs.Add(new Tuple<string, string, string, string, int>("SAMPLING TIME 1 (S)", "Sampling Time Ch. A", "Abtastzeit Eingang A", "s", -3));
                    findregs.Add(new Tuple<string, string, string, string, int>("SAMPLING TIME 2 (S)", "Sampling Time Ch. B", "Abtastzeit Eingang B", "s", -3));
                    findregs.Add(new Tuple<string, string, string, string, int>("WAIT TIME 1 (S)", "Wait Time (Cutoff period) A", "Wartezeit (Nullstetzung) A", "s", -2));
                    findregs.Add(new Tuple<string, string, string, string, int>("WAIT TIME 2 (S)", "Wait Time (Cutoff period) B", "Wartezeit (Nullstetzung) B", "s", -2));
                    findregs.Add(new Tuple<string, string, string, string, int>("AVERAGE FILTER", "Filter Setting", "Filterlevel", "", 0));
                }
                else //Neue
                {
                    findregs.Add(new Tuple<string, string, string, string, int>("SAMPLING TIME 1 (s)", "Sampling Time Ch. A", "Abtastzeit Eingang A", "s", -3));
                    findregs.Add(new Tuple<string, string, string, string, int>("SAMPLING TIME 2 (s)", "Sampling Time Ch. B", "Abtastzeit Eingang B", "s", -3));
                    findregs.Add(new Tuple<string, string, string, string, int>("WAIT TIME 1 (s)", "Wait Time (Cutoff period) A", "Wartezeit (Nullstetzung) A", "s", -2));
                    findregs.Add(new Tuple<string, string, string, string, int>("WAIT TIME 2 (s)", "Wait Time (Cutoff period) B", "Wartezeit (Nullstetzung) B", "s", -2));
                    findregs.Add(new Tuple<string, string, string, string, int>("AVERAGE FILTER 1 ", "Filter Setting Ch. A", "Filterlevel Eingang A", "", 0));
                    findregs.Add(new Tuple<string, string, string, string, int>("AVERAGE FILTER 2 ", "Filter Setting Ch. B", "Filterlevel Eingang B", "", 0));

                }

                // Unlike the A350 entry with the same description, this "ANALOG END" is labelled
                // as a frequency in Hz.
                findregs.Add(new Tuple<string, string, string, string, int>("ANALOG FORMAT", "Analog Output Configuration", "Analogausgangsbeschaltung", "", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("ANALOG END", "Analog full-scale frequency", "Analog Vollausschlags-Frequenz", "Hz", 0));
                findregs.Add(new Tuple<string, string, string, string, int>("LINEARIZATION MODE", "Linearisation active?", "Linearisierung aktiv?", "", 0));
            }

        }
        /// <summary>
        /// Returns the register text rounded to a whole number without decimals, or an empty string
        /// when it cannot be parsed.
        /// </summary>
        private string cleanupValueS(string v)
        {
            string allowedChars = "0123456789.,";   //Hier dürfen sich die zu akzeptierenden Zeichen befinden
            // Every character other than digits, dot and comma is dropped, including a minus sign.
            // For example "-12,7 l/min" becomes "12,7", then "12.7", and is returned as "13".
            string temp = new string(v.Where(c => allowedChars.Contains(c)).ToArray());

            temp = temp.Replace(",", ".");

            double x = -1;
            string returnS = "";
            try
            {
                // Parsing fails on an empty result or on more than one separator; for example
                // "1.234,5" becomes "1.234.5" and yields the empty string.
                x = Convert.ToDouble(temp, CultureInfo.InvariantCulture);
                returnS = x.ToString("0");
            }
            catch
            {
                Console.WriteLine("Conversion error during cleanup!");
            }

            return returnS;
        }
        /// <summary>
        /// Same filtering as cleanupValueS, but returns the parsed double. The filter strips minus
        /// signs, so a parsed result is never negative, and -1 can only mean the parse failed.
        /// </summary>
        private double cleanupValue(string v)
        {

            string allowedChars = "0123456789.,";   //Hier dürfen sich die zu akzeptierenden Zeichen befinden
            string temp = new string(v.Where(c => allowedChars.Contains(c)).ToArray());
            temp = temp.Replace(",", ".");

            double x = -1;
            try
            {
                x = Convert.ToDouble(temp, CultureInfo.InvariantCulture);         
            }
            catch
            {
                Console.WriteLine("Conversion error during cleanup!");
            }

            return x;            
        }
        /// <summary>
        /// Fills conf_display with one row per findregs entry whose description exists in the
        /// register list of the given device, showing the scaled register value.
        /// </summary>
        private void displayCurrentSettings(devType currentDevice)
        {
            if (currentDevice == devType.devNone) return;

            // getConfRegs chooses its list from the form's currentDevice member, while the lookups
            // below use this parameter of the same name.
            getConfRegs();
            CultureInfo CP = CultureInfo.CurrentCulture;

            Console.WriteLine("KULTUR:" + CP.DisplayName);


            conf_display.Rows.Clear();

            // Columns are created only once, on the first call. The layout of name, description,
            // value and unit matters to editGrid_CellEndEdit, which reads the description from
            // cell 1 and the value from cell 2.
            if (conf_display.Columns.Count < 1)
            {
                conf_display.Columns.Add("c1", Properties.Resources.hdr_regname);
                conf_display.Columns.Add("c2", Properties.Resources.hdr_regreg);
                conf_display.Columns.Add("c3", Properties.Resources.hdr_value);
                conf_display.Columns.Add("c4", Properties.Resources.hdr_unit);
            }
            

            // Declared outside the loop so the multiplier set by the decimal-places row carries
            // over to the later display-value row.
            double multip = 1;
            foreach (Tuple<string, string, string, string,int> reg in findregs)
            {
                string registerDesc = reg.Item1;
                devReg foundreg = null;
                // Lookup is by exact regDesc. If no branch matches, foundreg stays null and no row
                // is added.
                if (currentDevice == devType.devFU210)
                {
                    foundreg = fu210_register.Find(x => x.regDesc == registerDesc);
                }
                if (currentDevice == devType.devFU252)
                {
                    foundreg = fu252_register.Find(x => x.regDesc == registerDesc);
                }
                if (currentDevice == devType.devA341)
                {
                    foundreg = a341_register.Find(x => x.regDesc == registerDesc);
                }
                if (currentDevice == devType.devA350)
                {
                    foundreg = a350_register.Find(x => x.regDesc == registerDesc);
                }
                if (foundreg != null)
                {
                    string localized_details = "";
                    // The German label is chosen only for a German culture. Every other culture
                    // gets English.
                    if (CP.TwoLetterISOLanguageName == "de")
                    {
                        localized_details= reg.Item3;
                    }
                    else
                    {
                        localized_details = reg.Item2;
                    }
                    // Example: a raw value of 2 decimal places gives multip = 10^-2 = 0.01. A
                    // failed read returns -1 from cleanupValue, which gives 10^1 = 10.
                    if (registerDesc.Contains("DECIMAL") || registerDesc.Contains("Decimal"))
                    {
                        multip = Math.Pow(10, -cleanupValue(getRegisterValue(foundreg.register, false, "")));
                    }

                    double usedmultip=1;
                    // Only the display value uses the decimal multiplier. With 2 decimal places, a
                    // raw 1500 is shown as 15 l/min.
                    if (registerDesc.Contains("Display Value 1") || registerDesc.Contains("DISPLAY VALUE"))
                    {
                        usedmultip = multip;
                    }

                    // The register is read again here. Value = usedmultip × 10^exponent × parsed
                    // raw; for example a sampling time with raw 250 gives 1 × 0.001 × 250 = 0.25.
                    conf_display.Rows.Add(new object[] {
                        localized_details ,
                        registerDesc ,
                        usedmultip * Math.Pow(10, reg.Item5) * cleanupValue(getRegisterValue(foundreg.register, false, "")),
                        reg.Item4,
                    });

                }
            }
        }
        private void editGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // No edit is processed while loadThread is still running.
            if (loadThread.IsAlive) return;

            DataGridView thisGrid = (DataGridView)sender;
            // A value typed without a separator skips this scaling and is written as the raw
            // integer, so typing "2" on a -3 row stores 2, not 2000.
            if (thisGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Contains(",") ||
                thisGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Contains("."))
            {
                // A decimal value is normalised to a dot, formatted with as many decimals as the
                // row's negative exponent in findregs (three where it has none), and then has its
                // dot removed. For example "1,5" becomes "1.5", then "1.500", then "1500" for a
                // time register of exponent -3, and "150" for a wait time of exponent -2.
                var scaled = findregs.Find(x => x.Item1 == (string)thisGrid.Rows[e.RowIndex].Cells[1].Value && x.Item5 < 0);
                // A row with a positive exponent, such as Display Update with exponent 1, is not
                // matched by the Item5 < 0 test and gets three decimals like an unscaled row.
                thisGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = thisGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Replace(",", ".");
                thisGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = string.Format(CultureInfo.InvariantCulture, "{0:F" + (scaled != null ? -scaled.Item5 : 3) + "}", System.Convert.ToDouble(thisGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value, CultureInfo.InvariantCulture)).Replace(".",string.Empty); ;
            }

            // The device is written only when a port exists and the connect button no longer shows
            // the connect caption.
            if (port == null) return;
            if (connect_Btn.Text == Properties.Resources.conn) return;


            try
            {
                // The device is chosen from connectedDevice. The edited row's index selects the
                // entry of that device's register list directly, and cell 2 is converted to Int64
                // before writing.
                if (connectedDevice == devType.devA341)
                {
                    setRegisterValue(a341_register[e.RowIndex].register, System.Convert.ToInt64(thisGrid.Rows[e.RowIndex].Cells[2].Value), false, "");
                }
                if (connectedDevice == devType.devA350)
                {
                    setRegisterValue(a350_register[e.RowIndex].register, System.Convert.ToInt64(thisGrid.Rows[e.RowIndex].Cells[2].Value), false, "");

                }
                if (connectedDevice == devType.devFU252)
                {
                    setRegisterValue(fu252_register[e.RowIndex].register, System.Convert.ToInt64(thisGrid.Rows[e.RowIndex].Cells[2].Value), false, "");

                }
                if (connectedDevice == devType.devFU210)
                {
                    setRegisterValue(fu210_register[e.RowIndex].register, System.Convert.ToInt64(thisGrid.Rows[e.RowIndex].Cells[2].Value), false, "");

                }

            }
            catch
            {
                // Any failure, whether converting cell 2 or writing the register, sets the value
                // cell to 0.
                thisGrid.Rows[e.RowIndex].Cells[2].Value = 0;
            }

        }

        private void anSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Gold on the apply-settings item is the marker every handler here sets when a setting
            // changes.
            applySettingsToolStripMenuItem.BackColor =System.Drawing.Color.Gold;
        }

        private void fmSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            applySettingsToolStripMenuItem.BackColor = System.Drawing.Color.Gold;
            // The same handler serves both flow-meter selectors. Only the first one also updates
            // customAnalogVal.
            if(sender ==fmSelect)
            {

              applySettingsToolStripMenuItem.BackColor = System.Drawing.Color.Gold;
              if (fmSelect.Text.Contains("---"))
              {//an zwischenelementen wird gleich das nächstgelegene gewählt
                  // Entries containing "---" act as separators, and the next entry is chosen
                  // instead. Setting SelectedIndex raises this handler again for that entry before
                  // this call continues.
                  fmSelect.SelectedIndex++;
                  fmSelect.Refresh();
                  fmSelect.Show();

              }

              if (fmSelect.Text.Contains("*CUSTOM*"))
              {
                  // The custom dialog is seeded with the current qmax and kFactor of the entry
                  // whose name contains "*CUSTOM*".
                  double maxq = flowMeterList.Find(x => x.getName().Contains("*CUSTOM*")).qmax;
                  double kfac = flowMeterList.Find(x => x.getName().Contains("*CUSTOM*")).kFactor;

                  CustomFM customForm = new CustomFM(maxq, kfac);
                  // accepted is reset before the modal dialog opens, so only an explicit
                  // acceptance inside CustomFM counts.
                  customForm.accepted = false;
                  customForm.ShowDialog();
                  if (customForm.accepted == true)
                  {//übernahme
                      // The entered values are copied into every entry whose name contains
                      // "*CUSTOM*", not only the first one found.
                      foreach (FlowMeter x in flowMeterList.Where(x => x.name.Contains("*CUSTOM*")))
                      {
                          x.qmax = customForm.in_maxq;
                          x.kFactor = customForm.in_kfct;
                      }
                      customForm.Dispose();
                  }
                  else
                  {
                      customForm.Dispose();
                      //zur vormals gewählten Zeile zurücksprigen
                      fmSelect.SelectedIndex--;
                      fmSelect.Refresh();
                      fmSelect.Show();
                  }
              }

              // Exact name match. If nothing matches, currentFlowMeter becomes null and the text
              // box and tooltip keep their old contents.
              currentFlowMeter = flowMeterList.Find(x => x.getName() == fmSelect.Text);

              if (currentFlowMeter != null)
              {
                  customAnalogVal.Text = currentFlowMeter.qmax.ToString();
                  toolTip1.SetToolTip(fmSelect, "qMax = " + currentFlowMeter.qmax.ToString() + ", kFactor = " + currentFlowMeter.kFactor.ToString());
              }

          }
           else if(sender == fmSelect2)
            {
                applySettingsToolStripMenuItem.BackColor = System.Drawing.Color.Gold;
                if (fmSelect2.Text.Contains("---"))
                {//an zwischenelementen wird gleich das nächstgelegene gewählt
                    fmSelect2.SelectedIndex++;
                    fmSelect2.Refresh();
                    fmSelect2.Show();

                }

                // This test matches any name containing an asterisk, whereas the first selector
                // tests for "*CUSTOM*". The dialog still reads its values from the "*CUSTOM*"
                // entry.
                if (fmSelect2.Text.Contains("*"))
                {
                    double maxq = flowMeterList.Find(x => x.getName().Contains("*CUSTOM*")).qmax;
                    double kfac = flowMeterList.Find(x => x.getName().Contains("*CUSTOM*")).kFactor;

                    CustomFM customForm = new CustomFM(maxq, kfac);
                    customForm.accepted = false;
                    customForm.ShowDialog();
                    if (customForm.accepted == true)
                    {//übernahme
                        foreach (FlowMeter x in flowMeterList.Where(x => x.name.Contains("*CUSTOM*")))
                        {
                            x.qmax = customForm.in_maxq;
                            x.kFactor = customForm.in_kfct;
                        }
                        customForm.Dispose();
                    }
                    else
                    {
                        customForm.Dispose();
                        //zur vormals gewählten Zeile zurücksprigen
                        fmSelect2.SelectedIndex--;
                        fmSelect2.Refresh();
                        fmSelect2.Show();
                    }
                }
                // Only the tooltip is updated for the second meter; customAnalogVal stays tied to
                // the first.
                currentFlowMeter2 = flowMeterList.Find(x => x.getName() == fmSelect2.Text);

                if (currentFlowMeter2 != null)
                {
                    toolTip1.SetToolTip(fmSelect2, "qMax = " + currentFlowMeter2.qmax.ToString() + ", kFactor = " + currentFlowMeter2.kFactor.ToString());
                }

            }

            // Runs for either selector after the chosen meter has been updated.
            warningPanelCheck();

        }

        /// <summary>
        /// Shows the custom analog value box and its label only while the check box is ticked.
        /// </summary>
        private void customAnalogCheck_CheckedChanged(object sender, EventArgs e)
        {
            applySettingsToolStripMenuItem.BackColor = System.Drawing.Color.Gold;
            if (customAnalogCheck.Checked ==true)
            {
                customAnalogVal.Visible = true;
                customAnalogLabel.Visible = true;
            }
            else
            {
                customAnalogVal.Visible = false;
                customAnalogLabel.Visible = false;
                if (currentFlowMeter != null)
                {
                    // Unticking discards any typed custom value and restores the qmax of the
                    // current flow meter.
                    customAnalogVal.Text = currentFlowMeter.qmax.ToString();
                }
            }
        }

    }
}
