namespace LanneTo
{
    partial class FormSetRevisionInfo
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
            this.label1 = new System.Windows.Forms.Label();
            this.tbRevNo = new System.Windows.Forms.TextBox();
            this.tbModification = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbDate = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbModBy = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbChkBy = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btnUpdateLast = new System.Windows.Forms.Button();
            this.btnAddNew = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Revision No : ";
            // 
            // tbRevNo
            // 
            this.tbRevNo.Location = new System.Drawing.Point(92, 18);
            this.tbRevNo.Name = "tbRevNo";
            this.tbRevNo.Size = new System.Drawing.Size(225, 20);
            this.tbRevNo.TabIndex = 1;
            // 
            // tbModification
            // 
            this.tbModification.Location = new System.Drawing.Point(92, 44);
            this.tbModification.Name = "tbModification";
            this.tbModification.Size = new System.Drawing.Size(225, 20);
            this.tbModification.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 47);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Modification : ";
            // 
            // tbDate
            // 
            this.tbDate.Location = new System.Drawing.Point(92, 70);
            this.tbDate.Name = "tbDate";
            this.tbDate.Size = new System.Drawing.Size(225, 20);
            this.tbDate.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 73);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(39, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Date : ";
            // 
            // tbModBy
            // 
            this.tbModBy.Location = new System.Drawing.Point(92, 96);
            this.tbModBy.Name = "tbModBy";
            this.tbModBy.Size = new System.Drawing.Size(225, 20);
            this.tbModBy.TabIndex = 7;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 99);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(55, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Mod. By : ";
            // 
            // tbChkBy
            // 
            this.tbChkBy.Location = new System.Drawing.Point(92, 122);
            this.tbChkBy.Name = "tbChkBy";
            this.tbChkBy.Size = new System.Drawing.Size(225, 20);
            this.tbChkBy.TabIndex = 9;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 125);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Chk. By : ";
            // 
            // btnUpdateLast
            // 
            this.btnUpdateLast.Location = new System.Drawing.Point(242, 148);
            this.btnUpdateLast.Name = "btnUpdateLast";
            this.btnUpdateLast.Size = new System.Drawing.Size(75, 23);
            this.btnUpdateLast.TabIndex = 10;
            this.btnUpdateLast.Text = "Update Last";
            this.btnUpdateLast.UseVisualStyleBackColor = true;
            this.btnUpdateLast.Click += new System.EventHandler(this.btnUpdateLast_Click);
            // 
            // btnAddNew
            // 
            this.btnAddNew.Location = new System.Drawing.Point(242, 177);
            this.btnAddNew.Name = "btnAddNew";
            this.btnAddNew.Size = new System.Drawing.Size(75, 23);
            this.btnAddNew.TabIndex = 11;
            this.btnAddNew.Text = "Add New";
            this.btnAddNew.UseVisualStyleBackColor = true;
            this.btnAddNew.Click += new System.EventHandler(this.btnAddNew_Click);
            // 
            // FormSetRevisionInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(337, 226);
            this.Controls.Add(this.btnAddNew);
            this.Controls.Add(this.btnUpdateLast);
            this.Controls.Add(this.tbChkBy);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbModBy);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbDate);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbModification);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbRevNo);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSetRevisionInfo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Set Revision Info";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FormSetRevisionInfo_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbRevNo;
        private System.Windows.Forms.TextBox tbModification;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbDate;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbModBy;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbChkBy;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnUpdateLast;
        private System.Windows.Forms.Button btnAddNew;
    }
}
