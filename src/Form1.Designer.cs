namespace d3check
{
	partial class Form1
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.lblFolder = new System.Windows.Forms.Label();
			this.txtFolder = new System.Windows.Forms.TextBox();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.btnFolder = new System.Windows.Forms.Button();
			this.tvwFolders = new System.Windows.Forms.TreeView();
			this.label1 = new System.Windows.Forms.Label();
			this.cboPackages = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.rtfDetails = new System.Windows.Forms.RichTextBox();
			this.rtfReport = new System.Windows.Forms.RichTextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.radioSingle = new System.Windows.Forms.RadioButton();
			this.radioAny = new System.Windows.Forms.RadioButton();
			this.radioServer = new System.Windows.Forms.RadioButton();
			this.radioClient = new System.Windows.Forms.RadioButton();
			this.label6 = new System.Windows.Forms.Label();
			this.buttonCopy = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblFolder
			// 
			this.lblFolder.AutoSize = true;
			this.lblFolder.Location = new System.Drawing.Point(12, 11);
			this.lblFolder.Name = "lblFolder";
			this.lblFolder.Size = new System.Drawing.Size(122, 13);
			this.lblFolder.TabIndex = 3;
			this.lblFolder.Text = "Doom 3 is installed here:";
			// 
			// txtFolder
			// 
			this.txtFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.txtFolder.Location = new System.Drawing.Point(178, 7);
			this.txtFolder.Name = "txtFolder";
			this.txtFolder.ReadOnly = true;
			this.txtFolder.Size = new System.Drawing.Size(643, 20);
			this.txtFolder.TabIndex = 1;
			// 
			// btnFolder
			// 
			this.btnFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnFolder.Location = new System.Drawing.Point(827, 8);
			this.btnFolder.Name = "btnFolder";
			this.btnFolder.Size = new System.Drawing.Size(30, 19);
			this.btnFolder.TabIndex = 2;
			this.btnFolder.Text = "...";
			this.btnFolder.UseVisualStyleBackColor = true;
			this.btnFolder.Click += new System.EventHandler(this.btnFolder_Click);
			// 
			// tvwFolders
			// 
			this.tvwFolders.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.tvwFolders.Location = new System.Drawing.Point(12, 113);
			this.tvwFolders.Name = "tvwFolders";
			this.tvwFolders.ShowNodeToolTips = true;
			this.tvwFolders.Size = new System.Drawing.Size(262, 513);
			this.tvwFolders.TabIndex = 10;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 63);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(160, 13);
			this.label1.TabIndex = 5;
			this.label1.Text = "Check that this install is valid for:";
			// 
			// cboPackages
			// 
			this.cboPackages.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cboPackages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPackages.Enabled = false;
			this.cboPackages.FormattingEnabled = true;
			this.cboPackages.Location = new System.Drawing.Point(178, 60);
			this.cboPackages.Name = "cboPackages";
			this.cboPackages.Size = new System.Drawing.Size(643, 21);
			this.cboPackages.TabIndex = 6;
			this.cboPackages.SelectedIndexChanged += new System.EventHandler(this.cboPackages_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 95);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(202, 13);
			this.label2.TabIndex = 7;
			this.label2.Text = "Installed Files: (Mouse over file for details)";
			// 
			// rtfDetails
			// 
			this.rtfDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.rtfDetails.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.rtfDetails.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rtfDetails.Location = new System.Drawing.Point(280, 527);
			this.rtfDetails.Name = "rtfDetails";
			this.rtfDetails.ReadOnly = true;
			this.rtfDetails.Size = new System.Drawing.Size(601, 99);
			this.rtfDetails.TabIndex = 12;
			this.rtfDetails.Text = "";
			this.rtfDetails.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.rtfLinkClicked);
			// 
			// rtfReport
			// 
			this.rtfReport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.rtfReport.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rtfReport.ForeColor = System.Drawing.Color.Blue;
			this.rtfReport.Location = new System.Drawing.Point(280, 113);
			this.rtfReport.Name = "rtfReport";
			this.rtfReport.ReadOnly = true;
			this.rtfReport.Size = new System.Drawing.Size(602, 408);
			this.rtfReport.TabIndex = 11;
			this.rtfReport.Text = "";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(280, 97);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(42, 13);
			this.label4.TabIndex = 8;
			this.label4.Text = "Report:";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(12, 60);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(0, 13);
			this.label5.TabIndex = 14;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.radioSingle);
			this.panel1.Controls.Add(this.radioAny);
			this.panel1.Controls.Add(this.radioServer);
			this.panel1.Controls.Add(this.radioClient);
			this.panel1.Location = new System.Drawing.Point(178, 33);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(643, 22);
			this.panel1.TabIndex = 4;
			// 
			// radioSingle
			// 
			this.radioSingle.AutoSize = true;
			this.radioSingle.Location = new System.Drawing.Point(12, 2);
			this.radioSingle.Name = "radioSingle";
			this.radioSingle.Size = new System.Drawing.Size(86, 17);
			this.radioSingle.TabIndex = 0;
			this.radioSingle.Text = "Single Player";
			this.radioSingle.UseVisualStyleBackColor = true;
			// 
			// radioAny
			// 
			this.radioAny.AutoSize = true;
			this.radioAny.Checked = true;
			this.radioAny.Location = new System.Drawing.Point(298, 2);
			this.radioAny.Name = "radioAny";
			this.radioAny.Size = new System.Drawing.Size(36, 17);
			this.radioAny.TabIndex = 3;
			this.radioAny.TabStop = true;
			this.radioAny.Text = "All";
			this.radioAny.UseVisualStyleBackColor = true;
			this.radioAny.CheckedChanged += new System.EventHandler(this.radioBoth_CheckedChanged);
			// 
			// radioServer
			// 
			this.radioServer.AutoSize = true;
			this.radioServer.Location = new System.Drawing.Point(186, 2);
			this.radioServer.Name = "radioServer";
			this.radioServer.Size = new System.Drawing.Size(106, 17);
			this.radioServer.TabIndex = 2;
			this.radioServer.Text = "Dedicated server";
			this.radioServer.UseVisualStyleBackColor = true;
			this.radioServer.CheckedChanged += new System.EventHandler(this.radioBoth_CheckedChanged);
			// 
			// radioClient
			// 
			this.radioClient.AutoSize = true;
			this.radioClient.Location = new System.Drawing.Point(105, 2);
			this.radioClient.Name = "radioClient";
			this.radioClient.Size = new System.Drawing.Size(75, 17);
			this.radioClient.TabIndex = 1;
			this.radioClient.Text = "Multiplayer";
			this.radioClient.UseVisualStyleBackColor = true;
			this.radioClient.CheckedChanged += new System.EventHandler(this.radioBoth_CheckedChanged);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(12, 38);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(150, 13);
			this.label6.TabIndex = 0;
			this.label6.Text = "This Doom 3 install is used for:";
			// 
			// buttonCopy
			// 
			this.buttonCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCopy.Enabled = false;
			this.buttonCopy.Location = new System.Drawing.Point(710, 88);
			this.buttonCopy.Name = "buttonCopy";
			this.buttonCopy.Size = new System.Drawing.Size(171, 23);
			this.buttonCopy.TabIndex = 9;
			this.buttonCopy.Text = "Copy report text to the clipboard";
			this.buttonCopy.UseVisualStyleBackColor = true;
			this.buttonCopy.Click += new System.EventHandler(this.buttonCopy_Click);
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(894, 638);
			this.Controls.Add(this.buttonCopy);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.rtfReport);
			this.Controls.Add(this.rtfDetails);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cboPackages);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.tvwFolders);
			this.Controls.Add(this.btnFolder);
			this.Controls.Add(this.txtFolder);
			this.Controls.Add(this.lblFolder);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(640, 480);
			this.Name = "Form1";
			this.Text = "Doom 3 Installation Checker";
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label lblFolder;
		private System.Windows.Forms.TextBox txtFolder;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private System.Windows.Forms.Button btnFolder;
		private System.Windows.Forms.TreeView tvwFolders;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cboPackages;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.RichTextBox rtfDetails;
		private System.Windows.Forms.RichTextBox rtfReport;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.RadioButton radioAny;
		private System.Windows.Forms.RadioButton radioServer;
		private System.Windows.Forms.RadioButton radioClient;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.RadioButton radioSingle;
		private System.Windows.Forms.Button buttonCopy;
	}
}
