namespace LanneTo
{
    partial class FormInsertSections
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormInsertSections));
            this.clb = new System.Windows.Forms.CheckedListBox();
            this.btnDone = new System.Windows.Forms.Button();
            this.cbSelAll = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbShipyard = new System.Windows.Forms.ComboBox();
            this.cbProject = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbSystem = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lblProject = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.cbGroup = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // clb
            // 
            this.clb.FormattingEnabled = true;
            this.clb.Location = new System.Drawing.Point(17, 197);
            this.clb.Name = "clb";
            this.clb.Size = new System.Drawing.Size(195, 289);
            this.clb.TabIndex = 0;
            // 
            // btnDone
            // 
            this.btnDone.Location = new System.Drawing.Point(69, 522);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(75, 23);
            this.btnDone.TabIndex = 1;
            this.btnDone.Text = "Done";
            this.btnDone.UseVisualStyleBackColor = true;
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            // 
            // cbSelAll
            // 
            this.cbSelAll.AutoSize = true;
            this.cbSelAll.Location = new System.Drawing.Point(17, 492);
            this.cbSelAll.Name = "cbSelAll";
            this.cbSelAll.Size = new System.Drawing.Size(70, 17);
            this.cbSelAll.TabIndex = 2;
            this.cbSelAll.Text = "Select All";
            this.cbSelAll.UseVisualStyleBackColor = true;
            this.cbSelAll.CheckedChanged += new System.EventHandler(this.cbSelAll_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(26, 78);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Shipyard";
            this.label1.Visible = false;
            // 
            // cbShipyard
            // 
            this.cbShipyard.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbShipyard.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbShipyard.FormattingEnabled = true;
            this.cbShipyard.Location = new System.Drawing.Point(80, 75);
            this.cbShipyard.Name = "cbShipyard";
            this.cbShipyard.Size = new System.Drawing.Size(121, 21);
            this.cbShipyard.TabIndex = 4;
            this.cbShipyard.Visible = false;
            this.cbShipyard.SelectedIndexChanged += new System.EventHandler(this.cbShipyard_SelectedIndexChanged);
            // 
            // cbProject
            // 
            this.cbProject.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbProject.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbProject.FormattingEnabled = true;
            this.cbProject.Location = new System.Drawing.Point(80, 114);
            this.cbProject.Name = "cbProject";
            this.cbProject.Size = new System.Drawing.Size(121, 21);
            this.cbProject.TabIndex = 6;
            this.cbProject.SelectedIndexChanged += new System.EventHandler(this.cbProject_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(34, 117);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Project";
            this.label2.Click += new System.EventHandler(this.label2_Click);
            // 
            // cbSystem
            // 
            this.cbSystem.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbSystem.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbSystem.FormattingEnabled = true;
            this.cbSystem.Location = new System.Drawing.Point(80, 152);
            this.cbSystem.Name = "cbSystem";
            this.cbSystem.Size = new System.Drawing.Size(121, 21);
            this.cbSystem.TabIndex = 8;
            this.cbSystem.SelectedIndexChanged += new System.EventHandler(this.cbSystem_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(33, 155);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "System";
            // 
            // lblProject
            // 
            this.lblProject.AutoSize = true;
            this.lblProject.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProject.Location = new System.Drawing.Point(113, 31);
            this.lblProject.Name = "lblProject";
            this.lblProject.Size = new System.Drawing.Size(14, 17);
            this.lblProject.TabIndex = 19;
            this.lblProject.Text = "-";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(33, 31);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(74, 17);
            this.label7.TabIndex = 18;
            this.label7.Text = "Project : ";
            // 
            // cbGroup
            // 
            this.cbGroup.AutoSize = true;
            this.cbGroup.Location = new System.Drawing.Point(157, 492);
            this.cbGroup.Name = "cbGroup";
            this.cbGroup.Size = new System.Drawing.Size(55, 17);
            this.cbGroup.TabIndex = 20;
            this.cbGroup.Text = "Group";
            this.cbGroup.UseVisualStyleBackColor = true;
            // 
            // FormInsertSections
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(222, 562);
            this.Controls.Add(this.cbGroup);
            this.Controls.Add(this.lblProject);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.cbSystem);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbProject);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbShipyard);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbSelAll);
            this.Controls.Add(this.btnDone);
            this.Controls.Add(this.clb);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormInsertSections";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Insert";
            this.Activated += new System.EventHandler(this.FormInsertSections_Activated);
            this.Load += new System.EventHandler(this.clbForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckedListBox clb;
        private System.Windows.Forms.Button btnDone;
        private System.Windows.Forms.CheckBox cbSelAll;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbShipyard;
        private System.Windows.Forms.ComboBox cbProject;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbSystem;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblProject;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox cbGroup;
    }
}
