/*
 * Reads and writes settings of a serially attached device over a framed ASCII protocol, and fills
 * the settings grid from it. Reads send an EOT, "11", address, ENQ frame and take the reply up to
 * ETX. Writes send an STX…ETX frame closed by an XOR checksum, followed by a fixed store frame.
 * loadData runs on loadThread: it identifies the device at address "98", fetches the register list
 * at "9a", parses it into a per-device register list, then reads each value into editGrid. The
 * methods share port, connectedDevice, currentDevice, usbHighspeedMode, delay and exportList, and
 * with simExport set, reads and writes go to exportList instead of the port.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;
using System.Linq;
using System.Threading;
using CustomExtensions;
using System.Text.RegularExpressions;
using System.Text;
using System.Diagnostics;

namespace TeldaVik
{
    public partial class Form1 : Form
    {
        #region "Device I/O"


        /// <summary>
        /// Returns the reply text for a two-character register address, or "FFFF" when there is no
        /// port or the connect button still reads "Connect", or "ERROR" on a failed exchange.
        /// Address "98" is special-cased and returns a fixed model string, so the caller can
        /// compare it by content.
        /// </summary>
        string getRegisterValue(string addr, bool simExport = false, string regdesc = "")
        {
            // In export mode nothing is sent: the value is looked up in exportList by register
            // description, which setRegisterValue and setCommand fill.
            if (simExport)
            {
                simReg sReg = null;
                sReg = exportList.Find(x => x.regDesc == regdesc);
                if (sReg != null)
                {
                    return sReg.value;
                }
                else
                {
                    MessageBox.Show("exporter error");
                    return "ERROR";
                }

            }



            // loadData treats "FFFF" as "not connected" and stops with a red bar.
            if (port == null) return "FFFF";
            if (connect_Btn.Text == "Connect") return "FFFF";
            string incData = "";
            // The register list sent for "9a" ends with ")}" followed by ETX, so in high-speed
            // mode the read waits for that whole sequence instead of the first ETX.
            string endChar = ")}" + Convert.ToChar(3).ToString();
            int i_try = 0;
            // Each pass sends the request once and reads once; the loop ends through the break
            // below or after four attempts.
            do
            {
                #region "send request"
                // Only the first two characters of addr are used, so "98" yields EOT "1198" ENQ; a
                // read frame carries no checksum.
                string Query = Convert.ToChar(4).ToString() + "11" + addr.Substring(0, 1) + addr.Substring(1, 1) + Convert.ToChar(5).ToString();

                if (connectedDevice == devType.devFU252)
                {
                    // FU252 devices get the configured delay before and after the write.
                    Thread.Sleep(delay);
                }
                if (addr == "9a")
                {
                    // The list request "9a" returns a long reply, so it gets 8000 ms against 800
                    // ms for a single register.
                    port.ReadTimeout = 8000;
                }
                else
                {
                    port.ReadTimeout = 800;
                }
                try
                {
                    // Discards whatever is still buffered, so a late reply to an earlier request
                    // is not taken as the answer to this one.
                    port.ReadExisting();
                    port.Write(Query);
                }
                catch (System.InvalidOperationException ex)
                {
                    // Writing to a closed or busy port switches live polling off and shows the
                    // port-in-use message on the UI thread, then closes the port and aborts
                    // loadThread.
                    this.UIThread(() =>
                    {
                        liveCheck.Checked = false;
                        liveTimer.Enabled = false;
                        MessageBox.Show(Properties.Resources.comUsed);
                    });

                    port.Close();
                    loadThread.Abort();
                    return "ERROR";
                }


                if (connectedDevice == devType.devFU252)
                {
                    Thread.Sleep(delay);
                }
                #endregion

                #region "get answer"
                
                try
                {
                    // enable long datarate
                    if (usbHighspeedMode && addr == "9a")
                    {
                        incData = port.ReadTo(endChar);
                        // ReadTo strips the delimiter it waited for, so it is appended again to
                        // keep the closing ")}" in the list text.
                        incData = incData + endChar;
                    }
                    else
                    {
                        // Normal reads stop at the first ETX, which ends a single-frame reply.
                        incData = port.ReadTo(Convert.ToChar(3).ToString());
                    }

                }
                catch (Exception erx)
                {
                    if (port == null) return "ERROR";
                    // For an FU210 list read that broke off before 100 characters, the rest up to
                    // the next ETX is drained so it is not read as the next reply.
                    if (connectedDevice == devType.devFU210 && incData.Length < 100 && (addr == "9a"))
                    {
                        port.ReadTo(Convert.ToChar(3).ToString());

                    }
                    if (erx is TimeoutException)
                    {
                        // A timeout on "98" means no device answered, so there is no second try;
                        // getRegisterValue gives up right away.
                        if (addr == "98")
                        {
                            return "ERROR";
                        }
                        else
                        {
                            try
                            {
                                // For other addresses one more read is tried; if that also times
                                // out, the port is closed, the button goes back to its connect
                                // text and the bar turns red.
                                incData = port.ReadTo(Convert.ToChar(3).ToString());
                            }
                            catch (TimeoutException ex2)
                            {
                                port.Close();
                                this.UIThread(() =>
                                {
                                    connect_Btn.Text = Properties.Resources.conn;
                                });

                                setProgressBar('r');
                                return "ERROR";
                            }

                        }
                    }
                    else if (erx is System.IO.IOException)
                    {

                        // An IOException shows the port-in-use message and returns "ERROR" without
                        // closing the port; other exception types fall through and count as an
                        // attempt.
                        this.UIThread(() =>
                        {
                            MessageBox.Show(Properties.Resources.comUsed);

                        });
                        return "ERROR";
                    }
                }
                // Counts attempts, so an empty reply is requested again up to four times in all.
                i_try = i_try + 1;
                if ((incData == "") && (i_try < 4))
                {
                    continue;
                }
                #endregion

                #region "remove unecessary characters"

                // Leaves the loop once the reply is at least 100 characters long, or unless this
                // is a "9a" request whose reply still holds "9a". A short "9a" echo sends the
                // request again, up to the same four attempts as an empty reply.
                if ((incData.Length >= 100) || !(incData.Contains("9a") && addr.Contains("9a")) || (i_try >= 4)) break;

            } while (true);
            
                // Drops everything up to the STX marker plus the two characters after it. If STX
                // is missing, IndexOf gives -1 and the cut starts at index 2 of the raw reply; a
                // reply shorter than the cut (an empty one after four attempts) leaves "".
                incData = incData.Substring(Math.Min(incData.IndexOf("\u0002") + 3, incData.Length)); //STX[02] Start of Text

                #endregion

            // The model tests run in this order, and each one claims the reply before the next:
            // "340" gives A341, "350" gives A350, then "FU" without "FU21" gives FU252, then "ZU"
            // or "FU21" gives FU210. A reply matching none of them falls through and is returned
            // as trimmed text.
            if (addr == "98")
            {
                if (incData.Contains("340"))
                {
                    this.UIThread(() =>
                    {

                    });

                    // Sets connectedDevice, which later selects the per-device delays and the
                    // register list that loadData fills.
                    connectedDevice = devType.devA341;
                    return "A341-28";
                }
                else if (incData.Contains("350"))
                {
                    this.UIThread(() =>
                    {

                    });

                    connectedDevice = devType.devA350;
                    return "A350-28";
                }
                else if (incData.Contains("FU") && !incData.Contains("FU21"))
                {
                    this.UIThread(() =>
                    {

                    });

                    connectedDevice = devType.devFU252;
                    return "FU252-28";
                }
                else if (incData.Contains("ZU") || incData.Contains("FU21"))
                {
                    this.UIThread(() =>
                    {

                    });

                    connectedDevice = devType.devFU210;
                    return "FU210-28";
                }
            }

            // Strips control characters left in the reply (for example a trailing CR/LF), so a
            // numeric reply like "12\r\n" becomes "12".
            incData = TrimNonAscii(incData);
            return incData;
        }

        
        /// <summary>
        /// Probes the open port with a "98" request and a 500 ms timeout, and returns the detected
        /// device type or devNone. On a match it also sets connectedDevice and the device dropdown.
        /// Unlike getRegisterValue, it checks neither the connect button nor exportList, and it
        /// does not retry.
        /// </summary>
        devType pingDevice()
        {
            string addr = "98";
            if (port == null) return devType.devNone;
            string Query = Convert.ToChar(4).ToString() + "11" + addr.Substring(0, 1) + addr.Substring(1, 1) + Convert.ToChar(5).ToString();
            try
            {
                port.Write(Query);
            }
            catch (System.InvalidOperationException ex)
            {
                // A write on a closed or busy port only logs the port name and reports no device.
                Console.WriteLine("port {0} blockiert", port.PortName);
                return devType.devNone;
            }
            port.ReadTimeout = 500;


            string incData = "";
            try
            {
                incData = port.ReadTo(Convert.ToChar(3).ToString());

            }
            catch (Exception erx)
            {
                // On any read failure, whatever arrived so far is logged with ReadExisting, which
                // also empties the buffer.
                Console.WriteLine("port {0} timeout", port.PortName);
                Console.WriteLine("got: {0} ", port.ReadExisting());

                if (erx is TimeoutException)
                {
                    if (addr == "98")
                    {
                        return devType.devNone;
                    }
                    else
                    {
                        try
                        {
                            incData = port.ReadTo(Convert.ToChar(3).ToString());
                        }
                        catch (TimeoutException ex2)
                        {
                            Console.WriteLine("port {0} doesnt answer", port.PortName);
                            return devType.devNone;
                        }

                    }
                }
                else if (erx is System.IO.IOException)
                {
                    return devType.devNone;

                }
            }


            // Keeps the text after the first '8' (the second address character). If there is no
            // '8', IndexOf gives -1 and the whole reply is kept.
            string read = incData.Substring(incData.IndexOf(addr.Substring(1, 1)) + 1);
            // The dropdown indexes 0 to 3 follow the same order as the tests: A341, A350, FU252
            // ("FU25"), FU210 ("ZU" or "FU21").
            if (read.Contains("340"))
            {
                this.UIThread(() =>
                {
                    dropdownDevSelect.SelectedIndex = 0;

                });

                connectedDevice = devType.devA341;
                return devType.devA341;
            }
            else if (read.Contains("350"))
            {
                this.UIThread(() =>
                {
                    dropdownDevSelect.SelectedIndex = 1;

                });

                connectedDevice = devType.devA350;
                return devType.devA350;
            }
            else if (read.Contains("FU25"))
            {
                this.UIThread(() =>
                {
                    dropdownDevSelect.SelectedIndex = 2;

                });

                connectedDevice = devType.devFU252;
                return devType.devFU252;
            }
            else if (read.Contains("ZU") || read.Contains("FU21"))
            {
                this.UIThread(() =>
                {
                    dropdownDevSelect.SelectedIndex = 3;

                });

                connectedDevice = devType.devFU210;
                return devType.devFU210;
            }

            // A reply that matches none of the models counts as no device, even though something
            // answered.
            return devType.devNone;
        }
        /// <summary>
        /// Removes every run of characters outside the printable ASCII range from space to '~',
        /// including tabs and line breaks.
        /// </summary>
        string TrimNonAscii(string value)
        {
            Regex regex = new Regex(@"[^ -~]+");
            return regex.Replace(value, "");
        }

        /// <summary>
        /// Writes a Value into the specified register in the device
        /// </summary>
        /// <param name="addr">Register Address to set Value in</param>
        /// <param name="value">Value to write in Reg</param>
        void setRegisterValue(string addr, long value, bool simExport = false, string regdesc = "")
        {
            // Write to Class

            if (simExport)
            {
                // In export mode the value is only recorded in exportList under regdesc, with an
                // existing entry updated in place. The "+0;-0" format always writes a sign, so 5
                // becomes "+5", -3 becomes "-3" and 0 becomes "+0".
                simReg sReg = null;
                sReg = exportList.Find(x => x.regDesc == regdesc);
                if (sReg == null)
                {
                    exportList.Add(new simReg()
                    {
                        register = addr,
                        value = value.ToString("+0;-0"),
                        regDesc = regdesc
                    });
                }
                else
                {
                    sReg.value = value.ToString("+0;-0");
                }
                return;
            }


            // Write to Device
            if (currentDevice== devType.devFU252)
            {
                // This pause is chosen by currentDevice, while the pauses after each write below
                // are chosen by connectedDevice.
                Thread.Sleep(50);
            }


            if (port == null) return;
            // Here "not connected" is read from the resource text Properties.Resources.conn, not
            // from the literal "Connect" that getRegisterValue checks.
            if (connect_Btn.Text == Properties.Resources.conn) return;

            if (port == null) return;
            // Write frame: EOT, "11", STX, the two address characters, the value in plain decimal
            // (a negative value keeps its '-'), then ETX.
            string Query = Convert.ToChar(4).ToString() + "11" + Convert.ToChar(2).ToString() + addr.Substring(0, 1) + addr.Substring(1, 1) + value.ToString("0") + Convert.ToChar(3).ToString();

            #region "calc checksum and query"

            // The checksum is the XOR of every character after STX, ETX included. For address "08"
            // and value 5 that is '0'^'8'^'5'^ETX: 0x30^0x38 is 0x08, ^0x35 is 0x3D, ^0x03 is
            // 0x3E, which is '>'.
            string query_nostart = Query.Substring(4);
            Char checkSUM = '\0';
            for (int i = 0; i < query_nostart.Length; i++)
            {
                if (i == 0)
                {
                    checkSUM = query_nostart[i];
                }
                else
                {
                    checkSUM = (Char)(checkSUM ^ query_nostart[i]);
                }
            }
            Query = Query + checkSUM.ToString();

            #endregion


            // The device's reply to the write is not checked; it is read and discarded so it does
            // not mix with the next exchange.
            port.Write(Query);
            port.ReadTimeout = 500;
            if (connectedDevice == devType.devFU252)
            {
                Thread.Sleep(30);
            }
            try
            {
                port.ReadExisting();
            }
            catch (TimeoutException e)
            {
            }
            if (connectedDevice == devType.devFU252)
            {
                Thread.Sleep(30);
            }

            // A second frame with a fixed body follows each write. Its last character equals the
            // XOR checksum the loop above gives for its body, so it is sent ready-made.
            string storeRegister = Convert.ToChar(4).ToString() + "11" + Convert.ToChar(2).ToString() + Convert.ToChar(54).ToString() + Convert.ToChar(55).ToString() + Convert.ToChar(49).ToString() + Convert.ToChar(3).ToString() + Convert.ToChar(51).ToString(); //store current settings into EEPROM


            port.Write(storeRegister);


            port.ReadTimeout = 500;
            if (connectedDevice == devType.devFU252)
            {
                Thread.Sleep(30);
            }
            try
            {
                port.ReadExisting();
            }
            catch (TimeoutException ex)
            {
            }



            // Before the read-back check there is a longer pause for FU210 in high-speed mode;
            // otherwise it is only 1 ms.
            if ((currentDevice == devType.devFU210) && usbHighspeedMode)
            {
                Thread.Sleep(delay);
            }
            else
            {
                Thread.Sleep(1);
            }

            // Every address other than "91" and "08" is read back to confirm the write. The
            // read-back goes through getRegisterValue, so it uses that method's retries and
            // timeouts.
            if ((addr != "91") && (addr != "08"))
            {
                string testReadback = getRegisterValue(addr);
                long rb = 0;
                try
                {
                    // A reply that does not parse as a whole number leaves rb at the fixed value
                    // from the catch block instead of throwing.
                    rb = Convert.ToInt64(testReadback);
                }
                catch
                {
                    rb = -912839817238162;
                }
                // A mismatch stops in the debugger when one is attached, then shows the
                // verify-error message; nothing is retried.
                if (rb != value)
                {
                    if (Debugger.IsAttached) Debugger.Break();
                    MessageBox.Show(Properties.Resources.verifyerror);
                }
            }
        }
        /// <summary>
        /// Sends the same checksummed write frame and store frame as setRegisterValue, but takes an
        /// int value and does no read-back. FU252 gets fixed 30 ms pauses here rather than the
        /// configured delay. Export mode records values exactly as setRegisterValue does.
        /// </summary>
        void setCommand(string addr, int value, bool simExport = false, string regdesc = "")
        {
            if (simExport)
            {
                simReg sReg = null;

                sReg = exportList.Find(x => x.regDesc == regdesc);

                if (sReg == null)
                {

                    exportList.Add(new simReg()
                    {
                        register = addr,
                        value = value.ToString("+0;-0"),
                        regDesc = regdesc
                    });


                }
                else
                {
                    sReg.value = value.ToString("+0;-0");
                }

                return;
            }



            if (port == null) return;
            if (connect_Btn.Text == Properties.Resources.conn) return;

            // The frame layout matches setRegisterValue: EOT, "11", STX, two address characters,
            // the decimal value, ETX, and then the XOR checksum of everything after STX.
            string start = Convert.ToChar(4).ToString() + "11" + Convert.ToChar(2).ToString() + addr.Substring(0, 1) + addr.Substring(1, 1) + value.ToString("0") + Convert.ToChar(3).ToString();

            #region "calc checksum and query"

            string query_nostart = start.Substring(4);
            Char checkSUM = '\0';
            for (int i = 0; i < query_nostart.Length; i++)
            {
                if (i == 0)
                {
                    checkSUM = query_nostart[i];
                }
                else
                {
                    checkSUM = (Char)(checkSUM ^ query_nostart[i]);
                }
            }
            start = start + checkSUM.ToString();

            #endregion


            // Replies to both frames are discarded unread, so a failed command shows no error
            // here.
            port.Write(start);

            port.ReadTimeout = 500;
            if (connectedDevice == devType.devFU252)
            {
                Thread.Sleep(30);
            }
            try
            {
                port.ReadExisting();
            }
            catch (TimeoutException ex)
            {
            }
            if (connectedDevice == devType.devFU252)
            {
                Thread.Sleep(30);
            }

            #region "auto-save changes"

            // The same fixed store frame that setRegisterValue sends after each write.
            string storeRegister = Convert.ToChar(4).ToString() + "11" + Convert.ToChar(2).ToString() + Convert.ToChar(54).ToString() + Convert.ToChar(55).ToString() + Convert.ToChar(49).ToString() + Convert.ToChar(3).ToString() + Convert.ToChar(51).ToString(); //store current settings into EEPROM

            port.Write(storeRegister);


            port.ReadTimeout = 500;
            if (connectedDevice == devType.devFU252)
            {
                Thread.Sleep(30);
            }
            try
            {
                port.ReadExisting();
            }
            catch (TimeoutException ex)
            {
            }

            #endregion
        }

        /// <summary>
        /// Sends a separate store frame built from character codes, which differs from the
        /// per-write store frame in its second address character. Its checksum is computed by the
        /// XOR loop and not written out. Does nothing without a port or while disconnected.
        /// </summary>
        void storeEEPROM()
        {

            if (port == null) return;
            if (connect_Btn.Text == Properties.Resources.conn) return;
            string storeRegister = Convert.ToChar(4).ToString() + "11" + Convert.ToChar(2).ToString() + Convert.ToChar(54).ToString() + Convert.ToChar(56).ToString() + Convert.ToChar(49).ToString() + Convert.ToChar(3).ToString(); //store current settings into EEPROM

            string query_nostart = storeRegister.Substring(4);
            Char checkSUM = '\0';
            for (int i = 0; i < query_nostart.Length; i++)
            {
                if (i == 0)
                {
                    checkSUM = query_nostart[i];
                }
                else
                {
                    checkSUM = (Char)(checkSUM ^ query_nostart[i]);
                }
            }
            storeRegister = storeRegister + checkSUM.ToString();

            port.Write(storeRegister);

            // A longer 2000 ms timeout than the per-write frames' 500 ms, and FU252 waits the
            // configured delay rather than a fixed 30 ms.
            port.ReadTimeout = 2000;
            if (connectedDevice == devType.devFU252)
            {
                Thread.Sleep(delay);
            }
            try
            {
                port.ReadExisting();
            }
            catch (TimeoutException ex)
            {
            }
            if (connectedDevice == devType.devFU252)
            {
                Thread.Sleep(delay);
            }
        }
        /// <summary>
        /// Writes value as raw text between the address and ETX, so the caller supplies the exact
        /// characters. Then it sends the store frame. There is no export mode and no read-back, and
        /// the FU252 pauses use the configured delay.
        /// </summary>
        void setRegisterValue(string addr, string value)
        {
            if (port == null) return;
            if (connect_Btn.Text == Properties.Resources.conn) return;

            string Query = Convert.ToChar(4).ToString() + "11" + Convert.ToChar(2).ToString() + addr.Substring(0, 1) + addr.Substring(1, 1) + value + Convert.ToChar(3).ToString();

            #region "calc checksum and query"

            string query_nostart = Query.Substring(4);
            Char checkSUM = '\0';
            for (int i = 0; i < query_nostart.Length; i++)
            {
                if (i == 0)
                {
                    checkSUM = query_nostart[i];
                }
                else
                {
                    checkSUM = (Char)(checkSUM ^ query_nostart[i]);
                }
            }
            Query = Query + checkSUM.ToString();

            #endregion


            port.Write(Query);
            port.ReadTimeout = 500;
            if (connectedDevice == devType.devFU252)
            {
                Thread.Sleep(delay);
            }
            try
            {
                port.ReadExisting();
            }
            catch (TimeoutException ex)
            {
            }

            string storeRegister = Convert.ToChar(4).ToString() + "11" + Convert.ToChar(2).ToString() + Convert.ToChar(54).ToString() + Convert.ToChar(55).ToString() + Convert.ToChar(49).ToString() + Convert.ToChar(3).ToString() + Convert.ToChar(51).ToString(); //store current settings into EEPROM

            port.Write(storeRegister);


            port.ReadTimeout = 500;
            if (connectedDevice == devType.devFU252)
            {
                Thread.Sleep(delay);
            }
            try
            {
                port.ReadExisting();
            }
            catch (TimeoutException ex)
            {
            }
        }


        /// <summary>
        /// Turns each pair of hex digits into one character, so "4142" becomes "AB". An odd
        /// trailing digit is ignored ("41424" also gives "AB"), and a non-hex pair makes int.Parse
        /// throw.
        /// </summary>
        string HexAsciiConvert(string hex)
        {
            var sb = new StringBuilder();

            for (var i = 0; i <= hex.Length - 2; i += 2)
            {
                sb.Append(Convert.ToChar(int.Parse(hex.Substring(i, 2), System.Globalization.NumberStyles.HexNumber)));
            }

            return sb.ToString();
        }

        #endregion

        #region "ProgressBar"
        /// <summary>
        /// Resets ProgressBar-status
        /// </summary>
        /// <param name="color">set either 'g' ,'r' or 'y'</param>
        void setProgressBar(char color)
        {
            // Runs on the UI thread, so worker threads such as loadThread can call it directly.
            this.UIThread(() =>
            {
                // With Maximum at 120 the value 110 is accepted; dropping Maximum to 100 then
                // pulls Value down to 100, so the bar always ends full.
                progressBar.Maximum = 120;
                progressBar.Value = 110;
                progressBar.Maximum = 100;
                // 'g' and 'r' hide the animated gifBox and 'y' shows it. Any other character still
                // fills the bar but leaves the state and gifBox unchanged.
                if (color == 'g')
                {
                    gifBox.Visible = false;

                    ModifyProgressBarColor.SetState(progressBar, 1);
                }

                if (color == 'r')
                {
                    gifBox.Visible = false;
                    ModifyProgressBarColor.SetState(progressBar, 2);
                }

                if (color == 'y')
                {
                    gifBox.Visible = true;
                    ModifyProgressBarColor.SetState(progressBar, 3);
                }

                // Tell Windows to repaint the progress bar
                progressBar.Refresh();
                progressBar.Update();

                // Repainting the whole form as well as the bar makes the new state show even while
                // a long exchange follows on the same thread.
                this.Refresh();
                this.Update();
            });
        }
        #endregion

        #region "Event Controls"
        /// <summary>
        /// Rebuilds the port list each time the dropdown opens, so ports plugged in since the last
        /// open appear. "(auto)" always stays first.
        /// </summary>
        private void portNumberComboBox_DropDown(object sender, EventArgs e)
        {
            portNumberComboBox.Items.Clear();
            portNumberComboBox.Items.Add("(auto)");

            foreach (string item in SerialPort.GetPortNames())
            {
                portNumberComboBox.Items.Add(item);
            }
        }
        /// <summary>
        /// Stops live polling, aborts a running load and closes the port. Any exception here is
        /// swallowed so the form still closes. It expects loadThread to already hold a Thread
        /// object.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            liveCheck.Checked = false;
            try
            {
                if (loadThread.IsAlive)
                {
                    loadThread.Abort();
                }
                if (port != null)
                {
                    port.Close();
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Sends the value in testset_answer to the address in testset_cmd, then steps the address
        /// on by one in decimal with two digits, so "07" becomes "08" and "09" becomes "10". Both
        /// boxes must hold decimal numbers, or Convert.ToInt16 throws.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            setProgressBar('y');
            setCommand(testset_cmd.Text, Convert.ToInt16(testset_answer.Text));
            setProgressBar('g');
            testset_cmd.Text = (Convert.ToInt16(testset_cmd.Text) + 1).ToString("D2");
        }
        /// <summary>
        /// Builds a lazy pattern such as \[.*?\] and deletes every shortest span from begin to end,
        /// so "[0A]Gain" becomes "Gain".
        /// </summary>
        String RemoveBetween(string s, char begin, char end)
        {
            Regex regex = new Regex(string.Format("\\{0}.*?\\{1}", begin, end));
            return regex.Replace(s, string.Empty);
        }


        /// <summary>
        /// A new load starts only when the previous loadThread has finished and a port exists. A
        /// fresh Thread is created each time, since a finished thread cannot be restarted.
        /// </summary>
        private void loadDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!loadThread.IsAlive)
            {
                if (port != null)
                {
                    setProgressBar('y');
                    setRS232HighspeedMode();

                    loadThread = new Thread(loadData);

                    loadThread.Start();
                }
            }
        }

        /// <summary>
        /// Worker-thread body. On the first load it identifies the device, fetches and parses the
        /// register list and builds the grid rows. Every load then reads each register value into
        /// column 2 of editGrid. It ends by switching back to normal mode and showing the current
        /// settings.
        /// </summary>
        public void loadData()
        {

            if (port == null)
            {
                setProgressBar('r');
                return;
            }
            if (connect_Btn.Text == Properties.Resources.conn)
            {
                setProgressBar('r');
                return;
            }

            bool getCategories = false;

            // A grid with fewer than two rows counts as empty, so the device check, list parsing
            // and row creation run. Later loads only refresh the values.
            if (editGrid.RowCount < 2)
            {
                getCategories = true;
            }
            this.UIThread(() =>
            {
                progressBar.Value = 1;
            });
            if (getCategories)
            {
                if (!usbHighspeedMode)
                {
                    // 7-bit port framing is set only outside high-speed mode, before the first
                    // request.
                    this.changePort7bits();
                }


                #region "check for Device and load matching Register"

                string selectedDev = "";
                try
                {
                    // getRegisterValue maps a known "98" reply to a fixed string such as
                    // "FU252-28", which the checks below match. "FFFF" or "ERROR" fails them and
                    // ends the load as unsupported.
                    selectedDev = getRegisterValue("98");


                    if (
                        (selectedDev.Contains("U210")) ||
                        (selectedDev.Contains("FU252")) ||
                        (selectedDev.Contains("A350")) ||
                        (selectedDev.Contains("A34")))
                    {
                        this.UIThread(() =>
                        {
                            deviceToolStripMenuItem.Text = Properties.Resources.dev + selectedDev + (usbHighspeedMode ? " (USB)" : "");
                        });

                    }
                    else
                    {
                        this.UIThread(() =>
                        {
                            MessageBox.Show("Unsupported Device!");

                        });
                        setProgressBar('r');
                        return;
                    }
                }
                catch
                {
                    setProgressBar('r');
                    return;
                }
                #endregion


                #region "list all Category-Registers"

                string tmp = "";
                try
                {
                    // Exceptions whose inner exception is a timeout or range error end the load.
                    // Any other exception leaves tmp empty, and the empty check below handles it.
                    tmp = getRegisterValue("9a");
                }
                catch (Exception ex)
                {
                    if (ex.InnerException is TimeoutException)
                    {
                        setProgressBar('r');
                        return;
                    }
                    else if (ex.InnerException is ArgumentOutOfRangeException)
                    {
                        setProgressBar('r');
                        return;

                    }
                }
                //FFFF happens only when the port is unable to connect or disconnected
                if (tmp == "FFFF")
                {
                    setProgressBar('r');
                    return;
                }
                // An empty list cannot be parsed, so the load stops with a red bar, breaking first
                // when a debugger is attached.
                if (tmp == "")
                {
                    if (Debugger.IsAttached) Debugger.Break();
                    setProgressBar('r');
                    return;
                }

                string registerDesc_String = tmp;


                // if device is on 9600b or higher remove corrupted start

                if (!usbHighspeedMode)
                {
                    // At normal baud the list can start with garbage, so it is cut to the first
                    // '['. Without a '[' the list is kept as it came.
                    registerDesc_String = registerDesc_String.Substring(Math.Max(registerDesc_String.IndexOf('['), 0));
                }



                // Each '}' ends one entry. A category entry keeps its leading '{' (as in
                // "{Input"), and a register entry is plain text, optionally led by a "[xx]"
                // address tag.
                List<string> registerDesc_List = registerDesc_String.Split('}').ToList();


                for (int i = 0; i < registerDesc_List.Count(); i++)
                {
                    // Drops entries with "{F0" or "{F1", a bare "{", and anything shorter than two
                    // characters, such as the empty piece after the final '}'.
                    if ((registerDesc_List[i].Contains("{F0")) || (registerDesc_List[i].Contains("{F1")) || (registerDesc_List[i] == "{") || (registerDesc_List[i].Length < 2))
                    {
                        registerDesc_List.RemoveAt(i);
                        // Steps back after RemoveAt, because the next entry has shifted into index
                        // i and would otherwise be skipped.
                        i--;
                    }
                }

                #endregion


                #region "build register tables"

                // setRS232HighspeedMode runs again before the table build and the value reads;
                // setRS232NormalMode at the end undoes it.
                setRS232HighspeedMode();
                string tmpRegister = "00";
                string tmpCategory = "";


                // For "{Input}[05]Gain}Offset}" the pieces are "{Input", "[05]Gain" and "Offset".
                // Input becomes the category, Gain gets address 05, and Offset gets the next
                // address incRegister returns.
                foreach (var item in registerDesc_List)
                {
                    string entry = item;
                    if ((entry.Contains('[')) && (entry.Contains(']')))
                    {
                        // A "[xx]" tag sets the address of the next entry. Each entry without a
                        // category advances the address with incRegister, so addresses run on
                        // implicitly from the last tag.
                        tmpRegister = entry.Substring(entry.IndexOf('[') + 1, 2);
                        entry = RemoveBetween(entry, '[', ']');
                    }
                    // A category entry sets the category for the entries that follow and does not
                    // advance the address. Since its tag was stripped first, "[10]{Cat" makes the
                    // next register entry take address 10.
                    if (entry.Contains('{'))
                    {
                        tmpCategory = entry.Substring(entry.IndexOf('{') + 1);
                    }
                    else
                    {

                        // The entry goes to the list of the device found by the "98" read, and
                        // that list is appended to without being cleared first.
                        if (connectedDevice == devType.devA341)
                        {
                            a341_register.Add(new devReg()
                            {
                                register = tmpRegister,
                                regCat = tmpCategory,
                                regDesc = entry
                            });
                        }

                        if (connectedDevice == devType.devA350)
                        {
                            a350_register.Add(new devReg()
                            {
                                register = tmpRegister,
                                regCat = tmpCategory,
                                regDesc = entry
                            });
                        }
                        if (connectedDevice == devType.devFU252)
                        {
                            fu252_register.Add(new devReg()
                            {
                                register = tmpRegister,
                                regCat = tmpCategory,
                                regDesc = entry
                            });
                        }
                        if (connectedDevice == devType.devFU210)
                        {
                            fu210_register.Add(new devReg()
                            {
                                register = tmpRegister,
                                regCat = tmpCategory,
                                regDesc = entry
                            });
                        }

                    }

                    // Only register entries advance the address, so a category heading never uses
                    // one up.
                    if (!entry.Contains('{'))
                    {
                        tmpRegister = tmpRegister.incRegister();
                    }
                }

                #endregion

                #region "new for FU210 setting range" 

                // The FU210 check goes by currentDevice. Register "99" holds a version text, and
                // the two listed versions mark old firmware, which shows the old-firmware menu
                // item.
                if (currentDevice == devType.devFU210)
                {
                    string tmpVersion = getRegisterValue("99");

                    fu210OldSW = (tmpVersion.Contains("ZU21001B") || (tmpVersion.Contains("ZU21002A")));
                    this.UIThread(() =>
                    {
                        if (fu210OldSW)
                        {
                            oldFirmwareToolStripMenuItem.Visible = true;
                        }
                        else
                        {
                            oldFirmwareToolStripMenuItem.Visible = false;
                        }
                    });
                }
                else
                {
                    this.UIThread(() =>
                    {
                        oldFirmwareToolStripMenuItem.Visible = false;
                    });
                }

                #region "show elements"
                // Enables live view, reading, apply and EEPROM saving only after a successful
                // first load.
                this.UIThread(() =>
                {
                    liveCheck.Visible = true;
                    liveGroup.Visible = true;

                    getDataButton.Enabled = true;
                    applySettingsToolStripMenuItem.Enabled = true;
                    saveEEPROMToolstrip.Enabled = true;
                });

                #endregion

                #endregion
            }

            #region "device register read"
            // Rows are indexed in register-list order, so row i always matches list entry i. This
            // relies on the rows having been added in that same order on the first load.
            if (connectedDevice == devType.devA341)
            {
                for (int i = 0; i < a341_register.Count(); i++)
                {
                    if (getCategories)
                    {
                        // Invoke waits until the delegate has run on the UI thread, so the
                        // captured loop variable i still holds this pass's value.
                        editGrid.Invoke(new Action(() =>
                        {
                            editGrid.Rows.Add();
                        }));
                        editGrid.Invoke(new Action(() =>
                        {
                            editGrid.Rows[i].Cells[0].Value = a341_register[i].regCat;
                        }));
                        editGrid.Invoke(new Action(() =>
                        {
                            editGrid.Rows[i].Cells[1].Value = a341_register[i].regDesc;
                        }));
                    }

                    // For A341 only, entries whose description contains "Reserved" are not read,
                    // and their value cell is left empty.
                    if (!a341_register[i].regDesc.Contains("Reserved"))
                    {
                        editGrid.Invoke(new Action(() =>
                        {
                            // The register is read inside the invoked delegate, so this serial
                            // exchange runs on the UI thread while the worker waits.
                            editGrid.Rows[i].Cells[2].Value = cleanupValueS(getRegisterValue(a341_register[i].register));
                        }));
                    }


                    this.UIThread(() =>
                    {
                        // Progress is i/(Count-1) in percent, capped at 100. With 51 registers,
                        // i=25 gives 50 and the last index gives 100.
                        progressBar.Value = Math.Min(Convert.ToInt16((Convert.ToDouble(i) / (Convert.ToDouble(a341_register.Count()) - 1)) * 100), (short)100);
                    });
                }
            }


            if (connectedDevice == devType.devA350)
            {
                for (int i = 0; i < a350_register.Count(); i++)
                {
                    if (getCategories)
                    {
                        editGrid.Invoke(new Action(() =>
                        {
                            editGrid.Rows.Add();
                        }));
                        editGrid.Invoke(new Action(() =>
                        {
                            editGrid.Rows[i].Cells[0].Value = a350_register[i].regCat;
                        }));
                        editGrid.Invoke(new Action(() =>
                        {
                            editGrid.Rows[i].Cells[1].Value = a350_register[i].regDesc;
                        }));
                    }
                    // Unlike A341, every A350 register is read, reserved entries included.
                    editGrid.Invoke(new Action(() =>
                    {
                        editGrid.Rows[i].Cells[2].Value = cleanupValueS(getRegisterValue(a350_register[i].register));
                    }));

                    this.UIThread(() =>
                    {
                        progressBar.Value = Math.Min(Convert.ToInt16((Convert.ToDouble(i) / (Convert.ToDouble(a350_register.Count()) - 1)) * 100), (short)100);
                    });
                }
            }


            // FU252 reads go through getRegisterValue, so each one also waits the configured delay
            // before and after its request.
            if (connectedDevice == devType.devFU252)
            {
                for (int i = 0; i < fu252_register.Count(); i++)
                {
                    if (getCategories)
                    {
                        editGrid.Invoke(new Action(() =>
                        {
                            editGrid.Rows.Add();
                        }));
                        editGrid.Invoke(new Action(() =>
                        {
                            editGrid.Rows[i].Cells[0].Value = fu252_register[i].regCat;
                        }));
                        editGrid.Invoke(new Action(() =>
                        {
                            editGrid.Rows[i].Cells[1].Value = fu252_register[i].regDesc;
                        }));
                    }
                    editGrid.Invoke(new Action(() =>
                    {
                        editGrid.Rows[i].Cells[2].Value = cleanupValueS(getRegisterValue(fu252_register[i].register));
                    }));

                    this.UIThread(() =>
                    {
                        progressBar.Value = Math.Min(Convert.ToInt16((Convert.ToDouble(i) / (Convert.ToDouble(fu252_register.Count()) - 1)) * 100), (short)100);
                    });
                }
            }
            // FU210 rows follow the same pattern: rows are built only on the first load, and
            // values are read every time.
            if (connectedDevice == devType.devFU210)
            {
                for (int i = 0; i < fu210_register.Count(); i++)
                {
                    if (getCategories)
                    {
                        editGrid.Invoke(new Action(() =>
                        {
                            editGrid.Rows.Add();
                        }));
                        editGrid.Invoke(new Action(() =>
                        {
                            editGrid.Rows[i].Cells[0].Value = fu210_register[i].regCat;
                        }));
                        editGrid.Invoke(new Action(() =>
                        {
                            editGrid.Rows[i].Cells[1].Value = fu210_register[i].regDesc;
                        }));
                    }


                    editGrid.Invoke(new Action(() =>
                    {
                        editGrid.Rows[i].Cells[2].Value = cleanupValueS(getRegisterValue(fu210_register[i].register));
                    }));


                    this.UIThread(() =>
                    {
                        progressBar.Value = Math.Min(Convert.ToInt16((Convert.ToDouble(i) / (Convert.ToDouble(fu210_register.Count()) - 1)) * 100), (short)100);
                    });
                }
            }
            #endregion
            #region "cleanup"

            // Switches out of high-speed mode before the settings view is refreshed.
            this.setRS232NormalMode();


            this.UIThread(() =>
            {
                // displayCurrentSettings gets currentDevice and runs on the UI thread.
                displayCurrentSettings(currentDevice);
            });



            #endregion

            // A green bar is set only after every register of the detected device has been read.
            setProgressBar('g');


        }

        #endregion



    }
}
