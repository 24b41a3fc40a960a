namespace TeldaVik
{
    partial class SaveCommentPopup
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveCommentPopup));
            this.comBox = new System.Windows.Forms.TextBox();
            this.saveBtnForm2 = new System.Windows.Forms.Button();
            this.opLabel = new System.Windows.Forms.Label();
            this.txtLabel = new System.Windows.Forms.Label();
            this.opBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // comBox
            // 
            this.comBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.comBox.Location = new System.Drawing.Point(81, 34);
            this.comBox.Multiline = true;
            this.comBox.Name = "comBox";
            this.comBox.Size = new System.Drawing.Size(391, 300);
            this.comBox.TabIndex = 0;
            // 
            // saveBtnForm2
            // 
            this.saveBtnForm2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.saveBtnForm2.Location = new System.Drawing.Point(359, 340);
            this.saveBtnForm2.Name = "saveBtnForm2";
            this.saveBtnForm2.Size = new System.Drawing.Size(113, 23);
            this.saveBtnForm2.TabIndex = 1;
            this.saveBtnForm2.Text = "Save";
            this.saveBtnForm2.UseVisualStyleBackColor = true;
            this.saveBtnForm2.Click += new System.EventHandler(this.saveBtnForm2_Click);
            // 
            // opLabel
            // 
            this.opLabel.Location = new System.Drawing.Point(9, 7);
            this.opLabel.Name = "opLabel";
            this.opLabel.Size = new System.Drawing.Size(66, 17);
            this.opLabel.TabIndex = 2;
            this.opLabel.Text = "Operator:";
            this.opLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLabel
            // 
            this.txtLabel.Location = new System.Drawing.Point(6, 32);
            this.txtLabel.Name = "txtLabel";
            this.txtLabel.Size = new System.Drawing.Size(69, 16);
            this.txtLabel.TabIndex = 3;
            this.txtLabel.Text = "Comment:";
            this.txtLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // opBox
            // 
            this.opBox.Location = new System.Drawing.Point(81, 6);
            this.opBox.Name = "opBox";
            this.opBox.Size = new System.Drawing.Size(391, 20);
            this.opBox.TabIndex = 4;
            // 
            // SaveCommentPopup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(484, 372);
            this.Controls.Add(this.opBox);
            this.Controls.Add(this.txtLabel);
            this.Controls.Add(this.opLabel);
            this.Controls.Add(this.saveBtnForm2);
            this.Controls.Add(this.comBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(500, 1000);
            this.MinimumSize = new System.Drawing.Size(500, 400);
            this.Name = "SaveCommentPopup";
            this.Text = "XML-Properties";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SaveCommentPopup_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox comBox;
        private System.Windows.Forms.Button saveBtnForm2;
        private System.Windows.Forms.Label opLabel;
        private System.Windows.Forms.Label txtLabel;
        private System.Windows.Forms.TextBox opBox;
    }
}
