/*
 * A dialog owned by the application's main window that shows text and reports the caret's 1-based
 * position and the selection length in two read-only boxes. Key-up and mouse-up handlers refresh
 * the position at once, and a 200 ms timer refreshes both values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Display
{
    public partial class ShowDlgBox : Window
    {
        public ShowDlgBox()
        {
            Owner = Application.Current.MainWindow;
            InitializeComponent();


            // Polls every 200 ms so the counts follow selection changes that raise no key or mouse
            // event. The timer stops when the dialog is closed.
            System.Windows.Threading.DispatcherTimer dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 200);
            dispatcherTimer.Start();
            Closed += (sender, e) => dispatcherTimer.Stop();
        }

        // Cancel button click event Handler
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // For a dialog opened with ShowDialog, setting this closes it and returns false to the
            // caller.
            DialogResult = false;
        }

        private void TextBoxShow_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // CaretIndex is a 0-based offset into the whole text, not the current line, so a caret
            // after "abcd" shows 5.
            int column = TextBoxShow.CaretIndex + 1;
            TextBoxColumn.Text = column.ToString();
        }

        private void TextBoxShow_KeyUp(object sender, KeyEventArgs e)
        {
            int column = TextBoxShow.CaretIndex + 1;
            TextBoxColumn.Text = column.ToString();
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            int column = TextBoxShow.CaretIndex + 1;
            // If the whole text is selected, the column keeps its last value. For "abcd" fully
            // selected, 4 < 4 fails, and empty text (0 < 0) is skipped too.
            if (TextBoxShow.SelectionLength < TextBoxShow.Text.Length)
            {
                TextBoxColumn.Text = column.ToString();
            }

            TextBoxSelected.Text = TextBoxShow.SelectionLength.ToString();
        }

    }
}
