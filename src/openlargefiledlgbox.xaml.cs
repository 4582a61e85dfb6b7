/*
 * Counts the lines of a chosen text file and shows the count, a rounded thousands or millions
 * figure, and the first and last lines with real content. The browse button fills the file name
 * box and the main window title, while the count button only shows a wait state and sets
 * gl_startcount. A DispatcherTimer polls that flag and runs the count synchronously on the UI
 * thread. The click handler therefore returns first, letting the wait label and cover appear
 * before the read blocks the thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace Display
{
    /// <summary>
    /// Interaktionslogik für openlargefiledlgbox.xaml
    /// </summary>
    public partial class OpenLargeFileDlgBox : Window
    {

        /// <summary>
        /// Set by the count button and cleared by Timer_Tick, so true means a count is waiting for
        /// the next tick.
        /// </summary>
        public Boolean gl_startcount;

        public OpenLargeFileDlgBox()
        {
            this.Owner = Application.Current.MainWindow;
            InitializeComponent();
            // The cover stays up until a count finishes, and browsing for a new file raises it
            // again.
            RectangleCover.Visibility = Visibility.Visible;
            LabelWord.Content = "";
            LabelPleaseWait.Visibility = Visibility.Hidden;

            // Checks the flag every 200 ms on the UI thread, until the dialog is closed.
            DispatcherTimer liTimer = new DispatcherTimer();
            liTimer.Tick += new EventHandler(Timer_Tick);
            liTimer.Interval = new TimeSpan(0, 0, 0, 0, 200);
            liTimer.Start();
            Closed += (sender, e) => liTimer.Stop();
        }
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void ButtonCountLines_Click(object sender, RoutedEventArgs e)
        {
            LabelWord.Content = "";
            LabelPleaseWait.Visibility = System.Windows.Visibility.Visible;
            TextBoxLines.Visibility = System.Windows.Visibility.Hidden;
            RectangleCover.Visibility = Visibility.Visible;
            // The count runs on the next timer tick, not here, so the wait label is drawn first.
            gl_startcount = true;
        }
        private void OnlyCountLines()
        {
            int li_lines = 0;
            string ls_filename = TextBoxFile.Text;
            string ls_tmp = "";
            string ls_last_line = "";
            string ls_first_line = "";
            FileStream fs = null;

            try
            {
                // FileShare.ReadWrite lets the file be read even while another process has it open
                // for writing; bytes are decoded with code page 850.
                fs = new FileStream(ls_filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                Encoding encoding = Encoding.GetEncoding(850);
                StreamReader sr = new StreamReader(fs, encoding);
            
            // Peek returns -1 at end of stream, so an empty file leaves the count at 0 and both
            // line labels empty.
            while (sr.Peek() != -1)
            {
                ls_tmp = sr.ReadLine();
                // ls_first_line is replaced while it has at most one non-space character, so for
                // lines "", "x", "ab", "cd" it ends as "ab".
                if (ls_first_line.Trim().Length <= 1)
                {
                    ls_first_line = ls_tmp;
                }
                // Only lines with two or more non-space characters update the last line, so
                // trailing blank or one-character lines are skipped.
                if (ls_tmp.Trim().Length > 1)
                {
                    ls_last_line = ls_tmp;
                }
                // Every line is counted, blank ones included.
                li_lines += 1;
            }
                sr.Close();
            }
            catch (Exception ex)
            {
                if (fs != null)
                {
                    fs.Close();
                }
                System.Windows.MessageBox.Show(ex.Message);
            }
            // Read errors are reported; lines counted before a failure are still shown.
            LabelPleaseWait.Visibility = System.Windows.Visibility.Hidden;
            TextBoxLines.Visibility = System.Windows.Visibility.Visible;
            TextBoxLines.Text = li_lines.ToString();
            // Example: 2,500,000 lines give 2500 after the first division, so the thousands text
            // is set, then 2.5, which overwrites it with "ca. 2 Millionen Zeilen"; under 1000
            // lines the label stays empty, and the cast truncates, so 1999 shows "ca. 1".
            float lf_lines = li_lines;
            lf_lines /= 1000;
            int li_lines1000 = (int)lf_lines;
            if (lf_lines >= 1)
            {
                LabelWord.Content = "ca. " + li_lines1000.ToString() + " Tausend Zeilen";
            }
            lf_lines /= 1000;
            li_lines1000 = (int)lf_lines;
            if (lf_lines >= 1)
            {
                LabelWord.Content = "ca. " + li_lines1000.ToString() + " Millionen Zeilen";
            }
            LabelFirstLine.Content = ls_first_line;
            LabelLastLine.Content = ls_last_line;
            RectangleCover.Visibility = Visibility.Hidden;
        }
        private void Timer_Tick(object sender, EventArgs e)
        {
            // The flag is cleared first, so that a message shown by the count does not start it again
            // on the next tick.
            if (gl_startcount)
            {
                gl_startcount = false;
                OnlyCountLines();
            }
            // Asks WPF to re-evaluate command CanExecute states on every tick.
            CommandManager.InvalidateRequerySuggested();
        }

        private void ButtonBrowse_Click(object sender, RoutedEventArgs e)
        {
            BrowseFiles();
        }
        private void BrowseFiles()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            String filename;
            // ShowDialog returns a nullable bool, so cancelling leaves the previous file and
            // results untouched.
            if (dlg.ShowDialog() == true)
            {
                // Old results are cleared so a count from the previous file is not shown next to
                // the new name.
                RectangleCover.Visibility = Visibility.Visible;
                LabelWord.Content = "";
                TextBoxLines.Text = "";
                filename = dlg.FileName;

                Application.Current.MainWindow.Title = "DisplayTool " + filename;
                TextBoxFile.Text = filename;
            }
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }


    }
}
