/*
 * Collects a test folder and a result folder, checks both when Go or Enter is pressed, and opens
 * the test form with the two paths. Editing either box hides its messages and the confirmation
 * panel, and Go shows only while both boxes hold text. Missing test files or a missing result
 * folder stop the run. Files that would be overwritten set resultWarning and replace Go with a
 * Yes/No panel.
 */
using System;
using System.Windows.Forms;
using static System.Net.Mime.MediaTypeNames;

namespace testWinForms
{
    public partial class formSelectFolders : Form
    {
        /// <summary>
        /// Set by verifyResultDir when the result folder holds files that would be overwritten.
        /// Only an edit to the result path clears it, so the Yes/No prompt stays required until
        /// then.
        /// </summary>
        bool resultWarning = false;

        public formSelectFolders()
        {
            InitializeComponent();

            // The confirmation panel takes Go's place on screen, and the result error sits on top
            // of the warning label.
            pnlConfirm.Location = btnGo.Location;
            lblResultErr.Location = lblResultWarning.Location;
        }

        private void btnBrowseTest_Click(object sender, EventArgs e)
        {
            if (folderDialog.ShowDialog() == DialogResult.OK)
            {
                txtbxTestDir.Text = folderDialog.SelectedPath;
            }
        }

        private void btnBrowseResult_Click(object sender, EventArgs e)
        {
            if (folderDialog.ShowDialog() == DialogResult.OK)
            {
                txtbxResultDir.Text = folderDialog.SelectedPath;
            }
        }

        private bool verifyTestDir(string path)
        {   
            bool verifyFiles = true;
            // The text is rebuilt on each check, so messages from an earlier attempt do not pile
            // up. A folder lacking info.txt and images reads Error: followed by two lines.
            lblTestErr.Text = "Error:";

            // A missing folder returns at once, so the file checks below run only on an existing
            // folder.
            if (!Directory.Exists(path))
            {
                lblTestErr.Text += "\n- Folder does not exist.";
                lblTestErr.Visible = true;

                return false;
            }

            if (!File.Exists(path + @"\info.txt"))
            {
                verifyFiles = false;
                lblTestErr.Text += "\n- Folder is missing an info.txt file.";
                lblTestErr.Visible = true;
            }
            // Each item is checked on its own, so every missing one is listed, not just the first.
            if (!File.Exists(path + @"\initImg.jpg"))
            {
                verifyFiles = false;
                lblTestErr.Text += "\n- Folder is missing an initImg file.";
                lblTestErr.Visible = true;
            }
            if (!Directory.Exists(path + @"\images"))
            {
                verifyFiles = false;
                lblTestErr.Text += "\n- Folder is missing an images folder.";
                lblTestErr.Visible = true;
            }

            return verifyFiles;
        }

        private bool verifyResultDir(string path)
        {
            bool verifyValid = true;
            lblResultWarning.Text = "WARNING:";

            if (!Directory.Exists(path))
            {
                lblResultErr.Text = "ERROR:\n- Folder does not exist.";
                lblResultErr.Visible = true;

                return false;
            }

            // Existing files only warn: the method still returns true, and btnGo_Click decides
            // through resultWarning whether to ask for confirmation.
            if (File.Exists(path + @"\info.txt"))
            {
                lblResultWarning.Text += "\n- Folder already contains an info.txt file. This file will be overwritten.";
                lblResultWarning.Visible = true;

                resultWarning = true;
            }
            if (File.Exists(path + @"\initImg.bin"))
            {
                lblResultWarning.Text += "\n- Folder already contains data files. These files will be overwritten.";
                lblResultWarning.Visible= true;

                resultWarning = true;
            }

            return verifyValid;
        }

        private void btnGo_Click(object sender, EventArgs e)
        {
            // Both checks run before the test, so errors for both folders show together; an inline
            // && would skip the second check when the first fails.
            bool testDir = verifyTestDir(txtbxTestDir.Text);
            bool resultDir = verifyResultDir(txtbxResultDir.Text);

            if (testDir && resultDir)
            {
                if (resultWarning)
                {
                    pnlConfirm.Visible = true;
                    btnGo.Visible = false;
                }
                else
                {
                    // The test form opens modally and is disposed when it closes.
                    using (Form testForm = new formTest(txtbxTestDir.Text, txtbxResultDir.Text))
                    {
                        testForm.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Go is shown only while both paths are non-empty. An edited path hides the confirmation,
        /// so Go checks it again.
        /// </summary>
        private void txtbxTestDir_TextChanged(object sender, EventArgs e)
        {
            lblTestErr.Visible = false;
            pnlConfirm.Visible = false;

            if (txtbxTestDir.TextLength == 0)
            {
                btnGo.Visible = false;
            }
            else if (txtbxResultDir.TextLength > 0)
            {
                btnGo.Visible = true;
            }
        }

        private void txtbxResultDir_TextChanged(object sender, EventArgs e)
        {
            lblResultWarning.Visible = false;
            lblResultErr.Visible = false;
            pnlConfirm.Visible = false;
            resultWarning = false;

            if (txtbxResultDir.TextLength == 0)
            {
                btnGo.Visible = false;
            }
            else if (txtbxTestDir.TextLength > 0)
            {
                btnGo.Visible = true;
            }
        }

        private void btnNo_Click(object sender, EventArgs e)
        {
            pnlConfirm.Visible = false;
            btnGo.Visible = true;
            txtbxResultDir.Focus();

        }

        private void btnYes_Click(object sender, EventArgs e)
        {
            // Yes opens the test form without checking again; the paths are the ones that were
            // checked, because any edit hides this panel.
            using (Form testForm = new formTest(txtbxTestDir.Text, txtbxResultDir.Text))
            {
                testForm.ShowDialog();
            }
        }

        private void txtbxTestDir_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter acts like Go only when both boxes hold text, the same rule that makes Go
                // visible.
                if (txtbxResultDir.TextLength == 0 || txtbxTestDir.TextLength == 0) return;

                btnGo_Click(sender, e);
            }
        }

        private void txtbxResultDir_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                if (txtbxResultDir.TextLength == 0 || txtbxTestDir.TextLength == 0) return;

                btnGo_Click(sender, e);
            }
        }
    }
}
