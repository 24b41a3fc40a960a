/*
 * Moves linearization tables, settings and serial-port speed between the form and a connected
 * device, and loads project XML into the form. Apply Settings writes settings through
 * applySettings and turns the EEPROM button gold. Saving to EEPROM turns it green until
 * eepromTimer's single tick restores it. The two linearization grids hold point number, x, y and a
 * derived column 3 computed as x*60/y; the paste, edit, add, trim, restore and clear handlers keep
 * row 0 read-only and renumber or recompute rows. The port-speed helpers write register 91 before
 * reopening the port at a new rate, and getDataButton raises the speed before starting the load
 * thread. importFile fills the controls first, then rebuilds both grids, then reruns the trim,
 * decimal-place and colour handlers so the loaded values take effect.
 */
using System;
using System.IO.Ports;
using System.Collections; // used for 'display residual memeory' feature
using System.Windows.Forms;
using System.Drawing;
using LinqToExcel; // from NuGet (https://www.nuget.org/packages/LinqToExcel/)
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Xml.Linq;

namespace TeldaVik
{
    public partial class Form1 : Form
    {
       

        /* 
         * Helferfunktionen
         */

        private void applySettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Settings are written only when the device type chosen in the form matches the
            // connected one; otherwise a message appears and nothing is sent.
            if (currentDevice != connectedDevice)
            {
                MessageBox.Show(Properties.Resources.currconnNotEqual);
                return;
            }
            // With a single & both operands are evaluated, but the result is the same as &&: two
            // applySettings calls only for an A341 with encoder B checked, otherwise one.
            if (encBCheck.Checked & currentDevice == devType.devA341)
            {
                // The first call passes false and the second passes true as the second argument;
                // clearLinpoints uses the same kind of flag to choose the A341's second table.
                applySettings(false,false);
                applySettings(false, true);
            }
            else
            {
                applySettings(false, false);
            }
            
            // Gold marks values that were sent but not yet stored; saveEEPROMToolstrip_Click turns
            // the button green, and eepromTimer_Tick later resets it.
            saveEEPROMToolstrip.BackColor = Color.Gold;
        }
        /// <summary>
        /// Writes 0 to every "P&lt;i&gt;" X and Y register up to getDevMax() for the given type.
        /// FU252 and A341 use lower-case "(x)"/"(y)" names, while FU210 and A350 use "(X)"/"(Y)". A
        /// name that is not found gives one message box per missing register. a341encB picks the
        /// A341's second table, as in applySettings.
        /// </summary>
        private void clearLinpoints(devType type, bool a341encB = false)
        {
            if (type == devType.devFU252)
            {
                // Point numbers run from 1 to getDevMax() inclusive. For a maximum of 24, the
                // names looked up are P1(x) through P24(y), which is 48 writes.
                for (int i = 1; i <= getDevMax(); i++)
                {
                    string RegisterNameLinX = "P" + i + "(x)";
                    string RegisterNameLinY = "P" + i + "(y)";

                    devReg match;
                    match = null;
                    // Find gives null when no entry matches. That leads to error(), and the loop
                    // goes on with the next name, so one missing register does not stop the others
                    // from being cleared.
                    match = fu252_register.Find(x => x.getDesc() == RegisterNameLinX);
                    if (match != null)
                    { 
                        // Each found register is set to 0, with the same false and "" arguments
                        // used for every register write in this file.
                        setRegisterValue(match.register, 0, false, "");
                    }
                    else {
                        error();
                    }

                    match = null;
                    match = fu252_register.Find(x => x.getDesc() == RegisterNameLinY);
                    if (match != null)
                    {
                        setRegisterValue(match.register, 0, false, "");
                    }
                    else
                    {
                        error();
                    }
                }
            }
            // These are separate ifs rather than else-if, but an enum value equals only one case,
            // so exactly one branch or none runs.
            if (type == devType.devFU210)
            {
                // Same steps as the FU252 branch, but with upper-case "(X)"/"(Y)" names looked up
                // in fu210_register.
                for (int i = 1; i <= getDevMax(); i++)
                {
                    string RegisterNameLinX = "P" + i + "(X)";
                    string RegisterNameLinY = "P" + i + "(Y)";

                    devReg match;
                    match = null;
                    match = fu210_register.Find(x => x.getDesc() == RegisterNameLinX);
                    if (match != null)
                    {
                        setRegisterValue(match.register, 0, false, "");
                    }
                    else
                    {
                        error();
                    }

                    match = null;
                    match = fu210_register.Find(x => x.getDesc() == RegisterNameLinY);
                    if (match != null)
                    {
                        setRegisterValue(match.register, 0, false, "");
                    }
                    else
                    {
                        error();
                    }
                }
            }
            if (type == devType.devA341)
            {
                for (int i = 1; i <= getDevMax(); i++)
                {
                    string RegisterNameLinX = "P" + i + "(x)";
                    string RegisterNameLinY = "P" + i + "(y)";

                    devReg match;
                    match = null;
                    // The A341 list holds each point name twice; encoder B's pass clears the second
                    // set (FindLast), encoder A's the first (Find), as applySettings writes them.
                    match = a341encB ? a341_register.FindLast(x => x.getDesc() == RegisterNameLinX) : a341_register.Find(x => x.getDesc() == RegisterNameLinX);
                    if (match != null)
                    {
                        setRegisterValue(match.register, 0, false, "");
                    }
                    else
                    {
                        error();
                    }
                    
                    // The Y lookup makes the same Find/FindLast choice as X, so both coordinates
                    // of a point come from the same table.
                    match = a341encB ? a341_register.FindLast(x => x.getDesc() == RegisterNameLinY) : a341_register.Find(x => x.getDesc() == RegisterNameLinY);
                    if (match != null)
                    {
                        setRegisterValue(match.register, 0, false, "");
                    }
                    else
                    {
                        error();
                    }
                }
            }
            if (type == devType.devA350)
            {
                // Same steps again for the A350, with upper-case names looked up in a350_register.
                for (int i = 1; i <= getDevMax(); i++)
                {
                    string RegisterNameLinX = "P" + i + "(X)";
                    string RegisterNameLinY = "P" + i + "(Y)";

                    devReg match;
                    match = null;
                    match = a350_register.Find(x => x.getDesc() == RegisterNameLinX);
                    if (match != null)
                    {
                        setRegisterValue(match.register, 0, false, "");
                    }
                    else
                    {
                        error();
                    }

                    match = null;
                    match = a350_register.Find(x => x.getDesc() == RegisterNameLinY);
                    if (match != null)
                    {
                        setRegisterValue(match.register, 0, false, "");
                    }
                    else
                    {
                        error();
                    }
                }
            }
        }

