/*
 * Dialog for the *CUSTOM* flow meter: shows qmax and k-factor, and on OK hands the parsed numbers
 * back through in_maxq and in_kfct with accepted set. A non-number is refused and nothing is
 * taken. Cancel (or closing the window) leaves accepted as it was; the caller sets it to false
 * before ShowDialog.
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
        public bool accepted;

        public CustomFM(double maxq, double kfac)
        {
            InitializeComponent();
            qmaxBox.Text = maxq.ToString(CultureInfo.InvariantCulture);
            kfctBox.Text = kfac.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// True when the entries may be taken; CustomFMAdder checks its name here too.
        /// </summary>
        protected virtual bool entriesValid()
        {
            return true;
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // ',' und '.' werden beide als Dezimaltrenner akzeptiert
            double q, k;
            if (!double.TryParse(qmaxBox.Text.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out q) ||
                !double.TryParse(kfctBox.Text.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out k))
            {
                /* nichts übernehmen, Dialog bleibt offen */
                MessageBox.Show("qmax and k-factor must be numbers.", this.Text);
                return;
            }
            if (!entriesValid()) return;
            in_maxq = q;
            in_kfct = k;
            accepted = true;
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
