namespace testWinForms
{
    partial class formTest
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formTest));
            imgTest = new PictureBox();
            btnBeginTest = new Button();
            btnTrackerRefresh = new Button();
            lblTrackerConnection = new Label();
            lblNoMatch = new Label();
            lblMatch = new Label();
            btnHome = new Button();
            btnOpenInstructions = new Button();
            lblTestName = new Label();
            ((System.ComponentModel.ISupportInitialize)imgTest).BeginInit();
            SuspendLayout();
            // 
            // imgTest
            // 
            imgTest.BackColor = Color.Transparent;
            imgTest.Image = (Image)resources.GetObject("imgTest.Image");
            imgTest.Location = new Point(425, -2);
            imgTest.Name = "imgTest";
            imgTest.Size = new Size(927, 695);
            imgTest.SizeMode = PictureBoxSizeMode.Zoom;
            imgTest.TabIndex = 0;
            imgTest.TabStop = false;
            imgTest.Visible = false;
            // 
            // btnBeginTest
            // 
            btnBeginTest.BackColor = Color.FromArgb(255, 255, 197);
            btnBeginTest.Enabled = false;
            btnBeginTest.Font = new Font("Trebuchet MS", 40F);
            btnBeginTest.Location = new Point(12, 283);
            btnBeginTest.Name = "btnBeginTest";
            btnBeginTest.Size = new Size(1101, 238);
            btnBeginTest.TabIndex = 6;
            btnBeginTest.TabStop = false;
            btnBeginTest.Text = "Start Test";
            btnBeginTest.UseVisualStyleBackColor = false;
            btnBeginTest.Visible = false;
            btnBeginTest.Click += btnBeginTest_Click;
            // 
            // btnTrackerRefresh
            // 
            btnTrackerRefresh.BackColor = Color.FromArgb(255, 255, 197);
            btnTrackerRefresh.Location = new Point(62, 827);
            btnTrackerRefresh.Name = "btnTrackerRefresh";
            btnTrackerRefresh.Size = new Size(94, 29);
            btnTrackerRefresh.TabIndex = 9;
            btnTrackerRefresh.TabStop = false;
            btnTrackerRefresh.Text = "Refresh";
            btnTrackerRefresh.UseVisualStyleBackColor = false;
            btnTrackerRefresh.Click += btnTrackerRefresh_Click;
            // 
            // lblTrackerConnection
            // 
            lblTrackerConnection.AutoSize = true;
            lblTrackerConnection.BackColor = Color.Black;
            lblTrackerConnection.Font = new Font("Trebuchet MS", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblTrackerConnection.ForeColor = Color.Red;
            lblTrackerConnection.Location = new Point(12, 798);
            lblTrackerConnection.Name = "lblTrackerConnection";
            lblTrackerConnection.Size = new Size(223, 26);
            lblTrackerConnection.TabIndex = 10;
            lblTrackerConnection.Text = "Tracker not connected.";
            lblTrackerConnection.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblNoMatch
            // 
            lblNoMatch.BackColor = Color.IndianRed;
            lblNoMatch.Font = new Font("Trebuchet MS", 24F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblNoMatch.ForeColor = Color.Maroon;
            lblNoMatch.Location = new Point(1706, 4);
            lblNoMatch.Name = "lblNoMatch";
            lblNoMatch.Size = new Size(66, 51);
            lblNoMatch.TabIndex = 11;
            lblNoMatch.Text = "No Match";
            lblNoMatch.TextAlign = ContentAlignment.MiddleRight;
            lblNoMatch.Visible = false;
            // 
            // lblMatch
            // 
            lblMatch.BackColor = Color.LightGreen;
            lblMatch.Font = new Font("Trebuchet MS", 24F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblMatch.ForeColor = Color.ForestGreen;
            lblMatch.Location = new Point(12, 57);
            lblMatch.Name = "lblMatch";
            lblMatch.Size = new Size(66, 51);
            lblMatch.TabIndex = 12;
            lblMatch.Text = "Match";
            lblMatch.TextAlign = ContentAlignment.MiddleLeft;
            lblMatch.Visible = false;
            // 
            // btnHome
            // 
            btnHome.BackColor = Color.FromArgb(255, 255, 197);
            btnHome.Enabled = false;
            btnHome.Font = new Font("Trebuchet MS", 40F);
            btnHome.Location = new Point(12, 8);
            btnHome.Name = "btnHome";
            btnHome.Size = new Size(168, 43);
            btnHome.TabIndex = 7;
            btnHome.TabStop = false;
            btnHome.Text = "Back to Home";
            btnHome.UseVisualStyleBackColor = false;
            btnHome.Visible = false;
            btnHome.Click += btnHome_Click;
            // 
            // btnOpenInstructions
            // 
            btnOpenInstructions.BackColor = Color.FromArgb(255, 255, 197);
            btnOpenInstructions.Font = new Font("Trebuchet MS", 13.8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnOpenInstructions.Location = new Point(12, 156);
            btnOpenInstructions.Name = "btnOpenInstructions";
            btnOpenInstructions.Size = new Size(203, 74);
            btnOpenInstructions.TabIndex = 13;
            btnOpenInstructions.TabStop = false;
            btnOpenInstructions.Text = "View Test Instructions";
            btnOpenInstructions.UseVisualStyleBackColor = false;
            btnOpenInstructions.Click += btnOpenInstructions_Click;
            // 
            // lblTestName
            // 
            lblTestName.AutoSize = true;
            lblTestName.BackColor = Color.FromArgb(28, 52, 44);
            lblTestName.Font = new Font("Trebuchet MS", 70F);
            lblTestName.ForeColor = Color.White;
            lblTestName.Location = new Point(784, 15);
            lblTestName.Name = "lblTestName";
            lblTestName.Size = new Size(569, 146);
            lblTestName.TabIndex = 14;
            lblTestName.Text = "TestName";
            // 
            // formTest
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(132, 175, 120);
            ClientSize = new Size(1775, 859);
            Controls.Add(lblTestName);
            Controls.Add(btnOpenInstructions);
            Controls.Add(lblTrackerConnection);
            Controls.Add(btnTrackerRefresh);
            Controls.Add(btnHome);
            Controls.Add(btnBeginTest);
            Controls.Add(imgTest);
            Controls.Add(lblNoMatch);
            Controls.Add(lblMatch);
            Font = new Font("Trebuchet MS", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Name = "formTest";
            Text = "Test";
            WindowState = FormWindowState.Maximized;
            FormClosing += formTest_FormClosing;
            KeyPress += formTest_KeyPress;
            ((System.ComponentModel.ISupportInitialize)imgTest).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private PictureBox imgTest;
        private Button btnBeginTest;
        private Button btnTrackerRefresh;
        private Label lblTrackerConnection;
        private Label lblNoMatch;
        private Label lblMatch;
        private Button btnHome;
        private Button btnOpenInstructions;
        private Label lblTestName;
    }
}