        /// <summary>
        /// Used by clearLinpoints once per missing name, so a list lacking every point name for 24
        /// points shows 48 boxes in a row.
        /// </summary>
        public void error()
        {
            MessageBox.Show("Device Register changed. Not all values were sent.");
        }


        public void error(string msg)
        {
            // The caller's text goes in parentheses after "changed", for example "Device Register
            // changed(P3(x)). Not all values were sent."
            MessageBox.Show(string.Format("Device Register changed({0}). Not all values were sent.", msg));
        }
        private void toolStripLabel1_Click(object sender, EventArgs e)
        {

        }


        private void editGrid_MouseHover(object sender, EventArgs e)
        {
            // Hovering moves keyboard focus to editGrid, so key presses reach it without a click
            // first.
            editGrid.Focus();
        }

        

        

        /// <summary>
        /// Casting sender lets one handler serve any grid it is attached to, focusing whichever
        /// raised the event.
        /// </summary>
        private void linGrid_MouseEnter(object sender, EventArgs e)
        {
            ((DataGridView)sender).Focus();
        }

        private void saveEEPROMToolstrip_Click(object sender, EventArgs e)
        {
            // liveCheck is cleared before storeEEPROM, so the store runs with live mode switched
            // off.
            liveCheck.Checked = false;
            storeEEPROM();
            saveEEPROMToolstrip.BackColor = Color.LightGreen;
            // The green colour and the 'y' progress state last until eepromTimer's first tick,
            // which resets both and disables the timer, so it acts once.
            eepromTimer.Enabled = true;
            setProgressBar('y');
        }

        private void applyTimer_Tick(object sender, EventArgs e)
        {
            // applyTimer is one-shot in the same way: its first tick restores the Apply Settings
            // colour and stops the timer.
            applySettingsToolStripMenuItem.BackColor = DefaultBackColor;
            applyTimer.Enabled = false;
        }

        private void eepromTimer_Tick(object sender, EventArgs e)
        {
            saveEEPROMToolstrip.BackColor = DefaultBackColor;
            eepromTimer.Enabled = false;
            setProgressBar('g');
        }



        private void colorSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any colour change marks the settings as needing Apply.
            applySettingsToolStripMenuItem.BackColor = Color.Gold;
            Color color1 = Color.Firebrick;
            Color color2 = Color.FromArgb(255, 128, 128);

            // Index 0 gives firebrick, 1 forest green and 2 goldenrod. Any other index, including
            // -1 for no selection, keeps the firebrick default set above.
            if (colorSelect.SelectedIndex == 0)
            {
                color1 = Color.Firebrick;
                color2 = Color.FromArgb(255, 128, 128);

            }

            if (colorSelect.SelectedIndex == 1)
            {
                color1 = Color.ForestGreen;
                color2 = Color.FromArgb(192, 255, 192);

            }

            if (colorSelect.SelectedIndex == 2)
            {
                color1 = Color.Goldenrod;
                color2 = Color.FromArgb(255, 255, 192);

            }

