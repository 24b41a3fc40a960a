/*
 * Fields of the main form, its constructor and the members the other parts call: the flow-meter
 * file, the row count of the point tables, the configuration text, the device dropdown, the
 * connect button with its port search, the 7-bit reopen, the file type registration and the
 * entries of the upload dialog and the parameter file viewer.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace TeldaVik
{
    public partial class Form1 : Form
    {
        #region "Fields"

        SerialPort port;
        Thread loadThread;
        devType currentDevice = devType.devNone;    // from the device dropdown
        devType connectedDevice = devType.devNone;  // from pingDevice / "98"
        bool usbHighspeedMode = false;
        bool fu210OldSW = false;
        bool saveNeeded = false;
        // Sleep in ms, and also the least register-grid row count for Apply, download and upload.
        int delay = 10;
        double _DIV10 = 1;
        int devmaxcnt_fu = 16;  // FU252 point count
        string vorzChar = "0";

        List<devReg> a341_register = new List<devReg>();
        List<devReg> a350_register = new List<devReg>();
        List<devReg> fu252_register = new List<devReg>();
        List<devReg> fu210_register = new List<devReg>();
        List<simReg> exportList = new List<simReg>();
        List<Tuple<string, string, string, string, int>> findregs = new List<Tuple<string, string, string, string, int>>();
        List<FlowMeter> flowMeterList = new List<FlowMeter>();
        FlowMeter currentFlowMeter;
        FlowMeter currentFlowMeter2;

        // Durchflussmesser-Datei neben dem Programm: eine Zeile "name;qmax;kFactor" je Messer.
        static string flowMeterFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "flowmeters.par");

        [DllImport("shell32.dll")]
        static extern void SHChangeNotify(HChangeNotifyEventID wEventId, HChangeNotifyFlags uFlags, IntPtr dwItem1, IntPtr dwItem2);

        #endregion

        public Form1(string fp)
        {
            InitializeComponent();
            // Created unstarted, so IsAlive is false until the first load. Its reads go through
            // editGrid.Invoke, which Mono marshals to this thread only once the grid has a handle
            // (the grid sits on a tab page that may never have been shown).
            loadThread = new Thread(loadData);
            IntPtr gridHandle = editGrid.Handle;

            readFlowMeterFile();

            // The point tables are shown only while linearisation is on.
            tabView.TabPages.Remove(tab_lin);
            tabView.TabPages.Remove(tab_lin2);

            if (fp != "")
            {
                importFile(fp);
            }
        }

        /// <summary>
        /// Reads "name;qmax;kFactor" lines (invariant numbers) into flowMeterList and both meter
        /// dropdowns. A line of dashes becomes a separator entry; other lines are skipped.
        /// </summary>
        private void readFlowMeterFile()
        {
            flowMeterList.Clear();
            foreach (string line in File.ReadAllLines(flowMeterFile))
            {
                string[] f = line.Split(';');
                double qmax, kfct;
                if (line.StartsWith("---"))
                {
                    flowMeterList.Add(new FlowMeter() { name = line.Trim() });
                }
                else if (f.Length == 3 && double.TryParse(f[1], NumberStyles.Float, CultureInfo.InvariantCulture, out qmax) && double.TryParse(f[2], NumberStyles.Float, CultureInfo.InvariantCulture, out kfct))
                {
                    flowMeterList.Add(new FlowMeter() { name = f[0].Trim(), qmax = qmax, kFactor = kfct });
                }
            }
            fmSelect.Items.Clear();
            fmSelect2.Items.Clear();
            foreach (FlowMeter fm in flowMeterList)
            {
                fmSelect.Items.Add(fm.getName());
                fmSelect2.Items.Add(fm.getName());
            }
        }

        /// <summary>
        /// Appends a meter to the flow-meter file; it is listed at the next start.
        /// </summary>
        private bool addToFlowmeterParFile(string name, double qmax, double kfct)
        {
            try
            {
                File.AppendAllText(flowMeterFile, string.Format(CultureInfo.InvariantCulture, "{0};{1};{2}", name, qmax, kfct) + Environment.NewLine);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Properties.Resources.addFMdef);
                return false;
            }
        }

        /// <summary>
        /// Linearisation points of the selected device: FU210 24, the others 16.
        /// </summary>
        private int getDevMax()
        {
            return (currentDevice == devType.devFU210 ? 24 : 16);
        }

        /// <summary>
        /// Both point grids get exactly rows rows; missing rows are numbered zero rows, and row 0
        /// is locked grey as trimtable_Click does.
        /// </summary>
        private void recreateRowsOnChange(int rows)
        {
            foreach (DataGridView grid in new DataGridView[] { linGrid, linGrid2 })
            {
                while (grid.Rows.Count > rows)
                {
                    grid.Rows.RemoveAt(grid.Rows.Count - 1);
                }
                while (grid.Rows.Count < rows)
                {
                    grid.Rows.Add((grid.Rows.Count + 1).ToString(), 0d, 0d, 0d);
                }
                grid.Rows[0].ReadOnly = true;
                grid.Rows[0].DefaultCellStyle.BackColor = Color.LightGray;
            }
        }

        /// <summary>
        /// Writes the chosen configuration as plain lines into configBox; the export saves this
        /// text and importFile restores it.
        /// </summary>
        private void drawConfigBox()
        {
            string nl = Environment.NewLine;
            configBox.Text =
                "Device: " + dropdownDevSelect.Text + nl +
                "Analog output: " + anSelect.Text + nl +
                "Flow meter: " + fmSelect.Text + (currentFlowMeter != null ? " (qmax " + currentFlowMeter.qmax + ", k-factor " + currentFlowMeter.kFactor + ")" : "") + nl +
                "Pulses per unit: " + ipfUPDN1.Text + nl +
                "Analog end: " + customAnalogVal.Text + " (" + vorzChar + " .. " + customAnalogVal.Text + ")" + nl +
                "Decimals: " + decPlaces.Value + nl +
                "Linearisation: " + (linOn.Checked ? "on" : "off");
        }

        private void decimalPlaces_ValueChanged(object sender, EventArgs e)
        {
            decCount.Text = decPlaces.Value.ToString();
            // Beispielanzeige mit der gewählten Anzahl Nachkommastellen
            a350_newDisplay.Text = (123.45678).ToString("F" + decPlaces.Value, CultureInfo.InvariantCulture);
            applySettingsToolStripMenuItem.BackColor = Color.Gold;
        }

        private void dropdownDevSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            devType[] devices = { devType.devA341, devType.devA350, devType.devFU252, devType.devFU210 };
            currentDevice = dropdownDevSelect.SelectedIndex >= 0 ? devices[dropdownDevSelect.SelectedIndex] : devType.devNone;

            panel_A341.Visible = (currentDevice == devType.devA341);
            panel_A350.Visible = (currentDevice == devType.devA350);
            applySettingsToolStripMenuItem.BackColor = Color.Gold;
        }

        /// <summary>
        /// Reopens the port on the same name and baud rate with 7 data bits, even parity, one stop
        /// bit.
        /// </summary>
        private void changePort7bits()
        {
            string name = port.PortName;
            int baud = port.BaudRate;
            port.Close();
            port = new SerialPort(name, baud, Parity.Even, 7, StopBits.One);
            port.Open();
        }

        private void connect_Btn_Click(object sender, EventArgs e)
        {
            if (connect_Btn.Text == Properties.Resources.conn)
            {
                // "(auto)" tries every listed port in turn, a named port only that one.
                string typed = portNumberComboBox.Text;
                string[] candidates = (typed == "(auto)") ? SerialPort.GetPortNames() : new string[] { typed };
                devType found = devType.devNone;

                foreach (string name in candidates)
                {
                    try
                    {
                        port = new SerialPort(name, 9600, Parity.Even, 7, StopBits.One);
                        port.Open();
                    }
                    catch
                    {
                        port = null;
                        continue;   // a port that fails to open is skipped
                    }
                    // setRS232* reopen the port by the name in the box
                    portNumberComboBox.Text = name;
                    try
                    {
                        found = pingDevice();
                        if (found == devType.devNone)
                        {
                            // no answer at 9600 7E1: try the USB interface's 115200 8N1
                            setRS232USBMode();
                            found = pingDevice();
                            usbHighspeedMode = (found != devType.devNone);
                        }
                    }
                    catch
                    {
                        found = devType.devNone;
                    }
                    if (found != devType.devNone) break;
                    port.Close();
                }

                if (found != devType.devNone)
                {
                    connect_Btn.Text = Properties.Resources.discon;
                    deviceToolStripMenuItem.Text = Properties.Resources.dev + dropdownDevSelect.Text;
                    // new device: its register list is read again by loadData
                    editGrid.Rows.Clear();
                    a341_register.Clear();
                    a350_register.Clear();
                    fu252_register.Clear();
                    fu210_register.Clear();
                }
                else
                {
                    portNumberComboBox.Text = typed;
                    if (port != null) port.Close();
                    MessageBox.Show(Properties.Resources.devNC);
                }
            }
            else
            {
                liveCheck.Checked = false;
                if (port != null) port.Close();
                connect_Btn.Text = Properties.Resources.conn;
                usbHighspeedMode = false;
            }
        }

        private void resetConnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (connect_Btn.Text == Properties.Resources.discon)
            {
                connect_Btn_Click(sender, e);
            }
            connect_Btn_Click(sender, e);
        }

        /// <summary>
        /// Registers .vseprj under HKCU\Software\Classes: the extension names a ProgID whose
        /// open command runs this program with the file, and whose icon is written beside it.
        /// </summary>
        private void installProgram()
        {
            string exe = Application.ExecutablePath;
            string icon = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vseprj.ico");
            File.WriteAllBytes(icon, Properties.Resources.fileicon);

            using (RegistryKey classes = Registry.CurrentUser.CreateSubKey(@"Software\Classes"))
            {
                classes.CreateSubKey(".vseprj").SetValue("", "TeldaVik.vseprj");
                using (RegistryKey progId = classes.CreateSubKey("TeldaVik.vseprj"))
                {
                    progId.SetValue("", "TeldaVik project");
                    progId.CreateSubKey("DefaultIcon").SetValue("", icon);
                    progId.CreateSubKey(@"shell\open\command").SetValue("", "\"" + exe + "\" \"%1\"");
                }
            }

            // Explorer refresh, Windows only
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                SHChangeNotify(HChangeNotifyEventID.SHCNE_ASSOCCHANGED, HChangeNotifyFlags.SHCNF_IDLIST, IntPtr.Zero, IntPtr.Zero);
            }
            MessageBox.Show(Properties.Resources.done);
        }

        private void uploadOS60xmlToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (editGrid.Rows.Count < delay)
            {
                MessageBox.Show(Properties.Resources.msgErr);
                return;
            }
            if (loadThread.IsAlive) return;
            if (connectedDevice == devType.devNone || port == null)
            {
                MessageBox.Show(Properties.Resources.devnotconn);
                return;
            }
            List<devReg>[] lists = { null, a341_register, a350_register, fu252_register, fu210_register };
            string[] names = { "none", "A341", "A350", "FU252", "FU210" };

            UploadAgent uA = new UploadAgent(names[(int)connectedDevice], port, lists[(int)connectedDevice]);
            uA.ShowDialog();

            // read back what was written, as after the download
            if (!loadThread.IsAlive)
            {
                setProgressBar('y');
                setRS232HighspeedMode();
                loadThread = new Thread(loadData);
                loadThread.Start();
            }
        }

        private void parFileViewerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new ParFileViewer().Show();
        }
    }
}
