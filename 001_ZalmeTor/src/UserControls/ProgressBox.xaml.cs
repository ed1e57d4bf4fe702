/*
 * Exposes the inner progress bar's Value and Maximum as properties of this control, passing each
 * read and write straight through.
 */
using System.Windows.Controls;

namespace ZalmeTor.UserControls
{
    /// <summary>
    /// Progress bar of the build and update windows.
    /// </summary>
    public partial class ProgressBox : UserControl
    {
        public ProgressBox()
        {
            // Creates prgBar from the XAML, which both properties below read and write.
            InitializeComponent();
        }

        public double Value
        {
            get => prgBar.Value;
            set => prgBar.Value = value;
        }

        public double Maximum
        {
            get => prgBar.Maximum;
            set => prgBar.Maximum = value;
        }
    }
}