            // Only color1 reaches the display's text colour. importFile also calls this with null
            // arguments after loading, which is fine because sender and e are not used.
            a350_newDisplay.ForeColor = color1;
        }

        private void customAnalogVal_KeyUp(object sender, KeyEventArgs e)
        {
            // After each key release a comma becomes a dot, so "12,5" becomes "12.5".
            if (customAnalogVal.Text.Contains(','))
            {
                customAnalogVal.Text = customAnalogVal.Text.Replace(",", ".");
                // Assigning Text moves the caret to the start, so it is put back at the end for
                // typing to continue.
                customAnalogVal.Select(customAnalogVal.Text.Length, 0);
            }
        }
        /*
         * Button Presses etc..
         */



        private void linOn_CheckedChanged(object sender, EventArgs e)
        {
            applySettingsToolStripMenuItem.BackColor = Color.Gold;

            if (linOn.Checked == true)
            {
                // Index 1 places the first linearization tab right after the first page; the
                // second table's tab goes at index 2 only when encoder B is checked and the tab is
                // not already shown.
                this.tabView.TabPages.Insert(1, this.tab_lin);
                if (encBCheck.Checked == true && !this.tabView.TabPages.Contains(this.tab_lin2))
                {
                    this.tabView.TabPages.Insert(2, this.tab_lin2);
                }
                // Rows are rebuilt to the device's point count whenever linearization is switched
                // on.
                recreateRowsOnChange(getDevMax());               
            }
            else
            {
                // Switching linearization off hides both tables' tabs; their grid contents are
                // left as they are.
                this.tabView.TabPages.Remove(this.tab_lin);
                if (this.tabView.TabPages.Contains(this.tab_lin2))
                {
                    this.tabView.TabPages.Remove(this.tab_lin2);
                }
            }
        }

        /// <summary>
        /// Sets the Value of the first ParameterItem whose Name equals registerName (the A341 names
        /// its points in both tables; the first is encoder A's). No match makes First throw; this
        /// is caught and the document comes back unchanged.
        /// </summary>
        private XDocument replaceParameterXML(XDocument xmlFile, string registerName, string newValue)
        {
            try
            {
                // Descendants is used at each level, so matching ParameterItems nested deeper than
                // this path are found too. An item without a Name element throws inside the lambda
                // and is caught like a missing match.
                XElement itemToReplace = xmlFile
                    .Descendants("Data")
                    .Descendants("ParameterList")
                    .Descendants("MenuItems")
                    .Descendants("MenuItem")
                    .Descendants("ParameterItems")
                    .Descendants("ParameterItem")
                    .Where(me => me.Element("Name").Value == registerName)
                    .First();

                // First either returns an element or throws, so this test never sees null.
                if (itemToReplace != null)
                {
                    itemToReplace.Element("Value").Value = newValue;
                }
            }
            catch
            {
                Console.WriteLine("ERROR WITH XML REPLACER!!!");
            }
            // The same XDocument instance is changed in place and returned, so callers may use
            // either the argument or the result.
            return xmlFile;
        }

        private void button1_Click_1(object sender, EventArgs e) // setRS232HighSpeedMode();
        {
            // Register 91 switches the device speed first (6 for A341 and FU252, 2 for A350 and
            // FU210), because after the port is reopened at 38400 the old 9600 link can no longer
            // reach it.
            setRegisterValue("91", (connectedDevice == devType.devA350 || connectedDevice == devType.devFU210) ? 2 : 6, false, "");
            // The port is closed before a new SerialPort is created on the same port name, since
            // the name can be open only once.
            port.Close();
            // 38400 baud with even parity, 7 data bits and one stop bit: the same framing as the
            // 9600 normal mode, only faster.
            port = new SerialPort(portNumberComboBox.Text, 38400, Parity.Even, dataBits: 7, stopBits: StopBits.One);
            port.Open();
        }
        private void setRS232HighspeedMode()
        {
            // set the A341 to 38.4baud mode and reconnect to receive data with higher speed

            if (usbHighspeedMode) return; // in this mode, the device is already high-speed so nothing is to be done

            // Without a port, register 91 cannot be written, so nothing is changed.
            if (port is null) return;

            // Device types other than these four write no register 91 value, yet the port is still
            // reopened at 38400 below.
            if (connectedDevice == devType.devA341) setRegisterValue("91", 6, false, "");
            if (connectedDevice == devType.devA350) setRegisterValue("91", 2, false, ""); // new
            if (connectedDevice == devType.devFU252) setRegisterValue("91", 6, false, ""); 
            if (connectedDevice == devType.devFU210) setRegisterValue("91", 2, false, ""); // warning - until this has been tested on 210, this will cause leftover values in port

            if (port is null) return;
            port.Close();
            port = new SerialPort(portNumberComboBox.Text, 38400, Parity.Even, dataBits: 7, stopBits: StopBits.One);
            port.Open();
        }

        private void setRS232USBMode()
        {
            // switch to a high-speed 115kBaud port for use with usb interface and command-line IPF change

            if (port is null) return;
            if (usbHighspeedMode) return; // in this mode, the device is already high-speed so nothing is to be done

            // Only the host side changes here: nothing is sent to the device, and the framing
            // becomes 8 data bits with no parity instead of 7 with even parity.
            port.Close();
            port = new SerialPort(portNumberComboBox.Text, 115200, Parity.None, dataBits: 8, stopBits: StopBits.One);
            port.Open();
        }

        private void setRS232NormalMode()
        {
            // set the A341 BACK from 38.4 kBaud to normal operation at 9600 baud - leftover from 115k mode, call when done

            if (usbHighspeedMode) return; // in this mode, the device is already high-speed so nothing is to be done

            // Register 91 is reset while the link still runs at the high speed; only afterwards is
            // the port reopened at 9600. This is the reverse order of setRS232HighspeedMode.
            setRegisterValue("91", 0, false, "");

            if (port is null) return;
            port.Close();
            port = new SerialPort(portNumberComboBox.Text, 9600, Parity.Even, dataBits: 7, stopBits: StopBits.One);
            port.Open();
        }

        private void linGrid_KeyDown(object sender, KeyEventArgs e)
        {
            DataGridView senderGrid = (DataGridView)sender;

            // Shift+Insert and Ctrl+V both paste tab-separated text, such as cells copied from a
            // spreadsheet.
            if ((e.Shift && e.KeyCode == Keys.Insert) || (e.Control && e.KeyCode == Keys.V))
            {
                char[] rowSplitter = { '\r', '\n' };
                char[] columnSplitter = { '\t' };

                //get the text from clipboard
                IDataObject dataInClipboard = Clipboard.GetDataObject();
                string stringInClipboard = (string)dataInClipboard.GetData(DataFormats.Text);
                // GetData gives null when the clipboard holds no text, and the paste is then
                // ignored.
                if (stringInClipboard == null) return;

                //split it into lines
                string[] rowsInClipboard = stringInClipboard.Split(rowSplitter, StringSplitOptions.RemoveEmptyEntries);

                //get the row and column of selected cell in grid
                int r = senderGrid.SelectedCells[0].RowIndex;

                // Row 0 is the read-only first point, so a paste that starts there moves down to
                // row 1.
                if (r < 1)
                {
                    r = 1; // set first value, skip (0,0)
                }
                // The column comes from the first selected cell, so pasting into column 1 fills x,
                // then y.
                int c = senderGrid.SelectedCells[0].ColumnIndex;

                //add rows into grid to fit clipboard lines
                if (senderGrid.Rows.Count < (r + rowsInClipboard.Length ))
                {
                    MessageBox.Show(Properties.Resources.toomany);
                    return;
                }

                // loop through the lines, split them into cells and place the values in the corresponding cell.
                for (int iRow = 0; iRow < rowsInClipboard.Length; iRow++)
                {
                    //split row into cell values
                    string[] valuesInRow = rowsInClipboard[iRow].Split(columnSplitter);

                    //cycle through cell values
                    for (int iCol = 0; iCol < valuesInRow.Length; iCol++)
                    {
                        //assign cell value, only if it within columns of the grid
                        if (senderGrid.ColumnCount - 1 >= c + iCol)
                        {
                            // A " Hz" suffix is stripped and commas become dots, so "12,5 Hz" is
                            // stored as "12.5".
                            senderGrid.Rows[r + iRow].Cells[c + iCol].Value = valuesInRow[iCol].Replace(" Hz", string.Empty).Replace(",", ".");
                        }
                    }
                }
                // Pasting recomputes column 3 in both grids, not only in the grid that received
                // the paste.
                recalcQLin();
            }
        }

        private void linGrid_KeyUp(object sender, KeyEventArgs e)
        {

        }

        private void getDataButton_Click(object sender, EventArgs e)
        {
            if (port is null) return;
            // While the connect button still shows the connect text there is no live connection,
            // so no read starts.
            if (connect_Btn.Text == Properties.Resources.conn) return;

            resetConnToolStripMenuItem.Text = Properties.Resources.resrecon;
            setProgressBar('y');

            // Only one load runs at a time; a click during a load only updates the menu text and
            // progress colour.
            if (!loadThread.IsAlive)
            {
                setProgressBar('y');
                // The port is switched to 38400 on the UI thread before loadData starts on the
                // background thread.
                setRS232HighspeedMode();
                loadThread = new Thread(new ThreadStart(loadData));
                loadThread.Start();
            }
        }
        private void addbtn_Click(object sender, EventArgs e)
        {
            int pointsMax = getDevMax();

            // The tool strip that owns the clicked button decides which grid gets the row.
            if (((ToolStripButton)sender).Owner == linToolStrip) // lineariz
            {
                // A row is added only below getDevMax(). It is numbered Rows.Count + 1, so with 10
                // rows the new one is "11", with zero x, y and result.
                if (linGrid.Rows.Count < pointsMax) // default value
                {
                    linGrid.Rows.Add((linGrid.Rows.Count + 1).ToString(), 0d, 0d, 0d);
                }
            }
            else
            if (((ToolStripButton)sender).Owner == linToolStrip2) // lineariz2
            {
                if (linGrid2.Rows.Count < pointsMax) // default value
                {
                    linGrid2.Rows.Add((linGrid2.Rows.Count + 1).ToString(), 0d, 0d, 0d);
                }
            }
        }

        private int countLinRowsWithZero(int gridno)
        {
            // "count the rows beginning from the bottom that have values of 0 and 0"

            int zeroRows = default;

            if (gridno == 1) // lineariz
            {
                // Every row is counted, wherever it sits, when x and y both read exactly "0" or
                // are both empty. A row with "0" and "" is not counted, and neither is "0.0".
                for (int i = 0; i < linGrid.Rows.Count; i++)
                {
                    // A value added as 0d prints as "0", so rows created by the add, restore and
                    // clear handlers count as zero rows.
                    if ((((linGrid.Rows[i].Cells[1].Value.ToString() == "0") && (linGrid.Rows[i].Cells[2].Value.ToString() == "0")) || (((linGrid.Rows[i].Cells[1].Value.ToString() == "") && (linGrid.Rows[i].Cells[2].Value.ToString() == "")))))
                        zeroRows += 1;
                }
            }
            else
            {
                // Any gridno other than 1 counts linGrid2.
                for (int i = 0; i < linGrid2.Rows.Count; i++)
                {
                    if ((((linGrid2.Rows[i].Cells[1].Value.ToString() == "0") && (linGrid2.Rows[i].Cells[2].Value.ToString() == "0")) || (((linGrid2.Rows[i].Cells[1].Value.ToString() == "") && (linGrid2.Rows[i].Cells[2].Value.ToString() == "")))))
                        zeroRows += 1;
                }
            }
            return zeroRows;
        }

        private void recalcQLin()
        {
            DataGridView senderGrid = linGrid;

            // for all rows not null

            for (int i = 0; i < senderGrid.Rows.Count; i++)
            {
                try
                {
                    // Column 3 is x*60/y: x 50 and y 10 give 300. An empty (null) cell converts to
                    // 0.
                    senderGrid.Rows[i].Cells[3].Value =
                    (
                        (Convert.ToDouble(senderGrid.Rows[i].Cells[1].Value)) *
                        60 / (Convert.ToDouble(senderGrid.Rows[i].Cells[2].Value))
                    );
                }
                catch
                {
                    // Only a conversion failure, such as non-numeric text, lands here. A double
                    // division by zero does not throw: y of 0 gives Infinity, or NaN when x is
                    // also 0.
                    senderGrid.Rows[i].Cells[3].Value = 0d;
                }
            }

            // The second grid is recomputed in the same way.
            senderGrid = linGrid2;

            for (int i = 0; i < senderGrid.Rows.Count; i++)
            {
                try
                {
                    senderGrid.Rows[i].Cells[3].Value =
                    (
                        (Convert.ToDouble(senderGrid.Rows[i].Cells[1].Value)) *
                        60 / (Convert.ToDouble(senderGrid.Rows[i].Cells[2].Value))
                    );
                }
                catch
                {
                    senderGrid.Rows[i].Cells[3].Value = 0d;
                }
            }
        }

        private void trimtable_Click(object sender, EventArgs e) // trim the table to maximum of 2 empty rows
        {
            // When linQuadMode1's text contains "4", the grids are only recalculated and no rows
            // are removed.
            if (linQuadMode1.Text.Contains("4"))
            {
                recalcQLin();
                return;
            }
            // A null sender comes from importFile and trims both grids.
            if (sender is null)
            {
                // trim rows for both grids

                while (countLinRowsWithZero(1) > 1)
                {
                    // this loop happens until only 1 row of zeros is left / first row is always zero and housekeeping.
                    for (int i = 1; i < linGrid.Rows.Count; i++)
                    {
                        // Rows at index getDevMax() or above are removed too, even when they hold
                        // values.
                        if (((linGrid.Rows[i].Cells[1].Value.ToString() == "0") && linGrid.Rows[i].Cells[2].Value.ToString() == "0") || ((linGrid.Rows[i].Cells[1].Value.ToString() == "") && linGrid.Rows[i].Cells[2].Value.ToString() == "") || (i >= getDevMax()))
                        {
                            linGrid.Rows.RemoveAt(i);
                        }
                    }
                }

                while (countLinRowsWithZero(2) > 1)
                {
                    for (int i = 1; i < linGrid2.Rows.Count; i++)
                    {

                        if (((linGrid2.Rows[i].Cells[1].Value.ToString() == "0") && linGrid2.Rows[i].Cells[2].Value.ToString() == "0") || ((linGrid2.Rows[i].Cells[1].Value.ToString() == "") && linGrid2.Rows[i].Cells[2].Value.ToString() == "") || (i >= getDevMax()))
                        {
                            linGrid2.Rows.RemoveAt(i);
                        }
                    }
                }

                // Point numbers are rewritten from 1 after removals, so they stay consecutive.
                for (int i = 0; i < linGrid.Rows.Count; i++)
                {
                    linGrid.Rows[i].Cells[0].Value = i + 1;
                }

                for (int i = 0; i < linGrid2.Rows.Count; i++)
                {
                    linGrid2.Rows[i].Cells[0].Value = i + 1;
                }

                // The null-sender path locks and greys row 0 but leaves column 3's style
                // unchanged, unlike the button paths below.
                linGrid.Rows[0].ReadOnly = true;
                linGrid.Rows[0].DefaultCellStyle.BackColor = Color.LightGray;
                linGrid2.Rows[0].ReadOnly = true;
                linGrid2.Rows[0].DefaultCellStyle.BackColor = Color.LightGray;
                recalcQLin();
            }
            else
            if (((ToolStripButton)sender).Owner == linToolStrip) // lineariz
            {
                // Same trim as above, for the first grid only.
                while (countLinRowsWithZero(1) > 1)
                {
                    // this loop happens until only 1 row of zeros is left / first row is always zero and housekeeping.
                    for (int i = 1; i < linGrid.Rows.Count; i++)
                    {
                        if (((linGrid.Rows[i].Cells[1].Value.ToString() == "0") && linGrid.Rows[i].Cells[2].Value.ToString() == "0") || ((linGrid.Rows[i].Cells[1].Value.ToString() == "") && linGrid.Rows[i].Cells[2].Value.ToString() == "") || (i >= getDevMax()))
                        {
                            linGrid.Rows.RemoveAt(i);
                        }
                    }
                }

                for (int i = 0; i < linGrid.Rows.Count; i++)
                {
                    linGrid.Rows[i].Cells[0].Value = i + 1;
                }


                linGrid.Rows[0].ReadOnly = true;
                linGrid.Rows[0].DefaultCellStyle.BackColor = Color.LightGray;
                linGrid.Columns[3].DefaultCellStyle.BackColor = Color.LightGray;
                linGrid.Columns[3].ReadOnly = true;
            }
            else
            if (((ToolStripButton)sender).Owner == linToolStrip2) // lineariz 2
            {
                // Same trim for the second grid only.
                while (countLinRowsWithZero(2) > 1)
                {
                    for (int i = 1; i < linGrid2.Rows.Count; i++)
                    {
                        if (((linGrid2.Rows[i].Cells[1].Value.ToString() == "0") && linGrid2.Rows[i].Cells[2].Value.ToString() == "0") || ((linGrid2.Rows[i].Cells[1].Value.ToString() == "") && linGrid2.Rows[i].Cells[2].Value.ToString() == "") || (i >= getDevMax()))
                        {
                            linGrid2.Rows.RemoveAt(i);
                        }
                    }
                }

                for (int i = 0; i < linGrid2.Rows.Count; i++)
                {
                    linGrid2.Rows[i].Cells[0].Value = i + 1;
                }

                linGrid2.Rows[0].ReadOnly = true;
                linGrid2.Rows[0].DefaultCellStyle.BackColor = Color.LightGray;
                linGrid2.Columns[3].DefaultCellStyle.BackColor = Color.LightGray;
                linGrid2.Columns[3].ReadOnly = true;
            }

            // Every path ends with a recalculation, so the null-sender path recalculates twice.
            recalcQLin(); // UI update
        }
        private void restorerows_Click(object sender, EventArgs e)
        {
            // adds lines to the table up to the amount of channels - buggy

            if (((ToolStripButton)sender).Owner == linToolStrip) // lineariz
            {
                int maxrows = getDevMax();

                // Rows are appended until the grid reaches getDevMax(), numbered in sequence after
                // the last one, with zeros in x, y and the result.
                while (linGrid.Rows.Count < maxrows)
                {
                    linGrid.Rows.Add((linGrid.Rows.Count + 1).ToString(), 0d, 0d, 0d);
                }
                // Row 0 and the result column are read-only after this handler, whichever grid it
                // filled.
                linGrid.Rows[0].ReadOnly = true;
                linGrid.Rows[0].DefaultCellStyle.BackColor = Color.LightGray;
                linGrid.Columns[3].DefaultCellStyle.BackColor = Color.LightGray;
                linGrid.Columns[3].ReadOnly = true;
            }
            else
            if (((ToolStripButton)sender).Owner == linToolStrip2) // lineariz
            {
                int maxrows = getDevMax();

                while (linGrid2.Rows.Count < maxrows)
                {
                    linGrid2.Rows.Add((linGrid2.Rows.Count + 1).ToString(), 0d, 0d, 0d);
                }
                linGrid2.Rows[0].ReadOnly = true;
                linGrid2.Rows[0].DefaultCellStyle.BackColor = Color.LightGray;
                linGrid2.Columns[3].DefaultCellStyle.BackColor = Color.LightGray;
                linGrid2.Columns[3].ReadOnly = true;
            }
        }

        private void clearlin_Click(object sender, EventArgs e)
        {
            if (((ToolStripButton)sender).Owner == linToolStrip) // lineariz
            {
                int maxrows = getDevMax();

                // The grid is rebuilt from empty with getDevMax() rows holding only number, x and
                // y. Column 3 stays blank until the next recalculation.
                linGrid.Rows.Clear();
                for (int i = 1; i <= maxrows; i++)
                {
                    linGrid.Rows.Add(i.ToString(), 0d, 0d);
                }
                // Row 0 and column 3 are locked again because Clear removed the rows that carried
                // those settings.
                linGrid.Rows[0].ReadOnly = true;
                linGrid.Rows[0].DefaultCellStyle.BackColor = Color.LightGray;
                linGrid.Columns[3].DefaultCellStyle.BackColor = Color.LightGray;
                linGrid.Columns[3].ReadOnly = true;
            }
            else
            if (((ToolStripButton)sender).Owner == linToolStrip2) // lineariz2
            {
                // Same rebuild for the second grid.
                int maxrows = getDevMax();

                linGrid2.Rows.Clear();
                for (int i = 1; i <= maxrows; i++)
                {
                    linGrid2.Rows.Add(i.ToString(), 0d, 0d);
                }

                linGrid2.Rows[0].ReadOnly = true;
                linGrid2.Rows[0].DefaultCellStyle.BackColor = Color.LightGray;
                linGrid2.Columns[3].DefaultCellStyle.BackColor = Color.LightGray;
                linGrid2.Columns[3].ReadOnly = true;
            }
        }


        private void calcQRow(DataGridView senderGrid)
        {
            // Works on one grid only, where recalcQLin always does both.
            foreach (DataGridViewRow r in senderGrid.Rows)
            {
                int i = r.Index;
                try
                {
                    // Rows where x and y both convert to 0, such as the fixed first point, are
                    // routed to the catch, so they show 0 instead of NaN.
                    if ((Convert.ToDouble(senderGrid.Rows[i].Cells[1].Value) == 0) && (Convert.ToDouble(senderGrid.Rows[i].Cells[2].Value)) == 0)
                    {
                        throw new ArgumentException("omitting first row", "should not be shown");
                    }
                    senderGrid.Rows[i].Cells[3].Value =
                    (
                        (Convert.ToDouble(senderGrid.Rows[i].Cells[1].Value)) *
                        60 / (Convert.ToDouble(senderGrid.Rows[i].Cells[2].Value))
                    );
                }
                catch
                {
                    senderGrid.Rows[i].Cells[3].Value = 0d;
                }
            }
        }

        private void linGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Any edit marks the settings as needing Apply.
            applySettingsToolStripMenuItem.BackColor = Color.Gold;
            DataGridView senderGrid = (DataGridView)sender;


            // A cell emptied by the user is set back to 0. The handler then returns without
            // recomputing column 3.
            if (senderGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value is null)
            {
                senderGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 0;
                return;
            }

            // replace commas with dots -> make sure inputs are dots automatically
            senderGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = senderGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Replace(",", ".");

            try
            {
                // Only the edited row's result is updated: x "12.5" and y "5" give 150. A y of 0
                // gives Infinity, or NaN when x is also 0, without throwing.
                senderGrid.Rows[e.RowIndex].Cells[3].Value =
                (
                    (Convert.ToDouble(senderGrid.Rows[e.RowIndex].Cells[1].Value)) *
                    60 / (Convert.ToDouble(senderGrid.Rows[e.RowIndex].Cells[2].Value))
                );
            }
            catch
            {
                senderGrid.Rows[e.RowIndex].Cells[3].Value = 0d;
            }
        }
        /// <summary>
        /// With parse set, path is the XML text itself rather than a file name, as
        /// öffnenToolStripMenuItem_Click passes it.
        /// </summary>
        private void importFile(string path, bool parse = false)
        {

            XDocument file;
            if (parse)
            {
                file = XDocument.Parse(path);
            }
            else
            {
                file = XDocument.Load(path);
            }


            // The root must be "file", with a name element that contains the marker text.
            // Otherwise a message is shown and nothing in the form is changed.
            if (!file.Element("file").Element("name").Value.Contains("EasyLoader")) { MessageBox.Show(Properties.Resources.wrongCorrupted); return; }

            xmlInfoBox.Clear();
            // twoen is true only when the file marks two encoders and its "both" value is true; it
            // gates reading the second encoder's mode, pulses and frequency range.
            bool twoen = false;

            // The first field that fails to parse shows one message, and the fields after it in
            // this block keep their old values. The import still goes on to the tabs and grids.
            try
            {
                xmlInfoBox.Text = ("Operator" + Environment.NewLine +
               file.Element("file").Element("operator").Value + Environment.NewLine + Environment.NewLine + "Comment" + Environment.NewLine + file.Element("file").Element("comment").Value.Replace("\n", "\r\n"));
                // Setting SelectedIndex or Checked raises those controls' change handlers when the
                // value changes, so loading also triggers their side effects, such as
                // linOn_CheckedChanged adding tabs.
                dropdownDevSelect.SelectedIndex = Convert.ToInt16(file.Element("file").Element("devSel").Value);
                anSelect.SelectedIndex = Convert.ToInt16(file.Element("file").Element("anSel").Value);
                fmSelect.SelectedIndex = Convert.ToInt16(file.Element("file").Element("fmSelect").Value);
                ipfUPDN1.Text = file.Element("file").Element("ipf").Value;
                linOn.Checked = Convert.ToBoolean(file.Element("file").Element("linOn").Value);
                customAnalogCheck.Checked = Convert.ToBoolean(file.Element("file").Element("customAnChk").Value);
                customAnalogVal.Text = file.Element("file").Element("customAn").Value;
                vorzeichenOn.Checked = Convert.ToBoolean(file.Element("file").Element("biDir").Value);
                decPlaces.Value = Convert.ToInt16(file.Element("file").Element("decPlaces").Value);
                colorSelect.SelectedIndex = Convert.ToInt16(file.Element("file").Element("colorSelect").Value);

                // Optional elements are checked for null, so files without them still load.
                if (file.Element("file").Element("configBox") != null)
                {
                    configBox.Text = file.Element("file").Element("configBox").Value.Replace("\n", "\r\n");
                }

                if (file.Element("file").Element("a341_twoenc_check") != null)
                {
                    datasetCheckbox.Checked = Convert.ToBoolean(file.Element("file").Element("a341_twoenc_check").Value);
                    if (datasetCheckbox.Checked)
                    {
                        if (file.Element("file").Element("both") != null)
                        {
                            encBCheck.Checked = Convert.ToBoolean(file.Element("file").Element("both").Value);
                            twoen = encBCheck.Checked;
                        }

                        if (twoen)
                        {
                            if (file.Element("file").Element("twoencmode") != null)
                            {
                                opModeBox.SelectedIndex = Convert.ToInt16(file.Element("file").Element("twoencmode").Value);
                            }
                            if (file.Element("file").Element("ipf2") != null)
                            {
                                ipfUPDN2.Text = file.Element("file").Element("ipf2").Value;
                            }
                            if (file.Element("file").Element("fmSelect2") != null)
                            {
                                fmSelect2.SelectedIndex = Convert.ToInt16(file.Element("file").Element("fmSelect2").Value);
                            }
                        }
                    }
                }
            }
            catch
            {
                MessageBox.Show("Problem with File");
            }

            // Tabs are set from the final linOn and encBCheck values, whatever the change handlers
            // did while fields were loading.
            if (linOn.Checked && !tabView.TabPages.Contains(tab_lin))
            {
                tabView.TabPages.Insert(1, tab_lin);
            }
            else if (!linOn.Checked && tabView.TabPages.Contains(tab_lin))
            {
                tabView.TabPages.Remove(tab_lin);
            }

            if (linOn.Checked && encBCheck.Checked && !tabView.TabPages.Contains(tab_lin2))
            {
                tabView.TabPages.Insert(2, tab_lin2);
            }
            else if (!encBCheck.Checked || !linOn.Checked)
            {
                if (tabView.TabPages.Contains(tab_lin2))
                {
                    tabView.TabPages.Remove(tab_lin2);
                }
            }
            linGrid.Rows.Clear();

            // Exactly 24 rows are built here, regardless of getDevMax(). Trimming later removes
            // the surplus.
            for (int i = 0; i < 24; i++)
            {
                linGrid.Rows.Add((linGrid.Rows.Count + 1).ToString(), 0d, 0d);
            }

            for (int i = 0; i < 24; i++)
            {
                // "D2" pads the point number to two digits, so i = 0 reads element p01 and its x
                // and y children.
                linGrid.Rows[i].Cells[1].Value = file.Element("file").Element("p" + (i + 1).ToString("D2")).Element("x").Value;
                linGrid.Rows[i].Cells[2].Value = file.Element("file").Element("p" + (i + 1).ToString("D2")).Element("y").Value;
            }
            linGrid2.Rows.Clear();

            for (int i = 0; i < 24; i++)
            {
                linGrid2.Rows.Add((linGrid2.Rows.Count + 1).ToString(), 0d, 0d);
            }
            // The q01..q24 elements for the second table are optional. The empty catch stops at
            // the first missing one, leaving it and the rows after it at 0.
            try
            {
                for (int i = 0; i < 24; i++)
                {
                    linGrid2.Rows[i].Cells[1].Value = file.Element("file").Element("q" + (i + 1).ToString("D2")).Element("x").Value;
                    linGrid2.Rows[i].Cells[2].Value = file.Element("file").Element("q" + (i + 1).ToString("D2")).Element("y").Value;
                }
            }
            catch
            {
            }
            // A null sender makes trimtable trim and recompute both grids. The two following
            // handlers apply the loaded decimal places and colour.
            trimtable_Click(null, null);
            decimalPlaces_ValueChanged(null, null);
            colorSelect_SelectedIndexChanged(null, null);
            // A freshly loaded project has nothing unsaved.
            saveNeeded = false;
            // colorSelect_SelectedIndexChanged turned Apply gold just above, so it is reset here
            // to show the form matches the loaded file.
            applySettingsToolStripMenuItem.BackColor = DefaultBackColor;
        }
        private void öffnenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clearing FileName opens the dialog without the previous name filled in.
            openPrj.FileName = "";
            if (openPrj.ShowDialog() == DialogResult.OK)
            {
                // An XML of the special export (root Data) carries the project block in its
                // Comment, with [ ] standing for < >.
                XElement root = XDocument.Load(openPrj.FileName).Root;
                if (root.Name == "Data")
                {
                    // A missing Infolist or Comment gives null; the string cast keeps it null, and
                    // ?? turns it into "", which fails the marker check.
                    string block = (string)root.Element("Infolist")?.Element("Comment") ?? "";
                    // The marker check runs on the raw text. The replacement then turns every [
                    // and ] in it into < and >.
                    if (block.Contains("EasyLoader"))
                        importFile(block.Replace("[", "<").Replace("]", ">"), true);
                    else
                        MessageBox.Show(Properties.Resources.xmlNotEasy);
                    return;
                }
                // Any other root goes to importFile, which loads the file from disk a second time
                // and checks for the "file" root there.
                importFile(openPrj.FileName);
            }
        }
    }
}
