/*
 * Shows a form with a fixed header and instruction text.
 */
namespace testWinForms
{
    public partial class formTestInstructions : Form
    {
        public formTestInstructions()
        {
            InitializeComponent();
        }
    }
}
