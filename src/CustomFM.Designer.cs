namespace TeldaVik
{
    partial class CustomFM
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
            this.qmaxLabel = new System.Windows.Forms.Label();
            this.qmaxBox = new System.Windows.Forms.TextBox();
            this.kfctLabel = new System.Windows.Forms.Label();
            this.kfctBox = new System.Windows.Forms.TextBox();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // qmaxLabel
            // 
            this.qmaxLabel.Location = new System.Drawing.Point(12, 12);
            this.qmaxLabel.Name = "qmaxLabel";
            this.qmaxLabel.Size = new System.Drawing.Size(90, 20);
            this.qmaxLabel.TabIndex = 0;
            this.qmaxLabel.Text = "qmax:";
            this.qmaxLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // qmaxBox
            // 
            this.qmaxBox.Location = new System.Drawing.Point(108, 12);
            this.qmaxBox.Name = "qmaxBox";
            this.qmaxBox.Size = new System.Drawing.Size(160, 20);
            this.qmaxBox.TabIndex = 1;
            // 
            // kfctLabel
            // 
            this.kfctLabel.Location = new System.Drawing.Point(12, 40);
            this.kfctLabel.Name = "kfctLabel";
            this.kfctLabel.Size = new System.Drawing.Size(90, 20);
            this.kfctLabel.TabIndex = 2;
            this.kfctLabel.Text = "k-factor:";
            this.kfctLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // kfctBox
            // 
            this.kfctBox.Location = new System.Drawing.Point(108, 40);
            this.kfctBox.Name = "kfctBox";
            this.kfctBox.Size = new System.Drawing.Size(160, 20);
            this.kfctBox.TabIndex = 3;
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(108, 74);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 4;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.Location = new System.Drawing.Point(193, 74);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 5;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // CustomFM
            // 
            this.AcceptButton = this.okBtn;
            this.CancelButton = this.cancelBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(284, 109);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.kfctBox);
            this.Controls.Add(this.kfctLabel);
            this.Controls.Add(this.qmaxBox);
            this.Controls.Add(this.qmaxLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomFM";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Custom flow meter";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label qmaxLabel;
        private System.Windows.Forms.TextBox qmaxBox;
        private System.Windows.Forms.Label kfctLabel;
        private System.Windows.Forms.TextBox kfctBox;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
    }
}
