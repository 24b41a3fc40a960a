namespace TeldaVik
{
    partial class DownloadAgent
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
            this.label4 = new System.Windows.Forms.Label();
            this.dev1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.pathtext = new System.Windows.Forms.TextBox();
            this.browseBtn = new System.Windows.Forms.Button();
            this.downloadBtn = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.stat = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(12, 12);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(80, 20);
            this.label4.TabIndex = 0;
            this.label4.Text = "Device:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dev1
            // 
            this.dev1.Location = new System.Drawing.Point(98, 12);
            this.dev1.Name = "dev1";
            this.dev1.Size = new System.Drawing.Size(200, 20);
            this.dev1.TabIndex = 1;
            this.dev1.Text = "...";
            this.dev1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 40);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 20);
            this.label3.TabIndex = 2;
            this.label3.Text = "Output file:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pathtext
            // 
            this.pathtext.Location = new System.Drawing.Point(98, 40);
            this.pathtext.Name = "pathtext";
            this.pathtext.ReadOnly = true;
            this.pathtext.Size = new System.Drawing.Size(272, 20);
            this.pathtext.TabIndex = 3;
            this.pathtext.TextChanged += new System.EventHandler(this.pathtext_TextChanged);
            // 
            // browseBtn
            // 
            this.browseBtn.Location = new System.Drawing.Point(376, 38);
            this.browseBtn.Name = "browseBtn";
            this.browseBtn.Size = new System.Drawing.Size(32, 23);
            this.browseBtn.TabIndex = 4;
            this.browseBtn.Text = "...";
            this.browseBtn.UseVisualStyleBackColor = true;
            this.browseBtn.Click += new System.EventHandler(this.browseBtn_Click);
            // 
            // downloadBtn
            // 
            this.downloadBtn.Location = new System.Drawing.Point(308, 70);
            this.downloadBtn.Name = "downloadBtn";
            this.downloadBtn.Size = new System.Drawing.Size(100, 23);
            this.downloadBtn.TabIndex = 5;
            this.downloadBtn.Text = "Download";
            this.downloadBtn.UseVisualStyleBackColor = true;
            this.downloadBtn.Click += new System.EventHandler(this.downloadBtn_Click);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(12, 72);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(80, 20);
            this.label6.TabIndex = 6;
            this.label6.Text = "Status:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // stat
            // 
            this.stat.Location = new System.Drawing.Point(98, 72);
            this.stat.Name = "stat";
            this.stat.Size = new System.Drawing.Size(200, 20);
            this.stat.TabIndex = 7;
            this.stat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 104);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(396, 20);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar1.TabIndex = 8;
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.AddExtension = true;
            this.saveFileDialog1.DefaultExt = "xml";
            this.saveFileDialog1.Filter = "XML files (*.xml)|*.xml";
            this.saveFileDialog1.OverwritePrompt = true;
            // 
            // DownloadAgent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(420, 136);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.stat);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.downloadBtn);
            this.Controls.Add(this.browseBtn);
            this.Controls.Add(this.pathtext);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.dev1);
            this.Controls.Add(this.label4);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DownloadAgent";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Download parameters";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label dev1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox pathtext;
        private System.Windows.Forms.Button browseBtn;
        private System.Windows.Forms.Button downloadBtn;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label stat;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
    }
}
