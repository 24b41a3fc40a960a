/*
 * Dialog for a new flow meter definition: CustomFM with a name above qmax and k-factor. On OK the
 * name is handed back through in_name as well; the caller appends "name;qmax;kFactor" to the flow
 * meter file, so an empty name or one holding ';' is refused.
 */
using System.Windows.Forms;

namespace TeldaVik
{
    public partial class CustomFMAdder : CustomFM
    {
        /* Rückgabewert an den Aufrufer (Form1.addFlowmeterDefinitionToolStripMenuItem_Click) */
        public string in_name;

        public CustomFMAdder(string name, double maxq, double kfac) : base(maxq, kfac)
        {
            InitializeComponent();
            nameBox.Text = name;
        }

        protected override bool entriesValid()
        {
            in_name = nameBox.Text.Trim();
            if (in_name == "" || in_name.Contains(";"))
            {
                MessageBox.Show("Please enter a name (without ';').", this.Text);
                return false;
            }
            return true;
        }
    }
}
