namespace ALRINO.Scheduler
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.tmrAlert = new System.Windows.Forms.Timer(this.components);
            this.ntiTray = new System.Windows.Forms.NotifyIcon(this.components);
            this.propGrid = new System.Windows.Forms.PropertyGrid();
            this.ctxMenuTray = new System.Windows.Forms.ContextMenu();
            this.ctxMenuTrayRestore = new System.Windows.Forms.MenuItem();
            this.ctxMenuTrayExit = new System.Windows.Forms.MenuItem();
            this.ctxMenuGrid = new System.Windows.Forms.ContextMenu();
            this.ctxMenuGridResetDefaults = new System.Windows.Forms.MenuItem();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.cbGenFake = new System.Windows.Forms.ToolStripComboBox();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // tmrAlert
            // 
            this.tmrAlert.Interval = 1000;
            this.tmrAlert.Tick += new System.EventHandler(this.tmrAlert_Tick);
            // 
            // ntiTray
            // 
            this.ntiTray.Icon = ((System.Drawing.Icon)(resources.GetObject("ntiTray.Icon")));
            this.ntiTray.Text = "VOEvent Receiver";
            this.ntiTray.Visible = true;
            this.ntiTray.DoubleClick += new System.EventHandler(this.ctxMenuTrayRestore_Click);
            // 
            // propGrid
            // 
            this.propGrid.CommandsBackColor = System.Drawing.SystemColors.InactiveBorder;
            this.propGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propGrid.LineColor = System.Drawing.SystemColors.Control;
            this.propGrid.Location = new System.Drawing.Point(0, 25);
            this.propGrid.Name = "propGrid";
            this.propGrid.Size = new System.Drawing.Size(347, 394);
            this.propGrid.TabIndex = 1;
            // 
            // ctxMenuTray
            // 
            this.ctxMenuTray.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.ctxMenuTrayRestore,
            this.ctxMenuTrayExit});
            // 
            // ctxMenuTrayRestore
            // 
            this.ctxMenuTrayRestore.Index = 0;
            this.ctxMenuTrayRestore.Text = "Restore VOEvent Receiver";
            this.ctxMenuTrayRestore.Click += new System.EventHandler(this.ctxMenuTrayRestore_Click);
            // 
            // ctxMenuTrayExit
            // 
            this.ctxMenuTrayExit.Index = 1;
            this.ctxMenuTrayExit.Text = "Exit VOEvent Receiver";
            this.ctxMenuTrayExit.Click += new System.EventHandler(this.ctxMenuTrayExit_Click);
            // 
            // ctxMenuGrid
            // 
            this.ctxMenuGrid.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.ctxMenuGridResetDefaults});
            // 
            // ctxMenuGridResetDefaults
            // 
            this.ctxMenuGridResetDefaults.Index = 0;
            this.ctxMenuGridResetDefaults.Text = "Reset all to defaults";
            this.ctxMenuGridResetDefaults.Click += new System.EventHandler(this.ctxMenuGridResetDefaults_Click);
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cbGenFake});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(347, 25);
            this.toolStrip.TabIndex = 2;
            this.toolStrip.Text = "toolStrip1";
            // 
            // cbGenFake
            // 
            this.cbGenFake.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbGenFake.DropDownWidth = 160;
            this.cbGenFake.Items.AddRange(new object[] {
            "Generate Fake VOEvent",
            "Now and observable",
            "Now but too low",
            "2 hours old"});
            this.cbGenFake.Name = "cbGenFake";
            this.cbGenFake.Size = new System.Drawing.Size(160, 25);
            this.cbGenFake.ToolTipText = "Use this for testing";
            this.cbGenFake.SelectedIndexChanged += new System.EventHandler(this.cbGenFake_SelectedIndexChanged);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(347, 419);
            this.Controls.Add(this.propGrid);
            this.Controls.Add(this.toolStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "ACP Scheduler VOEvent Receiver";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Main_FormClosed);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Timer tmrAlert;
        private System.Windows.Forms.NotifyIcon ntiTray;
        private System.Windows.Forms.PropertyGrid propGrid;
        private System.Windows.Forms.ContextMenu ctxMenuTray;
        private System.Windows.Forms.MenuItem ctxMenuTrayRestore;
        private System.Windows.Forms.MenuItem ctxMenuTrayExit;
        private System.Windows.Forms.ContextMenu ctxMenuGrid;
        private System.Windows.Forms.MenuItem ctxMenuGridResetDefaults;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripComboBox cbGenFake;
    }
}
