/*
 * Dialog for a new flow meter definition: name, qmax and k-factor. On OK the values are handed back
 * through in_name, in_maxq and in_kfct with acctepted set; the caller appends them to the flow meter
 * file as a "name;qmax;kFactor" line, so the name must not be empty and must not hold ';' or a line
 * break. Cancel (or closing the window) leaves acctepted as it was.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace TeldaVik
{
    public partial class CustomFMAdder : Form
    {
        /* Rückgabewerte an den Aufrufer (Form1.addFlowmeterDefinitionToolStripMenuItem_Click) */
        public string in_name;
        public double in_maxq;
        public double in_kfct;
        public bool acctepted;

        public CustomFMAdder(string name, double maxq, double kfac)
        {
            InitializeComponent();
            acctepted = false;
            in_name = name;
            in_maxq = maxq;
            in_kfct = kfac;
            nameBox.Text = name ?? "";
            qmaxBox.Text = maxq.ToString(CultureInfo.InvariantCulture);
            kfctBox.Text = kfac.ToString(CultureInfo.InvariantCulture);
        }

        /* ',' und '.' werden beide als Dezimaltrenner akzeptiert */
        private static bool parseNumber(string text, out double value)
        {
            value = 0d;
            if (text == null)
            {
                return false;
            }
            string t = text.Trim().Replace(",", ".");
            if (!double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return false;
            }
            // "NaN" and "Infinity" parse in the invariant culture but are no usable numbers.
            return !(double.IsNaN(value) || double.IsInfinity(value));
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            string n = (nameBox.Text ?? "").Trim();
            if (n == "" || n.IndexOfAny(new char[] { ';', '\r', '\n' }) >= 0)
            {
                /* der Name landet in einer "name;qmax;kFactor" Zeile */
                MessageBox.Show("Please enter a name (without ';').", this.Text);
                return;
            }
            double q;
            double k;
            if (!parseNumber(qmaxBox.Text, out q) || !parseNumber(kfctBox.Text, out k))
            {
                /* nichts übernehmen, Dialog bleibt offen */
                MessageBox.Show("qmax and k-factor must be numbers.", this.Text);
                return;
            }
            in_name = n;
            in_maxq = q;
            in_kfct = k;
            acctepted = true;
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
