/*
 * Options dialog whose handlers keep the radio buttons in step with whichever field the user
 * touches. Focusing an Or or And text box selects OnlyLines plus the matching Or or And button,
 * and clicking the Include combo box selects OnlyLines. The Last combo boxes and text box select
 * Last, and the blank-lines check box selects BlankLines. Checking OnlyLines enables the Or
 * button, the Include combo box and the three Or text boxes, and OK and Cancel close with
 * DialogResult true or false.
 */
using System.Windows;
using System.Windows.Input;

namespace Display
{
    /// <summary>
    /// Interaktionslogik für reducelinesdlgbox.xaml
    /// </summary>
    public partial class ReduceLinesDlgBox : Window
    {
        public ReduceLinesDlgBox()
        {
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
        /// <summary>
        /// The three Or handlers are identical, as are the three And handlers, so a change to one
        /// should be repeated in the others.
        /// </summary>
        private void TextBoxOr1_GotFocus(object sender, RoutedEventArgs e)
        {
            RadioButtonOr.IsChecked = true;
            RadioButtonOnlyLines.IsChecked = true;
        }
        private void TextBoxOr2_GotFocus(object sender, RoutedEventArgs e)
        {
            RadioButtonOr.IsChecked = true;
            RadioButtonOnlyLines.IsChecked = true;
        }
        private void TextBoxOr3_GotFocus(object sender, RoutedEventArgs e)
        {
            RadioButtonOr.IsChecked = true;
            RadioButtonOnlyLines.IsChecked = true;
        }

        private void RadioButtonDuplicates_Checked(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Only Or-side controls are enabled here; the And text boxes are left as they are.
        /// </summary>
        private void RadioButtonOnlyLines_Checked(object sender, RoutedEventArgs e)
        {
            RadioButtonOr.IsEnabled = true;
            ComboBoxInclude.IsEnabled = true;
            TextBoxOr1.IsEnabled = true;
            TextBoxOr2.IsEnabled = true;
            TextBoxOr3.IsEnabled = true;
        }

        private void TextBoxAnd1_GotFocus(object sender, RoutedEventArgs e)
        {
            RadioButtonOnlyLines.IsChecked = true;
            RadioButtonAnd.IsChecked = true;
        }
        private void TextBoxAnd2_GotFocus(object sender, RoutedEventArgs e)
        {
            RadioButtonOnlyLines.IsChecked = true;
            RadioButtonAnd.IsChecked = true;
        }
        private void TextBoxAnd3_GotFocus(object sender, RoutedEventArgs e)
        {
            RadioButtonOnlyLines.IsChecked = true;
            RadioButtonAnd.IsChecked = true;
        }

        /// <summary>
        /// The preview event fires before the combo box handles the click, so Last is selected even
        /// as the drop-down opens.
        /// </summary>
        private void ComboBoxLast1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RadioButtonLast.IsChecked = true;
        }
        private void ComboBoxInclude_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RadioButtonOnlyLines.IsChecked = true;
        }
        private void ComboBoxLast2_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RadioButtonLast.IsChecked = true;
        }
        private void TextBoxLast_GotFocus(object sender, RoutedEventArgs e)
        {
            RadioButtonLast.IsChecked = true;
        }        
        /// <summary>
        /// Because this is a preview mouse handler, any left click selects BlankLines, whether the
        /// check box ends up checked or unchecked.
        /// </summary>
        private void CheckBoxBlankLines_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RadioButtonBlankLines.IsChecked = true;
        }
    }
}
