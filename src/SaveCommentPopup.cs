/*
 * Dialog that collects an operator name and a comment for saving. Save copies both texts into
 * properties, sets FormResult to "ok" and DialogResult to OK, while closing with Cancel sets
 * FormResult to "cancel". Callers read the properties after the dialog closes.
 */
using Microsoft.Win32;
using System;
using System.Runtime.Remoting.Contexts;
using System.Windows.Forms;

namespace TeldaVik
{
    public partial class SaveCommentPopup : Form
    {
        public SaveCommentPopup()
        {
            InitializeComponent();
            opBox.Clear();
            comBox.Clear();
        }

        private void saveBtnForm2_Click(object sender, EventArgs e)
        {
            operatorText = opBox.Text;
            commentText = comBox.Text;
            FormResult = "ok";
            this.DialogResult = DialogResult.OK;
            Close();
        }

        public string operatorText { get; set; }

        public string commentText { get; set; }

        public string FormResult { get; set; }

        private void SaveCommentPopup_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.Cancel)
                FormResult = "cancel";
        }
    }
}
