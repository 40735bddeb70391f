namespace LanneTo
{
    partial class FormSaveScene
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSaveScene));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.lbView = new System.Windows.Forms.ListBox();
            this.lblProject = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.cbSystems = new System.Windows.Forms.ComboBox();
            this.lblBlock = new System.Windows.Forms.Label();
            this.cbBlock = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 135);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Looking To";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 62);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(74, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Select System";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(95, 354);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 4;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lbView
            // 
            this.lbView.FormattingEnabled = true;
            this.lbView.Location = new System.Drawing.Point(23, 151);
            this.lbView.Name = "lbView";
            this.lbView.Size = new System.Drawing.Size(225, 186);
            this.lbView.TabIndex = 5;
            this.lbView.SelectedIndexChanged += new System.EventHandler(this.lbView_SelectedIndexChanged);
            // 
            // lblProject
            // 
            this.lblProject.AutoSize = true;
            this.lblProject.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProject.Location = new System.Drawing.Point(92, 21);
            this.lblProject.Name = "lblProject";
            this.lblProject.Size = new System.Drawing.Size(14, 17);
            this.lblProject.TabIndex = 19;
            this.lblProject.Text = "-";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(12, 21);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(74, 17);
            this.label7.TabIndex = 18;
            this.label7.Text = "Project : ";
            // 
            // cbSystems
            // 
            this.cbSystems.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbSystems.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbSystems.FormattingEnabled = true;
            this.cbSystems.Location = new System.Drawing.Point(23, 78);
            this.cbSystems.Name = "cbSystems";
            this.cbSystems.Size = new System.Drawing.Size(225, 21);
            this.cbSystems.TabIndex = 20;
            this.cbSystems.SelectedIndexChanged += new System.EventHandler(this.cbSystems_SelectedIndexChanged);
            // 
            // lblBlock
            // 
            this.lblBlock.AutoSize = true;
            this.lblBlock.Location = new System.Drawing.Point(20, 108);
            this.lblBlock.Name = "lblBlock";
            this.lblBlock.Size = new System.Drawing.Size(40, 13);
            this.lblBlock.TabIndex = 21;
            this.lblBlock.Text = "Block :";
            this.lblBlock.Visible = false;
            // 
            // cbBlock
            // 
            this.cbBlock.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbBlock.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbBlock.FormattingEnabled = true;
            this.cbBlock.Location = new System.Drawing.Point(66, 105);
            this.cbBlock.Name = "cbBlock";
            this.cbBlock.Size = new System.Drawing.Size(182, 21);
            this.cbBlock.TabIndex = 22;
            this.cbBlock.Visible = false;
            // 
            // FormSaveScene
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(260, 389);
            this.Controls.Add(this.cbBlock);
            this.Controls.Add(this.lblBlock);
            this.Controls.Add(this.cbSystems);
            this.Controls.Add(this.lblProject);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.lbView);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSaveScene";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Save Scene";
            this.TopMost = true;
            this.Activated += new System.EventHandler(this.SelectViewForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SaveSceneForm_FormClosing);
            this.Load += new System.EventHandler(this.SelectViewForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.ListBox lbView;
        private System.Windows.Forms.Label lblProject;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cbSystems;
        private System.Windows.Forms.Label lblBlock;
        private System.Windows.Forms.ComboBox cbBlock;
    }
}
