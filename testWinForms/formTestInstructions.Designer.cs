namespace testWinForms
{
    partial class formTestInstructions
    {

        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formTestInstructions));
            lblInstructionsHeader = new Label();
            lblInstructions = new Label();
            SuspendLayout();
            // 
            // lblInstructionsHeader
            // 
            lblInstructionsHeader.AutoSize = true;
            lblInstructionsHeader.BackColor = Color.FromArgb(28, 52, 44);
            lblInstructionsHeader.Font = new Font("Trebuchet MS", 50F);
            lblInstructionsHeader.ForeColor = Color.FromArgb(229, 237, 240);
            lblInstructionsHeader.Location = new Point(210, 16);
            lblInstructionsHeader.Name = "lblInstructionsHeader";
            lblInstructionsHeader.Size = new Size(661, 106);
            lblInstructionsHeader.TabIndex = 0;
            lblInstructionsHeader.Text = "Test Instructions";
            lblInstructionsHeader.TextAlign = ContentAlignment.TopCenter;
            // 
            // lblInstructions
            // 
            lblInstructions.BackColor = Color.FromArgb(255, 255, 197);
            lblInstructions.Font = new Font("Trebuchet MS", 12.6F);
            lblInstructions.Location = new Point(12, 138);
            lblInstructions.Name = "lblInstructions";
            lblInstructions.Size = new Size(1055, 558);
            lblInstructions.TabIndex = 2;
            lblInstructions.Text = resources.GetString("lblInstructions.Text");
            // 
            // formTestInstructions
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(132, 175, 120);
            ClientSize = new Size(1079, 727);
            Controls.Add(lblInstructions);
            Controls.Add(lblInstructionsHeader);
            Font = new Font("Trebuchet MS", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Name = "formTestInstructions";
            Text = "Test Instructions";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Label lblInstructionsHeader;
        private Label lblInstructions;
    }
}
