namespace SPDbFileExtractor.Forms
{
	partial class Main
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
			this.gbConnection = new System.Windows.Forms.GroupBox();
			this.btnBrowseConn = new System.Windows.Forms.Button();
			this.lblConnString = new System.Windows.Forms.Label();
			this.tbConnectionString = new System.Windows.Forms.TextBox();
			this.gbContent = new System.Windows.Forms.GroupBox();
			this.lblVersions = new System.Windows.Forms.Label();
			this.gvVersions = new System.Windows.Forms.DataGridView();
			this.lblItem = new System.Windows.Forms.Label();
			this.comboItems = new System.Windows.Forms.ComboBox();
			this.lblList = new System.Windows.Forms.Label();
			this.comboLists = new System.Windows.Forms.ComboBox();
			this.lblWeb = new System.Windows.Forms.Label();
			this.comboWebs = new System.Windows.Forms.ComboBox();
			this.lblSite = new System.Windows.Forms.Label();
			this.comboSites = new System.Windows.Forms.ComboBox();
			this.versionNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.internalVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.fileId = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.created = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.author = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.size = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.download = new System.Windows.Forms.DataGridViewButtonColumn();
			this.gbConnection.SuspendLayout();
			this.gbContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gvVersions)).BeginInit();
			this.SuspendLayout();
			// 
			// gbConnection
			// 
			this.gbConnection.BackColor = System.Drawing.SystemColors.InactiveCaption;
			this.gbConnection.Controls.Add(this.btnBrowseConn);
			this.gbConnection.Controls.Add(this.lblConnString);
			this.gbConnection.Controls.Add(this.tbConnectionString);
			this.gbConnection.Dock = System.Windows.Forms.DockStyle.Top;
			this.gbConnection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbConnection.Location = new System.Drawing.Point(0, 0);
			this.gbConnection.Name = "gbConnection";
			this.gbConnection.Size = new System.Drawing.Size(624, 111);
			this.gbConnection.TabIndex = 0;
			this.gbConnection.TabStop = false;
			this.gbConnection.Text = "SharePoint Content Database Connection";
			// 
			// btnBrowseConn
			// 
			this.btnBrowseConn.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
			this.btnBrowseConn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnBrowseConn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnBrowseConn.Location = new System.Drawing.Point(468, 74);
			this.btnBrowseConn.Name = "btnBrowseConn";
			this.btnBrowseConn.Size = new System.Drawing.Size(150, 23);
			this.btnBrowseConn.TabIndex = 2;
			this.btnBrowseConn.Text = " Connection wizard...";
			this.btnBrowseConn.UseVisualStyleBackColor = false;
			this.btnBrowseConn.Click += new System.EventHandler(this.btnBrowseConn_Click);
			// 
			// lblConnString
			// 
			this.lblConnString.AutoSize = true;
			this.lblConnString.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblConnString.Location = new System.Drawing.Point(7, 29);
			this.lblConnString.Name = "lblConnString";
			this.lblConnString.Size = new System.Drawing.Size(89, 13);
			this.lblConnString.TabIndex = 1;
			this.lblConnString.Text = "Connection string";
			// 
			// tbConnectionString
			// 
			this.tbConnectionString.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tbConnectionString.Location = new System.Drawing.Point(7, 48);
			this.tbConnectionString.Name = "tbConnectionString";
			this.tbConnectionString.ReadOnly = true;
			this.tbConnectionString.Size = new System.Drawing.Size(611, 20);
			this.tbConnectionString.TabIndex = 0;
			// 
			// gbContent
			// 
			this.gbContent.BackColor = System.Drawing.SystemColors.InactiveCaption;
			this.gbContent.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gbContent.BackgroundImage")));
			this.gbContent.Controls.Add(this.lblVersions);
			this.gbContent.Controls.Add(this.gvVersions);
			this.gbContent.Controls.Add(this.lblItem);
			this.gbContent.Controls.Add(this.comboItems);
			this.gbContent.Controls.Add(this.lblList);
			this.gbContent.Controls.Add(this.comboLists);
			this.gbContent.Controls.Add(this.lblWeb);
			this.gbContent.Controls.Add(this.comboWebs);
			this.gbContent.Controls.Add(this.lblSite);
			this.gbContent.Controls.Add(this.comboSites);
			this.gbContent.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.gbContent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbContent.Location = new System.Drawing.Point(0, 103);
			this.gbContent.Name = "gbContent";
			this.gbContent.Size = new System.Drawing.Size(624, 426);
			this.gbContent.TabIndex = 2;
			this.gbContent.TabStop = false;
			this.gbContent.Text = "Content selection";
			// 
			// lblVersions
			// 
			this.lblVersions.AutoSize = true;
			this.lblVersions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblVersions.Location = new System.Drawing.Point(7, 156);
			this.lblVersions.Name = "lblVersions";
			this.lblVersions.Size = new System.Drawing.Size(47, 13);
			this.lblVersions.TabIndex = 10;
			this.lblVersions.Text = "Versions";
			// 
			// gvVersions
			// 
			this.gvVersions.AllowUserToAddRows = false;
			this.gvVersions.AllowUserToDeleteRows = false;
			this.gvVersions.AllowUserToResizeColumns = false;
			this.gvVersions.AllowUserToResizeRows = false;
			this.gvVersions.BackgroundColor = System.Drawing.SystemColors.GradientInactiveCaption;
			this.gvVersions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gvVersions.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.versionNumber,
            this.internalVersion,
            this.fileId,
            this.created,
            this.author,
            this.size,
            this.download});
			this.gvVersions.Location = new System.Drawing.Point(7, 172);
			this.gvVersions.MultiSelect = false;
			this.gvVersions.Name = "gvVersions";
			this.gvVersions.ReadOnly = true;
			this.gvVersions.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.gvVersions.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.gvVersions.Size = new System.Drawing.Size(611, 242);
			this.gvVersions.TabIndex = 9;
			this.gvVersions.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gvVersions_CellContentClick);
			// 
			// lblItem
			// 
			this.lblItem.AutoSize = true;
			this.lblItem.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblItem.Location = new System.Drawing.Point(7, 113);
			this.lblItem.Name = "lblItem";
			this.lblItem.Size = new System.Drawing.Size(27, 13);
			this.lblItem.TabIndex = 8;
			this.lblItem.Text = "Item";
			// 
			// comboItems
			// 
			this.comboItems.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
			this.comboItems.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboItems.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comboItems.FormattingEnabled = true;
			this.comboItems.Location = new System.Drawing.Point(7, 129);
			this.comboItems.Name = "comboItems";
			this.comboItems.Size = new System.Drawing.Size(611, 21);
			this.comboItems.TabIndex = 7;
			this.comboItems.DropDown += new System.EventHandler(this.comboItems_DropDown);
			this.comboItems.SelectedIndexChanged += new System.EventHandler(this.comboItems_SelectedIndexChanged);
			// 
			// lblList
			// 
			this.lblList.AutoSize = true;
			this.lblList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblList.Location = new System.Drawing.Point(303, 67);
			this.lblList.Name = "lblList";
			this.lblList.Size = new System.Drawing.Size(23, 13);
			this.lblList.TabIndex = 6;
			this.lblList.Text = "List";
			// 
			// comboLists
			// 
			this.comboLists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboLists.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comboLists.FormattingEnabled = true;
			this.comboLists.Location = new System.Drawing.Point(303, 83);
			this.comboLists.Name = "comboLists";
			this.comboLists.Size = new System.Drawing.Size(315, 21);
			this.comboLists.TabIndex = 5;
			this.comboLists.DropDown += new System.EventHandler(this.comboLists_DropDown);
			// 
			// lblWeb
			// 
			this.lblWeb.AutoSize = true;
			this.lblWeb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblWeb.Location = new System.Drawing.Point(7, 67);
			this.lblWeb.Name = "lblWeb";
			this.lblWeb.Size = new System.Drawing.Size(30, 13);
			this.lblWeb.TabIndex = 4;
			this.lblWeb.Text = "Web";
			// 
			// comboWebs
			// 
			this.comboWebs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboWebs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comboWebs.FormattingEnabled = true;
			this.comboWebs.Location = new System.Drawing.Point(7, 83);
			this.comboWebs.Name = "comboWebs";
			this.comboWebs.Size = new System.Drawing.Size(290, 21);
			this.comboWebs.TabIndex = 3;
			this.comboWebs.DropDown += new System.EventHandler(this.comboWebs_DropDown);
			// 
			// lblSite
			// 
			this.lblSite.AutoSize = true;
			this.lblSite.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSite.Location = new System.Drawing.Point(7, 27);
			this.lblSite.Name = "lblSite";
			this.lblSite.Size = new System.Drawing.Size(25, 13);
			this.lblSite.TabIndex = 2;
			this.lblSite.Text = "Site";
			// 
			// comboSites
			// 
			this.comboSites.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboSites.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comboSites.FormattingEnabled = true;
			this.comboSites.Location = new System.Drawing.Point(7, 43);
			this.comboSites.Name = "comboSites";
			this.comboSites.Size = new System.Drawing.Size(611, 21);
			this.comboSites.TabIndex = 1;
			this.comboSites.DropDown += new System.EventHandler(this.comboSites_DropDown);
			// 
			// versionNumber
			// 
			this.versionNumber.HeaderText = "ver#";
			this.versionNumber.Name = "versionNumber";
			this.versionNumber.ReadOnly = true;
			this.versionNumber.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.versionNumber.Width = 55;
			// 
			// internalVersion
			// 
			this.internalVersion.HeaderText = "InternalVersion";
			this.internalVersion.Name = "internalVersion";
			this.internalVersion.ReadOnly = true;
			this.internalVersion.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.internalVersion.Visible = false;
			// 
			// fileId
			// 
			this.fileId.HeaderText = "FileId";
			this.fileId.Name = "fileId";
			this.fileId.ReadOnly = true;
			this.fileId.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.fileId.Visible = false;
			// 
			// created
			// 
			this.created.HeaderText = "Created";
			this.created.Name = "created";
			this.created.ReadOnly = true;
			this.created.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.created.Width = 140;
			// 
			// author
			// 
			this.author.HeaderText = "Author";
			this.author.Name = "author";
			this.author.ReadOnly = true;
			this.author.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.author.Width = 180;
			// 
			// size
			// 
			this.size.HeaderText = "Size";
			this.size.Name = "size";
			this.size.ReadOnly = true;
			this.size.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.size.Width = 70;
			// 
			// download
			// 
			this.download.HeaderText = "";
			this.download.Name = "download";
			this.download.ReadOnly = true;
			this.download.Width = 120;
			// 
			// Main
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(624, 529);
			this.Controls.Add(this.gbContent);
			this.Controls.Add(this.gbConnection);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "Main";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SharePoint Database File Extractor";
			this.gbConnection.ResumeLayout(false);
			this.gbConnection.PerformLayout();
			this.gbContent.ResumeLayout(false);
			this.gbContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gvVersions)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.GroupBox gbConnection;
		private System.Windows.Forms.TextBox tbConnectionString;
		private System.Windows.Forms.Label lblConnString;
		private System.Windows.Forms.Button btnBrowseConn;
		private System.Windows.Forms.ComboBox comboSites;
		private System.Windows.Forms.GroupBox gbContent;
		private System.Windows.Forms.Label lblSite;
		private System.Windows.Forms.Label lblWeb;
		private System.Windows.Forms.ComboBox comboWebs;
		private System.Windows.Forms.Label lblList;
		private System.Windows.Forms.ComboBox comboLists;
		private System.Windows.Forms.ComboBox comboItems;
		private System.Windows.Forms.Label lblItem;
		private System.Windows.Forms.DataGridView gvVersions;
		private System.Windows.Forms.Label lblVersions;
		private System.Windows.Forms.DataGridViewTextBoxColumn versionNumber;
		private System.Windows.Forms.DataGridViewTextBoxColumn internalVersion;
		private System.Windows.Forms.DataGridViewTextBoxColumn fileId;
		private System.Windows.Forms.DataGridViewTextBoxColumn created;
		private System.Windows.Forms.DataGridViewTextBoxColumn author;
		private System.Windows.Forms.DataGridViewTextBoxColumn size;
		private System.Windows.Forms.DataGridViewButtonColumn download;
	}
}
