namespace LanneTo
{
    partial class FormGetAllSections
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbScaleX = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.btnGenXframes = new System.Windows.Forms.Button();
            this.cbGetXSecs = new System.Windows.Forms.CheckBox();
            this.dgvXSecs = new System.Windows.Forms.DataGridView();
            this.tbSpaceX = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbSecnumX = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbStartX = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbScaleY = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.dgvYSecs = new System.Windows.Forms.DataGridView();
            this.btnGenYFrames = new System.Windows.Forms.Button();
            this.cbGetYSecs = new System.Windows.Forms.CheckBox();
            this.tbSpaceY = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbSecnumY = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbStartY = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cbScaleZ = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.dgvZSecs = new System.Windows.Forms.DataGridView();
            this.btnGenZFrames = new System.Windows.Forms.Button();
            this.cbGetZSecs = new System.Windows.Forms.CheckBox();
            this.tbSpaceZ = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbSecnumZ = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbStartZ = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.btnGetSections = new System.Windows.Forms.Button();
            this.cbSecSys = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvXSecs)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvYSecs)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvZSecs)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbScaleX);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.btnGenXframes);
            this.groupBox1.Controls.Add(this.cbGetXSecs);
            this.groupBox1.Controls.Add(this.dgvXSecs);
            this.groupBox1.Controls.Add(this.tbSpaceX);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.tbSecnumX);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbStartX);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 47);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(461, 204);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "X Sections";
            // 
            // cbScaleX
            // 
            this.cbScaleX.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbScaleX.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbScaleX.FormattingEnabled = true;
            this.cbScaleX.Items.AddRange(new object[] {
            "1/01",
            "1/02",
            "1/03",
            "1/04",
            "1/05",
            "1/10",
            "1/15",
            "1/20",
            "1/25",
            "1/30",
            "1/35",
            "1/40",
            "1/50"});
            this.cbScaleX.Location = new System.Drawing.Point(344, 94);
            this.cbScaleX.Name = "cbScaleX";
            this.cbScaleX.Size = new System.Drawing.Size(100, 21);
            this.cbScaleX.TabIndex = 11;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(249, 97);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(43, 13);
            this.label10.TabIndex = 9;
            this.label10.Text = "Scale : ";
            // 
            // btnGenXframes
            // 
            this.btnGenXframes.Location = new System.Drawing.Point(369, 121);
            this.btnGenXframes.Name = "btnGenXframes";
            this.btnGenXframes.Size = new System.Drawing.Size(75, 23);
            this.btnGenXframes.TabIndex = 8;
            this.btnGenXframes.Text = "Generate";
            this.btnGenXframes.UseVisualStyleBackColor = true;
            this.btnGenXframes.Click += new System.EventHandler(this.btnGenXframes_Click);
            // 
            // cbGetXSecs
            // 
            this.cbGetXSecs.AutoSize = true;
            this.cbGetXSecs.Checked = true;
            this.cbGetXSecs.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbGetXSecs.Location = new System.Drawing.Point(254, 180);
            this.cbGetXSecs.Name = "cbGetXSecs";
            this.cbGetXSecs.Size = new System.Drawing.Size(97, 17);
            this.cbGetXSecs.TabIndex = 7;
            this.cbGetXSecs.Text = "Get X Sections";
            this.cbGetXSecs.UseVisualStyleBackColor = true;
            // 
            // dgvXSecs
            // 
            this.dgvXSecs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvXSecs.Location = new System.Drawing.Point(6, 19);
            this.dgvXSecs.Name = "dgvXSecs";
            this.dgvXSecs.Size = new System.Drawing.Size(237, 178);
            this.dgvXSecs.TabIndex = 6;
            // 
            // tbSpaceX
            // 
            this.tbSpaceX.Location = new System.Drawing.Point(344, 68);
            this.tbSpaceX.Name = "tbSpaceX";
            this.tbSpaceX.Size = new System.Drawing.Size(100, 20);
            this.tbSpaceX.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(249, 71);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Space (mm) : ";
            // 
            // tbSecnumX
            // 
            this.tbSecnumX.Location = new System.Drawing.Point(344, 42);
            this.tbSecnumX.Name = "tbSecnumX";
            this.tbSecnumX.Size = new System.Drawing.Size(100, 20);
            this.tbSecnumX.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(249, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Section number : ";
            // 
            // tbStartX
            // 
            this.tbStartX.Location = new System.Drawing.Point(344, 16);
            this.tbStartX.Name = "tbStartX";
            this.tbStartX.Size = new System.Drawing.Size(100, 20);
            this.tbStartX.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(249, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Start From (mm) : ";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbScaleY);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.dgvYSecs);
            this.groupBox2.Controls.Add(this.btnGenYFrames);
            this.groupBox2.Controls.Add(this.cbGetYSecs);
            this.groupBox2.Controls.Add(this.tbSpaceY);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.tbSecnumY);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.tbStartY);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Location = new System.Drawing.Point(12, 257);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(461, 204);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Y Sections";
            // 
            // cbScaleY
            // 
            this.cbScaleY.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbScaleY.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbScaleY.FormattingEnabled = true;
            this.cbScaleY.Items.AddRange(new object[] {
            "1/01",
            "1/02",
            "1/03",
            "1/04",
            "1/05",
            "1/10",
            "1/15",
            "1/20",
            "1/25",
            "1/30",
            "1/35",
            "1/40",
            "1/50"});
            this.cbScaleY.Location = new System.Drawing.Point(344, 94);
            this.cbScaleY.Name = "cbScaleY";
            this.cbScaleY.Size = new System.Drawing.Size(100, 21);
            this.cbScaleY.TabIndex = 12;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(249, 97);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(43, 13);
            this.label11.TabIndex = 11;
            this.label11.Text = "Scale : ";
            // 
            // dgvYSecs
            // 
            this.dgvYSecs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvYSecs.Location = new System.Drawing.Point(6, 19);
            this.dgvYSecs.Name = "dgvYSecs";
            this.dgvYSecs.Size = new System.Drawing.Size(237, 178);
            this.dgvYSecs.TabIndex = 9;
            // 
            // btnGenYFrames
            // 
            this.btnGenYFrames.Location = new System.Drawing.Point(369, 121);
            this.btnGenYFrames.Name = "btnGenYFrames";
            this.btnGenYFrames.Size = new System.Drawing.Size(75, 23);
            this.btnGenYFrames.TabIndex = 8;
            this.btnGenYFrames.Text = "Generate";
            this.btnGenYFrames.UseVisualStyleBackColor = true;
            this.btnGenYFrames.Click += new System.EventHandler(this.btnGenYFrames_Click);
            // 
            // cbGetYSecs
            // 
            this.cbGetYSecs.AutoSize = true;
            this.cbGetYSecs.Checked = true;
            this.cbGetYSecs.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbGetYSecs.Location = new System.Drawing.Point(254, 180);
            this.cbGetYSecs.Name = "cbGetYSecs";
            this.cbGetYSecs.Size = new System.Drawing.Size(97, 17);
            this.cbGetYSecs.TabIndex = 7;
            this.cbGetYSecs.Text = "Get Y Sections";
            this.cbGetYSecs.UseVisualStyleBackColor = true;
            // 
            // tbSpaceY
            // 
            this.tbSpaceY.Location = new System.Drawing.Point(344, 68);
            this.tbSpaceY.Name = "tbSpaceY";
            this.tbSpaceY.Size = new System.Drawing.Size(100, 20);
            this.tbSpaceY.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(249, 71);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(72, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Space (mm) : ";
            // 
            // tbSecnumY
            // 
            this.tbSecnumY.Location = new System.Drawing.Point(344, 42);
            this.tbSecnumY.Name = "tbSecnumY";
            this.tbSecnumY.Size = new System.Drawing.Size(100, 20);
            this.tbSecnumY.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(249, 45);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(90, 13);
            this.label5.TabIndex = 2;
            this.label5.Text = "Section number : ";
            // 
            // tbStartY
            // 
            this.tbStartY.Location = new System.Drawing.Point(344, 16);
            this.tbStartY.Name = "tbStartY";
            this.tbStartY.Size = new System.Drawing.Size(100, 20);
            this.tbStartY.TabIndex = 1;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(249, 19);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(89, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Start From (mm) : ";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cbScaleZ);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.dgvZSecs);
            this.groupBox3.Controls.Add(this.btnGenZFrames);
            this.groupBox3.Controls.Add(this.cbGetZSecs);
            this.groupBox3.Controls.Add(this.tbSpaceZ);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.tbSecnumZ);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.tbStartZ);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Location = new System.Drawing.Point(12, 467);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(461, 204);
            this.groupBox3.TabIndex = 10;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Z Sections";
            // 
            // cbScaleZ
            // 
            this.cbScaleZ.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbScaleZ.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbScaleZ.FormattingEnabled = true;
            this.cbScaleZ.Items.AddRange(new object[] {
            "1/01",
            "1/02",
            "1/03",
            "1/04",
            "1/05",
            "1/10",
            "1/15",
            "1/20",
            "1/25",
            "1/30",
            "1/35",
            "1/40",
            "1/50"});
            this.cbScaleZ.Location = new System.Drawing.Point(344, 97);
            this.cbScaleZ.Name = "cbScaleZ";
            this.cbScaleZ.Size = new System.Drawing.Size(100, 21);
            this.cbScaleZ.TabIndex = 12;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(249, 97);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(43, 13);
            this.label12.TabIndex = 11;
            this.label12.Text = "Scale : ";
            // 
            // dgvZSecs
            // 
            this.dgvZSecs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvZSecs.Location = new System.Drawing.Point(6, 20);
            this.dgvZSecs.Name = "dgvZSecs";
            this.dgvZSecs.Size = new System.Drawing.Size(237, 178);
            this.dgvZSecs.TabIndex = 10;
            // 
            // btnGenZFrames
            // 
            this.btnGenZFrames.Location = new System.Drawing.Point(369, 124);
            this.btnGenZFrames.Name = "btnGenZFrames";
            this.btnGenZFrames.Size = new System.Drawing.Size(75, 23);
            this.btnGenZFrames.TabIndex = 8;
            this.btnGenZFrames.Text = "Generate";
            this.btnGenZFrames.UseVisualStyleBackColor = true;
            this.btnGenZFrames.Click += new System.EventHandler(this.btnGenZFrames_Click);
            // 
            // cbGetZSecs
            // 
            this.cbGetZSecs.AutoSize = true;
            this.cbGetZSecs.Checked = true;
            this.cbGetZSecs.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbGetZSecs.Location = new System.Drawing.Point(254, 180);
            this.cbGetZSecs.Name = "cbGetZSecs";
            this.cbGetZSecs.Size = new System.Drawing.Size(97, 17);
            this.cbGetZSecs.TabIndex = 7;
            this.cbGetZSecs.Text = "Get Z Sections";
            this.cbGetZSecs.UseVisualStyleBackColor = true;
            // 
            // tbSpaceZ
            // 
            this.tbSpaceZ.Location = new System.Drawing.Point(344, 68);
            this.tbSpaceZ.Name = "tbSpaceZ";
            this.tbSpaceZ.Size = new System.Drawing.Size(100, 20);
            this.tbSpaceZ.TabIndex = 5;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(249, 71);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(72, 13);
            this.label7.TabIndex = 4;
            this.label7.Text = "Space (mm) : ";
            // 
            // tbSecnumZ
            // 
            this.tbSecnumZ.Location = new System.Drawing.Point(344, 42);
            this.tbSecnumZ.Name = "tbSecnumZ";
            this.tbSecnumZ.Size = new System.Drawing.Size(100, 20);
            this.tbSecnumZ.TabIndex = 3;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(249, 45);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(90, 13);
            this.label8.TabIndex = 2;
            this.label8.Text = "Section number : ";
            // 
            // tbStartZ
            // 
            this.tbStartZ.Location = new System.Drawing.Point(344, 16);
            this.tbStartZ.Name = "tbStartZ";
            this.tbStartZ.Size = new System.Drawing.Size(100, 20);
            this.tbStartZ.TabIndex = 1;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(249, 19);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(89, 13);
            this.label9.TabIndex = 0;
            this.label9.Text = "Start From (mm) : ";
            // 
            // btnGetSections
            // 
            this.btnGetSections.Location = new System.Drawing.Point(380, 677);
            this.btnGetSections.Name = "btnGetSections";
            this.btnGetSections.Size = new System.Drawing.Size(93, 23);
            this.btnGetSections.TabIndex = 11;
            this.btnGetSections.Text = "Get Sections";
            this.btnGetSections.UseVisualStyleBackColor = true;
            this.btnGetSections.Click += new System.EventHandler(this.btnGetSections_Click);
            // 
            // cbSecSys
            // 
            this.cbSecSys.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbSecSys.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbSecSys.FormattingEnabled = true;
            this.cbSecSys.Items.AddRange(new object[] {
            "1/01",
            "1/02",
            "1/03",
            "1/04",
            "1/05",
            "1/10",
            "1/15",
            "1/20",
            "1/25",
            "1/30",
            "1/35",
            "1/40",
            "1/50"});
            this.cbSecSys.Location = new System.Drawing.Point(143, 12);
            this.cbSecSys.Name = "cbSecSys";
            this.cbSecSys.Size = new System.Drawing.Size(220, 21);
            this.cbSecSys.TabIndex = 13;
            this.cbSecSys.SelectedIndexChanged += new System.EventHandler(this.cbSecSys_SelectedIndexChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(18, 15);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(89, 13);
            this.label13.TabIndex = 12;
            this.label13.Text = "Section System : ";
            // 
            // FormGetAllSections
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(488, 717);
            this.Controls.Add(this.cbSecSys);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.btnGetSections);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormGetAllSections";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Get All Sections";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FormGetAllSections_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvXSecs)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvYSecs)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvZSecs)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox tbSpaceX;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbSecnumX;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbStartX;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridView dgvXSecs;
        private System.Windows.Forms.CheckBox cbGetXSecs;
        private System.Windows.Forms.Button btnGenXframes;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnGenYFrames;
        private System.Windows.Forms.CheckBox cbGetYSecs;
        private System.Windows.Forms.TextBox tbSpaceY;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbSecnumY;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbStartY;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button btnGenZFrames;
        private System.Windows.Forms.CheckBox cbGetZSecs;
        private System.Windows.Forms.TextBox tbSpaceZ;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbSecnumZ;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbStartZ;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button btnGetSections;
        private System.Windows.Forms.DataGridView dgvYSecs;
        private System.Windows.Forms.DataGridView dgvZSecs;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox cbScaleX;
        private System.Windows.Forms.ComboBox cbScaleY;
        private System.Windows.Forms.ComboBox cbScaleZ;
        private System.Windows.Forms.ComboBox cbSecSys;
        private System.Windows.Forms.Label label13;
    }
}
