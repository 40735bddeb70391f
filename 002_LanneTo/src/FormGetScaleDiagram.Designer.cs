namespace LanneTo
{
    partial class FormGetScaleDiagram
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormGetScaleDiagram));
            this.btnPlace = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tbLength = new System.Windows.Forms.TextBox();
            this.tbBeam = new System.Windows.Forms.TextBox();
            this.tbDraught = new System.Windows.Forms.TextBox();
            this.tbPadding = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbRefLine = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbFrameSpacing = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.cbScale = new System.Windows.Forms.ComboBox();
            this.cbRefLine = new System.Windows.Forms.CheckBox();
            this.cbDraught = new System.Windows.Forms.CheckBox();
            this.tbHeight = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.cbDiagram = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.lblSceneName = new System.Windows.Forms.Label();
            this.cbPadding = new System.Windows.Forms.CheckBox();
            this.lblProject = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnChangeProj = new System.Windows.Forms.Button();
            this.cbDrawBaseline = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btnPlace
            // 
            this.btnPlace.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPlace.Location = new System.Drawing.Point(73, 408);
            this.btnPlace.Name = "btnPlace";
            this.btnPlace.Size = new System.Drawing.Size(113, 23);
            this.btnPlace.TabIndex = 9;
            this.btnPlace.Text = "Place to Document";
            this.btnPlace.UseVisualStyleBackColor = true;
            this.btnPlace.Click += new System.EventHandler(this.btnPlace_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(55, 172);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(74, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Length (mm) : ";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(61, 197);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(68, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Beam (mm) : ";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(50, 249);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(79, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Draught (mm) : ";
            // 
            // tbLength
            // 
            this.tbLength.Location = new System.Drawing.Point(135, 169);
            this.tbLength.Name = "tbLength";
            this.tbLength.Size = new System.Drawing.Size(104, 20);
            this.tbLength.TabIndex = 2;
            this.tbLength.Text = "55000";
            // 
            // tbBeam
            // 
            this.tbBeam.Location = new System.Drawing.Point(135, 194);
            this.tbBeam.Name = "tbBeam";
            this.tbBeam.Size = new System.Drawing.Size(104, 20);
            this.tbBeam.TabIndex = 3;
            this.tbBeam.Text = "9250";
            // 
            // tbDraught
            // 
            this.tbDraught.Location = new System.Drawing.Point(135, 246);
            this.tbDraught.Name = "tbDraught";
            this.tbDraught.Size = new System.Drawing.Size(104, 20);
            this.tbDraught.TabIndex = 5;
            this.tbDraught.Text = "2170";
            // 
            // tbPadding
            // 
            this.tbPadding.Location = new System.Drawing.Point(135, 298);
            this.tbPadding.Name = "tbPadding";
            this.tbPadding.Size = new System.Drawing.Size(104, 20);
            this.tbPadding.TabIndex = 7;
            this.tbPadding.Text = "1000";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(49, 302);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(80, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "Padding (mm) : ";
            // 
            // tbRefLine
            // 
            this.tbRefLine.Location = new System.Drawing.Point(135, 272);
            this.tbRefLine.Name = "tbRefLine";
            this.tbRefLine.Size = new System.Drawing.Size(104, 20);
            this.tbRefLine.TabIndex = 6;
            this.tbRefLine.Text = "3500";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(15, 275);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(114, 13);
            this.label6.TabIndex = 11;
            this.label6.Text = "Reference Line (mm) : ";
            this.label6.Click += new System.EventHandler(this.label6_Click);
            // 
            // tbFrameSpacing
            // 
            this.tbFrameSpacing.Location = new System.Drawing.Point(135, 326);
            this.tbFrameSpacing.Name = "tbFrameSpacing";
            this.tbFrameSpacing.Size = new System.Drawing.Size(104, 20);
            this.tbFrameSpacing.TabIndex = 8;
            this.tbFrameSpacing.Text = "750";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(17, 329);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(112, 13);
            this.label7.TabIndex = 13;
            this.label7.Text = "Frame Spacing (mm) : ";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(86, 139);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(43, 13);
            this.label8.TabIndex = 15;
            this.label8.Text = "Scale : ";
            // 
            // cbScale
            // 
            this.cbScale.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbScale.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbScale.FormattingEnabled = true;
            this.cbScale.Items.AddRange(new object[] {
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
            this.cbScale.Location = new System.Drawing.Point(135, 136);
            this.cbScale.Name = "cbScale";
            this.cbScale.Size = new System.Drawing.Size(104, 21);
            this.cbScale.TabIndex = 1;
            // 
            // cbRefLine
            // 
            this.cbRefLine.AutoSize = true;
            this.cbRefLine.Checked = true;
            this.cbRefLine.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbRefLine.Enabled = false;
            this.cbRefLine.Location = new System.Drawing.Point(246, 274);
            this.cbRefLine.Name = "cbRefLine";
            this.cbRefLine.Size = new System.Drawing.Size(15, 14);
            this.cbRefLine.TabIndex = 11;
            this.cbRefLine.UseVisualStyleBackColor = true;
            // 
            // cbDraught
            // 
            this.cbDraught.AutoSize = true;
            this.cbDraught.Checked = true;
            this.cbDraught.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbDraught.Location = new System.Drawing.Point(245, 248);
            this.cbDraught.Name = "cbDraught";
            this.cbDraught.Size = new System.Drawing.Size(15, 14);
            this.cbDraught.TabIndex = 10;
            this.cbDraught.UseVisualStyleBackColor = true;
            // 
            // tbHeight
            // 
            this.tbHeight.Location = new System.Drawing.Point(135, 220);
            this.tbHeight.Name = "tbHeight";
            this.tbHeight.Size = new System.Drawing.Size(104, 20);
            this.tbHeight.TabIndex = 4;
            this.tbHeight.Text = "5500";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(57, 223);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(72, 13);
            this.label9.TabIndex = 19;
            this.label9.Text = "Height (mm) : ";
            // 
            // cbDiagram
            // 
            this.cbDiagram.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbDiagram.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbDiagram.FormattingEnabled = true;
            this.cbDiagram.Items.AddRange(new object[] {
            "Frames",
            "Top",
            "Side",
            "Side Reverse",
            "Bottom"});
            this.cbDiagram.Location = new System.Drawing.Point(135, 109);
            this.cbDiagram.Name = "cbDiagram";
            this.cbDiagram.Size = new System.Drawing.Size(104, 21);
            this.cbDiagram.TabIndex = 0;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(74, 112);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(55, 13);
            this.label10.TabIndex = 21;
            this.label10.Text = "Diagram : ";
            // 
            // lblSceneName
            // 
            this.lblSceneName.AutoSize = true;
            this.lblSceneName.Location = new System.Drawing.Point(107, 77);
            this.lblSceneName.Name = "lblSceneName";
            this.lblSceneName.Size = new System.Drawing.Size(69, 13);
            this.lblSceneName.TabIndex = 23;
            this.lblSceneName.Text = "Scene Name";
            this.lblSceneName.Visible = false;
            // 
            // cbPadding
            // 
            this.cbPadding.AutoSize = true;
            this.cbPadding.Location = new System.Drawing.Point(246, 301);
            this.cbPadding.Name = "cbPadding";
            this.cbPadding.Size = new System.Drawing.Size(15, 14);
            this.cbPadding.TabIndex = 12;
            this.cbPadding.UseVisualStyleBackColor = true;
            // 
            // lblProject
            // 
            this.lblProject.AutoSize = true;
            this.lblProject.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProject.Location = new System.Drawing.Point(149, 28);
            this.lblProject.Name = "lblProject";
            this.lblProject.Size = new System.Drawing.Size(14, 17);
            this.lblProject.TabIndex = 25;
            this.lblProject.Text = "-";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(69, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 17);
            this.label1.TabIndex = 24;
            this.label1.Text = "Project : ";
            // 
            // btnChangeProj
            // 
            this.btnChangeProj.Location = new System.Drawing.Point(2, 25);
            this.btnChangeProj.Name = "btnChangeProj";
            this.btnChangeProj.Size = new System.Drawing.Size(52, 23);
            this.btnChangeProj.TabIndex = 27;
            this.btnChangeProj.Text = "Change";
            this.btnChangeProj.UseVisualStyleBackColor = true;
            this.btnChangeProj.Click += new System.EventHandler(this.btnChangeProj_Click);
            // 
            // cbDrawBaseline
            // 
            this.cbDrawBaseline.AutoSize = true;
            this.cbDrawBaseline.Checked = true;
            this.cbDrawBaseline.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbDrawBaseline.Location = new System.Drawing.Point(135, 353);
            this.cbDrawBaseline.Name = "cbDrawBaseline";
            this.cbDrawBaseline.Size = new System.Drawing.Size(94, 17);
            this.cbDrawBaseline.TabIndex = 28;
            this.cbDrawBaseline.Text = "Draw Baseline";
            this.cbDrawBaseline.UseVisualStyleBackColor = true;
            // 
            // FormGetScaleDiagram
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(275, 470);
            this.Controls.Add(this.cbDrawBaseline);
            this.Controls.Add(this.btnChangeProj);
            this.Controls.Add(this.lblProject);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbPadding);
            this.Controls.Add(this.lblSceneName);
            this.Controls.Add(this.cbDiagram);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.tbHeight);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.cbDraught);
            this.Controls.Add(this.cbRefLine);
            this.Controls.Add(this.cbScale);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.tbFrameSpacing);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.tbRefLine);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.tbPadding);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbDraught);
            this.Controls.Add(this.tbBeam);
            this.Controls.Add(this.tbLength);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnPlace);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormGetScaleDiagram";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Get Scale Diagram";
            this.Activated += new System.EventHandler(this.GetScaleDiagramForm_Activated);
            this.Load += new System.EventHandler(this.GetScaleDiagramForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button btnPlace;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbLength;
        private System.Windows.Forms.TextBox tbBeam;
        private System.Windows.Forms.TextBox tbDraught;
        private System.Windows.Forms.TextBox tbPadding;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbRefLine;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbFrameSpacing;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cbScale;
        private System.Windows.Forms.CheckBox cbRefLine;
        private System.Windows.Forms.CheckBox cbDraught;
        private System.Windows.Forms.TextBox tbHeight;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox cbDiagram;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label lblSceneName;
        private System.Windows.Forms.CheckBox cbPadding;
        private System.Windows.Forms.Label lblProject;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnChangeProj;
        private System.Windows.Forms.CheckBox cbDrawBaseline;
    }
}
