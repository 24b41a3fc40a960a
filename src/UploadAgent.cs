/*
 * Loads an XML parameter file, finds which device type it is for from its "Unit" item, and
 * compares that with the device name the caller passes in. When the two labels are identical, it
 * writes each listed parameter to the device over the serial port, reads it back to check it, and
 * ends with a store command. A file can be chosen by dropping it on the path box or through the
 * open-file button. Both routes set xmlDevice, the dev1 label, fileok and match, which together
 * decide whether the upload and preview buttons are enabled. The progress bar value also serves as
 * the busy flag: 100 means idle and any lower value means an upload is running, so drops are
 * refused. Register addresses come from the register list handed to the constructor, never from
 * the file itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;
using System.Xml.Linq;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using TeldaVik;
using TeldaVik.Properties;

namespace TeldaVik
{
    public partial class UploadAgent : Form
    {
        /// <summary>
        /// Device families this form tells apart, both for the connected unit and for the unit a
        /// parameter file names.
        /// </summary>
        enum devType
        {
            /// <summary>
            /// Default value of the enum fields, so connectedDevice stays devNone when the
            /// constructor's name contains none of the known tags.
            /// </summary>
            devNone = 0,
            devA341 = 1,
            devA350 = 2,
            devFU252 = 3,
            devFU210 = 4
        }

        bool devok;
        /// <summary>
        /// True when the last examined file's Unit value contained one of the recognised device
        /// tags.
        /// </summary>
        bool fileok;
        /// <summary>
        /// True only when the file's device label in dev1 is exactly equal to the connected device
        /// text in dev2; button1_Click uploads nothing unless this is set.
        /// </summary>
        bool match;
        /// <summary>
        /// Serial link supplied by the caller; setRS232HighspeedMode closes it and replaces it with
        /// a new instance opened under the same name.
        /// </summary>
        SerialPort port;
        /// <summary>
        /// Milliseconds slept around FU252 traffic in storeEEPROM and getRegisterValue;
        /// setRegisterValue uses a fixed 30 ms instead.
        /// </summary>
        const int delay = 10;
        /// <summary>
        /// Starts from the constructor's name, and reading register "98" through getRegisterValue
        /// overwrites it with the type the device reports.
        /// </summary>
        devType connectedDevice;
        /// <summary>
        /// Device type named by the chosen file; the match test compares the label texts rather
        /// than this field.
        /// </summary>
        devType xmlDevice;
        /// <summary>
        /// The initial empty list is replaced by the caller's list in the constructor, so lookups
        /// share that list instance.
        /// </summary>
        private List<Form1.devReg> dev_register = new List<Form1.devReg>();
        /// <summary>
        /// Port name kept so the port can be reopened at a different speed.
        /// </summary>
        string pn;

        /// <summary>
        /// The connecteddev text is shown unchanged in dev2, so a file only matches when its short
        /// label such as "A341" equals this whole string.
        /// </summary>
        public UploadAgent(string connecteddev, SerialPort porty, List<Form1.devReg> regs)
        {
            InitializeComponent();
            SetDoubleBuffered(progressBar1);
            this.TopMost = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;

            dev1.Text = "...";
            dev2.Text = connecteddev;
            pathtext.Text = "";

            // setProgressBar leaves Value at 100; setting it again makes the idle state explicit
            // before any drop can be handled.
            setProgressBar('r');
            progressBar1.Value = 100;
            devok = true;
            stat.Text = Resources.stat_waiting;
            // Preview and upload stay off until a file has been checked and matched.
            prev.Enabled = false;
            button1.Enabled = false;
            port = porty;
            // The checks are not exclusive and each later hit overwrites the earlier one; a name
            // containing both "A350" and "FU252" ends as devFU252.
            if(connecteddev.Contains("A350"))
            {
                connectedDevice = devType.devA350;
            }
            if (connecteddev.Contains("A341"))
            {
                connectedDevice = devType.devA341;
            }
            if (connecteddev.Contains("FU252"))
            {
                connectedDevice = devType.devFU252;
            }
            if (connecteddev.Contains("FU210"))
            {
                connectedDevice = devType.devFU210;
            }
            this.pathtext.AllowDrop = true;

            // Only the path box accepts drops; the handlers read the progress bar to refuse drops
            // during an upload.
            this.pathtext.DragEnter += new DragEventHandler(this.pt_DragEnter);
            this.pathtext.DragLeave += new EventHandler(this.pt_DragLeave);
            this.pathtext.DragDrop += new DragEventHandler(this.pt_DragDrop);
            dev_register = regs;
            pn = port.PortName;
        }

        /// <summary>
        /// Handles a dropped file: reads its Unit value, sets dev1 and the flags, and enables
        /// upload and preview only when the labels agree.
        /// </summary>
        private void pt_DragDrop(object sender, DragEventArgs e)
        {
            // An upload sets Value to 0 and moves it up from there, so any value other than 100
            // means a transfer is running.
            if(progressBar1.Value != 100)
            {
                /* we are actually sending something, so no dragndrop allowed */
                return;
            }
            e.Effect = DragDropEffects.None;
            try
            {
                string[] FileList = (string[])e.Data.GetData(DataFormats.FileDrop);
                // Only the first file of a multi-file drop is used; if the drag carries no file
                // list, the cast gives null and the index throws into the catch below.
                pathtext.Text = FileList[0];
                // A path that does not exist is shown in the box, and nothing else happens.
                if (File.Exists(pathtext.Text))
                {
                    // SingleOrDefault gives null when there is no Unit item, and .Value then
                    // throws; two Unit items make SingleOrDefault throw. Both cases end in the
                    // catch.
                    string dname = ((from x in XDocument.Load(pathtext.Text).Element("Data").Element("UnitInfoList").Elements("UnitInfoItem")
                                     where x.Element("Name").Value == "Unit"
                                     select x.Element("Value")).SingleOrDefault()).Value;
                    // A file chosen earlier counts no more: upload and preview wait for this
                    // one's check.
                    match = false;
                    button1.Enabled = false;
                    prev.Enabled = false;

                    /**************************** A341 **********************/
                    if (dname.Contains("SD340"))
                    {
                        xmlDevice = devType.devA341;
                        dev1.Text = "A341";
                        fileok = true;
                    }

                    /**************************** FU252 **********************/
                    else if (dname.Contains("FU252"))
                    {
                        xmlDevice = devType.devFU252;
                        dev1.Text = "FU252";
                        fileok = true;
                    }

                    /**************************** FU210 **********************/
                    else if (dname.Contains("U210"))
                    {
                        xmlDevice = devType.devFU210;
                        dev1.Text = "FU210";
                        fileok = true;
                    }

                    /**************************** A350 **********************/
                    else if (dname.Contains("DX350"))
                    {
                        xmlDevice = devType.devA350;
                        dev1.Text = "A350";
                        fileok = true;
                    }
                    else
                    {
                        fileok = false;
                    }
                    
                    // A recognised file for a different device leaves both buttons disabled and
                    // shows no message.
                    if (fileok)
                    {
                        match = dev1.Text == dev2.Text;

                        if (match)
                        {
                            button1.Enabled = true;
                            prev.Enabled = true;
                            // Yellow marks a file that is ready to upload; Value stays at 100, so
                            // drops are still accepted.
                            setProgressBar('y');
                        }
                    }
                    else
                    {
                        /* WRONG OR CORRUPTED FILE */
                        MessageBox.Show(Resources.wrongCorrupted);
                    }
                }
            }
            catch
            {
                // Any failure while reading the drop or parsing the XML lands here and resets
                // every flag, so no stale match survives.
                pathtext.Text = "invalid";
                button1.Enabled = false;
                prev.Enabled = false;
                match = false;
                fileok = false;
                MessageBox.Show(Resources.filedoesnotexist);
            }
        }

        private void pt_DragLeave(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// The Copy effect is offered only while idle; during an upload the effect is left unset,
        /// so the drop is not accepted.
        /// </summary>
        private void pt_DragEnter(object sender, DragEventArgs e)
        {
            if (progressBar1.Value == 100)
            {
                /* Sending not in progress */
                e.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Same checks as pt_DragDrop, but with a file picked from the dialog; a cancelled dialog
        /// changes nothing.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            // Clears the name set in the designer so the dialog does not open with it filled in.
            openFileDialog1.FileName = "";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                pathtext.Text = openFileDialog1.FileName;
                if(File.Exists(pathtext.Text))
                {
                    string dname;
                    // A file chosen earlier counts no more: upload and preview wait for this
                    // one's check.
                    match = false;
                    button1.Enabled = false;
                    prev.Enabled = false;
                    try
                    {
                        // Same Unit lookup as the drop path: a missing item, or more than one,
                        // throws into the catch below.
                        dname = ((from x in XDocument.Load(pathtext.Text).Element("Data").Element("UnitInfoList").Elements("UnitInfoItem")
                        where x.Element("Name").Value == "Unit"
                        select x.Element("Value")).SingleOrDefault()).Value;
                    }
                    catch
                    {
                        // A malformed file, or one without the Unit item, is refused as a
                        // dropped one is.
                        pathtext.Text = "invalid";
                        fileok = false;
                        MessageBox.Show(Resources.filedoesnotexist);
                        return;
                    }

                    /**************************** A341 **********************/
                    if (dname.Contains("SD340"))
                    {
                        xmlDevice = devType.devA341;
                        dev1.Text = "A341";
                        fileok = true;
                    }

                    /**************************** FU252 **********************/
                    else if (dname.Contains("FU252"))
                    {
                        xmlDevice = devType.devFU252;
                        dev1.Text = "FU252";
                        fileok = true;
                    }

                    /**************************** FU210 **********************/
                    else if (dname.Contains("U210"))
                    {
                        xmlDevice = devType.devFU210;
                        dev1.Text = "FU210";
                        fileok = true;
                    }

                    /**************************** A350 **********************/
                    else if (dname.Contains("DX350"))
                    {
                        xmlDevice = devType.devA350;
                        dev1.Text = "A350";
                        fileok = true;
                    }
                    else
                    {
                        fileok = false;
                    }

                    if (fileok)
                    {
                        match = dev1.Text == dev2.Text;

                        if (match)
                        {
                            button1.Enabled = true;
                            prev.Enabled = true;
                            setProgressBar('y');
                        }
                    }
                    else
                    {
                        /* WRONG OR CORRUPTED FILE */
                        MessageBox.Show(Resources.wrongCorrupted);
                    }
                }
                else
                {
                    // A picked path that does not exist disables both buttons and clears the flags
                    // before the message is shown.
                    button1.Enabled = false;
                    prev.Enabled = false;
                    match = false;
                    fileok = false;
                    MessageBox.Show(Resources.filedoesnotexist);
                }
            }
        }

        /* THIS WILL SET A DEVICE REGISTER */
        private void setRegisterValue(string addr, long value, bool simExport = false, string regdesc = "")
        {
            // Both checks return silently, so callers such as button1_Click only notice a failed
            // write through the read-back.
            if (port == null)
            {
                return; /* Absolutly necessary! */
            }
            if (!port.IsOpen)
            {
                return;
            }

            // A write frame is EOT, "11", STX, the two address characters, the value with a forced
            // sign and ETX, followed by one checksum character. The "+0;-0" format always emits a
            // sign, so 5 is sent as "+5" and -3 as "-3".
            string messageL = Convert.ToChar(4).ToString() + "11" + Convert.ToChar(2).ToString() + addr.Substring(0, 1) + addr.Substring(1, 1) + value.ToString("+0;-0") + Convert.ToChar(3).ToString();
            // The checksum is the XOR of every character after EOT, "11" and STX, that is from the
            // address through ETX. For addr "91" and value 6: '9'^'1'=0x08, ^'+'=0x23, ^'6'=0x15,
            // ^ETX=0x16.
            string xorstringL = messageL.Substring(4);
            char xL='\0';
            for (int i = 0; i < xorstringL.Length; i++)
            {
                if (i == 0)
                {
                    xL = xorstringL[i];
                }
                else
                {
                    xL ^= xorstringL[i];
                }
            }
            messageL += xL.ToString();

            // Only the first two characters of addr are sent, so addr must have at least two.
            port.Write(messageL);
            port.ReadTimeout = 500;
            if (connectedDevice == devType.devFU252)
            {
                /* sadly, we need to put this delay in - 
                 * without it, the FU page5 setters will be setting ' ' instead of '0' for
                 * registers 77 ... */
                Thread.Sleep(30);
            }
            try
            {
                port.ReadExisting();
            }
            catch (TimeoutException)
            {

            }
            if (connectedDevice == devType.devFU252)
            {
                Thread.Sleep(30);
            }

            // A fixed frame with its checksum already in place: its last character equals the XOR
            // of '6', '7', '1' and ETX. It is sent after every register write.
            string messageL2 = Convert.ToChar(4).ToString() + "11" + Convert.ToChar(2).ToString() + Convert.ToChar(54).ToString() + Convert.ToChar(55).ToString() + Convert.ToChar(49).ToString() + Convert.ToChar(3).ToString() + Convert.ToChar(51).ToString();
            port.Write(messageL2);
            port.ReadTimeout = 500;
            if (connectedDevice == devType.devFU252)
            {
                Thread.Sleep(30);
            }

            try
            {
                port.ReadExisting();
            }
            catch (TimeoutException)
            {

            }
        }

        /// <summary>
        /// Sends a fixed command frame whose checksum is computed as in setRegisterValue and
        /// discards the reply. button1_Click calls it once, after all parameters have been written.
        /// </summary>
        private void storeEEPROM()
        {
            // Unlike setRegisterValue this does not test IsOpen, so a closed port makes Write
            // throw to the caller.
            if (port == null)
            {
                return; /* Absolutly necessary! */
            }
            string messageL = Convert.ToChar(4).ToString() + "11" + Convert.ToChar(2).ToString() + Convert.ToChar(54).ToString() + Convert.ToChar(56).ToString() + Convert.ToChar(49).ToString() + Convert.ToChar(3).ToString();
            string xorstringL = messageL.Substring(4);
            char xL = '\0';
            for (int i = 0; i < xorstringL.Length; i++)
            {
                if (i == 0)
                {
                    xL = xorstringL[i];
                }
                else
                {
                    xL ^= xorstringL[i];
                }
            }
            messageL += xL.ToString();

            port.Write(messageL);
            // Longer timeout than the 500 ms used for writes.
            port.ReadTimeout = 2000;
            if (connectedDevice == devType.devFU252)
            {
                /* sadly, we need to put this delay in - 
                 * without it, the FU page5 setters will be setting ' ' instead of '0' for
                 * registers 77 ... */
                Thread.Sleep(delay);
            }
            try
            {
                port.ReadExisting();
            }
            catch (TimeoutException)
            {

            }
            if (connectedDevice == devType.devFU252)
            {
                Thread.Sleep(delay);
            }
        }
        /// <summary>
        /// Keeps only digits, '.' and ',', turns commas into points, parses with the invariant
        /// culture and rounds to a whole number: "12,7 V" gives "12.7" and then "13". Signs are
        /// stripped too, so "-5" gives "5". Input that does not parse, such as "" or "1.2.3",
        /// returns "".
        /// </summary>
        private string cleanupValueS(string v)
        {
            /* accept (and process) only these characters as input */
            string allowedChars = "0123456789.,";
            string vx = new string(v.Where(c => allowedChars.Contains(c)).ToArray());
            vx = vx.Replace(",", ".");
            double vv = -1;
            string ret = "";
            try
            {
                vv = Convert.ToDouble(vx, System.Globalization.CultureInfo.InvariantCulture);
                ret = vv.ToString("0");
            }
            catch
            {
                Console.WriteLine("Conversion error during cleanup!");
            }
            return ret;
        }

        /// <summary>
        /// Removes every run of characters outside the printable ASCII range from space to '~',
        /// which takes out control characters such as STX.
        /// </summary>
        private string TrimNonAscii(string value)
        {
            Regex reg_exp = new Regex("[^ -~]+");
            return reg_exp.Replace(value, "");
        }

        /* THIS WILL READ A DEVICE REGISTER */
        private string getRegisterValue(string addr, bool simExport = false, string regdesc = "")
        {
            if (port == null)
            {
                return "FFFF"; /* Absolutly necessary! */
            }

            string messageL = "";
            int readtrials = 0;
            string query;

                do
                {
                    messageL = "";
                    // A read query is EOT, "11", the two address characters and ENQ, with no STX
                    // or checksum.
                    query = Convert.ToChar(4).ToString() + "11" + addr.Substring(0, 1) + addr.Substring(1, 1) + Convert.ToChar(5).ToString();
                    if (connectedDevice == devType.devFU252)
                    {
                        /* sadly, we need to put this delay in - 
                         * without it, the FU page5 setters will be setting ' ' instead of '0' for
                         * registers 77 ... */
                        Thread.Sleep(delay);
                    }
                    try
                    {
                        // Stale bytes are drained before each query so that ReadTo sees only this
                        // reply.
                        port.ReadExisting(); /* clear input buffer */
                        port.Write(query);
                    }
                    catch (System.InvalidOperationException)
                    {
                        // Write throws InvalidOperationException when the port is not open; the
                        // port is closed and the read is abandoned.
                        port.Close();
                        return "ERROR";
                    }

                    // Register "9a" is given an 8 s timeout, every other register 800 ms.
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
                        /* sadly, we need to put this delay in - 
                         * without it, the FU page5 setters will be setting ' ' instead of '0' for
                         * registers 77 ... */
                        Thread.Sleep(delay);
                    }
                    try
                    {
                        // ReadTo returns everything before ETX and consumes the ETX itself.
                        messageL = port.ReadTo(Convert.ToChar(3).ToString());
                    }
                    catch (Exception e)
                    {
                        if (e is TimeoutException)
                        {
                            // A timeout on "98" returns at once. Any other address waits through
                            // one more ReadTo, and if that also times out the empty reply starts
                            // another attempt.
                            if (addr == "98")
                            {
                                /* as a work around we are just skipping this.. */
                                return "ERROR";
                            }
                            else
                            {
                                try
                                {
                                    messageL = port.ReadTo(Convert.ToChar(3).ToString());
                                }
                                catch (TimeoutException)
                                {
                                }
                            }
                        }
                        else if (e is IOException)
                        {
                            // An IOException on the read shows the port-in-use message and ends
                            // the read with "ERROR".
                            this.UIThread(delegate
                            {
                                MessageBox.Show(Resources.comUsed);
                            });
                            return "ERROR";
                        }
                    }
                    // Up to four queries are sent while the reply stays empty; after four empty
                    // replies value_raw becomes "".
                    readtrials++;
                } while (messageL == "" && readtrials < 4);

            /* MessageL beinhaltet jetzt reale Daten vom
             * Port als String.
             * 
             * schaue ob addr == 98, es ist die Versionsnummer - 
             * und prüft ob es für A350 oder A341 steht
             */

        // The value starts two characters after STX, which skips the echoed address. ETX is
        // already consumed by ReadTo and is not part of messageL.
        // An empty reply, or one too short for the cut, leaves "".
        string value_raw = messageL.Substring(Math.Min(messageL.IndexOf(Convert.ToChar(2).ToString()) + 3, messageL.Length));

            // For the version register the reply is matched in this order and the first hit wins;
            // it sets connectedDevice and returns a label ending in "-28". A reply matching none
            // of them falls through to the trimmed value.
            if(addr == "98")
            {
                if(value_raw.Contains("340"))
                {
                    this.UIThread(delegate
                    {
                    });
                    connectedDevice = devType.devA341;
                    return "A341-28";
                }
                else if (value_raw.Contains("350"))
                {
                    this.UIThread(delegate
                    {
                    });
                    connectedDevice = devType.devA350;
                    return "A350-28";
                }
                else if (value_raw.Contains("FU") && !value_raw.Contains("FU21"))
                {
                    this.UIThread(delegate
                    {
                    });
                    connectedDevice = devType.devFU252;
                    return "FU252-28";
                }
                else if (value_raw.Contains("ZU") || value_raw.Contains("FU21"))
                {
                    this.UIThread(delegate
                    {
                    });
                    connectedDevice = devType.devFU210;
                    return "FU210-28";
                }
            }
            return TrimNonAscii(value_raw);
        }

        //* THIS WILL SET HIGHSPEED MODE AND REOPEN THE PORT
        private void setRS232HighspeedMode()
        {
                try
                {
                    if(connectedDevice == devType.devA341)
                    {
                    setRegisterValue("91", 0x06);
                    }
                    if(connectedDevice == devType.devA350)
                    {
                    setRegisterValue("91", 0x02);
                    }
                    if(connectedDevice == devType.devFU252)
                    {
                    setRegisterValue("91", 0x06);
                    }
                    if(connectedDevice == devType.devFU210)
                    {
                    setRegisterValue("91", 0x02);
                    }
                    if (port != null)
                    {
                        port.Close();
                    }
                    port = new SerialPort(pn,
                      38400, Parity.Even, 7, StopBits.One);
                    port.Open();
                }
                catch
                {
                    MessageBox.Show("COM-Port Error!");
                }
        }

        /// <summary>
        /// Uploads the matched file on the UI thread: each parameter is written and read back, then
        /// the store command is sent. Any exception ends the whole transfer.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (match)
            {
                stat.Text = Resources.stat_upload;
                setProgressBar('y');
                // Value 0 marks the form busy, so pt_DragDrop and pt_DragEnter refuse files until
                // Value is back at 100.
                progressBar1.Value = 0;
                int errors = 0;

                // Disabled during the loop and re-enabled at the end on every path, including when
                // match is false.
                button1.Enabled = false;
                try
                {
                    XDocument xdoc = XDocument.Load(pathtext.Text);
                    string dname = ((from x in xdoc.Element("Data").Element("UnitInfoList").Elements("UnitInfoItem")
                                     where x.Element("Name").Value == "Unit"
                                     select x.Element("Value")).SingleOrDefault()).Value;

                    // parCount counts every item, ignored ones included, while ctr below only
                    // moves for items that are not ignored, so the bar can stay below 100 until
                    // the final assignment.
                    int parCount = 0;
                    foreach (var mit in xdoc.Element("Data").Element("ParameterList").Element("MenuItems").Elements("MenuItem"))
                    {
                        parCount += mit.Element("ParameterItems").Elements("ParameterItem").Count();
                    }
                    int ctr = 0;

                    foreach (var mit in xdoc.Element("Data").Element("ParameterList").Element("MenuItems").Elements("MenuItem"))
                    {
                        string MIName = mit.Element("Name").Value;

                        /* A350 and FU252 USE new registers! */

                        foreach (var mpv in mit.Element("ParameterItems").Elements("ParameterItem"))
                        {
                            string ParName = mpv.Element("Name").Value;
                            string ParCode = mpv.Element("Code").Value;
                            // Separators are removed rather than parsed, so "12.5" is sent as 125
                            // and "1,000" as 1000.
                            string ParVal = mpv.Element("Value").Value.Replace(",", "").Replace(".", "");
                            // Identity, serial, reserved and some factory or backup items are
                            // never written; some exclusions depend on the device tag in the
                            // file's Unit value.
                            bool Ignore = 
                                (ParName.Contains("Data Set Id") && dname.Contains("SD340")) | 
                                (ParName.Contains("FACTORY") && dname.Contains("DX350")) | 
                                (ParName.Contains("BACK UP") && dname.Contains("DX350")) |
                                ParName.Contains("UNIT NUMBER") |
                                ParName.Contains("Unit Number") |
                                ParName.Contains("Serial") |
                                ParName.Contains("SERIAL") |
                                ParName.Contains("__") |
                                ParName.Contains("Reserved") |
                                ParName.Contains("RESERVED") |
                                ((ParName.Contains("FACTORY") || ParName.Contains("Factory")) && dname.Contains("U210")) |
                                ((ParName.Contains("BACKUP") || ParName.Contains("BACK UP") || ParName.Contains("BACK-UP")) && dname.Contains("U210"));
                            int trials = 0;
                            bool okflag = false;

                            if (!Ignore)
                            {
                                /* we have to replace LINIARIZATION by LINEARIZATION since early FU252 default CSV files contains the wrong spelled version */
                                if(ParName.Contains("LINIARIZATION"))
                                {
                                    /* does this register exist? */
                                    if(dev_register.Find(x => x.regDesc == ParName) == null)
                                    {
                                        ParName = ParName.Replace("LINIARIZATION", "LINEARIZATION");
                                    }
                                }
                                // Registers are matched by their category and description text (by the
                                // description alone where no register has the file's category), and the
                                // file's Code element is not used for addressing.
                                var found = dev_register.Exists(x => x.regCat == MIName) ? dev_register.Find(x => x.regCat == MIName && x.regDesc == ParName) : dev_register.Find(x => x.regDesc == ParName);
                                // A parameter with no matching register is logged and skipped; it
                                // is not counted in errors.
                                if (found == null)
                                {
                                    Console.WriteLine("    >>>>>>>>>>>>>>>> REGISTER NOT FOUND <<<<<<<<<<<<<<<<");
                                    Console.WriteLine("name:{0}, old_code:{1}, val:{2}", ParName, ParCode, ParVal);
                                    Console.WriteLine("    >>>>>>>>>>>>>>>> REGISTER NOT FOUND <<<<<<<<<<<<<<<<");
                                }
                                else
                                {
                                    string newparcode = found.register;
                                    Console.WriteLine("Trying to send Reg:{0} with name:{1}", newparcode, ParName);

                                    // The post-increment test lets the body run with trials 0 to
                                    // 7, so a register is written and read back at most 8 times. A
                                    // read-back that is not a number, such as "ERROR", makes
                                    // Convert.ToInt32 throw and ends the upload in the catch.
                                    do
                                    {
                                        setRegisterValue(newparcode, Convert.ToInt32(ParVal), false);
                                        string reg = getRegisterValue(newparcode, false);
                                        if(Convert.ToInt32(ParVal) == Convert.ToInt32(reg))
                                        {
                                            okflag = true;
                                            Console.WriteLine("    > OK!");
                                        }
                                    } while (trials++ < 7 && !okflag);

                                    if (!okflag)
                                    {
                                        errors++;
                                        Console.WriteLine("    > ERROR!");
                                    }
                                }

                                // Example: with 40 items and ctr 10 the bar shows 25 before this
                                // item is counted.
                                progressBar1.Value = Convert.ToInt32((Convert.ToDouble(ctr) / Convert.ToDouble(parCount)) * 100.0);
                                ctr++;
                                // The loop blocks the message loop, so the bar and the form are
                                // repainted by hand after each item.
                                progressBar1.Refresh();
                                progressBar1.Show();
                                this.Refresh();
                                this.Show();
                            }
                        }
                    }
                    // Runs once after every item, whether or not some writes failed verification.
                    storeEEPROM();

                    progressBar1.Value = 100;
                    setProgressBar('g');
                    stat.Text = Resources.stat_success;
                    // Failed verifications are only reported here; the bar is still set to green.
                    if (errors > 0)
                    {
                        MessageBox.Show(String.Format("Number of transmission errors: {0}", errors));
                    }

                }
                catch
                {
                    MessageBox.Show("Transmission Error!\n 1. Check if software versions match.\n 2. Check connection (Port is closed).");
                    stat.Text = Resources.stat_error;
                    // back to idle (100), so that files can be dropped again
                    setProgressBar('r');
                }
            }
            else
            {
                MessageBox.Show("Can't upload at the moment.");
                stat.Text = Resources.stat_error;
            }
            // Also re-enabled after a failed or refused upload.
            button1.Enabled = true;
        }

        /// <summary>
        /// Sets the colour state and leaves Value at 100 (idle) for every colour. 'g', 'r' and 'y'
        /// map to states 1, 2 and 3; any other character changes only the value.
        /// </summary>
        void setProgressBar(char color)
        {
            this.UIThread(delegate
            {
                // Lowering Maximum below Value clamps Value, so 110 of 120 ends as 100 of 100.
                progressBar1.Maximum = 120;
                progressBar1.Value = 110;
                progressBar1.Maximum = 100;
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

        /// <summary>
        /// Turns on the non-public DoubleBuffered property through reflection to reduce flicker,
        /// except in remote desktop sessions.
        /// </summary>
        public static void SetDoubleBuffered(Control c)
        {
            if (SystemInformation.TerminalServerSession)
                return;

            System.Reflection.PropertyInfo aProp = typeof(Control).GetProperty("DoubleBuffered", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            aProp.SetValue(c, true, null);
        }

        /// <summary>
        /// The designer enables this timer with an 800 ms interval; the first tick shows the bar
        /// and stops the timer, so it fires only once.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            progressBar1.Visible = true;
            timer1.Enabled = false;
        }

        /// <summary>
        /// Preview button handler: opens a viewer for the chosen file just right of this form.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            if (File.Exists(pathtext.Text))
            {
                ParFileViewer f = new ParFileViewer(pathtext.Text, false);
                f.Show();
                // If the viewer would pass the primary screen's right edge, this form moves to x =
                // 10 first so that both fit side by side.
                if ((this.Left + this.Width + f.Width) > Screen.PrimaryScreen.Bounds.Width)
                {
                    this.Left = 10;
                }
                f.Left = (this.Left + this.Width);
            }
            else
            {
                // The preview button is only enabled after an existing file has matched, so this
                // shows only if the file has disappeared since then.
                MessageBox.Show("This error should not be happening.");
            }
        }

        private void button3_Click_1(object sender, EventArgs e)
        {

        }

    }
}
