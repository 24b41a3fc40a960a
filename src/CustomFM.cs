/*
 * Dialog for the *CUSTOM* flow meter: shows qmax and k-factor, and on OK hands the parsed numbers
 * back through in_maxq and in_kfct with acctepted set. Cancel (or closing the window) leaves
 * acctepted as it was, the caller sets it to false before ShowDialog.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace TeldaVik
{
    public partial class CustomFM : Form
    {
        /* Rückgabewerte an den Aufrufer (Form1.fmSelect_SelectedIndexChanged) */
        public double in_maxq;
        public double in_kfct;
        public bool acctepted;

        public CustomFM(double maxq, double kfac)
        {
            InitializeComponent();
            acctepted = false;
            in_maxq = maxq;
            in_kfct = kfac;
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
            double q;
            double k;
            if (!parseNumber(qmaxBox.Text, out q) || !parseNumber(kfctBox.Text, out k))
            {
                /* nichts übernehmen, Dialog bleibt offen */
                MessageBox.Show("qmax and k-factor must be numbers.", this.Text);
                return;
            }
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
