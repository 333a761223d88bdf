/*
 * Shows a dialog that asks for an install folder and four yes/no choices, and hands them back
 * through read-only properties. A caller may set Folder before showing the form to lock the path.
 * Otherwise OnLoad proposes a subfolder of Program Files, which the browse button can replace. On
 * closing, the text box and check boxes are copied into fields. An OK close with a path that is
 * not rooted keeps the dialog open.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace DeskController
{
    public class InsFolderForm : Form
    {
        String folder;
        bool driver;
        bool startmenu;
        bool startup;
        bool desktop;

        /// <summary>
        /// Only Folder has a setter, and a value set before loading disables the text box and the
        /// browse button.
        /// </summary>
        public string Folder { get { return folder; } set { folder = value; } }
        public bool InstallDriver { get { return driver; } }
        public bool StartMenu { get { return startmenu; } }
        public bool StartUp { get { return startup; } }
        public bool Desktop { get { return desktop; } }

        private Localize localize;

        public InsFolderForm()
        {
            InitializeComponent();

            // Each lookup passes the designer text as its fallback, so the controls keep the
            // English labels when no translation is returned.
            localize = new Localize("setting");
            Text = localize.GetString("specify", Text);
            chkDriver.Text = localize.GetString("insdriver", chkDriver.Text);
            chkDesktop.Text = localize.GetString("desktop", chkDesktop.Text);
            chkStartMenu.Text = localize.GetString("startmenu", chkStartMenu.Text);
            chkStartUp.Text = localize.GetString("startup", chkStartUp.Text);
            btnOK.Text = localize.GetString("ok", btnOK.Text);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // A null folder means the caller set no preset, so a default is built and the path
            // stays editable.
            if (folder == null) {
                folder = Environment.GetFolderPath(
                    Environment.SpecialFolder.ProgramFiles);

                UpdateFolderPath();
            }
            else {
                txtFolder.Text = folder;
                txtFolder.Enabled = false;
                btnFolder.Enabled = false;
            }
        }

        /// <summary>
        /// Appends the product folder to the current value, e.g. "C:\Program Files" becomes
        /// "C:\Program Files\DeskController10\"; because it changes the field in place, a second
        /// call would append again.
        /// </summary>
        private void UpdateFolderPath()
        {
            // Make sure it ends with '\'
            if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                folder += Path.DirectorySeparatorChar;

            folder += "DeskController10\\";

            txtFolder.Text = folder;
        }

        private void OnClickFolder(object sender, EventArgs e)
        {
            using (FolderBrowserDialog fbd = new FolderBrowserDialog()) {
                // The browser starts at Program Files whatever the text box holds, and cancelling
                // leaves folder unchanged.
                fbd.SelectedPath = Environment.GetFolderPath(
                    Environment.SpecialFolder.ProgramFiles);

                fbd.ShowNewFolderButton = true;
                if (fbd.ShowDialog() == DialogResult.Cancel)
                    return;

                folder = fbd.SelectedPath;
            }
            UpdateFolderPath();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            // Reading the text box here means a hand-edited path replaces any value set by the
            // browse button or a preset.
            folder = txtFolder.Text;

            driver = chkDriver.Checked;
            desktop = chkDesktop.Checked;
            startmenu = chkStartMenu.Checked;
            startup = chkStartUp.Checked;

            // Only an OK close is checked; cancelling the close shows a warning balloon above the
            // text box and keeps the dialog open.
            if (DialogResult == DialogResult.OK && !Path.IsPathRooted(folder)) {
                tooltip.Show(localize.GetString("wrong", "Please specify a full path"), txtFolder, 0, -60);
                e.Cancel = true;                
            }
        }

        // 
        // InitializeComponent
        // 
        private IContainer components = null;
        private TextBox txtFolder;
        private Button btnFolder;
        private Button btnOK;
        private ToolTip tooltip;
        private CheckBox chkStartMenu;
        private CheckBox chkDesktop;
        private CheckBox chkStartUp;
        private CheckBox chkDriver;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// btnOK's DialogResult is the value OnClosing tests, and chkStartUp is the only check box
        /// left unchecked by default.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.txtFolder = new TextBox();
            this.btnFolder = new Button();
            this.btnOK = new Button();
            this.tooltip = new ToolTip(this.components);
            this.chkStartMenu = new CheckBox();
            this.chkDesktop = new CheckBox();
            this.chkStartUp = new CheckBox();
            this.chkDriver = new CheckBox();
            this.SuspendLayout();
            // 
            // txtFolder
            // 
            this.txtFolder.Location = new Point(10, 10);
            this.txtFolder.Name = "txtFolder";
            this.txtFolder.Size = new Size(350, 19);
            this.txtFolder.TabIndex = 0;
            // 
            // btnFolder
            // 
            this.btnFolder.Location = new Point(360, 10);
            this.btnFolder.Name = "btnFolder";
            this.btnFolder.Size = new Size(30, 20);
            this.btnFolder.TabIndex = 1;
            this.btnFolder.Text = "...";
            this.btnFolder.UseVisualStyleBackColor = true;
            this.btnFolder.Click += new EventHandler(this.OnClickFolder);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(340, 100);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(50, 20);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // tooltip
            // 
            this.tooltip.IsBalloon = true;
            this.tooltip.ToolTipIcon = ToolTipIcon.Warning;
            this.tooltip.ToolTipTitle = "Notice";
            // 
            // chkStartMenu
            // 
            this.chkStartMenu.Checked = true;
            this.chkStartMenu.CheckState = CheckState.Checked;
            this.chkStartMenu.Location = new Point(10, 60);
            this.chkStartMenu.Name = "chkStartMenu";
            this.chkStartMenu.Size = new Size(200, 20);
            this.chkStartMenu.TabIndex = 3;
            this.chkStartMenu.Text = "Append to Start Menu";
            this.chkStartMenu.UseVisualStyleBackColor = true;
            // 
            // chkDesktop
            // 
            this.chkDesktop.Checked = true;
            this.chkDesktop.CheckState = CheckState.Checked;
            this.chkDesktop.Location = new Point(10, 80);
            this.chkDesktop.Name = "chkDesktop";
            this.chkDesktop.Size = new Size(200, 20);
            this.chkDesktop.TabIndex = 4;
            this.chkDesktop.Text = "Append to Desktop";
            this.chkDesktop.UseVisualStyleBackColor = true;
            // 
            // chkStartUp
            // 
            this.chkStartUp.Location = new Point(10, 100);
            this.chkStartUp.Name = "chkStartUp";
            this.chkStartUp.Size = new Size(200, 20);
            this.chkStartUp.TabIndex = 5;
            this.chkStartUp.Text = "Regist Start Up";
            this.chkStartUp.UseVisualStyleBackColor = true;
            // 
            // chkDriver
            // 
            this.chkDriver.Checked = true;
            this.chkDriver.CheckState = CheckState.Checked;
            this.chkDriver.Location = new Point(10, 40);
            this.chkDriver.Name = "chkDriver";
            this.chkDriver.Size = new Size(200, 20);
            this.chkDriver.TabIndex = 2;
            this.chkDriver.Text = "Install input drivers";
            this.chkDriver.UseVisualStyleBackColor = true;
            // 
            // InsFolderForm
            // 
            this.AcceptButton = btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(401, 131);
            this.Controls.Add(this.chkDriver);
            this.Controls.Add(this.chkStartUp);
            this.Controls.Add(this.chkDesktop);
            this.Controls.Add(this.chkStartMenu);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnFolder);
            this.Controls.Add(this.txtFolder);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "InsFolderForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Please specify an install folder";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
