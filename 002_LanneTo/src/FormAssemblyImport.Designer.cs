namespace LanneTo
{
    partial class FormAssemblyImport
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAssemblyImport));
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.buttonFileSelect = new System.Windows.Forms.Button();
            this.label31 = new System.Windows.Forms.Label();
            this.TxtProducedFilePath = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.TxtProjectCode = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbDescriptionAttribute = new System.Windows.Forms.ComboBox();
            this.cmbAssemblyAttribute = new System.Windows.Forms.ComboBox();
            this.progBarAssemblyTransfer = new System.Windows.Forms.ProgressBar();
            this.lblInfo = new System.Windows.Forms.Label();
            this.chkIsUpdateAssemblyBlocks = new System.Windows.Forms.CheckBox();
            this.groupBox7.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.buttonFileSelect);
            this.groupBox7.Controls.Add(this.label31);
            this.groupBox7.Controls.Add(this.TxtProducedFilePath);
            this.groupBox7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox7.Font = new System.Drawing.Font("Rockwell", 8.25F);
            this.groupBox7.Location = new System.Drawing.Point(13, 11);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(276, 121);
            this.groupBox7.TabIndex = 33;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Select File";
            // 
            // buttonFileSelect
            // 
            this.buttonFileSelect.Image = ((System.Drawing.Image)(resources.GetObject("buttonFileSelect.Image")));
            this.buttonFileSelect.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonFileSelect.Location = new System.Drawing.Point(194, 31);
            this.buttonFileSelect.Name = "buttonFileSelect";
            this.buttonFileSelect.Size = new System.Drawing.Size(76, 62);
            this.buttonFileSelect.TabIndex = 8;
            this.buttonFileSelect.Text = "Select";
            this.buttonFileSelect.UseVisualStyleBackColor = true;
            this.buttonFileSelect.Click += new System.EventHandler(this.fileSelect_Click);
            // 
            // label31
            // 
            this.label31.Location = new System.Drawing.Point(25, 92);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(215, 16);
            this.label31.TabIndex = 7;
            this.label31.Text = "(Type *";
            // 
            // TxtProducedFilePath
            // 
            this.TxtProducedFilePath.Location = new System.Drawing.Point(28, 31);
            this.TxtProducedFilePath.Name = "TxtProducedFilePath";
            this.TxtProducedFilePath.Size = new System.Drawing.Size(160, 20);
            this.TxtProducedFilePath.TabIndex = 6;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.TxtProjectCode);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox1.Font = new System.Drawing.Font("Rockwell", 8.25F);
            this.groupBox1.Location = new System.Drawing.Point(305, 11);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(5);
            this.groupBox1.Size = new System.Drawing.Size(212, 58);
            this.groupBox1.TabIndex = 35;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Project Code";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 41);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(167, 16);
            this.label1.TabIndex = 35;
            this.label1.Text = "(For Part Prefix*";
            // 
            // TxtProjectCode
            // 
            this.TxtProjectCode.Location = new System.Drawing.Point(15, 20);
            this.TxtProjectCode.Name = "TxtProjectCode";
            this.TxtProjectCode.Size = new System.Drawing.Size(102, 20);
            this.TxtProjectCode.TabIndex = 34;
            // 
            // button1
            // 
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button1.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
            this.button1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button1.Location = new System.Drawing.Point(305, 75);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(243, 119);
            this.button1.TabIndex = 36;
            this.button1.Text = "Start Transfer";
            this.button1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.cmbDescriptionAttribute);
            this.groupBox2.Controls.Add(this.cmbAssemblyAttribute);
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.groupBox2.Font = new System.Drawing.Font("Rockwell", 8.25F);
            this.groupBox2.Location = new System.Drawing.Point(305, 153);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(243, 121);
            this.groupBox2.TabIndex = 37;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Select Attributes for Assembly Name and Description";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 38);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(110, 14);
            this.label2.TabIndex = 40;
            this.label2.Text = "Name Attribute";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 95);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 14);
            this.label3.TabIndex = 39;
            this.label3.Text = "Description Att.";
            // 
            // cmbDescriptionAttribute
            // 
            this.cmbDescriptionAttribute.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cmbDescriptionAttribute.FormattingEnabled = true;
            this.cmbDescriptionAttribute.Location = new System.Drawing.Point(122, 88);
            this.cmbDescriptionAttribute.Name = "cmbDescriptionAttribute";
            this.cmbDescriptionAttribute.Size = new System.Drawing.Size(109, 24);
            this.cmbDescriptionAttribute.TabIndex = 38;
            // 
            // cmbAssemblyAttribute
            // 
            this.cmbAssemblyAttribute.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAssemblyAttribute.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cmbAssemblyAttribute.FormattingEnabled = true;
            this.cmbAssemblyAttribute.Location = new System.Drawing.Point(122, 31);
            this.cmbAssemblyAttribute.Name = "cmbAssemblyAttribute";
            this.cmbAssemblyAttribute.Size = new System.Drawing.Size(109, 24);
            this.cmbAssemblyAttribute.TabIndex = 0;
            // 
            // progBarAssemblyTransfer
            // 
            this.progBarAssemblyTransfer.Location = new System.Drawing.Point(14, 170);
            this.progBarAssemblyTransfer.Name = "progBarAssemblyTransfer";
            this.progBarAssemblyTransfer.Size = new System.Drawing.Size(275, 42);
            this.progBarAssemblyTransfer.TabIndex = 38;
            // 
            // lblInfo
            // 
            this.lblInfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(232)))));
            this.lblInfo.Font = new System.Drawing.Font("Rockwell", 8.25F);
            this.lblInfo.Location = new System.Drawing.Point(13, 133);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(276, 31);
            this.lblInfo.TabIndex = 39;
            this.lblInfo.Text = "Please Select XLSX File from Produced File Path";
            this.lblInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // chkIsUpdateAssemblyBlocks
            // 
            this.chkIsUpdateAssemblyBlocks.AutoSize = true;
            this.chkIsUpdateAssemblyBlocks.Location = new System.Drawing.Point(304, 280);
            this.chkIsUpdateAssemblyBlocks.Name = "chkIsUpdateAssemblyBlocks";
            this.chkIsUpdateAssemblyBlocks.Size = new System.Drawing.Size(187, 18);
            this.chkIsUpdateAssemblyBlocks.TabIndex = 40;
            this.chkIsUpdateAssemblyBlocks.Text = "Block Conversion of Assemblies";
            this.chkIsUpdateAssemblyBlocks.UseVisualStyleBackColor = true;
            // 
            // FormAssemblyImport
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 307);
            this.Controls.Add(this.chkIsUpdateAssemblyBlocks);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.progBarAssemblyTransfer);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox7);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FormAssemblyImport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Assembly Import";
            this.TopMost = true;
            this.Controls.SetChildIndex(this.groupBox7, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.button1, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.Controls.SetChildIndex(this.progBarAssemblyTransfer, 0);
            this.Controls.SetChildIndex(this.lblInfo, 0);
            this.Controls.SetChildIndex(this.chkIsUpdateAssemblyBlocks, 0);
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.Button buttonFileSelect;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.TextBox TxtProducedFilePath;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox TxtProjectCode;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmbDescriptionAttribute;
        private System.Windows.Forms.ComboBox cmbAssemblyAttribute;
        private System.Windows.Forms.ProgressBar progBarAssemblyTransfer;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.CheckBox chkIsUpdateAssemblyBlocks;
    }
}
