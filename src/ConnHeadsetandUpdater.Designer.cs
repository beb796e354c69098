namespace ThresherUltimateCustomerFWU
{
    partial class ConnHeadsetandUpdater
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnHeadsetandUpdater));
            this.labelplugheadset1 = new System.Windows.Forms.Label();
            this.labelplugheadset = new System.Windows.Forms.Label();
            this.labelHeader = new System.Windows.Forms.Label();
            this.labelPromptMessage = new System.Windows.Forms.Label();
            this.labeldongletargetver = new System.Windows.Forms.Label();
            this.labelheadsettargetver = new System.Windows.Forms.Label();
            this.labelDongleVer = new System.Windows.Forms.Label();
            this.labelHeadsetCurFWver = new System.Windows.Forms.Label();
            this.labelUpdateprogress = new System.Windows.Forms.Label();
            this.labelUpdateInfor = new System.Windows.Forms.Label();
            this.progressBarupdate = new CustomProgressBar.CustomProgressBar();
            this.backgroundWorkerInitDLL = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerCheckVer = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerProcessFW = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerVerifyFW = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerProramFW = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerpair = new System.ComponentModel.BackgroundWorker();
            this.labelpoweron = new System.Windows.Forms.Label();
            this.backgroundWorkerProcessCXFW = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerUpdateCXFW = new System.ComponentModel.BackgroundWorker();
            this.labelplugdongle = new System.Windows.Forms.Label();
            this.buttonUpdate = new CustomerFirmwareUpdater.MyButton();
            this.buttonCancel = new CustomerFirmwareUpdater.MyButton();
            this.buttonPair = new CustomerFirmwareUpdater.MyButton();
            this.SuspendLayout();
            // 
            // labelplugheadset1
            // 
            this.labelplugheadset1.BackColor = System.Drawing.Color.Transparent;
            this.labelplugheadset1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelplugheadset1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelplugheadset1.Location = new System.Drawing.Point(287, 174);
            this.labelplugheadset1.Margin = new System.Windows.Forms.Padding(12, 0, 12, 0);
            this.labelplugheadset1.Name = "labelplugheadset1";
            this.labelplugheadset1.Size = new System.Drawing.Size(390, 20);
            this.labelplugheadset1.TabIndex = 19;
            this.labelplugheadset1.Text = "(cable provided in the box).";
            this.labelplugheadset1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseDown);
            this.labelplugheadset1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseMove);
            // 
            // labelplugheadset
            // 
            this.labelplugheadset.BackColor = System.Drawing.Color.Transparent;
            this.labelplugheadset.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelplugheadset.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelplugheadset.Location = new System.Drawing.Point(287, 149);
            this.labelplugheadset.Margin = new System.Windows.Forms.Padding(12, 0, 12, 0);
            this.labelplugheadset.Name = "labelplugheadset";
            this.labelplugheadset.Size = new System.Drawing.Size(390, 20);
            this.labelplugheadset.TabIndex = 18;
            this.labelplugheadset.Text = "Connect the headset to the PC using the charging cable";
            this.labelplugheadset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelplugheadset.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseDown);
            this.labelplugheadset.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseMove);
            // 
            // labelHeader
            // 
            this.labelHeader.AutoSize = true;
            this.labelHeader.BackColor = System.Drawing.Color.Transparent;
            this.labelHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHeader.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelHeader.Location = new System.Drawing.Point(38, 27);
            this.labelHeader.Margin = new System.Windows.Forms.Padding(12, 0, 12, 0);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new System.Drawing.Size(0, 20);
            this.labelHeader.TabIndex = 25;
            this.labelHeader.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseDown);
            this.labelHeader.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseMove);
            // 
            // labelPromptMessage
            // 
            this.labelPromptMessage.BackColor = System.Drawing.Color.Transparent;
            this.labelPromptMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPromptMessage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelPromptMessage.Location = new System.Drawing.Point(9, 364);
            this.labelPromptMessage.Margin = new System.Windows.Forms.Padding(0);
            this.labelPromptMessage.Name = "labelPromptMessage";
            this.labelPromptMessage.Size = new System.Drawing.Size(712, 30);
            this.labelPromptMessage.TabIndex = 39;
            this.labelPromptMessage.Text = "Update is required";
            this.labelPromptMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelPromptMessage.Visible = false;
            this.labelPromptMessage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseDown);
            this.labelPromptMessage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseMove);
            // 
            // labeldongletargetver
            // 
            this.labeldongletargetver.AutoSize = true;
            this.labeldongletargetver.BackColor = System.Drawing.Color.Transparent;
            this.labeldongletargetver.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labeldongletargetver.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labeldongletargetver.Location = new System.Drawing.Point(39, 524);
            this.labeldongletargetver.Margin = new System.Windows.Forms.Padding(12, 0, 12, 0);
            this.labeldongletargetver.Name = "labeldongletargetver";
            this.labeldongletargetver.Size = new System.Drawing.Size(96, 16);
            this.labeldongletargetver.TabIndex = 38;
            this.labeldongletargetver.Text = "Latest Version:";
            this.labeldongletargetver.Visible = false;
            this.labeldongletargetver.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseDown);
            this.labeldongletargetver.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseMove);
            // 
            // labelheadsettargetver
            // 
            this.labelheadsettargetver.AutoSize = true;
            this.labelheadsettargetver.BackColor = System.Drawing.Color.Transparent;
            this.labelheadsettargetver.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelheadsettargetver.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelheadsettargetver.Location = new System.Drawing.Point(254, 524);
            this.labelheadsettargetver.Margin = new System.Windows.Forms.Padding(12, 0, 12, 0);
            this.labelheadsettargetver.Name = "labelheadsettargetver";
            this.labelheadsettargetver.Size = new System.Drawing.Size(96, 16);
            this.labelheadsettargetver.TabIndex = 37;
            this.labelheadsettargetver.Text = "Latest Version:";
            this.labelheadsettargetver.Visible = false;
            this.labelheadsettargetver.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseDown);
            this.labelheadsettargetver.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseMove);
            // 
            // labelDongleVer
            // 
            this.labelDongleVer.AutoSize = true;
            this.labelDongleVer.BackColor = System.Drawing.Color.Transparent;
            this.labelDongleVer.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDongleVer.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelDongleVer.Location = new System.Drawing.Point(39, 500);
            this.labelDongleVer.Margin = new System.Windows.Forms.Padding(12, 0, 12, 0);
            this.labelDongleVer.Name = "labelDongleVer";
            this.labelDongleVer.Size = new System.Drawing.Size(104, 16);
            this.labelDongleVer.TabIndex = 36;
            this.labelDongleVer.Text = "Dongle Version:";
            this.labelDongleVer.Visible = false;
            this.labelDongleVer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseDown);
            this.labelDongleVer.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseMove);
            // 
            // labelHeadsetCurFWver
            // 
            this.labelHeadsetCurFWver.AutoSize = true;
            this.labelHeadsetCurFWver.BackColor = System.Drawing.Color.Transparent;
            this.labelHeadsetCurFWver.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHeadsetCurFWver.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelHeadsetCurFWver.Location = new System.Drawing.Point(254, 500);
            this.labelHeadsetCurFWver.Margin = new System.Windows.Forms.Padding(12, 0, 12, 0);
            this.labelHeadsetCurFWver.Name = "labelHeadsetCurFWver";
            this.labelHeadsetCurFWver.Size = new System.Drawing.Size(112, 16);
            this.labelHeadsetCurFWver.TabIndex = 35;
            this.labelHeadsetCurFWver.Text = "Headset Version:";
            this.labelHeadsetCurFWver.Visible = false;
            this.labelHeadsetCurFWver.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseDown);
            this.labelHeadsetCurFWver.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseMove);
            // 
            // labelUpdateprogress
            // 
            this.labelUpdateprogress.BackColor = System.Drawing.Color.Transparent;
            this.labelUpdateprogress.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.labelUpdateprogress.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(118)))), ((int)(((byte)(118)))));
            this.labelUpdateprogress.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelUpdateprogress.Location = new System.Drawing.Point(619, 405);
            this.labelUpdateprogress.Margin = new System.Windows.Forms.Padding(12, 0, 12, 0);
            this.labelUpdateprogress.Name = "labelUpdateprogress";
            this.labelUpdateprogress.Size = new System.Drawing.Size(69, 23);
            this.labelUpdateprogress.TabIndex = 34;
            this.labelUpdateprogress.Text = "0%";
            this.labelUpdateprogress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelUpdateprogress.Visible = false;
            this.labelUpdateprogress.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseDown);
            this.labelUpdateprogress.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseMove);
            // 
            // labelUpdateInfor
            // 
            this.labelUpdateInfor.BackColor = System.Drawing.Color.Transparent;
            this.labelUpdateInfor.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.labelUpdateInfor.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(118)))), ((int)(((byte)(118)))));
            this.labelUpdateInfor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelUpdateInfor.Location = new System.Drawing.Point(38, 410);
            this.labelUpdateInfor.Margin = new System.Windows.Forms.Padding(0);
            this.labelUpdateInfor.Name = "labelUpdateInfor";
            this.labelUpdateInfor.Size = new System.Drawing.Size(295, 18);
            this.labelUpdateInfor.TabIndex = 33;
            this.labelUpdateInfor.Visible = false;
            this.labelUpdateInfor.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseDown);
            this.labelUpdateInfor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseMove);
            // 
            // progressBarupdate
            // 
            this.progressBarupdate.BackColor = System.Drawing.Color.Transparent;
            this.progressBarupdate.Location = new System.Drawing.Point(42, 428);
            this.progressBarupdate.Margin = new System.Windows.Forms.Padding(0);
            this.progressBarupdate.Maximum = 100;
            this.progressBarupdate.Minimum = 0;
            this.progressBarupdate.Name = "progressBarupdate";
            this.progressBarupdate.PercentageVisible = false;
            this.progressBarupdate.ProgressBarBorderColor = System.Drawing.Color.Transparent;
            this.progressBarupdate.ProgressBarColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(214)))), ((int)(((byte)(44)))));
            this.progressBarupdate.ProgressFont = new System.Drawing.Font("Arial", 10F);
            this.progressBarupdate.Size = new System.Drawing.Size(648, 7);
            this.progressBarupdate.TabIndex = 32;
            this.progressBarupdate.Value = 0;
            this.progressBarupdate.Visible = false;
            this.progressBarupdate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseDown);
            this.progressBarupdate.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseMove);
            // 
            // backgroundWorkerInitDLL
            // 
            this.backgroundWorkerInitDLL.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerInitDLL_DoWork);
            this.backgroundWorkerInitDLL.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerInitDLL_RunWorkerCompleted);
            // 
            // backgroundWorkerCheckVer
            // 
            this.backgroundWorkerCheckVer.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerCheckVer_DoWork);
            this.backgroundWorkerCheckVer.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerCheckVer_RunWorkerCompleted);
            // 
            // backgroundWorkerProcessFW
            // 
            this.backgroundWorkerProcessFW.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerProcessFW_DoWork);
            this.backgroundWorkerProcessFW.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerProcessFW_RunWorkerCompleted);
            // 
            // backgroundWorkerVerifyFW
            // 
            this.backgroundWorkerVerifyFW.WorkerReportsProgress = true;
            this.backgroundWorkerVerifyFW.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerVerifyFW_DoWork);
            this.backgroundWorkerVerifyFW.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerVerifyFW_ProgressChanged);
            this.backgroundWorkerVerifyFW.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerVerifyFW_RunWorkerCompleted);
            // 
            // backgroundWorkerProramFW
            // 
            this.backgroundWorkerProramFW.WorkerReportsProgress = true;
            this.backgroundWorkerProramFW.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerProramFW_DoWork);
            this.backgroundWorkerProramFW.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerProramFW_ProgressChanged);
            this.backgroundWorkerProramFW.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerProramFW_RunWorkerCompleted);
            // 
            // backgroundWorkerpair
            // 
            this.backgroundWorkerpair.WorkerReportsProgress = true;
            this.backgroundWorkerpair.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerpair_DoWork);
            this.backgroundWorkerpair.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerpair_ProgressChanged);
            this.backgroundWorkerpair.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerpair_RunWorkerCompleted);
            // 
            // labelpoweron
            // 
            this.labelpoweron.BackColor = System.Drawing.Color.Transparent;
            this.labelpoweron.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelpoweron.Location = new System.Drawing.Point(287, 158);
            this.labelpoweron.Margin = new System.Windows.Forms.Padding(0);
            this.labelpoweron.Name = "labelpoweron";
            this.labelpoweron.Size = new System.Drawing.Size(390, 23);
            this.labelpoweron.TabIndex = 43;
            this.labelpoweron.Visible = false;
            this.labelpoweron.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseDown);
            this.labelpoweron.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseMove);
            // 
            // backgroundWorkerProcessCXFW
            // 
            this.backgroundWorkerProcessCXFW.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerProcessCXFW_DoWork);
            this.backgroundWorkerProcessCXFW.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerProcessCXFW_RunWorkerCompleted);
            // 
            // backgroundWorkerUpdateCXFW
            // 
            this.backgroundWorkerUpdateCXFW.WorkerReportsProgress = true;
            this.backgroundWorkerUpdateCXFW.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerUpdateCXFW_DoWork);
            this.backgroundWorkerUpdateCXFW.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerUpdateCXFW_ProgressChanged);
            this.backgroundWorkerUpdateCXFW.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerUpdateCXFW_RunWorkerCompleted);
            // 
            // labelplugdongle
            // 
            this.labelplugdongle.BackColor = System.Drawing.Color.Transparent;
            this.labelplugdongle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelplugdongle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelplugdongle.Location = new System.Drawing.Point(287, 149);
            this.labelplugdongle.Margin = new System.Windows.Forms.Padding(12, 0, 12, 0);
            this.labelplugdongle.Name = "labelplugdongle";
            this.labelplugdongle.Size = new System.Drawing.Size(390, 41);
            this.labelplugdongle.TabIndex = 44;
            this.labelplugdongle.Text = "Connect the headset to the PC using the charging cable";
            this.labelplugdongle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelplugdongle.Visible = false;
            // 
            // buttonUpdate
            // 
            this.buttonUpdate.BackColor = System.Drawing.Color.Transparent;
            this.buttonUpdate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonUpdate.BackgroundImage")));
            this.buttonUpdate.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonUpdate.Enabled = false;
            this.buttonUpdate.EnabledSet = true;
            this.buttonUpdate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonUpdate.ForeColor = System.Drawing.Color.White;
            this.buttonUpdate.Location = new System.Drawing.Point(598, 507);
            this.buttonUpdate.Margin = new System.Windows.Forms.Padding(0);
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.Size = new System.Drawing.Size(90, 27);
            this.buttonUpdate.TabIndex = 40;
            this.buttonUpdate.Text = "UPDATE";
            this.buttonUpdate.UseVisualStyleBackColor = false;
            this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
            this.buttonUpdate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseDown);
            this.buttonUpdate.MouseEnter += new System.EventHandler(this.buttonUpdate_MouseEnter);
            this.buttonUpdate.MouseLeave += new System.EventHandler(this.buttonUpdate_MouseLeave);
            this.buttonUpdate.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseMove);
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = System.Drawing.Color.Transparent;
            this.buttonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCancel.BackgroundImage")));
            this.buttonCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonCancel.EnabledSet = true;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonCancel.ForeColor = System.Drawing.Color.White;
            this.buttonCancel.Location = new System.Drawing.Point(495, 507);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(0);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(90, 27);
            this.buttonCancel.TabIndex = 41;
            this.buttonCancel.Text = "CANCEL";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            this.buttonCancel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseDown);
            this.buttonCancel.MouseEnter += new System.EventHandler(this.buttonCancel_MouseEnter);
            this.buttonCancel.MouseLeave += new System.EventHandler(this.buttonCancel_MouseLeave);
            this.buttonCancel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseMove);
            // 
            // buttonPair
            // 
            this.buttonPair.BackColor = System.Drawing.Color.Transparent;
            this.buttonPair.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonPair.BackgroundImage")));
            this.buttonPair.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonPair.Enabled = false;
            this.buttonPair.EnabledSet = true;
            this.buttonPair.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonPair.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonPair.ForeColor = System.Drawing.Color.White;
            this.buttonPair.Location = new System.Drawing.Point(598, 507);
            this.buttonPair.Margin = new System.Windows.Forms.Padding(0);
            this.buttonPair.Name = "buttonPair";
            this.buttonPair.Size = new System.Drawing.Size(90, 27);
            this.buttonPair.TabIndex = 42;
            this.buttonPair.Text = "PAIR";
            this.buttonPair.UseVisualStyleBackColor = false;
            this.buttonPair.Visible = false;
            this.buttonPair.Click += new System.EventHandler(this.buttonPair_Click);
            this.buttonPair.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseDown);
            this.buttonPair.MouseEnter += new System.EventHandler(this.buttonPair_MouseEnter);
            this.buttonPair.MouseLeave += new System.EventHandler(this.buttonPair_MouseLeave);
            this.buttonPair.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseMove);
            // 
            // ConnHeadsetandUpdater
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackgroundImage = global::ThresherUltimateCustomerFWU.Properties.Resources.connheadset;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(730, 574);
            this.Controls.Add(this.labelplugdongle);
            this.Controls.Add(this.labelpoweron);
            this.Controls.Add(this.labelplugheadset1);
            this.Controls.Add(this.labelplugheadset);
            this.Controls.Add(this.labelHeader);
            this.Controls.Add(this.labelPromptMessage);
            this.Controls.Add(this.labeldongletargetver);
            this.Controls.Add(this.labelheadsettargetver);
            this.Controls.Add(this.labelDongleVer);
            this.Controls.Add(this.labelHeadsetCurFWver);
            this.Controls.Add(this.labelUpdateprogress);
            this.Controls.Add(this.labelUpdateInfor);
            this.Controls.Add(this.progressBarupdate);
            this.Controls.Add(this.buttonUpdate);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonPair);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(12);
            this.Name = "ConnHeadsetandUpdater";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ConnHeadsetandUpdater";
            this.Load += new System.EventHandler(this.ConnHeadsetandUpdater_Load);
            this.Shown += new System.EventHandler(this.ConnHeadsetandUpdater_Shown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ConnHeadsetandUpdater_MouseMove);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelplugheadset1;
        private System.Windows.Forms.Label labelplugheadset;
        private System.Windows.Forms.Label labelHeader;
        private System.Windows.Forms.Label labelPromptMessage;
        private System.Windows.Forms.Label labeldongletargetver;
        private System.Windows.Forms.Label labelheadsettargetver;
        private System.Windows.Forms.Label labelDongleVer;
        private System.Windows.Forms.Label labelHeadsetCurFWver;
        private System.Windows.Forms.Label labelUpdateprogress;
        private System.Windows.Forms.Label labelUpdateInfor;
        private CustomProgressBar.CustomProgressBar progressBarupdate;
        private CustomerFirmwareUpdater.MyButton buttonUpdate;
        private CustomerFirmwareUpdater.MyButton buttonCancel;
        private System.ComponentModel.BackgroundWorker backgroundWorkerInitDLL;
        private System.ComponentModel.BackgroundWorker backgroundWorkerCheckVer;
        private System.ComponentModel.BackgroundWorker backgroundWorkerProcessFW;
        private System.ComponentModel.BackgroundWorker backgroundWorkerVerifyFW;
        private System.ComponentModel.BackgroundWorker backgroundWorkerProramFW;
        private System.ComponentModel.BackgroundWorker backgroundWorkerpair;
        private CustomerFirmwareUpdater.MyButton buttonPair;
        private System.Windows.Forms.Label labelpoweron;
        private System.ComponentModel.BackgroundWorker backgroundWorkerProcessCXFW;
        private System.ComponentModel.BackgroundWorker backgroundWorkerUpdateCXFW;
        private System.Windows.Forms.Label labelplugdongle;
    }
}
