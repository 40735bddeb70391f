namespace LanneTo
{
    partial class FormAddUser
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
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.btDelete = new System.Windows.Forms.Button();
            this.btAddUser = new System.Windows.Forms.Button();
            this.abbreviationOfUser = new System.Windows.Forms.TextBox();
            this.userName = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.groupBox7.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.btDelete);
            this.groupBox7.Controls.Add(this.btAddUser);
            this.groupBox7.Controls.Add(this.abbreviationOfUser);
            this.groupBox7.Controls.Add(this.userName);
            this.groupBox7.Controls.Add(this.label24);
            this.groupBox7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox7.Location = new System.Drawing.Point(14, 13);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(262, 124);
            this.groupBox7.TabIndex = 41;
            this.groupBox7.TabStop = false;
            // 
            // btDelete
            // 
            this.btDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btDelete.Location = new System.Drawing.Point(41, 74);
            this.btDelete.Name = "btDelete";
            this.btDelete.Size = new System.Drawing.Size(65, 36);
            this.btDelete.TabIndex = 2;
            this.btDelete.Text = "Delete";
            this.btDelete.UseVisualStyleBackColor = true;
            this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
            // 
            // btAddUser
            // 
            this.btAddUser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btAddUser.Location = new System.Drawing.Point(132, 76);
            this.btAddUser.Name = "btAddUser";
            this.btAddUser.Size = new System.Drawing.Size(71, 32);
            this.btAddUser.TabIndex = 1;
            this.btAddUser.Text = "Add";
            this.btAddUser.UseVisualStyleBackColor = true;
            this.btAddUser.Click += new System.EventHandler(this.button1_Click);
            // 
            // abbreviationOfUser
            // 
            this.abbreviationOfUser.Location = new System.Drawing.Point(41, 39);
            this.abbreviationOfUser.Name = "abbreviationOfUser";
            this.abbreviationOfUser.Size = new System.Drawing.Size(162, 20);
            this.abbreviationOfUser.TabIndex = 6;
            // 
            // userName
            // 
            this.userName.Location = new System.Drawing.Point(41, 13);
            this.userName.Name = "userName";
            this.userName.Size = new System.Drawing.Size(162, 20);
            this.userName.TabIndex = 5;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.BackColor = System.Drawing.Color.Transparent;
            this.label24.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.label24.Location = new System.Drawing.Point(7, 88);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(28, 19);
            this.label24.TabIndex = 39;
            this.label24.Text = "UN";
            // 
            // FormAddUser
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 148);
            this.Controls.Add(this.groupBox7);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FormAddUser";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Add User";
            this.Controls.SetChildIndex(this.groupBox7, 0);
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.Button btDelete;
        private System.Windows.Forms.Button btAddUser;
        private System.Windows.Forms.TextBox abbreviationOfUser;
        private System.Windows.Forms.TextBox userName;
        private System.Windows.Forms.Label label24;
    }
}
