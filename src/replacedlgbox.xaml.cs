/*
 * Modal dialog owned by the main window; focus starts in TextBoxInput1, OK closes with
 * DialogResult true and Abbrechen with false.
 */
using System.Windows;

namespace Display
{
    /// <summary>
    /// Interaktionslogik für replacedlgbox.xaml
    /// </summary>
    public partial class ReplaceDlgBox : Window
    {
        public ReplaceDlgBox()
        {
            this.Owner = Application.Current.MainWindow;
            InitializeComponent();
            TextBoxInput1.Focus();
        }
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
        private void ButtonAbbrechen_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void CheckBoxOnlyXMatches_Checked(object sender, RoutedEventArgs e)
        {
            TextBoxXMatches.Focus();
        }

        private void TextBoxXMatches_GotFocus(object sender, RoutedEventArgs e)
        {
            // This handler and the Checked handler trigger each other, but setting IsChecked when
            // it is already true raises no second Checked event, so they do not loop.
            CheckBoxOnlyXMatches.IsChecked = true;
        }
    }
}
