using System;
using System.Diagnostics;
using System.Windows;

namespace Display
{
    /// <summary>
    /// Interaktionslogik für App.xaml
    /// </summary>
    public partial class App : Application
    {
        // Command line: DisplayTool.exe [/m] <file> [filter word] [title] [cp:850]. Entries 1 to 4
        // hold the arguments after an optional leading "/m"; each one not given is "".
        public static String[] mArgs = { "", "", "", "", "" };
        public static Boolean multiple_start = false;
        public static Boolean multiple_start_original = false;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            int first = 0;
            if ((e.Args.Length > 0) && (e.Args[0].ToLower() == "/m"))
            {
                multiple_start = true;
                first = 1;
            }
            multiple_start_original = multiple_start;
            for (int i = first; (i < e.Args.Length) && (i - first < 4); i++)
            {
                mArgs[i - first + 1] = e.Args[i];
            }
            // Without "/m" the file is handed over through DisplayToolPath.tmp. When another
            // DisplayTool already runs, its window takes file and title over as soon as it sees
            // the started flag, and this instance ends without a window of its own.
            if ((multiple_start == false) && (mArgs[1] != ""))
            {
                String temppath = Environment.ExpandEnvironmentVariables("%TEMP%");
                try
                {
                    System.IO.StreamWriter pathwriter = new System.IO.StreamWriter(temppath + "\\DisplayToolPath.tmp", false, System.Text.Encoding.Default);
                    pathwriter.WriteLine(mArgs[1]);
                    pathwriter.Close();
                    if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
                    {
                        System.IO.StreamWriter titlewriter = new System.IO.StreamWriter(temppath + "\\DisplayToolTitle.tmp", false, System.Text.Encoding.Default);
                        titlewriter.WriteLine(mArgs[3]);
                        titlewriter.Close();
                        System.IO.File.Create(temppath + "\\DisplayToolStartedFlag.tmp").Close();
                        Shutdown();
                        return;
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message);
                }
            }
            MainWindow mainwindow = new MainWindow();
            mainwindow.Show();
        }
    }
}
