namespace TeldaVik
{
    partial class CustomFMAdder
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
            this.nameLabel = new System.Windows.Forms.Label();
            this.nameBox = new System.Windows.Forms.TextBox();
            this.qmaxLabel = new System.Windows.Forms.Label();
            this.qmaxBox = new System.Windows.Forms.TextBox();
            this.kfctLabel = new System.Windows.Forms.Label();
            this.kfctBox = new System.Windows.Forms.TextBox();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.Location = new System.Drawing.Point(12, 12);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(90, 20);
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "Name:";
            this.nameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nameBox
            // 
            this.nameBox.Location = new System.Drawing.Point(108, 12);
            this.nameBox.Name = "nameBox";
            this.nameBox.Size = new System.Drawing.Size(160, 20);
            this.nameBox.TabIndex = 1;
            // 
            // qmaxLabel
            // 
            this.qmaxLabel.Location = new System.Drawing.Point(12, 40);
            this.qmaxLabel.Name = "qmaxLabel";
            this.qmaxLabel.Size = new System.Drawing.Size(90, 20);
            this.qmaxLabel.TabIndex = 2;
            this.qmaxLabel.Text = "qmax:";
            this.qmaxLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // qmaxBox
            // 
            this.qmaxBox.Location = new System.Drawing.Point(108, 40);
            this.qmaxBox.Name = "qmaxBox";
            this.qmaxBox.Size = new System.Drawing.Size(160, 20);
            this.qmaxBox.TabIndex = 3;
            // 
            // kfctLabel
            // 
            this.kfctLabel.Location = new System.Drawing.Point(12, 68);
            this.kfctLabel.Name = "kfctLabel";
            this.kfctLabel.Size = new System.Drawing.Size(90, 20);
            this.kfctLabel.TabIndex = 4;
            this.kfctLabel.Text = "k-factor:";
            this.kfctLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // kfctBox
            // 
            this.kfctBox.Location = new System.Drawing.Point(108, 68);
            this.kfctBox.Name = "kfctBox";
            this.kfctBox.Size = new System.Drawing.Size(160, 20);
            this.kfctBox.TabIndex = 5;
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(108, 102);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 6;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.Location = new System.Drawing.Point(193, 102);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 7;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // CustomFMAdder
            // 
            this.AcceptButton = this.okBtn;
            this.CancelButton = this.cancelBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(284, 137);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.kfctBox);
            this.Controls.Add(this.kfctLabel);
            this.Controls.Add(this.qmaxBox);
            this.Controls.Add(this.qmaxLabel);
            this.Controls.Add(this.nameBox);
            this.Controls.Add(this.nameLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomFMAdder";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add flow meter definition";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.TextBox nameBox;
        private System.Windows.Forms.Label qmaxLabel;
        private System.Windows.Forms.TextBox qmaxBox;
        private System.Windows.Forms.Label kfctLabel;
        private System.Windows.Forms.TextBox kfctBox;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
    }
}
