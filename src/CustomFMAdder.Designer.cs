namespace TeldaVik
{
    partial class CustomFMAdder
    {
        /// <summary>
        /// Adds the name row above the fields of CustomFM and moves those down by one row.
        /// </summary>
        private void InitializeComponent()
        {
            this.nameLabel = new System.Windows.Forms.Label();
            this.nameBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            foreach (System.Windows.Forms.Control c in this.Controls)
            {
                c.Top += 28;
            }
            // 
            // nameLabel
            // 
            this.nameLabel.Location = new System.Drawing.Point(12, 12);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(90, 20);
            this.nameLabel.Text = "name:";
            this.nameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nameBox
            // 
            this.nameBox.Location = new System.Drawing.Point(108, 12);
            this.nameBox.Name = "nameBox";
            this.nameBox.Size = new System.Drawing.Size(160, 20);
            this.nameBox.TabIndex = 0;
            // 
            // CustomFMAdder
            // 
            this.ClientSize = new System.Drawing.Size(284, 137);
            this.Controls.Add(this.nameBox);
            this.Controls.Add(this.nameLabel);
            this.Name = "CustomFMAdder";
            this.Text = "Add flow meter definition";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.TextBox nameBox;
    }
}
