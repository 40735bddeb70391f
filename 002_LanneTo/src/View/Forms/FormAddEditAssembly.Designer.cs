namespace LanneTo.View.Forms
{
    partial class FormAddEditAssembly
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblAssemblyName = new System.Windows.Forms.Label();
            this.rtbDescription = new System.Windows.Forms.RichTextBox();
            this.tbAssemblyName = new System.Windows.Forms.TextBox();
            this.lvSubAssembly = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.label4 = new System.Windows.Forms.Label();
            this.btnRemoveSubassembly = new System.Windows.Forms.Button();
            this.btnAddSubassembly = new System.Windows.Forms.Button();
            this.lvAssemblyParts = new System.Windows.Forms.ListView();
            this.colPartID = new System.Windows.Forms.ColumnHeader();
            this.colPartName = new System.Windows.Forms.ColumnHeader();
            this.label2 = new System.Windows.Forms.Label();
            this.btnRemovePart = new System.Windows.Forms.Button();
            this.btnAddPart = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnAddEdit = new System.Windows.Forms.Button();
            this.colCustomName = new System.Windows.Forms.ColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblAssemblyName
            // 
            this.lblAssemblyName.AutoSize = true;
            this.lblAssemblyName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAssemblyName.Location = new System.Drawing.Point(12, 9);
            this.lblAssemblyName.Name = "lblAssemblyName";
            this.lblAssemblyName.Size = new System.Drawing.Size(138, 20);
            this.lblAssemblyName.TabIndex = 65;
            this.lblAssemblyName.Text = "AssemblyName";
            // 
            // rtbDescription
            // 
            this.rtbDescription.Location = new System.Drawing.Point(94, 69);
            this.rtbDescription.Name = "rtbDescription";
            this.rtbDescription.Size = new System.Drawing.Size(239, 51);
            this.rtbDescription.TabIndex = 76;
            this.rtbDescription.Text = "";
            // 
            // tbAssemblyName
            // 
            this.tbAssemblyName.Location = new System.Drawing.Point(94, 42);
            this.tbAssemblyName.Name = "tbAssemblyName";
            this.tbAssemblyName.Size = new System.Drawing.Size(239, 20);
            this.tbAssemblyName.TabIndex = 74;
            // 
            // lvSubAssembly
            // 
            this.lvSubAssembly.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvSubAssembly.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader4,
            this.columnHeader2,
            this.columnHeader3});
            this.lvSubAssembly.FullRowSelect = true;
            this.lvSubAssembly.HideSelection = false;
            this.lvSubAssembly.Location = new System.Drawing.Point(16, 402);
            this.lvSubAssembly.Name = "lvSubAssembly";
            this.lvSubAssembly.Size = new System.Drawing.Size(389, 188);
            this.lvSubAssembly.TabIndex = 70;
            this.lvSubAssembly.UseCompatibleStateImageBehavior = false;
            this.lvSubAssembly.View = System.Windows.Forms.View.Details;
            this.lvSubAssembly.SelectedIndexChanged += new System.EventHandler(this.lvSubAssembly_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "ID";
            this.columnHeader1.Width = 0;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "AssemblyID";
            this.columnHeader4.Width = 0;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Name";
            this.columnHeader2.Width = 140;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Description";
            this.columnHeader3.Width = 240;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(19, 386);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(199, 13);
            this.label4.TabIndex = 71;
            this.label4.Text = "Subassemblies of the Selected Assembly";
            // 
            // btnRemoveSubassembly
            // 
            this.btnRemoveSubassembly.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemoveSubassembly.Location = new System.Drawing.Point(411, 433);
            this.btnRemoveSubassembly.Name = "btnRemoveSubassembly";
            this.btnRemoveSubassembly.Size = new System.Drawing.Size(164, 23);
            this.btnRemoveSubassembly.TabIndex = 73;
            this.btnRemoveSubassembly.Text = "Remove Subassembly(s)";
            this.btnRemoveSubassembly.UseVisualStyleBackColor = true;
            this.btnRemoveSubassembly.Click += new System.EventHandler(this.btnRemoveSubassembly_Click);
            // 
            // btnAddSubassembly
            // 
            this.btnAddSubassembly.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddSubassembly.Location = new System.Drawing.Point(411, 404);
            this.btnAddSubassembly.Name = "btnAddSubassembly";
            this.btnAddSubassembly.Size = new System.Drawing.Size(164, 23);
            this.btnAddSubassembly.TabIndex = 72;
            this.btnAddSubassembly.Text = "Add Subassembly(s)";
            this.btnAddSubassembly.UseVisualStyleBackColor = true;
            this.btnAddSubassembly.Click += new System.EventHandler(this.btnAddSubassembly_Click);
            // 
            // lvAssemblyParts
            // 
            this.lvAssemblyParts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvAssemblyParts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colPartID,
            this.colPartName,
            this.colCustomName});
            this.lvAssemblyParts.FullRowSelect = true;
            this.lvAssemblyParts.HideSelection = false;
            this.lvAssemblyParts.Location = new System.Drawing.Point(16, 152);
            this.lvAssemblyParts.Name = "lvAssemblyParts";
            this.lvAssemblyParts.Size = new System.Drawing.Size(389, 227);
            this.lvAssemblyParts.TabIndex = 66;
            this.lvAssemblyParts.UseCompatibleStateImageBehavior = false;
            this.lvAssemblyParts.View = System.Windows.Forms.View.Details;
            // 
            // colPartID
            // 
            this.colPartID.Text = "ID";
            this.colPartID.Width = 0;
            // 
            // colPartName
            // 
            this.colPartName.Text = "Name";
            this.colPartName.Width = 233;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 133);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(153, 13);
            this.label2.TabIndex = 67;
            this.label2.Text = "Parts of the Selected Assembly";
            // 
            // btnRemovePart
            // 
            this.btnRemovePart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemovePart.Location = new System.Drawing.Point(411, 182);
            this.btnRemovePart.Name = "btnRemovePart";
            this.btnRemovePart.Size = new System.Drawing.Size(164, 23);
            this.btnRemovePart.TabIndex = 69;
            this.btnRemovePart.Text = "Remove Part(s)";
            this.btnRemovePart.UseVisualStyleBackColor = true;
            this.btnRemovePart.Click += new System.EventHandler(this.btnRemovePart_Click);
            // 
            // btnAddPart
            // 
            this.btnAddPart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddPart.Location = new System.Drawing.Point(411, 153);
            this.btnAddPart.Name = "btnAddPart";
            this.btnAddPart.Size = new System.Drawing.Size(164, 23);
            this.btnAddPart.TabIndex = 68;
            this.btnAddPart.Text = "Add Part(s)";
            this.btnAddPart.UseVisualStyleBackColor = true;
            this.btnAddPart.Click += new System.EventHandler(this.btnAddPart_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(19, 45);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(44, 13);
            this.label3.TabIndex = 77;
            this.label3.Text = "Name : ";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 72);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 13);
            this.label1.TabIndex = 78;
            this.label1.Text = "Description : ";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Image = global::LanneTo.Properties.Resources.Valvivel_Software_Logo_18;
            this.pictureBox1.Location = new System.Drawing.Point(412, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(163, 74);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 79;
            this.pictureBox1.TabStop = false;
            // 
            // btnAddEdit
            // 
            this.btnAddEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddEdit.Location = new System.Drawing.Point(411, 601);
            this.btnAddEdit.Name = "btnAddEdit";
            this.btnAddEdit.Size = new System.Drawing.Size(164, 23);
            this.btnAddEdit.TabIndex = 80;
            this.btnAddEdit.Text = "Save Assembly";
            this.btnAddEdit.UseVisualStyleBackColor = true;
            this.btnAddEdit.Click += new System.EventHandler(this.btnAddEdit_Click);
            // 
            // colCustomName
            // 
            this.colCustomName.Text = "Custom Name";
            this.colCustomName.Width = 148;
            // 
            // FormAddEditAssembly
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(587, 636);
            this.Controls.Add(this.btnAddEdit);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.rtbDescription);
            this.Controls.Add(this.tbAssemblyName);
            this.Controls.Add(this.lvSubAssembly);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btnRemoveSubassembly);
            this.Controls.Add(this.btnAddSubassembly);
            this.Controls.Add(this.lvAssemblyParts);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnRemovePart);
            this.Controls.Add(this.btnAddPart);
            this.Controls.Add(this.lblAssemblyName);
            this.MinimumSize = new System.Drawing.Size(603, 675);
            this.Name = "FormAddEditAssembly";
            this.Text = "FormAddEditAssembly";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAddEditAssembly_FormClosing);
            this.Load += new System.EventHandler(this.FormAddEditAssembly_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblAssemblyName;
        private System.Windows.Forms.RichTextBox rtbDescription;
        private System.Windows.Forms.TextBox tbAssemblyName;
        private System.Windows.Forms.ListView lvSubAssembly;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnRemoveSubassembly;
        private System.Windows.Forms.Button btnAddSubassembly;
        private System.Windows.Forms.ListView lvAssemblyParts;
        private System.Windows.Forms.ColumnHeader colPartID;
        private System.Windows.Forms.ColumnHeader colPartName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnRemovePart;
        private System.Windows.Forms.Button btnAddPart;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btnAddEdit;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader colCustomName;
    }
}
