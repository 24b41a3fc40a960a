/*
 * Exports the form's current settings into an XML template chosen for the selected device type.
 * When the menu item is clicked, exportList is cleared and applySettings(true, false) runs. A
 * positive result ends the handler. Otherwise the user gives operator and comment texts in a popup
 * and picks a target file. The matching embedded template is loaded, and each named parameter
 * found in exportList is replaced through replaceParameterXML with the value from
 * getRegisterValue. A bracket-encoded block of UI state is stored in the template's Comment
 * element, then the document is saved. The lookup loop depends on whatever exportList holds after
 * applySettings, so that call must come first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace TeldaVik
{
    public partial class Form1 : Form
    {

        //  Experimental

        private void experimentalExportSpecialXMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // clear last simulated device registers.
            exportList.Clear();

            // apply settings and read registers - do not write to the device
            if (applySettings(true, false) > 0)
            {
                // A positive return from applySettings ends the export before any dialog is shown,
                // so no file is written and the popup is never created.
                return;
            }

            // The note appears on every export that gets past applySettings, before the user has
            // any chance to cancel.
            MessageBox.Show(Properties.Resources.saveNoteNotEverything, Properties.Resources.saveNoteHeader);

            // The popup's operatorText and commentText are read much later, when the project block
            // is built, so the instance is kept alive until the end of the method.
            SaveCommentPopup newSavePopup = new SaveCommentPopup();
            // ShowDialog is modal, so FormResult is only read after the user has closed the popup.
            newSavePopup.ShowDialog();
            // Only the exact, case-sensitive string "ok" continues; any other value stops the
            // export, including null, which compares unequal without throwing.
            if (newSavePopup.FormResult != "ok")
            {
                // On cancel the popup is released here, because this path returns before the
                // disposal at the end of the method.
                newSavePopup.Dispose();
                // Nothing has been loaded or saved at this point, so returning leaves no partial
                // file.
                return;
            }
            // A SaveFileDialog keeps its previous FileName when cancelled. Resetting it to empty
            // makes the check below tell a cancel apart from a choice, rather than silently
            // reusing the path from an earlier export.
            saveXML.FileName = "";
            // The DialogResult is ignored; the empty-name test that follows is the only cancel
            // check.
            saveXML.ShowDialog();

            // An empty name means the dialog was cancelled, so everything down to the save is
            // skipped and only the popup is disposed.
            if (saveXML.FileName != "")
            {
                // xmlOut is assigned in each device branch; only the final else leaves it null,
                // and that branch returns.
                XDocument xmlOut = null;
                // Each name here is matched exactly against regDesc in exportList and passed to
                // replaceParameterXML. Spelling, case and spacing must therefore match both the
                // register descriptions and the template for that device.
                List<String> xmlRegisterList = new List<string>();
                // line receives the serialised project block. It holds up to 24 points from each
                // of linGrid and linGrid2, taken from cells 1 and 2 of a row, with 0 written for
                // rows that do not exist. For example, if linGrid has 5 rows, p01 to p05 come from
                // rows 0 to 4 and p06 to p24 are 0.
                String line;

                // Each branch pairs one embedded template with its own name list. The A341 names
                // use mixed case and the A350 and FU210 names are upper case, so a list must not
                // be copied between devices unchanged.
                if (currentDevice == devType.devA341)
                {
                    // The resource name must match an embedded resource exactly. If it does not,
                    // GetManifestResourceStream returns null and XDocument.Load throws instead of
                    // loading anything.
                    xmlOut = XDocument.Load(GetType().Module.Assembly.GetManifestResourceStream("TeldaVik.a341_clean.xml")); // A341

                    // list of all the saved parameter names
                    xmlRegisterList.Add("Operational Mode");
                    // Fixed A341 parameter names; the number suffix is part of the name and must
                    // appear exactly so.
                    xmlRegisterList.Add("Decimal Point 1");
                    xmlRegisterList.Add("Display Update");
                    xmlRegisterList.Add("Sampling Time 1");
                    xmlRegisterList.Add("Input Value 1");
                    xmlRegisterList.Add("Display Value 1");
                    xmlRegisterList.Add("Analogue Format");
                    xmlRegisterList.Add("Analogue End");
                    xmlRegisterList.Add("Linearisation Mode 1");
                    // Two point names are added per index from 1 up to and including getDevMax().
                    // For example, a result of 3 adds P1(x), P1(y), P2(x), P2(y), P3(x), P3(y); a
                    // result of 0 or less adds none.
                    for (int i = 1; i <= getDevMax(); i++)
                    {
                        // The lower-case x and y here must match both exportList and the A341
                        // template.
                        xmlRegisterList.Add("P" + i + "(x)");
                        xmlRegisterList.Add("P" + i + "(y)");
                    }
                }
                else if (currentDevice == devType.devA350)
                {
                    // The A350 template is loaded from the assembly's own embedded resources, the
                    // same way as the other devices.
                    xmlOut = XDocument.Load(GetType().Module.Assembly.GetManifestResourceStream("TeldaVik.a350_clean.xml")); // A350

                    // list of all the saved parameter names
                    xmlRegisterList.Add("OPERATIONAL MODE");
                    xmlRegisterList.Add("SCALE UNITS");
                    // Both this spelling and the one on the next line are added and looked up on
                    // their own. One that has no entry in exportList only causes a console message
                    // in the loop below.
                    xmlRegisterList.Add("LINIARIZATION MODE");
                    xmlRegisterList.Add("LINEARIZATION MODE");
                    xmlRegisterList.Add("DISPLAY VALUE");
                    xmlRegisterList.Add("BASE FREQUENCY (HZ)");
                    xmlRegisterList.Add("DECIMAL POINT");
                    xmlRegisterList.Add("SAMPLING TIME (S)");
                    xmlRegisterList.Add("FOR/REV DETECTION");
                    xmlRegisterList.Add("ANALOG FORMAT");
                    xmlRegisterList.Add("ANALOG END");
                    // COLOR is looked up like any other name; the colorSelect index is also
                    // written separately into the project block.
                    xmlRegisterList.Add("COLOR");
                    // Same per-index point loop as for A341, bounded by getDevMax().
                    for (int i = 1; i <= getDevMax(); i++)
                    {
                        // Upper-case X and Y here, unlike A341 and FU252; the warning test in the
                        // loop below allows for both cases.
                        xmlRegisterList.Add("P" + i + "(X)");
                        xmlRegisterList.Add("P" + i + "(Y)");
                    }
                }
                else if (currentDevice == devType.devFU252)
                {
                    // The FU252 template has the shortest fixed name list of the four devices.
                    xmlOut = XDocument.Load(GetType().Module.Assembly.GetManifestResourceStream("TeldaVik.fu252_clean.xml")); // FU252

                    // list of all the saved parameter names
                    xmlRegisterList.Add("Linearisation Mode");
                    xmlRegisterList.Add("Teach Max A");
                    xmlRegisterList.Add("Teach Max B");
                    xmlRegisterList.Add("Analogue Mode");
                    xmlRegisterList.Add("Direction");
                    // Same per-index point loop, with lower-case x and y as for A341.
                    for (int i = 1; i <= getDevMax(); i++)
                    {
                        xmlRegisterList.Add("P" + i + "(x)");
                        xmlRegisterList.Add("P" + i + "(y)");
                    }
                }
                else if (currentDevice == devType.devFU210)
                {
                    // fu210OldSW only selects which template is loaded; both FU210 variants use
                    // the same name list below.
                    if (fu210OldSW)
                    {
                        xmlOut = XDocument.Load(GetType().Module.Assembly.GetManifestResourceStream("TeldaVik.fu210_clean.xml")); // FU210 (old sw)
                    }
                    else
                    {
                        xmlOut = XDocument.Load(GetType().Module.Assembly.GetManifestResourceStream("TeldaVik.fu210_clean_new.xml")); // FU210 (new sw)
                    }

                    // list of all the saved parameter names
                    xmlRegisterList.Add("MODE");
                    xmlRegisterList.Add("ENCODER PROPERTIES");
                    xmlRegisterList.Add("ENCODER DIRECTION");
                    // The trailing space is part of the name, and Find compares exactly, so
                    // removing it would stop this entry from being found.
                    xmlRegisterList.Add("AVERAGE FILTER 1 ");
                    // Same trailing space as the line above, kept for the same reason.
                    xmlRegisterList.Add("AVERAGE FILTER 2 ");
                    xmlRegisterList.Add("LINEARIZATION MODE");
                    xmlRegisterList.Add("FREQUENCY MODE");
                    // The "(s)" suffix is not among the suffixes that the loop's warning test
                    // excludes, so a missing entry for this name still writes the console message.
                    xmlRegisterList.Add("SAMPLING TIME 1 (s)");
                    xmlRegisterList.Add("SAMPLING TIME 2 (s)");
                    xmlRegisterList.Add("WAIT TIME 1 (s)");
                    xmlRegisterList.Add("WAIT TIME 2 (s)");
                    xmlRegisterList.Add("ANALOG FORMAT");
                    xmlRegisterList.Add("ANALOG END");
                    // Same per-index point loop, using upper-case X and Y.
                    for (int i = 1; i <= getDevMax(); i++)
                    {
                        xmlRegisterList.Add("P" + i + "(X)");
                        xmlRegisterList.Add("P" + i + "(Y)");
                    }
                }
                else 
                {
                    // Any other device type has no template, so the handler returns here and
                    // nothing is written.
                    return;
                }

                // Names are processed in list order, so each replacement works on the document as
                // left by the ones before it.
                foreach (String s in xmlRegisterList)
                {
                    // look up parameter
                    simReg val = null;
                    // List.Find returns the first entry whose regDesc equals s in an ordinal,
                    // case-sensitive comparison, or null. If exportList holds duplicate
                    // descriptions, only the first is used.
                    val = exportList.Find(x => x.regDesc == s);
                    // A name with no entry leaves that parameter as it stands in the template.
                    if (val != null)
                    {
                        // replaceParameterXML returns a document that is assigned back to xmlOut,
                        // so later replacements and the save work on whatever it returned.
                        xmlOut = replaceParameterXML(xmlOut, s, getRegisterValue(val.register, true, s));
                    }
                    else
                    {
                        // If within the P1(x) etc ... replace will not have happened - therefore a warning if not whats expected
                        if (!s.Contains("(x)") && !s.Contains("(y)") && !s.Contains("(X)") && !s.Contains("(Y)"))
                        {
                            // A missing fixed parameter only writes to the console and the export
                            // carries on. Missing point names stay silent, because the point list
                            // always runs to getDevMax() whether or not those entries exist.
                            Console.WriteLine("Replacer Error!");
                        }
                    }
                }

                // The project data is built as a small XML tree and then serialised. Every angle
                // bracket is turned into a square bracket so the whole block can sit as plain text
                // inside the template's Comment element. The operator, comment and configBox texts
                // have their angle and square brackets removed first, so user text never produces
                // square brackets that look like markup when the block is read back. For example,
                // an operator text of "a<b>[c]" is stored as "abc".
                line = new XDocument(new XElement("file",
                        new XElement("name", "TELDANO EasyLoader Project File"),
                        new XElement("date", DateTime.Now.ToString()),
                        new XElement("operator", newSavePopup.operatorText.Replace("<","").Replace(">","").Replace("[", "").Replace("]", "")),
                        new XElement("comment", newSavePopup.commentText.Replace("<", "").Replace(">", "").Replace("[", "").Replace("]", "")),
                        new XElement("devSel", dropdownDevSelect.SelectedIndex),
                        new XElement("anSel", anSelect.SelectedIndex),
                        new XElement("fmSelect", fmSelect.SelectedIndex),
                        new XElement("fmSelect2", fmSelect2.SelectedIndex),
						new XElement("a341_twoenc_check", datasetCheckbox.Checked),
                        new XElement("twoencmode", opModeBox.SelectedIndex),
                        new XElement("both", encBCheck.Checked),
                        new XElement("ipf", ipfUPDN1.Text),
                        new XElement("ipf2", ipfUPDN2.Text),
                        new XElement("customAnChk", customAnalogCheck.Checked),
                        new XElement("customAn", customAnalogVal.Text),
                        new XElement("linOn", linOn.Checked),
                        new XElement("biDir", vorzeichenOn.Checked),
                        new XElement("decPlaces", decPlaces.Value),
                        new XElement("colorSelect", colorSelect.SelectedIndex),
                        new XElement("configBox", configBox.Text.Replace("<", "").Replace(">", "").Replace("[", "").Replace("]", "")),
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
                        new XElement("q01",
                            new XElement("x", linGrid2.Rows.Count >= 1 ? linGrid2.Rows[0].Cells[1].Value : 0),
                            new XElement("y", linGrid2.Rows.Count >= 1 ? linGrid2.Rows[0].Cells[2].Value : 0)),
                        new XElement("q02",
                            new XElement("x", linGrid2.Rows.Count >= 2 ? linGrid2.Rows[1].Cells[1].Value : 0),
                            new XElement("y", linGrid2.Rows.Count >= 2 ? linGrid2.Rows[1].Cells[2].Value : 0)),
                        new XElement("q03",
                            new XElement("x", linGrid2.Rows.Count >= 3 ? linGrid2.Rows[2].Cells[1].Value : 0),
                            new XElement("y", linGrid2.Rows.Count >= 3 ? linGrid2.Rows[2].Cells[2].Value : 0)),
                        new XElement("q04",
                            new XElement("x", linGrid2.Rows.Count >= 4 ? linGrid2.Rows[3].Cells[1].Value : 0),
                            new XElement("y", linGrid2.Rows.Count >= 4 ? linGrid2.Rows[3].Cells[2].Value : 0)),
                        new XElement("q05",
                            new XElement("x", linGrid2.Rows.Count >= 5 ? linGrid2.Rows[4].Cells[1].Value : 0),
                            new XElement("y", linGrid2.Rows.Count >= 5 ? linGrid2.Rows[4].Cells[2].Value : 0)),
                        new XElement("q06",
                            new XElement("x", linGrid2.Rows.Count >= 6 ? linGrid2.Rows[5].Cells[1].Value : 0),
                            new XElement("y", linGrid2.Rows.Count >= 6 ? linGrid2.Rows[5].Cells[2].Value : 0)),
                        new XElement("q07",
                            new XElement("x", linGrid2.Rows.Count >= 7 ? linGrid2.Rows[6].Cells[1].Value : 0),
                            new XElement("y", linGrid2.Rows.Count >= 7 ? linGrid2.Rows[6].Cells[2].Value : 0)),
                        new XElement("q08",
                            new XElement("x", linGrid2.Rows.Count >= 8 ? linGrid2.Rows[7].Cells[1].Value : 0),
                            new XElement("y", linGrid2.Rows.Count >= 8 ? linGrid2.Rows[7].Cells[2].Value : 0)),
                        new XElement("q09",
                            new XElement("x", linGrid2.Rows.Count >= 9 ? linGrid2.Rows[8].Cells[1].Value : 0),
                            new XElement("y", linGrid2.Rows.Count >= 9 ? linGrid2.Rows[8].Cells[2].Value : 0)),
                        new XElement("q10",
                            new XElement("x", linGrid2.Rows.Count >= 10 ? linGrid2.Rows[9].Cells[1].Value : 0),
                            new XElement("y", linGrid2.Rows.Count >= 10 ? linGrid2.Rows[9].Cells[2].Value : 0)),
                        new XElement("q11",
                            new XElement("x", linGrid2.Rows.Count >= 11 ? linGrid2.Rows[10].Cells[1].Value : 0),
                            new XElement("y", linGrid2.Rows.Count >= 11 ? linGrid2.Rows[10].Cells[2].Value : 0)),
                        new XElement("q12",
                            new XElement("x", linGrid2.Rows.Count >= 12 ? linGrid2.Rows[11].Cells[1].Value : 0),
                            new XElement("y", linGrid2.Rows.Count >= 12 ? linGrid2.Rows[11].Cells[2].Value : 0)),
                        new XElement("q13",
                            new XElement("x", linGrid2.Rows.Count >= 13 ? linGrid2.Rows[12].Cells[1].Value : 0),
                            new XElement("y", linGrid2.Rows.Count >= 13 ? linGrid2.Rows[12].Cells[2].Value : 0)),
                        new XElement("q14",
                            new XElement("x", linGrid2.Rows.Count >= 14 ? linGrid2.Rows[13].Cells[1].Value : 0),
                            new XElement("y", linGrid2.Rows.Count >= 14 ? linGrid2.Rows[13].Cells[2].Value : 0)),
                        new XElement("q15",
                            new XElement("x", linGrid2.Rows.Count >= 15 ? linGrid2.Rows[14].Cells[1].Value : 0),
                            new XElement("y", linGrid2.Rows.Count >= 15 ? linGrid2.Rows[14].Cells[2].Value : 0)),
                        new XElement("q16",
                            new XElement("x", linGrid2.Rows.Count >= 16 ? linGrid2.Rows[15].Cells[1].Value : 0),
                            new XElement("y", linGrid2.Rows.Count >= 16 ? linGrid2.Rows[15].Cells[2].Value : 0)),
                        new XElement("q17",
                            new XElement("x", linGrid2.Rows.Count >= 17 ? linGrid2.Rows[16].Cells[1].Value : 0),
                            new XElement("y", linGrid2.Rows.Count >= 17 ? linGrid2.Rows[16].Cells[2].Value : 0)),
                        new XElement("q18",
                            new XElement("x", linGrid2.Rows.Count >= 18 ? linGrid2.Rows[17].Cells[1].Value : 0),
                            new XElement("y", linGrid2.Rows.Count >= 18 ? linGrid2.Rows[17].Cells[2].Value : 0)),
                        new XElement("q19",
                            new XElement("x", linGrid2.Rows.Count >= 19 ? linGrid2.Rows[18].Cells[1].Value : 0),
                            new XElement("y", linGrid2.Rows.Count >= 19 ? linGrid2.Rows[18].Cells[2].Value : 0)),
                        new XElement("q20",
                            new XElement("x", linGrid2.Rows.Count >= 20 ? linGrid2.Rows[19].Cells[1].Value : 0),
                            new XElement("y", linGrid2.Rows.Count >= 20 ? linGrid2.Rows[19].Cells[2].Value : 0)),
                        new XElement("q21",
                            new XElement("x", linGrid2.Rows.Count >= 21 ? linGrid2.Rows[20].Cells[1].Value : 0),
                            new XElement("y", linGrid2.Rows.Count >= 21 ? linGrid2.Rows[20].Cells[2].Value : 0)),
                        new XElement("q22",
                            new XElement("x", linGrid2.Rows.Count >= 22 ? linGrid2.Rows[21].Cells[1].Value : 0),
                            new XElement("y", linGrid2.Rows.Count >= 22 ? linGrid2.Rows[21].Cells[2].Value : 0)),
                        new XElement("q23",
                            new XElement("x", linGrid2.Rows.Count >= 23 ? linGrid2.Rows[22].Cells[1].Value : 0),
                            new XElement("y", linGrid2.Rows.Count >= 23 ? linGrid2.Rows[22].Cells[2].Value : 0)),
                        new XElement("q24",
                            new XElement("x", linGrid2.Rows.Count >= 24 ? linGrid2.Rows[23].Cells[1].Value : 0),
                            new XElement("y", linGrid2.Rows.Count >= 24 ? linGrid2.Rows[23].Cells[2].Value : 0)))).ToString().Replace("<", "[").Replace(">", "]");

                // Single throws if the template does not hold exactly one Comment under Infolist
                // under Data. Setting Value replaces that element's whole content with the
                // bracket-encoded block as a single text node.
                xmlOut.Descendants("Data").Descendants("Infolist").Elements("Comment").Single().Value = line;

                // Save writes the finished document to the chosen path, replacing any file already
                // there; I/O errors leave the handler as exceptions.
                xmlOut.Save(saveXML.FileName);
            }

            // The popup is disposed once its operator and comment texts have been read for the
            // project block, or the save dialog was cancelled.
            newSavePopup.Dispose();

        }
    }
}
