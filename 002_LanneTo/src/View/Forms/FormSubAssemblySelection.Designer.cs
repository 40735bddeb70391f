namespace LanneTo.View.Forms
{
    partial class FormSubAssemblySelection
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
            this.lvSubassembly = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.btnAddSelected = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblMainAssemblyName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lvSubassembly
            // 
            this.lvSubassembly.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvSubassembly.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvSubassembly.FullRowSelect = true;
            this.lvSubassembly.HideSelection = false;
            this.lvSubassembly.Location = new System.Drawing.Point(15, 50);
            this.lvSubassembly.Name = "lvSubassembly";
            this.lvSubassembly.Size = new System.Drawing.Size(295, 324);
            this.lvSubassembly.TabIndex = 0;
            this.lvSubassembly.UseCompatibleStateImageBehavior = false;
            this.lvSubassembly.View = System.Windows.Forms.View.Details;
            this.lvSubassembly.SelectedIndexChanged += new System.EventHandler(this.lvSubassembly_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "ID";
            this.columnHeader1.Width = 0;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Name";
            this.columnHeader2.Width = 280;
            // 
            // btnAddSelected
            // 
            this.btnAddSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddSelected.Location = new System.Drawing.Point(182, 380);
            this.btnAddSelected.Name = "btnAddSelected";
            this.btnAddSelected.Size = new System.Drawing.Size(128, 23);
            this.btnAddSelected.TabIndex = 1;
            this.btnAddSelected.Text = "Add Selected";
            this.btnAddSelected.UseVisualStyleBackColor = true;
            this.btnAddSelected.Click += new System.EventHandler(this.btnAddSelected_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(182, 409);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(128, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblMainAssemblyName
            // 
            this.lblMainAssemblyName.AutoSize = true;
            this.lblMainAssemblyName.Location = new System.Drawing.Point(27, 19);
            this.lblMainAssemblyName.Name = "lblMainAssemblyName";
            this.lblMainAssemblyName.Size = new System.Drawing.Size(118, 13);
            this.lblMainAssemblyName.TabIndex = 3;
            this.lblMainAssemblyName.Text = "Main Assembly : AS101";
            // 
            // FormSubAssemblySelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(322, 441);
            this.Controls.Add(this.lblMainAssemblyName);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAddSelected);
            this.Controls.Add(this.lvSubassembly);
            this.MinimumSize = new System.Drawing.Size(338, 480);
            this.Name = "FormSubAssemblySelection";
            this.Text = "Select Subassembly";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSubAssemblySelection_FormClosing);
            this.Load += new System.EventHandler(this.FormSubAssemblySelection_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ListView lvSubassembly;
        private System.Windows.Forms.Button btnAddSelected;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblMainAssemblyName;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
    }
}
