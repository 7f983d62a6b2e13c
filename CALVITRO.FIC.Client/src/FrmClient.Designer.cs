namespace CALVITRO.FIC.Client {
    partial class FrmClient {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmClient));
            this.ofdImage = new System.Windows.Forms.OpenFileDialog();
            this.sfdImage = new System.Windows.Forms.SaveFileDialog();
            this.ttpHelp = new System.Windows.Forms.ToolTip(this.components);
            this.tabSource = new System.Windows.Forms.TabPage();
            this.picSource = new CALVITRO.FIC.Client.EPictureBox();
            this.tabTarget = new System.Windows.Forms.TabPage();
            this.picTarget = new CALVITRO.FIC.Client.EPictureBox();
            this.tabConsole = new System.Windows.Forms.TabPage();
            this.txtConsole = new System.Windows.Forms.TextBox();
            this.tabStats = new System.Windows.Forms.TabPage();
            this.txtStats = new System.Windows.Forms.TextBox();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tsbOpen = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbSaveResult = new System.Windows.Forms.ToolStripButton();
            this.tsbSaveDiff = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tscImplementation = new System.Windows.Forms.ToolStripComboBox();
            this.tsbImplementationInfo = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.tscCompression = new System.Windows.Forms.ToolStripComboBox();
            this.tsbCompressionInfo = new System.Windows.Forms.ToolStripButton();
            this.tsbProceed = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbAbout = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pnlContent = new System.Windows.Forms.Panel();
            this.tbcTabs = new System.Windows.Forms.TabControl();
            this.tabDiff = new System.Windows.Forms.TabPage();
            this.picDiff = new CALVITRO.FIC.Client.EPictureBox();
            this.splitSettings = new System.Windows.Forms.SplitContainer();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.prgApplication = new System.Windows.Forms.PropertyGrid();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.prgImplementation = new System.Windows.Forms.PropertyGrid();
            this.tabSource.SuspendLayout();
            this.tabTarget.SuspendLayout();
            this.tabConsole.SuspendLayout();
            this.tabStats.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.tbcTabs.SuspendLayout();
            this.tabDiff.SuspendLayout();
            this.splitSettings.Panel1.SuspendLayout();
            this.splitSettings.Panel2.SuspendLayout();
            this.splitSettings.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // ofdImage
            // 
            this.ofdImage.Filter = "Image file|*.BMP;*.JPG;*.PNG|All files (*.*)|*.*";
            this.ofdImage.Title = "Open image file";
            // 
            // sfdImage
            // 
            this.sfdImage.Filter = "Bitmap (*.bmp)|*.BMP";
            this.sfdImage.Title = "Save image as...";
            // 
            // tabSource
            // 
            this.tabSource.BackColor = System.Drawing.Color.Transparent;
            this.tabSource.Controls.Add(this.picSource);
            this.tabSource.Location = new System.Drawing.Point(4, 22);
            this.tabSource.Name = "tabSource";
            this.tabSource.Padding = new System.Windows.Forms.Padding(3);
            this.tabSource.Size = new System.Drawing.Size(705, 576);
            this.tabSource.TabIndex = 0;
            this.tabSource.Text = "Source";
            this.ttpHelp.SetToolTip(this.tabSource, "Source image to process via FT");
            this.tabSource.UseVisualStyleBackColor = true;
            // 
            // picSource
            // 
            this.picSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picSource.Image = null;
            this.picSource.Location = new System.Drawing.Point(3, 3);
            this.picSource.Name = "picSource";
            this.picSource.Size = new System.Drawing.Size(699, 570);
            this.picSource.TabIndex = 0;
            // 
            // tabTarget
            // 
            this.tabTarget.BackColor = System.Drawing.Color.Transparent;
            this.tabTarget.Controls.Add(this.picTarget);
            this.tabTarget.Location = new System.Drawing.Point(4, 22);
            this.tabTarget.Name = "tabTarget";
            this.tabTarget.Padding = new System.Windows.Forms.Padding(3);
            this.tabTarget.Size = new System.Drawing.Size(705, 576);
            this.tabTarget.TabIndex = 1;
            this.tabTarget.Text = "Target";
            this.ttpHelp.SetToolTip(this.tabTarget, "Target image created from source via FT");
            this.tabTarget.UseVisualStyleBackColor = true;
            // 
            // picTarget
            // 
            this.picTarget.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picTarget.Image = null;
            this.picTarget.Location = new System.Drawing.Point(3, 3);
            this.picTarget.Name = "picTarget";
            this.picTarget.Size = new System.Drawing.Size(699, 570);
            this.picTarget.TabIndex = 0;
            // 
            // tabConsole
            // 
            this.tabConsole.BackColor = System.Drawing.Color.Transparent;
            this.tabConsole.Controls.Add(this.txtConsole);
            this.tabConsole.Location = new System.Drawing.Point(4, 22);
            this.tabConsole.Name = "tabConsole";
            this.tabConsole.Size = new System.Drawing.Size(705, 576);
            this.tabConsole.TabIndex = 2;
            this.tabConsole.Text = "Info";
            this.ttpHelp.SetToolTip(this.tabConsole, "Information console");
            this.tabConsole.UseVisualStyleBackColor = true;
            // 
            // txtConsole
            // 
            this.txtConsole.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtConsole.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtConsole.Location = new System.Drawing.Point(3, 3);
            this.txtConsole.Multiline = true;
            this.txtConsole.Name = "txtConsole";
            this.txtConsole.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtConsole.Size = new System.Drawing.Size(699, 570);
            this.txtConsole.TabIndex = 0;
            // 
            // tabStats
            // 
            this.tabStats.Controls.Add(this.txtStats);
            this.tabStats.Location = new System.Drawing.Point(4, 22);
            this.tabStats.Name = "tabStats";
            this.tabStats.Size = new System.Drawing.Size(705, 576);
            this.tabStats.TabIndex = 3;
            this.tabStats.Text = "Stats";
            this.ttpHelp.SetToolTip(this.tabStats, "Statistics (if calculated)");
            this.tabStats.UseVisualStyleBackColor = true;
            // 
            // txtStats
            // 
            this.txtStats.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtStats.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtStats.Location = new System.Drawing.Point(3, 3);
            this.txtStats.Multiline = true;
            this.txtStats.Name = "txtStats";
            this.txtStats.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtStats.Size = new System.Drawing.Size(699, 570);
            this.txtStats.TabIndex = 1;
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbOpen,
            this.toolStripSeparator1,
            this.tsbSaveResult,
            this.tsbSaveDiff,
            this.toolStripSeparator2,
            this.toolStripLabel1,
            this.tscImplementation,
            this.tsbImplementationInfo,
            this.toolStripLabel2,
            this.tscCompression,
            this.tsbCompressionInfo,
            this.tsbProceed,
            this.toolStripSeparator3,
            this.tsbAbout});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(1013, 25);
            this.toolStrip.TabIndex = 2;
            this.toolStrip.Text = "toolStrip1";
            // 
            // tsbOpen
            // 
            this.tsbOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbOpen.Image = ((System.Drawing.Image)(resources.GetObject("tsbOpen.Image")));
            this.tsbOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbOpen.Name = "tsbOpen";
            this.tsbOpen.Size = new System.Drawing.Size(23, 22);
            this.tsbOpen.Text = "Open image";
            this.tsbOpen.Click += new System.EventHandler(this.btnOpenImageFile_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbSaveResult
            // 
            this.tsbSaveResult.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSaveResult.Image = ((System.Drawing.Image)(resources.GetObject("tsbSaveResult.Image")));
            this.tsbSaveResult.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSaveResult.Name = "tsbSaveResult";
            this.tsbSaveResult.Size = new System.Drawing.Size(23, 22);
            this.tsbSaveResult.Text = "toolStripButton2";
            this.tsbSaveResult.Click += new System.EventHandler(this.btnSaveResult_Click);
            // 
            // tsbSaveDiff
            // 
            this.tsbSaveDiff.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSaveDiff.Image = ((System.Drawing.Image)(resources.GetObject("tsbSaveDiff.Image")));
            this.tsbSaveDiff.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSaveDiff.Name = "tsbSaveDiff";
            this.tsbSaveDiff.Size = new System.Drawing.Size(23, 22);
            this.tsbSaveDiff.Text = "toolStripButton3";
            this.tsbSaveDiff.Visible = false;
            this.tsbSaveDiff.Click += new System.EventHandler(this.tsbSaveDiff_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(29, 22);
            this.toolStripLabel1.Text = "FTT:";
            // 
            // tscImplementation
            // 
            this.tscImplementation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscImplementation.DropDownWidth = 700;
            this.tscImplementation.Name = "tscImplementation";
            this.tscImplementation.Size = new System.Drawing.Size(400, 25);
            this.tscImplementation.SelectedIndexChanged += new System.EventHandler(this.cmbImplementation_SelectedIndexChanged);
            // 
            // tsbImplementationInfo
            // 
            this.tsbImplementationInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbImplementationInfo.Image = ((System.Drawing.Image)(resources.GetObject("tsbImplementationInfo.Image")));
            this.tsbImplementationInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbImplementationInfo.Name = "tsbImplementationInfo";
            this.tsbImplementationInfo.Size = new System.Drawing.Size(23, 22);
            this.tsbImplementationInfo.Text = "?";
            this.tsbImplementationInfo.Click += new System.EventHandler(this.btnAboutImplementation_Click);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(41, 22);
            this.toolStripLabel2.Text = "Cmprs:";
            // 
            // tscCompression
            // 
            this.tscCompression.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscCompression.DropDownWidth = 700;
            this.tscCompression.Name = "tscCompression";
            this.tscCompression.Size = new System.Drawing.Size(250, 25);
            // 
            // tsbCompressionInfo
            // 
            this.tsbCompressionInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCompressionInfo.Image = ((System.Drawing.Image)(resources.GetObject("tsbCompressionInfo.Image")));
            this.tsbCompressionInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCompressionInfo.Name = "tsbCompressionInfo";
            this.tsbCompressionInfo.Size = new System.Drawing.Size(23, 22);
            this.tsbCompressionInfo.Text = "?";
            this.tsbCompressionInfo.Click += new System.EventHandler(this.btnAboutCompression_Click);
            // 
            // tsbProceed
            // 
            this.tsbProceed.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbProceed.Image = ((System.Drawing.Image)(resources.GetObject("tsbProceed.Image")));
            this.tsbProceed.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbProceed.Name = "tsbProceed";
            this.tsbProceed.Size = new System.Drawing.Size(23, 22);
            this.tsbProceed.Text = "toolStripButton4";
            this.tsbProceed.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbAbout
            // 
            this.tsbAbout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbAbout.Image = ((System.Drawing.Image)(resources.GetObject("tsbAbout.Image")));
            this.tsbAbout.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAbout.Name = "tsbAbout";
            this.tsbAbout.Size = new System.Drawing.Size(23, 22);
            this.tsbAbout.ToolTipText = "About...";
            this.tsbAbout.Click += new System.EventHandler(this.tsbAbout_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 25);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.pnlContent);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitSettings);
            this.splitContainer1.Size = new System.Drawing.Size(1013, 614);
            this.splitContainer1.SplitterDistance = 737;
            this.splitContainer1.TabIndex = 3;
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.tbcTabs);
            this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContent.Location = new System.Drawing.Point(0, 0);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new System.Drawing.Size(737, 614);
            this.pnlContent.TabIndex = 4;
            // 
            // tbcTabs
            // 
            this.tbcTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbcTabs.Controls.Add(this.tabSource);
            this.tbcTabs.Controls.Add(this.tabTarget);
            this.tbcTabs.Controls.Add(this.tabDiff);
            this.tbcTabs.Controls.Add(this.tabConsole);
            this.tbcTabs.Controls.Add(this.tabStats);
            this.tbcTabs.Location = new System.Drawing.Point(12, 6);
            this.tbcTabs.Name = "tbcTabs";
            this.tbcTabs.SelectedIndex = 0;
            this.tbcTabs.Size = new System.Drawing.Size(713, 602);
            this.tbcTabs.TabIndex = 2;
            this.tbcTabs.SelectedIndexChanged += new System.EventHandler(this.tbcTabs_SelectedIndexChanged);
            // 
            // tabDiff
            // 
            this.tabDiff.Controls.Add(this.picDiff);
            this.tabDiff.Location = new System.Drawing.Point(4, 22);
            this.tabDiff.Name = "tabDiff";
            this.tabDiff.Size = new System.Drawing.Size(705, 576);
            this.tabDiff.TabIndex = 4;
            this.tabDiff.Text = "Diff";
            this.tabDiff.UseVisualStyleBackColor = true;
            // 
            // picDiff
            // 
            this.picDiff.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picDiff.Image = null;
            this.picDiff.Location = new System.Drawing.Point(0, 0);
            this.picDiff.Name = "picDiff";
            this.picDiff.Size = new System.Drawing.Size(705, 576);
            this.picDiff.TabIndex = 0;
            // 
            // splitSettings
            // 
            this.splitSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitSettings.Location = new System.Drawing.Point(0, 0);
            this.splitSettings.Name = "splitSettings";
            this.splitSettings.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitSettings.Panel1
            // 
            this.splitSettings.Panel1.Controls.Add(this.groupBox1);
            // 
            // splitSettings.Panel2
            // 
            this.splitSettings.Panel2.Controls.Add(this.groupBox2);
            this.splitSettings.Size = new System.Drawing.Size(272, 614);
            this.splitSettings.SplitterDistance = 256;
            this.splitSettings.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.prgApplication);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(272, 256);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Application settings:";
            // 
            // prgApplication
            // 
            this.prgApplication.Dock = System.Windows.Forms.DockStyle.Fill;
            this.prgApplication.Location = new System.Drawing.Point(3, 16);
            this.prgApplication.Name = "prgApplication";
            this.prgApplication.Size = new System.Drawing.Size(266, 237);
            this.prgApplication.TabIndex = 2;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.prgImplementation);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(272, 354);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Implementation settings:";
            // 
            // prgImplementation
            // 
            this.prgImplementation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.prgImplementation.Location = new System.Drawing.Point(3, 16);
            this.prgImplementation.Name = "prgImplementation";
            this.prgImplementation.Size = new System.Drawing.Size(266, 335);
            this.prgImplementation.TabIndex = 2;
            // 
            // FrmClient
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1013, 639);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmClient";
            this.Text = "Fuzzy Image Compression";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmClient_FormClosing);
            this.Load += new System.EventHandler(this.FrmClient_Load);
            this.tabSource.ResumeLayout(false);
            this.tabTarget.ResumeLayout(false);
            this.tabConsole.ResumeLayout(false);
            this.tabConsole.PerformLayout();
            this.tabStats.ResumeLayout(false);
            this.tabStats.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.pnlContent.ResumeLayout(false);
            this.tbcTabs.ResumeLayout(false);
            this.tabDiff.ResumeLayout(false);
            this.splitSettings.Panel1.ResumeLayout(false);
            this.splitSettings.Panel2.ResumeLayout(false);
            this.splitSettings.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.OpenFileDialog ofdImage;
        private System.Windows.Forms.SaveFileDialog sfdImage;
        private System.Windows.Forms.ToolTip ttpHelp;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton tsbOpen;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbSaveResult;
        private System.Windows.Forms.ToolStripButton tsbSaveDiff;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox tscImplementation;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripComboBox tscCompression;
        private System.Windows.Forms.ToolStripButton tsbProceed;
        private System.Windows.Forms.ToolStripButton tsbImplementationInfo;
        private System.Windows.Forms.ToolStripButton tsbCompressionInfo;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel pnlContent;
        private System.Windows.Forms.TabControl tbcTabs;
        private System.Windows.Forms.TabPage tabSource;
        private System.Windows.Forms.TabPage tabTarget;
        private System.Windows.Forms.TabPage tabConsole;
        private System.Windows.Forms.TextBox txtConsole;
        private System.Windows.Forms.TabPage tabStats;
        private System.Windows.Forms.TextBox txtStats;
        private System.Windows.Forms.SplitContainer splitSettings;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.PropertyGrid prgApplication;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.PropertyGrid prgImplementation;
        private System.Windows.Forms.TabPage tabDiff;
        private CALVITRO.FIC.Client.EPictureBox picSource;
        private CALVITRO.FIC.Client.EPictureBox picTarget;
        private CALVITRO.FIC.Client.EPictureBox picDiff;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tsbAbout;
    }
}
