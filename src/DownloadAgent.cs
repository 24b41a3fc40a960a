/*
 * Reads every register in the given list over a serial port that is already open, and saves the
 * values as a parameter XML file. The constructor picks the device type from the device name.
 * browseBtn_Click sets the output path, and the path box's TextChanged handler then enables
 * Download. downloadBtn_Click runs downloadParameters on the UI thread, which calls
 * getRegisterValue once per register and groups the answers by register category into MenuItem
 * elements. The progress bar colour and the stat label show the idle, busy, success and error
 * states.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using TeldaVik.Properties;

namespace TeldaVik
{
    /*
     * Gegenstück zum UploadAgent: liest alle Register der Liste über den Port und schreibt
     * sie als Parameter-XML (OS6.0), die UploadAgent und ParFileViewer wieder lesen können.
     */
    public partial class DownloadAgent : Form
    {
        /// <summary>
        /// Only the A341, A350, FU252 and FU210 values map to a unit name; devNone makes
        /// downloadParameters refuse to start.
        /// </summary>
        enum devType
        {
            devNone = 0,
            devA341 = 1,
            devA350 = 2,
            devFU252 = 3,
            devFU210 = 4
        }

        /// <summary>
        /// Supplied by the caller and expected to be open. A failed write in getRegisterValue
        /// closes it, and after that every later register in the same download reads as ERROR.
        /// </summary>
        SerialPort port;
        /// <summary>
        /// Milliseconds slept before each write and again before each read, only for the FU252.
        /// </summary>
        const int delay = 10;
        devType connectedDevice;
        string chosenDev;
        /// <summary>
        /// Read in list order; each entry supplies the address, description and category for one
        /// ParameterItem.
        /// </summary>
        private List<Form1.devReg> dev_register;

        public DownloadAgent(string chosenDevice, SerialPort porty, List<Form1.devReg> regs)
        {
            InitializeComponent();
            UploadAgent.SetDoubleBuffered(progressBar1);
            this.TopMost = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;

            chosenDev = chosenDevice ?? "";
            dev1.Text = chosenDev;
            pathtext.Text = "";

            // As in UploadAgent, a progress value of 100 means idle; red until a file is chosen.
            setProgressBar('r');
            progressBar1.Value = 100;
            stat.Text = Resources.stat_waiting;
            downloadBtn.Enabled = false;

            port = porty;
            dev_register = regs;

            // Same name checks as UploadAgent; the device type only decides the FU252 delays.
            if (chosenDev.Contains("A350"))
            {
                // The checks do not exclude each other, so a name containing more than one of
                // these strings takes the last match below, and a name matching none keeps
                // devNone.
                connectedDevice = devType.devA350;
            }
            if (chosenDev.Contains("A341"))
            {
                connectedDevice = devType.devA341;
            }
            if (chosenDev.Contains("FU252"))
            {
                connectedDevice = devType.devFU252;
            }
            if (chosenDev.Contains("FU210"))
            {
                connectedDevice = devType.devFU210;
            }
        }

        /* Gerätename -> Unit-Name in der XML, so wie UploadAgent ihn zurückübersetzt */
        private string unitName()
        {
            // Returns null for devNone, and downloadParameters treats that as no device connected.
            switch (connectedDevice)
            {
                case devType.devA341:
                    return "SD340";
                case devType.devA350:
                    return "DX350";
                case devType.devFU252:
                    return "FU252";
                case devType.devFU210:
                    return "ZU210";
                default:
                    return null;
            }
        }

        private void pathtext_TextChanged(object sender, EventArgs e)
        {
            /* ohne Zieldatei kein Download */
            downloadBtn.Enabled = pathtext.Text.Trim() != "";
        }

        private void browseBtn_Click(object sender, EventArgs e)
        {
            // Suggests the device name plus today's date as the file name; the xml extension and
            // the overwrite prompt come from the designer settings.
            saveFileDialog1.FileName = chosenDev + "_" + DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + ".xml";
            if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                // pathtext is read-only, so this assignment is the only way a path gets in, and
                // its TextChanged handler then enables Download.
                pathtext.Text = saveFileDialog1.FileName;
                setProgressBar('y');
                stat.Text = Resources.stat_waiting;
            }
        }

        private void downloadBtn_Click(object sender, EventArgs e)
        {
            string path = pathtext.Text.Trim();
            if (path == "")
            {
                MessageBox.Show("Please choose an output file first.");
                return;
            }
            // The buttons stay disabled while the registers are read, and come back on every path.
            downloadBtn.Enabled = false;
            browseBtn.Enabled = false;
            // Runs synchronously on the UI thread, so the form repaints only through the explicit
            // Refresh calls inside the register loop.
            downloadParameters(path);
            browseBtn.Enabled = true;
            downloadBtn.Enabled = pathtext.Text.Trim() != "";
        }

        /* THIS WILL READ EVERY REGISTER AND WRITE THE PARAMETER XML */
        private bool downloadParameters(string path)
        {
            string unit = unitName();
            // All four conditions are checked before any I/O, so getRegisterValue's null-port
            // branch is never reached from here.
            if (dev_register == null || port == null || !port.IsOpen || unit == null)
            {
                /* kein Gerät, keine Registerliste oder Port zu */
                stat.Text = Resources.stat_error;
                setProgressBar('r');
                MessageBox.Show(Resources.devnotconn);
                return false;
            }

            stat.Text = Resources.stat_download;
            setProgressBar('y');
            progressBar1.Value = 0;
            stat.Refresh();

            int errors = 0;
            int ctr = 0;
            int regCount = dev_register.Count;

            // MenuItems in the order their category first appears in the register list.
            List<XElement> menuItems = new List<XElement>();
            // Keyed by category text, with a null category stored as an empty string. A category
            // gets its MenuItem only when its first register reads successfully, so a category
            // whose every read fails is left out of the file.
            Dictionary<string, XElement> parameterItems = new Dictionary<string, XElement>();

            try
            {
                foreach (Form1.devReg r in dev_register)
                {
                    ctr++;
                    string value = getRegisterValue(r.register);

                    if (value == "ERROR")
                    {
                        /* Register wird ausgelassen - UploadAgent kann "ERROR" nicht zurückschreiben */
                        errors++;
                        Console.WriteLine("    > ERROR reading Reg:{0} ({1})", r.register, r.regDesc);
                    }
                    else
                    {
                        string cat = r.regCat ?? "";
                        XElement items;
                        if (!parameterItems.TryGetValue(cat, out items))
                        {
                            items = new XElement("ParameterItems");
                            parameterItems.Add(cat, items);
                            menuItems.Add(new XElement("MenuItem",
                                new XElement("Name", cat),
                                items));
                        }
                        items.Add(new XElement("ParameterItem",
                            new XElement("Code", r.register),
                            new XElement("Name", r.regDesc ?? ""),
                            new XElement("Value", value),
                            new XElement("Minimum", "0"),
                            new XElement("Maximum", "999999999")));
                    }

                    // Whole percent of registers done, capped at 100. Example: 37 of 120 registers
                    // gives 30.83, which rounds to 31.
                    progressBar1.Value = Math.Min(100, Convert.ToInt32((Convert.ToDouble(ctr) / Convert.ToDouble(regCount)) * 100.0));
                    progressBar1.Refresh();
                    progressBar1.Show();
                    this.Refresh();
                    this.Show();
                }

                /* Kommentar: Gerät und Datum */
                string comment = "Parameters downloaded from " + chosenDev + " on " +
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

                // Every ParameterItem gets a fixed Minimum of 0 and Maximum of 999999999, whatever
                // the register.
                XDocument xdoc = new XDocument(
                    new XDeclaration("1.0", "utf-8", null),
                    new XElement("Data",
                        new XElement("UnitInfoList",
                            new XElement("UnitInfoItem",
                                new XElement("Name", "Unit"),
                                new XElement("Value", unit))),
                        new XElement("Infolist",
                            new XElement("Comment", comment)),
                        new XElement("ParameterList",
                            new XElement("MenuItems", menuItems))));
                // If this save or any step in the loop throws, the catch shows the message, turns
                // the bar red and returns false.
                xdoc.Save(path);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Download Error!\n" + ex.Message);
                stat.Text = Resources.stat_error;
                setProgressBar('r');
                return false;
            }

            progressBar1.Value = 100;
            setProgressBar('g');
            stat.Text = Resources.stat_success_dl;
            // Skipped registers still end in the success state; their number is only reported
            // afterwards.
            if (errors > 0)
            {
                MessageBox.Show(String.Format("Number of transmission errors: {0}", errors));
            }
            return true;
        }

        private string TrimNonAscii(string value)
        {
            // Removes every run of characters outside printable ASCII, space to tilde, so control
            // bytes and non-ASCII letters drop out of the value.
            Regex reg_exp = new Regex("[^ -~]+");
            return reg_exp.Replace(value, "");
        }

        /* THIS WILL READ A DEVICE REGISTER (same frame as UploadAgent.getRegisterValue) */
        private string getRegisterValue(string addr)
        {
            if (port == null)
            {
                return "FFFF"; /* Absolutly necessary! */
            }

            string messageL = "";
            int readtrials = 0;
            string query;

            // Runs up to four rounds while nothing has been read, and each round sends the query
            // again. A round can make two read attempts after a timeout, so one register may wait
            // through up to eight timeouts.
            do
            {
                messageL = "";
                // EOT, "11", the two address characters and ENQ - no STX, no checksum.
                query = Convert.ToChar(4).ToString() + "11" + addr.Substring(0, 1) + addr.Substring(1, 1) + Convert.ToChar(5).ToString();
                if (connectedDevice == devType.devFU252)
                {
                    /* sadly, we need to put this delay in (FU252) */
                    Thread.Sleep(delay);
                }
                try
                {
                    // Discards stale input so that the next ReadTo sees only the answer to this
                    // query.
                    port.ReadExisting(); /* clear input buffer */
                    port.Write(query);
                }
                catch (System.InvalidOperationException)
                {
                    port.Close();
                    return "ERROR";
                }

                // Address 9a gets a read timeout ten times longer than every other register.
                if (addr == "9a")
                {
                    port.ReadTimeout = 8000;
                }
                else
                {
                    port.ReadTimeout = 800;
                }
                if (connectedDevice == devType.devFU252)
                {
                    Thread.Sleep(delay);
                }
                try
                {
                    // ReadTo consumes the ETX and returns everything before it.
                    messageL = port.ReadTo(Convert.ToChar(3).ToString());
                }
                catch (Exception e)
                {
                    // Exception types other than these two are swallowed, which leaves messageL
                    // empty so that the next round retries.
                    if (e is TimeoutException)
                    {
                        // A timeout on address 98 gives up at once, with no retry.
                        if (addr == "98")
                        {
                            /* as a work around we are just skipping this.. */
                            return "ERROR";
                        }
                        else
                        {
                            try
                            {
                                /* noch ein Versuch in derselben Runde */
                                messageL = port.ReadTo(Convert.ToChar(3).ToString());
                            }
                            catch (TimeoutException)
                            {
                            }
                        }
                    }
                    else if (e is IOException)
                    {
                        // The message box is shown through UIThread before the register is
                        // reported as ERROR.
                        this.UIThread(delegate
                        {
                            MessageBox.Show(Resources.comUsed);
                        });
                        return "ERROR";
                    }
                }
                readtrials++;
            } while (messageL == "" && readtrials < 4);

            /* MessageL beinhaltet jetzt reale Daten vom
             * Port als String (ohne ETX).
             */
            int stx = messageL.IndexOf(Convert.ToChar(2).ToString());
            // The reply must hold STX plus the two echoed address characters. A reply that ends
            // right after them passes this check and yields an empty value, not ERROR.
            if (stx < 0 || messageL.Length < stx + 3)
            {
                /* keine gültige Antwort (leer, EOT oder NAK) */
                return "ERROR";
            }
            // The value starts two characters after STX, behind the echoed address.
            string value_raw = messageL.Substring(stx + 3);

            // Example: a reply of STX followed by "12345" gives stx 0 and the value "345".
            return TrimNonAscii(value_raw);
        }

        void setProgressBar(char color)
        {
            this.UIThread(delegate
            {
                // Raising Maximum first allows Value to be set to 110. Lowering Maximum to 100
                // then pulls Value down to 100, the idle mark, on every call.
                progressBar1.Maximum = 120;
                progressBar1.Value = 110;
                progressBar1.Maximum = 100;
                // 'g', 'r' and 'y' select states 1, 2 and 3 of ModifyProgressBarColor.SetState;
                // any other character leaves the state unchanged.
                if (color == 'g')
                {
                    ModifyProgressBarColor.SetState(progressBar1, 1);
                }
                if (color == 'r')
                {
                    ModifyProgressBarColor.SetState(progressBar1, 2);
                }
                if (color == 'y')
                {
                    ModifyProgressBarColor.SetState(progressBar1, 3);
                }
            });
        }
    }
}
