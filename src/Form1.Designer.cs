namespace TeldaVik
{
    partial class Form1
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.dateiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.öffnenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.speichernUnterxmlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.experimentalExportSpecialXMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToOS60xmlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uploadOS60xmlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.parFileViewerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.registervseprjFileExtensionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addFlowmeterDefinitionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetConnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.oldFirmwareToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.applySettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveEEPROMToolstrip = new System.Windows.Forms.ToolStripMenuItem();
            this.connPanel = new System.Windows.Forms.Panel();
            this.portLabel = new System.Windows.Forms.Label();
            this.portNumberComboBox = new System.Windows.Forms.ComboBox();
            this.connect_Btn = new System.Windows.Forms.Button();
            this.getDataButton = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.gifBox = new System.Windows.Forms.PictureBox();
            this.liveGroup = new System.Windows.Forms.GroupBox();
            this.liveCheck = new System.Windows.Forms.CheckBox();
            this.liveLabelDesc = new System.Windows.Forms.Label();
            this.liveLeft = new System.Windows.Forms.ProgressBar();
            this.liveRight = new System.Windows.Forms.ProgressBar();
            this.liveLabelLeft = new System.Windows.Forms.Label();
            this.liveLabelMid = new System.Windows.Forms.Label();
            this.liveLabelRight = new System.Windows.Forms.Label();
            this.liveLabelVal = new System.Windows.Forms.Label();
            this.liveLabelDesc2 = new System.Windows.Forms.Label();
            this.liveLeft2 = new System.Windows.Forms.ProgressBar();
            this.liveRight2 = new System.Windows.Forms.ProgressBar();
            this.liveLabelLeft2 = new System.Windows.Forms.Label();
            this.liveLabelMid2 = new System.Windows.Forms.Label();
            this.liveLabelRight2 = new System.Windows.Forms.Label();
            this.liveLabelVal2 = new System.Windows.Forms.Label();
            this.tabView = new System.Windows.Forms.TabControl();
            this.tab_settings = new System.Windows.Forms.TabPage();
            this.devLabel = new System.Windows.Forms.Label();
            this.dropdownDevSelect = new System.Windows.Forms.ComboBox();
            this.anLabel = new System.Windows.Forms.Label();
            this.anSelect = new System.Windows.Forms.ComboBox();
            this.fmLabel = new System.Windows.Forms.Label();
            this.fmSelect = new System.Windows.Forms.ComboBox();
            this.ipfLabel = new System.Windows.Forms.Label();
            this.ipfUPDN1 = new System.Windows.Forms.NumericUpDown();
            this.customAnalogCheck = new System.Windows.Forms.CheckBox();
            this.customAnalogLabel = new System.Windows.Forms.Label();
            this.customAnalogVal = new System.Windows.Forms.TextBox();
            this.vorzeichenOn = new System.Windows.Forms.CheckBox();
            this.linOn = new System.Windows.Forms.CheckBox();
            this.decLabel = new System.Windows.Forms.Label();
            this.decPlaces = new System.Windows.Forms.TrackBar();
            this.decCount = new System.Windows.Forms.Label();
            this.colorLabel = new System.Windows.Forms.Label();
            this.colorSelect = new System.Windows.Forms.ComboBox();
            this.chk_onechannel = new System.Windows.Forms.CheckBox();
            this.datasetCheckbox = new System.Windows.Forms.CheckBox();
            this.encBCheck = new System.Windows.Forms.CheckBox();
            this.fmLabel2 = new System.Windows.Forms.Label();
            this.fmSelect2 = new System.Windows.Forms.ComboBox();
            this.ipfLabel2 = new System.Windows.Forms.Label();
            this.ipfUPDN2 = new System.Windows.Forms.NumericUpDown();
            this.opModeLabel = new System.Windows.Forms.Label();
            this.opModeBox = new System.Windows.Forms.ComboBox();
            this.warningPanel = new System.Windows.Forms.Panel();
            this.warningLabel = new System.Windows.Forms.Label();
            this.datasheetLink = new System.Windows.Forms.LinkLabel();
            this.registerExt = new System.Windows.Forms.Button();
            this.panel_A341 = new TeldaVik.Panel_A341();
            this.panel_A350 = new TeldaVik.Panel_A350();
            this.a350_newDisplay = new System.Windows.Forms.Label();
            this.configLabel = new System.Windows.Forms.Label();
            this.configBox = new System.Windows.Forms.TextBox();
            this.xmlInfoLabel = new System.Windows.Forms.Label();
            this.xmlInfoBox = new System.Windows.Forms.TextBox();
            this.testLabel = new System.Windows.Forms.Label();
            this.testset_cmd = new System.Windows.Forms.TextBox();
            this.testset_answer = new System.Windows.Forms.TextBox();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.tab_lin = new System.Windows.Forms.TabPage();
            this.linGrid = new System.Windows.Forms.DataGridView();
            this.linColNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.linColFlow = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.linColFreq = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.linColQ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.linToolStrip = new System.Windows.Forms.ToolStrip();
            this.addbtn = new System.Windows.Forms.ToolStripButton();
            this.trimtable = new System.Windows.Forms.ToolStripButton();
            this.restorerows = new System.Windows.Forms.ToolStripButton();
            this.clearlin = new System.Windows.Forms.ToolStripButton();
            this.linQuadMode1 = new System.Windows.Forms.ToolStripComboBox();
            this.tab_lin2 = new System.Windows.Forms.TabPage();
            this.linGrid2 = new System.Windows.Forms.DataGridView();
            this.lin2ColNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lin2ColFlow = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lin2ColFreq = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lin2ColQ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.linToolStrip2 = new System.Windows.Forms.ToolStrip();
            this.addbtn2 = new System.Windows.Forms.ToolStripButton();
            this.trimtable2 = new System.Windows.Forms.ToolStripButton();
            this.restorerows2 = new System.Windows.Forms.ToolStripButton();
            this.clearlin2 = new System.Windows.Forms.ToolStripButton();
            this.tab_register = new System.Windows.Forms.TabPage();
            this.editGrid = new System.Windows.Forms.DataGridView();
            this.colCategory = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tab_current = new System.Windows.Forms.TabPage();
            this.conf_display = new System.Windows.Forms.DataGridView();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.applyTimer = new System.Windows.Forms.Timer(this.components);
            this.eepromTimer = new System.Windows.Forms.Timer(this.components);
            this.liveTimer = new System.Windows.Forms.Timer(this.components);
            this.openPrj = new System.Windows.Forms.OpenFileDialog();
            this.savePrj = new System.Windows.Forms.SaveFileDialog();
            this.saveXML = new System.Windows.Forms.SaveFileDialog();
            this.menuStrip1.SuspendLayout();
            this.connPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gifBox)).BeginInit();
            this.liveGroup.SuspendLayout();
            this.tabView.SuspendLayout();
            this.tab_settings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ipfUPDN1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.decPlaces)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ipfUPDN2)).BeginInit();
            this.warningPanel.SuspendLayout();
            this.panel_A350.SuspendLayout();
            this.tab_lin.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.linGrid)).BeginInit();
            this.linToolStrip.SuspendLayout();
            this.tab_lin2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.linGrid2)).BeginInit();
            this.linToolStrip2.SuspendLayout();
            this.tab_register.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.editGrid)).BeginInit();
            this.tab_current.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.conf_display)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dateiToolStripMenuItem,
            this.deviceToolStripMenuItem,
            this.applySettingsToolStripMenuItem,
            this.saveEEPROMToolstrip});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(984, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // dateiToolStripMenuItem
            // 
            this.dateiToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.öffnenToolStripMenuItem,
            this.speichernUnterxmlToolStripMenuItem,
            this.experimentalExportSpecialXMLToolStripMenuItem,
            this.exportToOS60xmlToolStripMenuItem,
            this.uploadOS60xmlToolStripMenuItem,
            this.parFileViewerToolStripMenuItem,
            this.registervseprjFileExtensionToolStripMenuItem,
            this.addFlowmeterDefinitionToolStripMenuItem,
            this.closeToolStripMenuItem});
            this.dateiToolStripMenuItem.Name = "dateiToolStripMenuItem";
            this.dateiToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.dateiToolStripMenuItem.Text = "File";
            // 
            // öffnenToolStripMenuItem
            // 
            this.öffnenToolStripMenuItem.Name = "öffnenToolStripMenuItem";
            this.öffnenToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.öffnenToolStripMenuItem.Text = "open...";
            this.öffnenToolStripMenuItem.Click += new System.EventHandler(this.öffnenToolStripMenuItem_Click);
            // 
            // speichernUnterxmlToolStripMenuItem
            // 
            this.speichernUnterxmlToolStripMenuItem.Name = "speichernUnterxmlToolStripMenuItem";
            this.speichernUnterxmlToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.speichernUnterxmlToolStripMenuItem.Text = "save as...";
            this.speichernUnterxmlToolStripMenuItem.Click += new System.EventHandler(this.speichernUnterxmlToolStripMenuItem_Click);
            // 
            // experimentalExportSpecialXMLToolStripMenuItem
            // 
            this.experimentalExportSpecialXMLToolStripMenuItem.Name = "experimentalExportSpecialXMLToolStripMenuItem";
            this.experimentalExportSpecialXMLToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.experimentalExportSpecialXMLToolStripMenuItem.Text = "export special XML (experimental)";
            this.experimentalExportSpecialXMLToolStripMenuItem.Click += new System.EventHandler(this.experimentalExportSpecialXMLToolStripMenuItem_Click);
            // 
            // exportToOS60xmlToolStripMenuItem
            // 
            this.exportToOS60xmlToolStripMenuItem.Name = "exportToOS60xmlToolStripMenuItem";
            this.exportToOS60xmlToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.exportToOS60xmlToolStripMenuItem.Text = "export to OS60 xml";
            this.exportToOS60xmlToolStripMenuItem.Click += new System.EventHandler(this.exportToOS60xmlToolStripMenuItem_Click);
            // 
            // uploadOS60xmlToolStripMenuItem
            // 
            this.uploadOS60xmlToolStripMenuItem.Name = "uploadOS60xmlToolStripMenuItem";
            this.uploadOS60xmlToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.uploadOS60xmlToolStripMenuItem.Text = "upload OS60 xml";
            this.uploadOS60xmlToolStripMenuItem.Click += new System.EventHandler(this.uploadOS60xmlToolStripMenuItem_Click);
            // 
            // parFileViewerToolStripMenuItem
            // 
            this.parFileViewerToolStripMenuItem.Name = "parFileViewerToolStripMenuItem";
            this.parFileViewerToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.parFileViewerToolStripMenuItem.Text = "parameter file viewer";
            this.parFileViewerToolStripMenuItem.Click += new System.EventHandler(this.parFileViewerToolStripMenuItem_Click);
            // 
            // registervseprjFileExtensionToolStripMenuItem
            // 
            this.registervseprjFileExtensionToolStripMenuItem.Name = "registervseprjFileExtensionToolStripMenuItem";
            this.registervseprjFileExtensionToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.registervseprjFileExtensionToolStripMenuItem.Text = "register .vseprj file extension";
            this.registervseprjFileExtensionToolStripMenuItem.Click += new System.EventHandler(this.registervseprjFileExtensionToolStripMenuItem_Click);
            // 
            // addFlowmeterDefinitionToolStripMenuItem
            // 
            this.addFlowmeterDefinitionToolStripMenuItem.Name = "addFlowmeterDefinitionToolStripMenuItem";
            this.addFlowmeterDefinitionToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.addFlowmeterDefinitionToolStripMenuItem.Text = "add flow meter definition";
            this.addFlowmeterDefinitionToolStripMenuItem.Click += new System.EventHandler(this.addFlowmeterDefinitionToolStripMenuItem_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.closeToolStripMenuItem.Text = "close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // deviceToolStripMenuItem
            // 
            this.deviceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadDataToolStripMenuItem,
            this.resetConnToolStripMenuItem,
            this.oldFirmwareToolStripMenuItem});
            this.deviceToolStripMenuItem.Name = "deviceToolStripMenuItem";
            this.deviceToolStripMenuItem.Size = new System.Drawing.Size(54, 20);
            this.deviceToolStripMenuItem.Text = global::TeldaVik.Properties.Resources.dev;
            // 
            // loadDataToolStripMenuItem
            // 
            this.loadDataToolStripMenuItem.Name = "loadDataToolStripMenuItem";
            this.loadDataToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.loadDataToolStripMenuItem.Text = "load data";
            this.loadDataToolStripMenuItem.Click += new System.EventHandler(this.loadDataToolStripMenuItem_Click);
            // 
            // resetConnToolStripMenuItem
            // 
            this.resetConnToolStripMenuItem.Name = "resetConnToolStripMenuItem";
            this.resetConnToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.resetConnToolStripMenuItem.Text = "reset connection";
            this.resetConnToolStripMenuItem.Click += new System.EventHandler(this.resetConnToolStripMenuItem_Click);
            // 
            // oldFirmwareToolStripMenuItem
            // 
            this.oldFirmwareToolStripMenuItem.Name = "oldFirmwareToolStripMenuItem";
            this.oldFirmwareToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.oldFirmwareToolStripMenuItem.Text = "old firmware";
            this.oldFirmwareToolStripMenuItem.Visible = false;
            // 
            // applySettingsToolStripMenuItem
            // 
            this.applySettingsToolStripMenuItem.Enabled = false;
            this.applySettingsToolStripMenuItem.Name = "applySettingsToolStripMenuItem";
            this.applySettingsToolStripMenuItem.Size = new System.Drawing.Size(93, 20);
            this.applySettingsToolStripMenuItem.Text = "apply settings";
            this.applySettingsToolStripMenuItem.Click += new System.EventHandler(this.applySettingsToolStripMenuItem_Click);
            // 
            // saveEEPROMToolstrip
            // 
            this.saveEEPROMToolstrip.Enabled = false;
            this.saveEEPROMToolstrip.Name = "saveEEPROMToolstrip";
            this.saveEEPROMToolstrip.Size = new System.Drawing.Size(98, 20);
            this.saveEEPROMToolstrip.Text = "save to EEPROM";
            this.saveEEPROMToolstrip.Click += new System.EventHandler(this.saveEEPROMToolstrip_Click);
            // 
            // connPanel
            // 
            this.connPanel.AutoScroll = true;
            this.connPanel.Controls.Add(this.portLabel);
            this.connPanel.Controls.Add(this.portNumberComboBox);
            this.connPanel.Controls.Add(this.connect_Btn);
            this.connPanel.Controls.Add(this.getDataButton);
            this.connPanel.Controls.Add(this.progressBar);
            this.connPanel.Controls.Add(this.gifBox);
            this.connPanel.Controls.Add(this.liveGroup);
            this.connPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.connPanel.Location = new System.Drawing.Point(0, 24);
            this.connPanel.Name = "connPanel";
            this.connPanel.Size = new System.Drawing.Size(220, 637);
            this.connPanel.TabIndex = 1;
            // 
            // portLabel
            // 
            this.portLabel.AutoSize = true;
            this.portLabel.Location = new System.Drawing.Point(10, 10);
            this.portLabel.Name = "portLabel";
            this.portLabel.Size = new System.Drawing.Size(52, 13);
            this.portLabel.TabIndex = 0;
            this.portLabel.Text = "COM port";
            // 
            // portNumberComboBox
            // 
            this.portNumberComboBox.FormattingEnabled = true;
            this.portNumberComboBox.Items.AddRange(new object[] {
            "(auto)"});
            this.portNumberComboBox.Location = new System.Drawing.Point(10, 28);
            this.portNumberComboBox.Name = "portNumberComboBox";
            this.portNumberComboBox.Size = new System.Drawing.Size(200, 21);
            this.portNumberComboBox.TabIndex = 1;
            this.portNumberComboBox.Text = "(auto)";
            this.portNumberComboBox.DropDown += new System.EventHandler(this.portNumberComboBox_DropDown);
            // 
            // connect_Btn
            // 
            this.connect_Btn.Location = new System.Drawing.Point(10, 56);
            this.connect_Btn.Name = "connect_Btn";
            this.connect_Btn.Size = new System.Drawing.Size(200, 28);
            this.connect_Btn.TabIndex = 2;
            this.connect_Btn.Text = global::TeldaVik.Properties.Resources.conn;
            this.connect_Btn.UseVisualStyleBackColor = true;
            this.connect_Btn.Click += new System.EventHandler(this.connect_Btn_Click);
            // 
            // getDataButton
            // 
            this.getDataButton.Enabled = false;
            this.getDataButton.Location = new System.Drawing.Point(10, 90);
            this.getDataButton.Name = "getDataButton";
            this.getDataButton.Size = new System.Drawing.Size(200, 28);
            this.getDataButton.TabIndex = 3;
            this.getDataButton.Text = "read data";
            this.getDataButton.UseVisualStyleBackColor = true;
            this.getDataButton.Click += new System.EventHandler(this.getDataButton_Click);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(10, 126);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(160, 20);
            this.progressBar.TabIndex = 4;
            // 
            // gifBox
            // 
            this.gifBox.Image = global::TeldaVik.Properties.Resources.loading_white2;
            this.gifBox.Location = new System.Drawing.Point(178, 122);
            this.gifBox.Name = "gifBox";
            this.gifBox.Size = new System.Drawing.Size(28, 28);
            this.gifBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.gifBox.TabIndex = 5;
            this.gifBox.TabStop = false;
            this.gifBox.Visible = false;
            // 
            // liveGroup
            // 
            this.liveGroup.Controls.Add(this.liveCheck);
            this.liveGroup.Controls.Add(this.liveLabelDesc);
            this.liveGroup.Controls.Add(this.liveLeft);
            this.liveGroup.Controls.Add(this.liveRight);
            this.liveGroup.Controls.Add(this.liveLabelLeft);
            this.liveGroup.Controls.Add(this.liveLabelMid);
            this.liveGroup.Controls.Add(this.liveLabelRight);
            this.liveGroup.Controls.Add(this.liveLabelVal);
            this.liveGroup.Controls.Add(this.liveLabelDesc2);
            this.liveGroup.Controls.Add(this.liveLeft2);
            this.liveGroup.Controls.Add(this.liveRight2);
            this.liveGroup.Controls.Add(this.liveLabelLeft2);
            this.liveGroup.Controls.Add(this.liveLabelMid2);
            this.liveGroup.Controls.Add(this.liveLabelRight2);
            this.liveGroup.Controls.Add(this.liveLabelVal2);
            this.liveGroup.Location = new System.Drawing.Point(10, 160);
            this.liveGroup.Name = "liveGroup";
            this.liveGroup.Size = new System.Drawing.Size(200, 21);
            this.liveGroup.TabIndex = 6;
            this.liveGroup.TabStop = false;
            this.liveGroup.Visible = false;
            // 
            // liveCheck
            // 
            this.liveCheck.AutoSize = true;
            this.liveCheck.Location = new System.Drawing.Point(8, 2);
            this.liveCheck.Name = "liveCheck";
            this.liveCheck.Size = new System.Drawing.Size(70, 17);
            this.liveCheck.TabIndex = 0;
            this.liveCheck.Text = "live view";
            this.liveCheck.UseVisualStyleBackColor = true;
            this.liveCheck.Visible = false;
            this.liveCheck.CheckedChanged += new System.EventHandler(this.liveCheck_CheckedChanged);
            // 
            // liveLabelDesc
            // 
            this.liveLabelDesc.Location = new System.Drawing.Point(6, 26);
            this.liveLabelDesc.Name = "liveLabelDesc";
            this.liveLabelDesc.Size = new System.Drawing.Size(188, 15);
            this.liveLabelDesc.TabIndex = 1;
            this.liveLabelDesc.Text = "flow rate";
            // 
            // liveLeft
            // 
            this.liveLeft.Location = new System.Drawing.Point(6, 44);
            this.liveLeft.Name = "liveLeft";
            this.liveLeft.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.liveLeft.RightToLeftLayout = true;
            this.liveLeft.Size = new System.Drawing.Size(94, 20);
            this.liveLeft.TabIndex = 2;
            // 
            // liveRight
            // 
            this.liveRight.Location = new System.Drawing.Point(100, 44);
            this.liveRight.Name = "liveRight";
            this.liveRight.Size = new System.Drawing.Size(94, 20);
            this.liveRight.TabIndex = 3;
            // 
            // liveLabelLeft
            // 
            this.liveLabelLeft.Location = new System.Drawing.Point(6, 67);
            this.liveLabelLeft.Name = "liveLabelLeft";
            this.liveLabelLeft.Size = new System.Drawing.Size(60, 15);
            this.liveLabelLeft.TabIndex = 4;
            this.liveLabelLeft.Text = "-0.0";
            this.liveLabelLeft.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // liveLabelMid
            // 
            this.liveLabelMid.Location = new System.Drawing.Point(66, 67);
            this.liveLabelMid.Name = "liveLabelMid";
            this.liveLabelMid.Size = new System.Drawing.Size(68, 15);
            this.liveLabelMid.TabIndex = 5;
            this.liveLabelMid.Text = "l/min";
            this.liveLabelMid.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // liveLabelRight
            // 
            this.liveLabelRight.Location = new System.Drawing.Point(134, 67);
            this.liveLabelRight.Name = "liveLabelRight";
            this.liveLabelRight.Size = new System.Drawing.Size(60, 15);
            this.liveLabelRight.TabIndex = 6;
            this.liveLabelRight.Text = "0.0";
            this.liveLabelRight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // liveLabelVal
            // 
            this.liveLabelVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.liveLabelVal.Location = new System.Drawing.Point(6, 85);
            this.liveLabelVal.Name = "liveLabelVal";
            this.liveLabelVal.Size = new System.Drawing.Size(188, 24);
            this.liveLabelVal.TabIndex = 7;
            this.liveLabelVal.Text = "0.000";
            this.liveLabelVal.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // liveLabelDesc2
            // 
            this.liveLabelDesc2.Location = new System.Drawing.Point(6, 124);
            this.liveLabelDesc2.Name = "liveLabelDesc2";
            this.liveLabelDesc2.Size = new System.Drawing.Size(188, 15);
            this.liveLabelDesc2.TabIndex = 8;
            this.liveLabelDesc2.Text = "analog value";
            // 
            // liveLeft2
            // 
            this.liveLeft2.Location = new System.Drawing.Point(6, 142);
            this.liveLeft2.Name = "liveLeft2";
            this.liveLeft2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.liveLeft2.RightToLeftLayout = true;
            this.liveLeft2.Size = new System.Drawing.Size(94, 20);
            this.liveLeft2.TabIndex = 9;
            // 
            // liveRight2
            // 
            this.liveRight2.Location = new System.Drawing.Point(100, 142);
            this.liveRight2.Name = "liveRight2";
            this.liveRight2.Size = new System.Drawing.Size(94, 20);
            this.liveRight2.TabIndex = 10;
            // 
            // liveLabelLeft2
            // 
            this.liveLabelLeft2.Location = new System.Drawing.Point(6, 165);
            this.liveLabelLeft2.Name = "liveLabelLeft2";
            this.liveLabelLeft2.Size = new System.Drawing.Size(60, 15);
            this.liveLabelLeft2.TabIndex = 11;
            this.liveLabelLeft2.Text = "-0.0";
            this.liveLabelLeft2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // liveLabelMid2
            // 
            this.liveLabelMid2.Location = new System.Drawing.Point(66, 165);
            this.liveLabelMid2.Name = "liveLabelMid2";
            this.liveLabelMid2.Size = new System.Drawing.Size(68, 15);
            this.liveLabelMid2.TabIndex = 12;
            this.liveLabelMid2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // liveLabelRight2
            // 
            this.liveLabelRight2.Location = new System.Drawing.Point(134, 165);
            this.liveLabelRight2.Name = "liveLabelRight2";
            this.liveLabelRight2.Size = new System.Drawing.Size(60, 15);
            this.liveLabelRight2.TabIndex = 13;
            this.liveLabelRight2.Text = "0.0";
            this.liveLabelRight2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // liveLabelVal2
            // 
            this.liveLabelVal2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.liveLabelVal2.Location = new System.Drawing.Point(6, 183);
            this.liveLabelVal2.Name = "liveLabelVal2";
            this.liveLabelVal2.Size = new System.Drawing.Size(188, 24);
            this.liveLabelVal2.TabIndex = 14;
            this.liveLabelVal2.Text = "0.000";
            this.liveLabelVal2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tabView
            // 
            this.tabView.Controls.Add(this.tab_settings);
            this.tabView.Controls.Add(this.tab_lin);
            this.tabView.Controls.Add(this.tab_lin2);
            this.tabView.Controls.Add(this.tab_register);
            this.tabView.Controls.Add(this.tab_current);
            this.tabView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabView.Location = new System.Drawing.Point(220, 24);
            this.tabView.Name = "tabView";
            this.tabView.SelectedIndex = 0;
            this.tabView.Size = new System.Drawing.Size(764, 637);
            this.tabView.TabIndex = 2;
            // 
            // tab_settings
            // 
            this.tab_settings.AutoScroll = true;
            this.tab_settings.Controls.Add(this.devLabel);
            this.tab_settings.Controls.Add(this.dropdownDevSelect);
            this.tab_settings.Controls.Add(this.anLabel);
            this.tab_settings.Controls.Add(this.anSelect);
            this.tab_settings.Controls.Add(this.fmLabel);
            this.tab_settings.Controls.Add(this.fmSelect);
            this.tab_settings.Controls.Add(this.ipfLabel);
            this.tab_settings.Controls.Add(this.ipfUPDN1);
            this.tab_settings.Controls.Add(this.customAnalogCheck);
            this.tab_settings.Controls.Add(this.customAnalogLabel);
            this.tab_settings.Controls.Add(this.customAnalogVal);
            this.tab_settings.Controls.Add(this.vorzeichenOn);
            this.tab_settings.Controls.Add(this.linOn);
            this.tab_settings.Controls.Add(this.decLabel);
            this.tab_settings.Controls.Add(this.decPlaces);
            this.tab_settings.Controls.Add(this.decCount);
            this.tab_settings.Controls.Add(this.colorLabel);
            this.tab_settings.Controls.Add(this.colorSelect);
            this.tab_settings.Controls.Add(this.chk_onechannel);
            this.tab_settings.Controls.Add(this.datasetCheckbox);
            this.tab_settings.Controls.Add(this.encBCheck);
            this.tab_settings.Controls.Add(this.fmLabel2);
            this.tab_settings.Controls.Add(this.fmSelect2);
            this.tab_settings.Controls.Add(this.ipfLabel2);
            this.tab_settings.Controls.Add(this.ipfUPDN2);
            this.tab_settings.Controls.Add(this.opModeLabel);
            this.tab_settings.Controls.Add(this.opModeBox);
            this.tab_settings.Controls.Add(this.warningPanel);
            this.tab_settings.Controls.Add(this.datasheetLink);
            this.tab_settings.Controls.Add(this.registerExt);
            this.tab_settings.Controls.Add(this.panel_A341);
            this.tab_settings.Controls.Add(this.panel_A350);
            this.tab_settings.Controls.Add(this.configLabel);
            this.tab_settings.Controls.Add(this.configBox);
            this.tab_settings.Controls.Add(this.xmlInfoLabel);
            this.tab_settings.Controls.Add(this.xmlInfoBox);
            this.tab_settings.Controls.Add(this.testLabel);
            this.tab_settings.Controls.Add(this.testset_cmd);
            this.tab_settings.Controls.Add(this.testset_answer);
            this.tab_settings.Controls.Add(this.button2);
            this.tab_settings.Controls.Add(this.button1);
            this.tab_settings.Location = new System.Drawing.Point(4, 22);
            this.tab_settings.Name = "tab_settings";
            this.tab_settings.Padding = new System.Windows.Forms.Padding(3);
            this.tab_settings.Size = new System.Drawing.Size(756, 611);
            this.tab_settings.TabIndex = 0;
            this.tab_settings.Text = "settings";
            this.tab_settings.UseVisualStyleBackColor = true;
            // 
            // devLabel
            // 
            this.devLabel.AutoSize = true;
            this.devLabel.Location = new System.Drawing.Point(10, 15);
            this.devLabel.Name = "devLabel";
            this.devLabel.Size = new System.Drawing.Size(40, 13);
            this.devLabel.TabIndex = 0;
            this.devLabel.Text = "device";
            // 
            // dropdownDevSelect
            // 
            this.dropdownDevSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dropdownDevSelect.FormattingEnabled = true;
            this.dropdownDevSelect.Items.AddRange(new object[] {
            "A341",
            "A350",
            "FU252",
            "FU210"});
            this.dropdownDevSelect.Location = new System.Drawing.Point(160, 12);
            this.dropdownDevSelect.Name = "dropdownDevSelect";
            this.dropdownDevSelect.Size = new System.Drawing.Size(200, 21);
            this.dropdownDevSelect.TabIndex = 1;
            this.dropdownDevSelect.SelectedIndexChanged += new System.EventHandler(this.dropdownDevSelect_SelectedIndexChanged);
            // 
            // anLabel
            // 
            this.anLabel.AutoSize = true;
            this.anLabel.Location = new System.Drawing.Point(10, 45);
            this.anLabel.Name = "anLabel";
            this.anLabel.Size = new System.Drawing.Size(72, 13);
            this.anLabel.TabIndex = 2;
            this.anLabel.Text = "analog output";
            // 
            // anSelect
            // 
            this.anSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.anSelect.FormattingEnabled = true;
            this.anSelect.Items.AddRange(new object[] {
            "±10 V",
            "0-10 V",
            "0-20 mA",
            "4-20 mA"});
            this.anSelect.Location = new System.Drawing.Point(160, 42);
            this.anSelect.Name = "anSelect";
            this.anSelect.Size = new System.Drawing.Size(200, 21);
            this.anSelect.TabIndex = 3;
            this.anSelect.SelectedIndexChanged += new System.EventHandler(this.anSelect_SelectedIndexChanged);
            // 
            // fmLabel
            // 
            this.fmLabel.AutoSize = true;
            this.fmLabel.Location = new System.Drawing.Point(10, 75);
            this.fmLabel.Name = "fmLabel";
            this.fmLabel.Size = new System.Drawing.Size(55, 13);
            this.fmLabel.TabIndex = 4;
            this.fmLabel.Text = "flow meter";
            // 
            // fmSelect
            // 
            this.fmSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fmSelect.FormattingEnabled = true;
            this.fmSelect.Location = new System.Drawing.Point(160, 72);
            this.fmSelect.Name = "fmSelect";
            this.fmSelect.Size = new System.Drawing.Size(200, 21);
            this.fmSelect.TabIndex = 5;
            this.fmSelect.SelectedIndexChanged += new System.EventHandler(this.fmSelect_SelectedIndexChanged);
            // 
            // ipfLabel
            // 
            this.ipfLabel.AutoSize = true;
            this.ipfLabel.Location = new System.Drawing.Point(10, 105);
            this.ipfLabel.Name = "ipfLabel";
            this.ipfLabel.Size = new System.Drawing.Size(80, 13);
            this.ipfLabel.TabIndex = 6;
            this.ipfLabel.Text = "pulses per unit";
            // 
            // ipfUPDN1
            // 
            this.ipfUPDN1.Location = new System.Drawing.Point(160, 102);
            this.ipfUPDN1.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.ipfUPDN1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ipfUPDN1.Name = "ipfUPDN1";
            this.ipfUPDN1.Size = new System.Drawing.Size(120, 20);
            this.ipfUPDN1.TabIndex = 7;
            this.ipfUPDN1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ipfUPDN1.TextChanged += new System.EventHandler(this.IPFBox_TextChanged);
            // 
            // customAnalogCheck
            // 
            this.customAnalogCheck.AutoSize = true;
            this.customAnalogCheck.Location = new System.Drawing.Point(10, 132);
            this.customAnalogCheck.Name = "customAnalogCheck";
            this.customAnalogCheck.Size = new System.Drawing.Size(150, 17);
            this.customAnalogCheck.TabIndex = 8;
            this.customAnalogCheck.Text = "custom analog end value";
            this.customAnalogCheck.UseVisualStyleBackColor = true;
            this.customAnalogCheck.CheckedChanged += new System.EventHandler(this.customAnalogCheck_CheckedChanged);
            // 
            // customAnalogLabel
            // 
            this.customAnalogLabel.AutoSize = true;
            this.customAnalogLabel.Location = new System.Drawing.Point(10, 160);
            this.customAnalogLabel.Name = "customAnalogLabel";
            this.customAnalogLabel.Size = new System.Drawing.Size(90, 13);
            this.customAnalogLabel.TabIndex = 9;
            this.customAnalogLabel.Text = "analog end value";
            this.customAnalogLabel.Visible = false;
            // 
            // customAnalogVal
            // 
            this.customAnalogVal.Location = new System.Drawing.Point(160, 157);
            this.customAnalogVal.Name = "customAnalogVal";
            this.customAnalogVal.Size = new System.Drawing.Size(120, 20);
            this.customAnalogVal.TabIndex = 10;
            this.customAnalogVal.Visible = false;
            this.customAnalogVal.TextChanged += new System.EventHandler(this.customAnalogVal_TextChanged);
            this.customAnalogVal.KeyUp += new System.Windows.Forms.KeyEventHandler(this.customAnalogVal_KeyUp);
            // 
            // vorzeichenOn
            // 
            this.vorzeichenOn.AutoSize = true;
            this.vorzeichenOn.Location = new System.Drawing.Point(10, 188);
            this.vorzeichenOn.Name = "vorzeichenOn";
            this.vorzeichenOn.Size = new System.Drawing.Size(110, 17);
            this.vorzeichenOn.TabIndex = 11;
            this.vorzeichenOn.Text = "bi-directional (±)";
            this.vorzeichenOn.UseVisualStyleBackColor = true;
            this.vorzeichenOn.CheckedChanged += new System.EventHandler(this.vorzeichenOn_CheckedChanged);
            // 
            // linOn
            // 
            this.linOn.AutoSize = true;
            this.linOn.Location = new System.Drawing.Point(10, 213);
            this.linOn.Name = "linOn";
            this.linOn.Size = new System.Drawing.Size(85, 17);
            this.linOn.TabIndex = 12;
            this.linOn.Text = "linearisation";
            this.linOn.UseVisualStyleBackColor = true;
            this.linOn.CheckedChanged += new System.EventHandler(this.linOn_CheckedChanged);
            // 
            // decLabel
            // 
            this.decLabel.AutoSize = true;
            this.decLabel.Location = new System.Drawing.Point(10, 245);
            this.decLabel.Name = "decLabel";
            this.decLabel.Size = new System.Drawing.Size(78, 13);
            this.decLabel.TabIndex = 13;
            this.decLabel.Text = "decimal places";
            // 
            // decPlaces
            // 
            this.decPlaces.LargeChange = 1;
            this.decPlaces.Location = new System.Drawing.Point(160, 238);
            this.decPlaces.Maximum = 5;
            this.decPlaces.Minimum = 0;
            this.decPlaces.Name = "decPlaces";
            this.decPlaces.Size = new System.Drawing.Size(150, 45);
            this.decPlaces.TabIndex = 14;
            this.decPlaces.Scroll += new System.EventHandler(this.decPlaces_Scroll);
            this.decPlaces.ValueChanged += new System.EventHandler(this.decimalPlaces_ValueChanged);
            // 
            // decCount
            // 
            this.decCount.AutoSize = true;
            this.decCount.Location = new System.Drawing.Point(318, 245);
            this.decCount.Name = "decCount";
            this.decCount.Size = new System.Drawing.Size(13, 13);
            this.decCount.TabIndex = 15;
            this.decCount.Text = "0";
            // 
            // colorLabel
            // 
            this.colorLabel.AutoSize = true;
            this.colorLabel.Location = new System.Drawing.Point(10, 293);
            this.colorLabel.Name = "colorLabel";
            this.colorLabel.Size = new System.Drawing.Size(74, 13);
            this.colorLabel.TabIndex = 16;
            this.colorLabel.Text = "display colour";
            // 
            // colorSelect
            // 
            this.colorSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.colorSelect.FormattingEnabled = true;
            this.colorSelect.Items.AddRange(new object[] {
            "red",
            "green",
            "yellow"});
            this.colorSelect.Location = new System.Drawing.Point(160, 290);
            this.colorSelect.Name = "colorSelect";
            this.colorSelect.Size = new System.Drawing.Size(200, 21);
            this.colorSelect.TabIndex = 17;
            this.colorSelect.SelectedIndexChanged += new System.EventHandler(this.colorSelect_SelectedIndexChanged);
            // 
            // chk_onechannel
            // 
            this.chk_onechannel.AutoSize = true;
            this.chk_onechannel.Location = new System.Drawing.Point(10, 320);
            this.chk_onechannel.Name = "chk_onechannel";
            this.chk_onechannel.Size = new System.Drawing.Size(110, 17);
            this.chk_onechannel.TabIndex = 18;
            this.chk_onechannel.Text = "one channel only";
            this.chk_onechannel.UseVisualStyleBackColor = true;
            // 
            // datasetCheckbox
            // 
            this.datasetCheckbox.AutoSize = true;
            this.datasetCheckbox.Location = new System.Drawing.Point(10, 345);
            this.datasetCheckbox.Name = "datasetCheckbox";
            this.datasetCheckbox.Size = new System.Drawing.Size(180, 17);
            this.datasetCheckbox.TabIndex = 19;
            this.datasetCheckbox.Text = "two encoders (A341 data set)";
            this.datasetCheckbox.UseVisualStyleBackColor = true;
            // 
            // encBCheck
            // 
            this.encBCheck.AutoSize = true;
            this.encBCheck.Location = new System.Drawing.Point(10, 370);
            this.encBCheck.Name = "encBCheck";
            this.encBCheck.Size = new System.Drawing.Size(75, 17);
            this.encBCheck.TabIndex = 20;
            this.encBCheck.Text = "encoder B";
            this.encBCheck.UseVisualStyleBackColor = true;
            // 
            // fmLabel2
            // 
            this.fmLabel2.AutoSize = true;
            this.fmLabel2.Location = new System.Drawing.Point(10, 400);
            this.fmLabel2.Name = "fmLabel2";
            this.fmLabel2.Size = new System.Drawing.Size(65, 13);
            this.fmLabel2.TabIndex = 21;
            this.fmLabel2.Text = "flow meter B";
            // 
            // fmSelect2
            // 
            this.fmSelect2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fmSelect2.FormattingEnabled = true;
            this.fmSelect2.Location = new System.Drawing.Point(160, 397);
            this.fmSelect2.Name = "fmSelect2";
            this.fmSelect2.Size = new System.Drawing.Size(200, 21);
            this.fmSelect2.TabIndex = 22;
            this.fmSelect2.SelectedIndexChanged += new System.EventHandler(this.fmSelect_SelectedIndexChanged);
            // 
            // ipfLabel2
            // 
            this.ipfLabel2.AutoSize = true;
            this.ipfLabel2.Location = new System.Drawing.Point(10, 430);
            this.ipfLabel2.Name = "ipfLabel2";
            this.ipfLabel2.Size = new System.Drawing.Size(90, 13);
            this.ipfLabel2.TabIndex = 23;
            this.ipfLabel2.Text = "pulses per unit B";
            // 
            // ipfUPDN2
            // 
            this.ipfUPDN2.Location = new System.Drawing.Point(160, 427);
            this.ipfUPDN2.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.ipfUPDN2.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ipfUPDN2.Name = "ipfUPDN2";
            this.ipfUPDN2.Size = new System.Drawing.Size(120, 20);
            this.ipfUPDN2.TabIndex = 24;
            this.ipfUPDN2.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ipfUPDN2.TextChanged += new System.EventHandler(this.IPFBox_TextChanged);
            // 
            // opModeLabel
            // 
            this.opModeLabel.AutoSize = true;
            this.opModeLabel.Location = new System.Drawing.Point(10, 460);
            this.opModeLabel.Name = "opModeLabel";
            this.opModeLabel.Size = new System.Drawing.Size(100, 13);
            this.opModeLabel.TabIndex = 25;
            this.opModeLabel.Text = "operating mode A/B";
            // 
            // opModeBox
            // 
            this.opModeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.opModeBox.FormattingEnabled = true;
            this.opModeBox.Items.AddRange(new object[] {
            "A",
            "A & B",
            "=A+B",
            "=A-B",
            "=A*B",
            "=A/B",
            "=B/A",
            "%A/B",
            "%B/A"});
            this.opModeBox.Location = new System.Drawing.Point(160, 457);
            this.opModeBox.Name = "opModeBox";
            this.opModeBox.Size = new System.Drawing.Size(200, 21);
            this.opModeBox.TabIndex = 26;
            // 
            // warningPanel
            // 
            this.warningPanel.BackColor = System.Drawing.Color.Khaki;
            this.warningPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.warningPanel.Controls.Add(this.warningLabel);
            this.warningPanel.Location = new System.Drawing.Point(10, 490);
            this.warningPanel.Name = "warningPanel";
            this.warningPanel.Size = new System.Drawing.Size(350, 42);
            this.warningPanel.TabIndex = 27;
            this.warningPanel.Visible = false;
            // 
            // warningLabel
            // 
            this.warningLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.warningLabel.ForeColor = System.Drawing.Color.DarkRed;
            this.warningLabel.Location = new System.Drawing.Point(0, 0);
            this.warningLabel.Name = "warningLabel";
            this.warningLabel.Size = new System.Drawing.Size(348, 40);
            this.warningLabel.TabIndex = 0;
            this.warningLabel.Text = "Warning: the input frequency is too high (over 100 kHz). Lower the pulses per uni" +
    "t or the analog end value.";
            this.warningLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // datasheetLink
            // 
            this.datasheetLink.AutoSize = true;
            this.datasheetLink.Location = new System.Drawing.Point(10, 548);
            this.datasheetLink.Name = "datasheetLink";
            this.datasheetLink.Size = new System.Drawing.Size(100, 13);
            this.datasheetLink.TabIndex = 28;
            this.datasheetLink.TabStop = true;
            this.datasheetLink.Text = "connection diagram";
            this.datasheetLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.datasheetLink_LinkClicked);
            // 
            // registerExt
            // 
            this.registerExt.Location = new System.Drawing.Point(160, 542);
            this.registerExt.Name = "registerExt";
            this.registerExt.Size = new System.Drawing.Size(200, 25);
            this.registerExt.TabIndex = 29;
            this.registerExt.Text = "register .vseprj extension";
            this.registerExt.UseVisualStyleBackColor = true;
            this.registerExt.Click += new System.EventHandler(this.registerExt_Click);
            // 
            // panel_A341
            // 
            this.panel_A341.Location = new System.Drawing.Point(380, 12);
            this.panel_A341.Name = "panel_A341";
            this.panel_A341.Size = new System.Drawing.Size(180, 90);
            this.panel_A341.TabIndex = 30;
            this.panel_A341.Visible = false;
            // 
            // panel_A350
            // 
            this.panel_A350.Controls.Add(this.a350_newDisplay);
            this.panel_A350.Location = new System.Drawing.Point(380, 12);
            this.panel_A350.Name = "panel_A350";
            this.panel_A350.Size = new System.Drawing.Size(200, 120);
            this.panel_A350.TabIndex = 31;
            this.panel_A350.Visible = false;
            // 
            // a350_newDisplay
            // 
            this.a350_newDisplay.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(55)))), ((int)(((byte)(55)))), ((int)(((byte)(55)))));
            this.a350_newDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold);
            this.a350_newDisplay.ForeColor = System.Drawing.Color.Firebrick;
            this.a350_newDisplay.Location = new System.Drawing.Point(16, 18);
            this.a350_newDisplay.Name = "a350_newDisplay";
            this.a350_newDisplay.Size = new System.Drawing.Size(168, 60);
            this.a350_newDisplay.TabIndex = 0;
            this.a350_newDisplay.Text = "0";
            this.a350_newDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // configLabel
            // 
            this.configLabel.AutoSize = true;
            this.configLabel.Location = new System.Drawing.Point(380, 142);
            this.configLabel.Name = "configLabel";
            this.configLabel.Size = new System.Drawing.Size(68, 13);
            this.configLabel.TabIndex = 32;
            this.configLabel.Text = "configuration";
            // 
            // configBox
            // 
            this.configBox.Location = new System.Drawing.Point(380, 160);
            this.configBox.Multiline = true;
            this.configBox.Name = "configBox";
            this.configBox.ReadOnly = true;
            this.configBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.configBox.Size = new System.Drawing.Size(360, 170);
            this.configBox.TabIndex = 33;
            // 
            // xmlInfoLabel
            // 
            this.xmlInfoLabel.AutoSize = true;
            this.xmlInfoLabel.Location = new System.Drawing.Point(380, 338);
            this.xmlInfoLabel.Name = "xmlInfoLabel";
            this.xmlInfoLabel.Size = new System.Drawing.Size(80, 13);
            this.xmlInfoLabel.TabIndex = 34;
            this.xmlInfoLabel.Text = "project file info";
            // 
            // xmlInfoBox
            // 
            this.xmlInfoBox.Location = new System.Drawing.Point(380, 356);
            this.xmlInfoBox.Multiline = true;
            this.xmlInfoBox.Name = "xmlInfoBox";
            this.xmlInfoBox.ReadOnly = true;
            this.xmlInfoBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.xmlInfoBox.Size = new System.Drawing.Size(360, 110);
            this.xmlInfoBox.TabIndex = 35;
            // 
            // testLabel
            // 
            this.testLabel.AutoSize = true;
            this.testLabel.Location = new System.Drawing.Point(380, 478);
            this.testLabel.Name = "testLabel";
            this.testLabel.Size = new System.Drawing.Size(150, 13);
            this.testLabel.TabIndex = 36;
            this.testLabel.Text = "test command (register, value)";
            // 
            // testset_cmd
            // 
            this.testset_cmd.Location = new System.Drawing.Point(380, 496);
            this.testset_cmd.Name = "testset_cmd";
            this.testset_cmd.Size = new System.Drawing.Size(60, 20);
            this.testset_cmd.TabIndex = 37;
            // 
            // testset_answer
            // 
            this.testset_answer.Location = new System.Drawing.Point(446, 496);
            this.testset_answer.Name = "testset_answer";
            this.testset_answer.Size = new System.Drawing.Size(100, 20);
            this.testset_answer.TabIndex = 38;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(552, 494);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(90, 24);
            this.button2.TabIndex = 39;
            this.button2.Text = "send";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(380, 528);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(200, 25);
            this.button1.TabIndex = 40;
            this.button1.Text = "high-speed test (38400)";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // tab_lin
            // 
            this.tab_lin.Controls.Add(this.linGrid);
            this.tab_lin.Controls.Add(this.linToolStrip);
            this.tab_lin.Location = new System.Drawing.Point(4, 22);
            this.tab_lin.Name = "tab_lin";
            this.tab_lin.Padding = new System.Windows.Forms.Padding(3);
            this.tab_lin.Size = new System.Drawing.Size(756, 611);
            this.tab_lin.TabIndex = 1;
            this.tab_lin.Text = "linearisation";
            this.tab_lin.UseVisualStyleBackColor = true;
            // 
            // linGrid
            // 
            this.linGrid.AllowUserToAddRows = false;
            this.linGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.linGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.linGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.linColNo,
            this.linColFlow,
            this.linColFreq,
            this.linColQ});
            this.linGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.linGrid.Location = new System.Drawing.Point(3, 28);
            this.linGrid.Name = "linGrid";
            this.linGrid.Size = new System.Drawing.Size(750, 580);
            this.linGrid.TabIndex = 1;
            this.linGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.linGrid_CellEndEdit);
            this.linGrid.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.linGrid_RowsRemoved);
            this.linGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.linGrid_KeyDown);
            this.linGrid.MouseEnter += new System.EventHandler(this.linGrid_MouseEnter);
            // 
            // linColNo
            // 
            this.linColNo.HeaderText = "No.";
            this.linColNo.Name = "linColNo";
            this.linColNo.ReadOnly = true;
            // 
            // linColFlow
            // 
            this.linColFlow.HeaderText = "flow";
            this.linColFlow.Name = "linColFlow";
            // 
            // linColFreq
            // 
            this.linColFreq.HeaderText = "frequency";
            this.linColFreq.Name = "linColFreq";
            // 
            // linColQ
            // 
            this.linColQ.HeaderText = "Q";
            this.linColQ.Name = "linColQ";
            this.linColQ.ReadOnly = true;
            // 
            // linToolStrip
            // 
            this.linToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addbtn,
            this.trimtable,
            this.restorerows,
            this.clearlin,
            this.linQuadMode1});
            this.linToolStrip.Location = new System.Drawing.Point(3, 3);
            this.linToolStrip.Name = "linToolStrip";
            this.linToolStrip.Size = new System.Drawing.Size(750, 25);
            this.linToolStrip.TabIndex = 0;
            this.linToolStrip.Text = "linToolStrip";
            // 
            // addbtn
            // 
            this.addbtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.addbtn.Name = "addbtn";
            this.addbtn.Size = new System.Drawing.Size(54, 22);
            this.addbtn.Text = "add row";
            this.addbtn.Click += new System.EventHandler(this.addbtn_Click);
            // 
            // trimtable
            // 
            this.trimtable.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.trimtable.Name = "trimtable";
            this.trimtable.Size = new System.Drawing.Size(32, 22);
            this.trimtable.Text = "trim";
            this.trimtable.Click += new System.EventHandler(this.trimtable_Click);
            // 
            // restorerows
            // 
            this.restorerows.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.restorerows.Name = "restorerows";
            this.restorerows.Size = new System.Drawing.Size(76, 22);
            this.restorerows.Text = "restore rows";
            this.restorerows.Click += new System.EventHandler(this.restorerows_Click);
            // 
            // clearlin
            // 
            this.clearlin.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.clearlin.Name = "clearlin";
            this.clearlin.Size = new System.Drawing.Size(38, 22);
            this.clearlin.Text = "clear";
            this.clearlin.Click += new System.EventHandler(this.clearlin_Click);
            // 
            // linQuadMode1
            // 
            this.linQuadMode1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.linQuadMode1.Items.AddRange(new object[] {
            "trim",
            "keep 24"});
            this.linQuadMode1.Name = "linQuadMode1";
            this.linQuadMode1.Size = new System.Drawing.Size(90, 25);
            this.linQuadMode1.SelectedIndex = 0;
            // 
            // tab_lin2
            // 
            this.tab_lin2.Controls.Add(this.linGrid2);
            this.tab_lin2.Controls.Add(this.linToolStrip2);
            this.tab_lin2.Location = new System.Drawing.Point(4, 22);
            this.tab_lin2.Name = "tab_lin2";
            this.tab_lin2.Padding = new System.Windows.Forms.Padding(3);
            this.tab_lin2.Size = new System.Drawing.Size(756, 611);
            this.tab_lin2.TabIndex = 2;
            this.tab_lin2.Text = "linearisation B";
            this.tab_lin2.UseVisualStyleBackColor = true;
            // 
            // linGrid2
            // 
            this.linGrid2.AllowUserToAddRows = false;
            this.linGrid2.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.linGrid2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.linGrid2.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.lin2ColNo,
            this.lin2ColFlow,
            this.lin2ColFreq,
            this.lin2ColQ});
            this.linGrid2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.linGrid2.Location = new System.Drawing.Point(3, 28);
            this.linGrid2.Name = "linGrid2";
            this.linGrid2.Size = new System.Drawing.Size(750, 580);
            this.linGrid2.TabIndex = 1;
            this.linGrid2.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.linGrid_CellEndEdit);
            this.linGrid2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.linGrid_KeyDown);
            this.linGrid2.MouseEnter += new System.EventHandler(this.linGrid_MouseEnter);
            // 
            // lin2ColNo
            // 
            this.lin2ColNo.HeaderText = "No.";
            this.lin2ColNo.Name = "lin2ColNo";
            this.lin2ColNo.ReadOnly = true;
            // 
            // lin2ColFlow
            // 
            this.lin2ColFlow.HeaderText = "flow";
            this.lin2ColFlow.Name = "lin2ColFlow";
            // 
            // lin2ColFreq
            // 
            this.lin2ColFreq.HeaderText = "frequency";
            this.lin2ColFreq.Name = "lin2ColFreq";
            // 
            // lin2ColQ
            // 
            this.lin2ColQ.HeaderText = "Q";
            this.lin2ColQ.Name = "lin2ColQ";
            this.lin2ColQ.ReadOnly = true;
            // 
            // linToolStrip2
            // 
            this.linToolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addbtn2,
            this.trimtable2,
            this.restorerows2,
            this.clearlin2});
            this.linToolStrip2.Location = new System.Drawing.Point(3, 3);
            this.linToolStrip2.Name = "linToolStrip2";
            this.linToolStrip2.Size = new System.Drawing.Size(750, 25);
            this.linToolStrip2.TabIndex = 0;
            this.linToolStrip2.Text = "linToolStrip2";
            // 
            // addbtn2
            // 
            this.addbtn2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.addbtn2.Name = "addbtn2";
            this.addbtn2.Size = new System.Drawing.Size(54, 22);
            this.addbtn2.Text = "add row";
            this.addbtn2.Click += new System.EventHandler(this.addbtn_Click);
            // 
            // trimtable2
            // 
            this.trimtable2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.trimtable2.Name = "trimtable2";
            this.trimtable2.Size = new System.Drawing.Size(32, 22);
            this.trimtable2.Text = "trim";
            this.trimtable2.Click += new System.EventHandler(this.trimtable_Click);
            // 
            // restorerows2
            // 
            this.restorerows2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.restorerows2.Name = "restorerows2";
            this.restorerows2.Size = new System.Drawing.Size(76, 22);
            this.restorerows2.Text = "restore rows";
            this.restorerows2.Click += new System.EventHandler(this.restorerows_Click);
            // 
            // clearlin2
            // 
            this.clearlin2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.clearlin2.Name = "clearlin2";
            this.clearlin2.Size = new System.Drawing.Size(38, 22);
            this.clearlin2.Text = "clear";
            this.clearlin2.Click += new System.EventHandler(this.clearlin_Click);
            // 
            // tab_register
            // 
            this.tab_register.Controls.Add(this.editGrid);
            this.tab_register.Location = new System.Drawing.Point(4, 22);
            this.tab_register.Name = "tab_register";
            this.tab_register.Padding = new System.Windows.Forms.Padding(3);
            this.tab_register.Size = new System.Drawing.Size(756, 611);
            this.tab_register.TabIndex = 3;
            this.tab_register.Text = "registers";
            this.tab_register.UseVisualStyleBackColor = true;
            // 
            // editGrid
            // 
            this.editGrid.AllowUserToAddRows = false;
            this.editGrid.AllowUserToDeleteRows = false;
            this.editGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.editGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.editGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCategory,
            this.colDescription,
            this.colValue});
            this.editGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editGrid.Location = new System.Drawing.Point(3, 3);
            this.editGrid.Name = "editGrid";
            this.editGrid.Size = new System.Drawing.Size(750, 605);
            this.editGrid.TabIndex = 0;
            this.editGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.editGrid_CellEndEdit);
            this.editGrid.MouseHover += new System.EventHandler(this.editGrid_MouseHover);
            // 
            // colCategory
            // 
            this.colCategory.HeaderText = "category";
            this.colCategory.Name = "colCategory";
            this.colCategory.ReadOnly = true;
            // 
            // colDescription
            // 
            this.colDescription.HeaderText = "description";
            this.colDescription.Name = "colDescription";
            this.colDescription.ReadOnly = true;
            // 
            // colValue
            // 
            this.colValue.HeaderText = "value";
            this.colValue.Name = "colValue";
            // 
            // tab_current
            // 
            this.tab_current.Controls.Add(this.conf_display);
            this.tab_current.Location = new System.Drawing.Point(4, 22);
            this.tab_current.Name = "tab_current";
            this.tab_current.Padding = new System.Windows.Forms.Padding(3);
            this.tab_current.Size = new System.Drawing.Size(756, 611);
            this.tab_current.TabIndex = 4;
            this.tab_current.Text = "current settings";
            this.tab_current.UseVisualStyleBackColor = true;
            // 
            // conf_display
            // 
            this.conf_display.AllowUserToAddRows = false;
            this.conf_display.AllowUserToDeleteRows = false;
            this.conf_display.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.conf_display.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.conf_display.Dock = System.Windows.Forms.DockStyle.Fill;
            this.conf_display.Location = new System.Drawing.Point(3, 3);
            this.conf_display.Name = "conf_display";
            this.conf_display.ReadOnly = true;
            this.conf_display.Size = new System.Drawing.Size(750, 605);
            this.conf_display.TabIndex = 0;
            // 
            // applyTimer
            // 
            this.applyTimer.Interval = 3000;
            this.applyTimer.Tick += new System.EventHandler(this.applyTimer_Tick);
            // 
            // eepromTimer
            // 
            this.eepromTimer.Interval = 3000;
            this.eepromTimer.Tick += new System.EventHandler(this.eepromTimer_Tick);
            // 
            // liveTimer
            // 
            this.liveTimer.Interval = 150;
            this.liveTimer.Tick += new System.EventHandler(this.liveTimer_Tick);
            // 
            // openPrj
            // 
            this.openPrj.Filter = "project (*.vseprj)|*.vseprj|OS6.0 xml (*.xml)|*.xml";
            // 
            // savePrj
            // 
            this.savePrj.DefaultExt = "vseprj";
            this.savePrj.Filter = "project (*.vseprj)|*.vseprj";
            // 
            // saveXML
            // 
            this.saveXML.DefaultExt = "xml";
            this.saveXML.Filter = "xml (*.xml)|*.xml";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 661);
            this.Controls.Add(this.tabView);
            this.Controls.Add(this.connPanel);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TeldaVik";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.connPanel.ResumeLayout(false);
            this.connPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gifBox)).EndInit();
            this.liveGroup.ResumeLayout(false);
            this.liveGroup.PerformLayout();
            this.tabView.ResumeLayout(false);
            this.tab_settings.ResumeLayout(false);
            this.tab_settings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ipfUPDN1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.decPlaces)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ipfUPDN2)).EndInit();
            this.warningPanel.ResumeLayout(false);
            this.panel_A350.ResumeLayout(false);
            this.tab_lin.ResumeLayout(false);
            this.tab_lin.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.linGrid)).EndInit();
            this.linToolStrip.ResumeLayout(false);
            this.linToolStrip.PerformLayout();
            this.tab_lin2.ResumeLayout(false);
            this.tab_lin2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.linGrid2)).EndInit();
            this.linToolStrip2.ResumeLayout(false);
            this.linToolStrip2.PerformLayout();
            this.tab_register.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.editGrid)).EndInit();
            this.tab_current.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.conf_display)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem dateiToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem öffnenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem speichernUnterxmlToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem experimentalExportSpecialXMLToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToOS60xmlToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem uploadOS60xmlToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem parFileViewerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem registervseprjFileExtensionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addFlowmeterDefinitionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deviceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetConnToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem oldFirmwareToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem applySettingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveEEPROMToolstrip;
        private System.Windows.Forms.Panel connPanel;
        private System.Windows.Forms.Label portLabel;
        private System.Windows.Forms.ComboBox portNumberComboBox;
        private System.Windows.Forms.Button connect_Btn;
        private System.Windows.Forms.Button getDataButton;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.PictureBox gifBox;
        private System.Windows.Forms.GroupBox liveGroup;
        private System.Windows.Forms.CheckBox liveCheck;
        private System.Windows.Forms.Label liveLabelDesc;
        private System.Windows.Forms.ProgressBar liveLeft;
        private System.Windows.Forms.ProgressBar liveRight;
        private System.Windows.Forms.Label liveLabelLeft;
        private System.Windows.Forms.Label liveLabelMid;
        private System.Windows.Forms.Label liveLabelRight;
        private System.Windows.Forms.Label liveLabelVal;
        private System.Windows.Forms.Label liveLabelDesc2;
        private System.Windows.Forms.ProgressBar liveLeft2;
        private System.Windows.Forms.ProgressBar liveRight2;
        private System.Windows.Forms.Label liveLabelLeft2;
        private System.Windows.Forms.Label liveLabelMid2;
        private System.Windows.Forms.Label liveLabelRight2;
        private System.Windows.Forms.Label liveLabelVal2;
        private System.Windows.Forms.TabControl tabView;
        private System.Windows.Forms.TabPage tab_settings;
        private System.Windows.Forms.Label devLabel;
        private System.Windows.Forms.ComboBox dropdownDevSelect;
        private System.Windows.Forms.Label anLabel;
        private System.Windows.Forms.ComboBox anSelect;
        private System.Windows.Forms.Label fmLabel;
        private System.Windows.Forms.ComboBox fmSelect;
        private System.Windows.Forms.Label ipfLabel;
        private System.Windows.Forms.NumericUpDown ipfUPDN1;
        private System.Windows.Forms.CheckBox customAnalogCheck;
        private System.Windows.Forms.Label customAnalogLabel;
        private System.Windows.Forms.TextBox customAnalogVal;
        private System.Windows.Forms.CheckBox vorzeichenOn;
        private System.Windows.Forms.CheckBox linOn;
        private System.Windows.Forms.Label decLabel;
        private System.Windows.Forms.TrackBar decPlaces;
        private System.Windows.Forms.Label decCount;
        private System.Windows.Forms.Label colorLabel;
        private System.Windows.Forms.ComboBox colorSelect;
        private System.Windows.Forms.CheckBox chk_onechannel;
        private System.Windows.Forms.CheckBox datasetCheckbox;
        private System.Windows.Forms.CheckBox encBCheck;
        private System.Windows.Forms.Label fmLabel2;
        private System.Windows.Forms.ComboBox fmSelect2;
        private System.Windows.Forms.Label ipfLabel2;
        private System.Windows.Forms.NumericUpDown ipfUPDN2;
        private System.Windows.Forms.Label opModeLabel;
        private System.Windows.Forms.ComboBox opModeBox;
        private System.Windows.Forms.Panel warningPanel;
        private System.Windows.Forms.Label warningLabel;
        private System.Windows.Forms.LinkLabel datasheetLink;
        private System.Windows.Forms.Button registerExt;
        private TeldaVik.Panel_A341 panel_A341;
        private TeldaVik.Panel_A350 panel_A350;
        private System.Windows.Forms.Label a350_newDisplay;
        private System.Windows.Forms.Label configLabel;
        private System.Windows.Forms.TextBox configBox;
        private System.Windows.Forms.Label xmlInfoLabel;
        private System.Windows.Forms.TextBox xmlInfoBox;
        private System.Windows.Forms.Label testLabel;
        private System.Windows.Forms.TextBox testset_cmd;
        private System.Windows.Forms.TextBox testset_answer;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TabPage tab_lin;
        private System.Windows.Forms.DataGridView linGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn linColNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn linColFlow;
        private System.Windows.Forms.DataGridViewTextBoxColumn linColFreq;
        private System.Windows.Forms.DataGridViewTextBoxColumn linColQ;
        private System.Windows.Forms.ToolStrip linToolStrip;
        private System.Windows.Forms.ToolStripButton addbtn;
        private System.Windows.Forms.ToolStripButton trimtable;
        private System.Windows.Forms.ToolStripButton restorerows;
        private System.Windows.Forms.ToolStripButton clearlin;
        private System.Windows.Forms.ToolStripComboBox linQuadMode1;
        private System.Windows.Forms.TabPage tab_lin2;
        private System.Windows.Forms.DataGridView linGrid2;
        private System.Windows.Forms.DataGridViewTextBoxColumn lin2ColNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn lin2ColFlow;
        private System.Windows.Forms.DataGridViewTextBoxColumn lin2ColFreq;
        private System.Windows.Forms.DataGridViewTextBoxColumn lin2ColQ;
        private System.Windows.Forms.ToolStrip linToolStrip2;
        private System.Windows.Forms.ToolStripButton addbtn2;
        private System.Windows.Forms.ToolStripButton trimtable2;
        private System.Windows.Forms.ToolStripButton restorerows2;
        private System.Windows.Forms.ToolStripButton clearlin2;
        private System.Windows.Forms.TabPage tab_register;
        private System.Windows.Forms.DataGridView editGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCategory;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDescription;
        private System.Windows.Forms.DataGridViewTextBoxColumn colValue;
        private System.Windows.Forms.TabPage tab_current;
        private System.Windows.Forms.DataGridView conf_display;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Timer applyTimer;
        private System.Windows.Forms.Timer eepromTimer;
        private System.Windows.Forms.Timer liveTimer;
        private System.Windows.Forms.OpenFileDialog openPrj;
        private System.Windows.Forms.SaveFileDialog savePrj;
        private System.Windows.Forms.SaveFileDialog saveXML;
    }
}
