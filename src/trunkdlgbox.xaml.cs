/*
 * A dialog owned by the application's main window, whose OK and Cancel buttons set DialogResult to
 * true or false; shown with ShowDialog, setting it closes the dialog.
 */
using System.Windows;

namespace Display
{
    /// <summary>
    /// Interaktionslogik für trunkdlgbox.xaml
    /// </summary>
    public partial class TrunkDlgBox : Window
    {
        public TrunkDlgBox()
        {
            // Owned by the main window, the dialog stays in front of it.
            this.Owner = Application.Current.MainWindow;
            InitializeComponent();
        }
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
