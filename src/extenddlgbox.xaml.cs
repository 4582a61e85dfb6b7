/*
 * Modal dialog whose OK and Cancel buttons set DialogResult to true or false, which closes it and
 * becomes the ShowDialog return value.
 */
using System.Windows;

namespace Display
{
    /// <summary>
    /// Interaktionslogik für extenddlgbox.xaml
    /// </summary>
    public partial class ExtendDlgBox : Window
    {
        public ExtendDlgBox()
        {
            // Owner is set before the window is shown, so the dialog stays above the main window.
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
