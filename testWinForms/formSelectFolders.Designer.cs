namespace testWinForms
{
    partial class formSelectFolders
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
            txtbxTestDir = new TextBox();
            label1 = new Label();
            label2 = new Label();
            txtbxResultDir = new TextBox();
            btnBrowseTest = new Button();
            btnBrowseResult = new Button();
            btnGo = new Button();
            folderDialog = new FolderBrowserDialog();
            lblTestErr = new Label();
            lblResultWarning = new Label();
            lblTitle = new Label();
            lblResultErr = new Label();
            btnYes = new Button();
            btnNo = new Button();
            lblWarningConfirm = new Label();
            pnlConfirm = new Panel();
            pnlConfirm.SuspendLayout();
            SuspendLayout();
            // 
            // txtbxTestDir
            // 
            txtbxTestDir.BackColor = Color.FromArgb(255, 255, 197);
            txtbxTestDir.Font = new Font("Trebuchet MS", 18F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtbxTestDir.Location = new Point(51, 292);
            txtbxTestDir.Name = "txtbxTestDir";
            txtbxTestDir.Size = new Size(1786, 42);
            txtbxTestDir.TabIndex = 0;
            txtbxTestDir.TextChanged += txtbxTestDir_TextChanged;
            txtbxTestDir.KeyDown += txtbxTestDir_KeyDown;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Trebuchet MS", 24F);
            label1.Location = new Point(51, 240);
            label1.Name = "label1";
            label1.Size = new Size(273, 49);
            label1.TabIndex = 1;
            label1.Text = "Test Directory";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new Font("Trebuchet MS", 24F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label2.Location = new Point(51, 482);
            label2.Name = "label2";
            label2.Size = new Size(310, 49);
            label2.TabIndex = 3;
            label2.Text = "Result Directory";
            // 
            // txtbxResultDir
            // 
            txtbxResultDir.BackColor = Color.FromArgb(255, 255, 197);
            txtbxResultDir.Font = new Font("Trebuchet MS", 18F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtbxResultDir.Location = new Point(51, 534);
            txtbxResultDir.Name = "txtbxResultDir";
            txtbxResultDir.Size = new Size(1786, 42);
            txtbxResultDir.TabIndex = 2;
            txtbxResultDir.TextChanged += txtbxResultDir_TextChanged;
            txtbxResultDir.KeyDown += txtbxResultDir_KeyDown;
            // 
            // btnBrowseTest
            // 
            btnBrowseTest.BackColor = Color.FromArgb(255, 255, 197);
            btnBrowseTest.Font = new Font("Trebuchet MS", 12F);
            btnBrowseTest.Location = new Point(51, 340);
            btnBrowseTest.Name = "btnBrowseTest";
            btnBrowseTest.Size = new Size(96, 34);
            btnBrowseTest.TabIndex = 4;
            btnBrowseTest.Text = "Browse";
            btnBrowseTest.UseVisualStyleBackColor = false;
            btnBrowseTest.Click += btnBrowseTest_Click;
            // 
            // btnBrowseResult
            // 
            btnBrowseResult.BackColor = Color.FromArgb(255, 255, 197);
            btnBrowseResult.Font = new Font("Trebuchet MS", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnBrowseResult.Location = new Point(51, 582);
            btnBrowseResult.Name = "btnBrowseResult";
            btnBrowseResult.Size = new Size(96, 34);
            btnBrowseResult.TabIndex = 5;
            btnBrowseResult.Text = "Browse";
            btnBrowseResult.UseVisualStyleBackColor = false;
            btnBrowseResult.Click += btnBrowseResult_Click;
            // 
            // btnGo
            // 
            btnGo.BackColor = Color.FromArgb(255, 255, 197);
            btnGo.Font = new Font("Trebuchet MS", 48F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnGo.Location = new Point(633, 758);
            btnGo.Name = "btnGo";
            btnGo.Size = new Size(569, 114);
            btnGo.TabIndex = 6;
            btnGo.Text = "Go";
            btnGo.UseVisualStyleBackColor = false;
            btnGo.Visible = false;
            btnGo.Click += btnGo_Click;
            // 
            // lblTestErr
            // 
            lblTestErr.AutoSize = true;
            lblTestErr.BackColor = Color.Red;
            lblTestErr.Font = new Font("Trebuchet MS", 12F);
            lblTestErr.ForeColor = Color.White;
            lblTestErr.Location = new Point(208, 344);
            lblTestErr.Name = "lblTestErr";
            lblTestErr.Size = new Size(74, 26);
            lblTestErr.TabIndex = 7;
            lblTestErr.Text = "testErr";
            lblTestErr.Visible = false;
            // 
            // lblResultWarning
            // 
            lblResultWarning.AutoSize = true;
            lblResultWarning.BackColor = Color.Gold;
            lblResultWarning.Font = new Font("Trebuchet MS", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblResultWarning.ForeColor = Color.Black;
            lblResultWarning.Location = new Point(208, 586);
            lblResultWarning.Name = "lblResultWarning";
            lblResultWarning.Size = new Size(91, 26);
            lblResultWarning.TabIndex = 8;
            lblResultWarning.Text = "resultErr";
            lblResultWarning.Visible = false;
            // 
            // lblTitle
            // 
            lblTitle.AutoSize = true;
            lblTitle.BackColor = Color.FromArgb(28, 52, 44);
            lblTitle.Font = new Font("Trebuchet MS", 50F);
            lblTitle.ForeColor = Color.White;
            lblTitle.Location = new Point(584, 43);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new Size(696, 106);
            lblTitle.TabIndex = 9;
            lblTitle.Text = "Eye-Tracking Test";
            // 
            // lblResultErr
            // 
            lblResultErr.AutoSize = true;
            lblResultErr.BackColor = Color.Red;
            lblResultErr.Font = new Font("Trebuchet MS", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblResultErr.ForeColor = Color.White;
            lblResultErr.Location = new Point(404, 586);
            lblResultErr.Name = "lblResultErr";
            lblResultErr.Size = new Size(91, 26);
            lblResultErr.TabIndex = 10;
            lblResultErr.Text = "resultErr";
            lblResultErr.Visible = false;
            // 
            // btnYes
            // 
            btnYes.BackColor = Color.FromArgb(255, 255, 197);
            btnYes.Font = new Font("Trebuchet MS", 11F);
            btnYes.Location = new Point(182, 54);
            btnYes.Name = "btnYes";
            btnYes.Size = new Size(76, 36);
            btnYes.TabIndex = 11;
            btnYes.Text = "Yes";
            btnYes.UseVisualStyleBackColor = false;
            btnYes.Click += btnYes_Click;
            // 
            // btnNo
            // 
            btnNo.BackColor = Color.FromArgb(255, 255, 197);
            btnNo.Font = new Font("Trebuchet MS", 11F);
            btnNo.Location = new Point(283, 54);
            btnNo.Name = "btnNo";
            btnNo.Size = new Size(74, 36);
            btnNo.TabIndex = 12;
            btnNo.Text = "No";
            btnNo.UseVisualStyleBackColor = false;
            btnNo.Click += btnNo_Click;
            // 
            // lblWarningConfirm
            // 
            lblWarningConfirm.AutoSize = true;
            lblWarningConfirm.Font = new Font("Trebuchet MS", 13.8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblWarningConfirm.Location = new Point(95, 23);
            lblWarningConfirm.Name = "lblWarningConfirm";
            lblWarningConfirm.Size = new Size(372, 28);
            lblWarningConfirm.TabIndex = 13;
            lblWarningConfirm.Text = "Are you sure you wish to continue?";
            // 
            // pnlConfirm
            // 
            pnlConfirm.Controls.Add(lblWarningConfirm);
            pnlConfirm.Controls.Add(btnYes);
            pnlConfirm.Controls.Add(btnNo);
            pnlConfirm.Location = new Point(1248, 758);
            pnlConfirm.Name = "pnlConfirm";
            pnlConfirm.Size = new Size(569, 114);
            pnlConfirm.TabIndex = 14;
            pnlConfirm.Visible = false;
            // 
            // formSelectFolders
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(132, 175, 120);
            ClientSize = new Size(1897, 937);
            Controls.Add(pnlConfirm);
            Controls.Add(lblResultErr);
            Controls.Add(lblTitle);
            Controls.Add(lblResultWarning);
            Controls.Add(lblTestErr);
            Controls.Add(btnGo);
            Controls.Add(btnBrowseResult);
            Controls.Add(btnBrowseTest);
            Controls.Add(label2);
            Controls.Add(txtbxResultDir);
            Controls.Add(label1);
            Controls.Add(txtbxTestDir);
            Font = new Font("Trebuchet MS", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Name = "formSelectFolders";
            Text = "Select Directories";
            WindowState = FormWindowState.Maximized;
            pnlConfirm.ResumeLayout(false);
            pnlConfirm.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private TextBox txtbxTestDir;
        private Label label1;
        private Label label2;
        private TextBox txtbxResultDir;
        private Button btnBrowseTest;
        private Button btnBrowseResult;
        private Button btnGo;
        private FolderBrowserDialog folderDialog;
        private Label lblTestErr;
        private Label lblResultWarning;
        private Label lblTitle;
        private Label lblResultErr;
        private Button btnYes;
        private Button btnNo;
        private Label lblWarningConfirm;
        private Panel pnlConfirm;
    }
}
