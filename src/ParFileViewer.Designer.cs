namespace TeldaVik
{
    partial class ParFileViewer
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParFileViewer));
            this.parView = new System.Windows.Forms.DataGridView();
            this.Index = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Category = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Register = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Value = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.openedFile = new System.Windows.Forms.Label();
            this.droplabel = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.parView)).BeginInit();
            this.SuspendLayout();
            // 
            // parView
            // 
            this.parView.AllowUserToAddRows = false;
            this.parView.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.parView, "parView");
            this.parView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.parView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.parView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.parView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Index,
            this.Category,
            this.Register,
            this.Value});
            this.parView.Name = "parView";
            this.parView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            // 
            // Index
            // 
            resources.ApplyResources(this.Index, "Index");
            this.Index.Name = "Index";
            // 
            // Category
            // 
            resources.ApplyResources(this.Category, "Category");
            this.Category.Name = "Category";
            // 
            // Register
            // 
            resources.ApplyResources(this.Register, "Register");
            this.Register.Name = "Register";
            // 
            // Value
            // 
            resources.ApplyResources(this.Value, "Value");
            this.Value.Name = "Value";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // openedFile
            // 
            resources.ApplyResources(this.openedFile, "openedFile");
            this.openedFile.BackColor = System.Drawing.SystemColors.ControlLight;
            this.openedFile.Name = "openedFile";
            // 
            // droplabel
            // 
            this.droplabel.BackColor = System.Drawing.SystemColors.ButtonShadow;
            resources.ApplyResources(this.droplabel, "droplabel");
            this.droplabel.Name = "droplabel";
            this.droplabel.Click += new System.EventHandler(this.droplabel_Click);
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            // 
            // ParFileViewer
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.droplabel);
            this.Controls.Add(this.openedFile);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.parView);
            this.DoubleBuffered = true;
            this.Name = "ParFileViewer";
            this.Shown += new System.EventHandler(this.ParFileViewer_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.parView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView parView;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label openedFile;
        private System.Windows.Forms.DataGridViewTextBoxColumn Index;
        private System.Windows.Forms.DataGridViewTextBoxColumn Category;
        private System.Windows.Forms.DataGridViewTextBoxColumn Register;
        private System.Windows.Forms.DataGridViewTextBoxColumn Value;
        private System.Windows.Forms.Label droplabel;
        private System.Windows.Forms.TextBox textBox1;
    }
}
