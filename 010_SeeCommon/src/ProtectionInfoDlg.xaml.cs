using System.Windows;
using System.Windows.Controls;

namespace SeeCommon
{
    /// <summary>
    /// Interaction logic for ProtectionInfoDlg.xaml
    /// </summary>
    public partial class ProtectionInfoDlg : Window
    {
        public ProtectionInfoDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lässt eine bestimmte Zeile im Inhaltsbereich höher werden
        /// </summary>
        /// <param name="A_numRowNumber">Zeilennummer</param>
        /// <param name="A_glHeight">neue Zeilenhöhe</param>
        /// <returns>true = Aktion ausgeführt; false = Zeilennummer nicht vorhanden</returns>
        public bool SetRowHeight(int A_numRowNumber, GridLength A_glHeight)
        {
            // Returns false if the embedded control is missing; otherwise it passes on the
            // control's own range check, so row indices 0 to 3 are valid.
            return ProtInfoControl != null && ProtInfoControl.SetRowHeight(A_numRowNumber, A_glHeight);
        }
    }
}
