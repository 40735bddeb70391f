namespace LanneTo
{
    partial class FormSceneMonitor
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSceneMonitor));
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lvSystems = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.lvView = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colValue = new System.Windows.Forms.ColumnHeader();
            this.colRecID = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.colDate = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnMake2D = new System.Windows.Forms.Button();
            this.cbSelAll = new System.Windows.Forms.CheckBox();
            this.rbViewport = new System.Windows.Forms.RadioButton();
            this.rbScreen = new System.Windows.Forms.RadioButton();
            this.lblProject = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.tbSearch = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.cbBlock = new System.Windows.Forms.ComboBox();
            this.lblBlock = new System.Windows.Forms.Label();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(319, 102);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(79, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Select Systems";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 102);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(82, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Select Scene(s)";
            // 
            // lvSystems
            // 
            this.lvSystems.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvSystems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader3});
            this.lvSystems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvSystems.HideSelection = false;
            this.lvSystems.Location = new System.Drawing.Point(322, 118);
            this.lvSystems.Name = "lvSystems";
            this.lvSystems.Size = new System.Drawing.Size(224, 298);
            this.lvSystems.TabIndex = 10;
            this.lvSystems.UseCompatibleStateImageBehavior = false;
            this.lvSystems.View = System.Windows.Forms.View.Details;
            this.lvSystems.SelectedIndexChanged += new System.EventHandler(this.lvSystems_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 150;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Width = 0;
            // 
            // lvView
            // 
            this.lvView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colValue,
            this.colRecID,
            this.columnHeader2,
            this.colDate});
            this.lvView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvView.HideSelection = false;
            this.lvView.Location = new System.Drawing.Point(12, 118);
            this.lvView.MultiSelect = false;
            this.lvView.Name = "lvView";
            this.lvView.Size = new System.Drawing.Size(304, 298);
            this.lvView.TabIndex = 11;
            this.lvView.UseCompatibleStateImageBehavior = false;
            this.lvView.View = System.Windows.Forms.View.Details;
            this.lvView.SelectedIndexChanged += new System.EventHandler(this.lvView_SelectedIndexChanged);
            this.lvView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lvView_MouseClick);
            // 
            // colName
            // 
            this.colName.Width = 200;
            // 
            // colValue
            // 
            this.colValue.Width = 0;
            // 
            // colRecID
            // 
            this.colRecID.Width = 0;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Width = 0;
            // 
            // colDate
            // 
            this.colDate.Width = 90;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(108, 26);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // btnMake2D
            // 
            this.btnMake2D.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMake2D.Location = new System.Drawing.Point(446, 433);
            this.btnMake2D.Name = "btnMake2D";
            this.btnMake2D.Size = new System.Drawing.Size(100, 23);
            this.btnMake2D.TabIndex = 13;
            this.btnMake2D.Text = "Make2D";
            this.btnMake2D.UseVisualStyleBackColor = true;
            this.btnMake2D.Visible = false;
            this.btnMake2D.Click += new System.EventHandler(this.btnMake2D_Click);
            // 
            // cbSelAll
            // 
            this.cbSelAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSelAll.AutoSize = true;
            this.cbSelAll.Location = new System.Drawing.Point(246, 422);
            this.cbSelAll.Name = "cbSelAll";
            this.cbSelAll.Size = new System.Drawing.Size(70, 17);
            this.cbSelAll.TabIndex = 14;
            this.cbSelAll.Text = "Select All";
            this.cbSelAll.UseVisualStyleBackColor = true;
            this.cbSelAll.Visible = false;
            this.cbSelAll.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // rbViewport
            // 
            this.rbViewport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbViewport.AutoSize = true;
            this.rbViewport.Checked = true;
            this.rbViewport.Location = new System.Drawing.Point(12, 421);
            this.rbViewport.Name = "rbViewport";
            this.rbViewport.Size = new System.Drawing.Size(66, 17);
            this.rbViewport.TabIndex = 15;
            this.rbViewport.TabStop = true;
            this.rbViewport.Text = "Viewport";
            this.rbViewport.UseVisualStyleBackColor = true;
            this.rbViewport.CheckedChanged += new System.EventHandler(this.rbViewport_CheckedChanged);
            // 
            // rbScreen
            // 
            this.rbScreen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbScreen.AutoSize = true;
            this.rbScreen.Location = new System.Drawing.Point(12, 444);
            this.rbScreen.Name = "rbScreen";
            this.rbScreen.Size = new System.Drawing.Size(59, 17);
            this.rbScreen.TabIndex = 16;
            this.rbScreen.TabStop = true;
            this.rbScreen.Text = "Screen";
            this.rbScreen.UseVisualStyleBackColor = true;
            this.rbScreen.CheckedChanged += new System.EventHandler(this.rbScreen_CheckedChanged);
            // 
            // lblProject
            // 
            this.lblProject.AutoSize = true;
            this.lblProject.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProject.Location = new System.Drawing.Point(92, 33);
            this.lblProject.Name = "lblProject";
            this.lblProject.Size = new System.Drawing.Size(14, 17);
            this.lblProject.TabIndex = 19;
            this.lblProject.Text = "-";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(12, 33);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(74, 17);
            this.label7.TabIndex = 18;
            this.label7.Text = "Project : ";
            // 
            // tbSearch
            // 
            this.tbSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbSearch.Location = new System.Drawing.Point(195, 95);
            this.tbSearch.Name = "tbSearch";
            this.tbSearch.Size = new System.Drawing.Size(121, 20);
            this.tbSearch.TabIndex = 20;
            this.tbSearch.TextChanged += new System.EventHandler(this.tbSearch_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(145, 98);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(44, 13);
            this.label3.TabIndex = 21;
            this.label3.Text = "Search:";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Image = global::LanneTo.Properties.Resources.Valvivel_Software_Logo_18;
            this.pictureBox1.Location = new System.Drawing.Point(383, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(163, 74);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 63;
            this.pictureBox1.TabStop = false;
            // 
            // cbBlock
            // 
            this.cbBlock.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbBlock.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbBlock.FormattingEnabled = true;
            this.cbBlock.Location = new System.Drawing.Point(364, 395);
            this.cbBlock.Name = "cbBlock";
            this.cbBlock.Size = new System.Drawing.Size(182, 21);
            this.cbBlock.TabIndex = 65;
            this.cbBlock.Visible = false;
            this.cbBlock.SelectedIndexChanged += new System.EventHandler(this.cbBlock_SelectedIndexChanged);
            // 
            // lblBlock
            // 
            this.lblBlock.AutoSize = true;
            this.lblBlock.Location = new System.Drawing.Point(318, 398);
            this.lblBlock.Name = "lblBlock";
            this.lblBlock.Size = new System.Drawing.Size(40, 13);
            this.lblBlock.TabIndex = 64;
            this.lblBlock.Text = "Block :";
            this.lblBlock.Visible = false;
            // 
            // FormSceneMonitor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(558, 486);
            this.Controls.Add(this.cbBlock);
            this.Controls.Add(this.lblBlock);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbSearch);
            this.Controls.Add(this.lblProject);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.rbScreen);
            this.Controls.Add(this.rbViewport);
            this.Controls.Add(this.cbSelAll);
            this.Controls.Add(this.btnMake2D);
            this.Controls.Add(this.lvView);
            this.Controls.Add(this.lvSystems);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(574, 525);
            this.Name = "FormSceneMonitor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Scene Monitor";
            this.Activated += new System.EventHandler(this.SceneMonitorForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSceneMonitor_FormClosing);
            this.Load += new System.EventHandler(this.SceneMonitorForm_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView lvSystems;
        private System.Windows.Forms.ListView lvView;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colValue;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader colRecID;
        private System.Windows.Forms.Button btnMake2D;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.CheckBox cbSelAll;
        private System.Windows.Forms.RadioButton rbViewport;
        private System.Windows.Forms.RadioButton rbScreen;
        private System.Windows.Forms.Label lblProject;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ColumnHeader colDate;
        private System.Windows.Forms.TextBox tbSearch;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ComboBox cbBlock;
        private System.Windows.Forms.Label lblBlock;
    }
}
