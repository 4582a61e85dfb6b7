/*
 * Modal dialog owned by the main window, closing with DialogResult true for OK and false for
 * Abbrechen. Checking Together enables TextBoxFileNames for editing and checking Individual
 * disables it.
 */
using System.Windows;

namespace Display
{
    /// <summary>
    /// Interaktionslogik für openmultipledlgbox.xaml
    /// </summary>
    public partial class OpenMultipleDlgBox : Window
    {
        public OpenMultipleDlgBox()
        {
            this.Owner = Application.Current.MainWindow;
            InitializeComponent();
        }
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
        private void ButtonAbbrechen_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void RadioButtonTogether_Checked(object sender, RoutedEventArgs e)
        {
            // Disabling only blocks editing; any text already typed stays in the box.
            TextBoxFileNames.IsEnabled = true;
        }

        private void RadioButtonIndividual_Checked(object sender, RoutedEventArgs e)
        {
            TextBoxFileNames.IsEnabled = false;
        }
    }
}
