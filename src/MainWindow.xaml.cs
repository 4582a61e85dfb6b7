/*
 * Shows a text file as numbered lines in a WPF list box. A one-second timer re-reads it at the
 * chosen interval, and the list is rebuilt only when the file's last write time has changed. The
 * path comes from DisplayToolPath.tmp in %TEMP% or from args[1]; recent paths are kept in
 * ComboBoxDateien, newest last, and mirrored to DisplayToolHistory.tmp. Slow actions are deferred:
 * a handler shows a wait label and sets a countdown to 2, and a 200 ms timer runs the action when
 * the countdown reaches zero. Each list line carries a ten-character number prefix, which is cut
 * off with Substring(10) wherever lines are copied, saved or transformed. Derived files are
 * written to %TEMP%\DisplayTool and opened in a new instance of the program.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Text;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Threading;

namespace Display
{
///
/// Interaktionslogik für MainWindow.xaml
///
public partial class MainWindow : Window
{
//properties
private String datei = "";
/// <summary>
/// Path shown by the previous TextAnzeigen call. When it is not empty and differs from datei, the
/// filter is switched off before the new file is read.
/// </summary>
private String datei_alt = "";
/// <summary>
/// Value of the line counter after the last full read, which is one more than the number of lines
/// read. A change between reads turns the last-line box green, and the value is checked against
/// 50000 while the file is locked.
/// </summary>
private int anzahl_zeilen_alt = 0;
/// <summary>
/// Last write time of the file, as formatted by DateTime.ToString, from the last read. Setting it
/// to "..." forces a full re-read on the next TextAnzeigen call, because no formatted time equals
/// that text.
/// </summary>
private String fileCreatedTime_alt = "";
/// <summary>
/// While true, dateiname_ermitteln takes the path from args[1] instead of DisplayToolPath.tmp.
/// SelectionChanged_Routine and OpenFile set it, and check_for_started_flag clears it so that the
/// path file written by another start is read.
/// </summary>
private Boolean multiple_start = App.multiple_start;
private Boolean multiple_start_original = App.multiple_start_original;
/// <summary>
/// Expanded %TEMP% folder. The flag, title, path and history files sit directly in it, and derived
/// files go to its DisplayTool subfolder.
/// </summary>
public String temppath = Environment.ExpandEnvironmentVariables("%TEMP%");
/// <summary>
/// Counts 200 ms ticks while the last-line box is green; ColorTimer_Tick uses it to turn the box
/// white again.
/// </summary>
private int colorcounter = 0;
public int ScriptCounter;
/// <summary>
/// Number of TextAnzeigen calls that got past the existence check. The green change marker is shown
/// only once this is above zero, so the first load of a file does not flash.
/// </summary>
public int AnzeigeCounter;
/// <summary>
/// Same array object as App.mArgs, so writes here also change that array. Index 1 is the file path,
/// 2 the filter text, 3 the title text and 4 the code page switch.
/// </summary>
public String[] args = App.mArgs;
public Boolean filtern = false;
/// <summary>
/// Set while the shown file is missing. The one-second timer then retries every tenth tick instead
/// of following the refresh interval.
/// </summary>
public Boolean FileNotFound = false;
public int FileNotFound_counter = 0;
/// <summary>
/// Result of the last IsFileLocked check; while it is true, LabelZugriff is shown.
/// </summary>
public Boolean datei_ist_geperrt = false;
public Boolean nur_alle_3000ms_einlesen = false;
public int counter_3000ms = 0;
/// <summary>
/// Seconds between timed reads. It is always one of the RefreshArray values, picked by the slider
/// index 0 to 9. Index 9 holds 1000000000 seconds and is labelled "nie", so in practice no timed
/// re-read happens at that setting.
/// </summary>
public int RefreshInterval = 0;
public int[] RefreshArray = {1, 2, 5, 10, 30, 60, 300, 600, 1800, 1000000000};
/// <summary>
/// Seconds counted since the last timed read. Setting it to RefreshInterval, or to
/// RefreshArray[index] - 1, makes the very next tick read unless the file is missing, because the
/// tick increments it before comparing.
/// </summary>
public int RefreshIntervalCounter = 0;
/// <summary>
/// Set while AddFileNameToComboBoxDateien rebuilds the combo box items. The rebuild changes the
/// selection and raises SelectionChanged; while the flag is set, SelectionChanged_Routine returns
/// early instead of running again.
/// </summary>
public Boolean DoNoRunSelectionChangedRoutine = false;
public Boolean titel_eingeschaltet = false;
/// <summary>
/// While false, the highlight button is hidden and the filter box is widened over its place in both
/// title layouts.
/// </summary>
public Boolean ExperimentalMode = false;
public String[] alle_zeilen = new String[1000000];
/// <summary>
/// Work buffers for duplicate removal in NewWithLessLines. Each holds up to 1,000,000 lines and
/// keeps its content between calls.
/// </summary>
public String[] helparray1 = new String[1000000];
public String[] helparray2 = new String[1000000];
/// <summary>
/// Pending go-to-line request from the context menu. TextAnzeigen handles it after its next read
/// and then clears both fields; the number is a zero-based list index.
/// </summary>
public Boolean gl_gehezu = false;
public int gl_gehezu_zeilennummer = 0;
/// <summary>
/// Whether the list's horizontal scroll bar was visible at the last RectanglePositionieren call.
/// The title layouts use it to pick the bottom margin of RectangleLog.
/// </summary>
public Boolean gl_HorizontalScrollBarVisible = false;
/// <summary>
/// First and last line number of the range chosen in OpenLargeFile, counted from 1. They are used
/// only while gl_ReadOnlyPartOfFile is true, and TextAnzeigen clears that flag after a single read.
/// </summary>
private int gl_ReadOnlyPartBegin = 0;
private int gl_ReadOnlyPartEnd = 1;
public Boolean gl_ReadOnlyPartOfFile = false;
public Boolean gl_OnlyCountLines = false;
/// <summary>
/// Width in pixels of RectangleLog, which lies over the line-number column. It must follow the
/// list's font size, so each font step in ComboBoxOptionen_SelectionChanged sets it; 71 belongs to
/// size 12.
/// </summary>
private int gl_RectangleLogWidth = 71;
/// <summary>
/// Countdowns for deferred actions, where 0 means nothing is pending. A handler sets one to 2;
/// ColorTimer_Tick lowers it by one per tick and runs the action at 0. The action therefore runs
/// 200 to 400 ms later, after the wait label has been set visible.
/// </summary>
private int gl_CopyToClipBoard = 0;
/// <summary>
/// True only while SaveNow updates the combo box, so that ComboBoxDateien_SelectionChanged ignores
/// the selection change this causes.
/// </summary>
private Boolean gl_SourceIsSaveAs = false;
private int gl_SaveNow = 0;
private int gl_ConcatenateNow = 0;
private int gl_AddClipboardToFileNow = 0;
private int gl_NewFileFromClipBoard = 0;
/// <summary>
/// Milliseconds that VerifyFileExists waits for the existence check. TextAnzeigen lowers it to 1000
/// after a miss and sets it back to 3000 before each new result.
/// </summary>
public int FileExists_timeout = 3000;
/// <summary>
/// Last-line text written at the last read. The box is rewritten only when the new last line
/// differs from it.
/// </summary>
public String letzte_zeile_alt = "";
public String DisplayToolTempPath = "";
/// <summary>
/// Dialog results handed from OpenFile and SaveAs to the deferred actions that later run on the 200
/// ms timer.
/// </summary>
private String gl_dlgFilename = "";
public String[] gl_dlgFileNames = new String[100000];
private String gl_dlg1TextBoxFileNames = "";
/// <summary>
/// Items of the list's context menu. Their numbers do not follow the menu order:
/// Kontextmenue_Erstellen sets the order, and ListBoxLogContextMenuItem_Click tells the items apart
/// by Name.
/// </summary>
public MenuItem ListBoxLogContextMenuItem0 = new MenuItem();
public MenuItem ListBoxLogContextMenuItem1 = new MenuItem();
public MenuItem ListBoxLogContextMenuItem2 = new MenuItem();
public MenuItem ListBoxLogContextMenuItem3 = new MenuItem();
public MenuItem ListBoxLogContextMenuItem4 = new MenuItem();
public MenuItem ListBoxLogContextMenuItem5 = new MenuItem();
public MenuItem ListBoxLogContextMenuItem6 = new MenuItem();
public MenuItem ListBoxLogContextMenuItem7 = new MenuItem();
public MenuItem ListBoxLogContextMenuItem8 = new MenuItem();
public MenuItem ListBoxLogContextMenuItem9 = new MenuItem();
public MenuItem ListBoxLogContextMenuItem10 = new MenuItem();
/// <summary>
/// Above 1, TextAnzeigen and check_for_started_flag write trace lines to DisplayTool.log through
/// logg.
/// </summary>
public int loglevel = 1;
/// <summary>
/// Path given at start or taken over by the last start flag. TextAnzeigen shows the title row only
/// while this file is the one displayed.
/// </summary>
public String args1_original = "";
/// <summary>
/// Entries of the options combo box. Item 1, "Optionen", is a disabled header that the handler
/// selects again after each pick; item 5 is never added to the box.
/// </summary>
ComboBoxItem ComboBoxOptionenItem1 = new ComboBoxItem();
ComboBoxItem ComboBoxOptionenItem2 = new ComboBoxItem();
ComboBoxItem ComboBoxOptionenItem3 = new ComboBoxItem();
ComboBoxItem ComboBoxOptionenItem4 = new ComboBoxItem();
ComboBoxItem ComboBoxOptionenItem5 = new ComboBoxItem();
ComboBoxItem ComboBoxOptionenItem6 = new ComboBoxItem();
/// <summary>
/// Code page used to read files: 1252 by default, and 850 when args[4] is "cp:850" or after the
/// encoding option toggles it. The writers of derived files use Encoding.Default instead.
/// </summary>
public int encoder1_wert = 1252;
/// <summary>
/// Commands for Ctrl+C, Ctrl+V, Ctrl+O and Ctrl+S, bound to their key gestures in the constructor.
/// </summary>
RoutedCommand cmndSettingsCTRLC = new RoutedCommand();
RoutedCommand cmndSettingsCTRLV = new RoutedCommand();
RoutedCommand cmndSettingsCTRLO = new RoutedCommand();
RoutedCommand cmndSettingsCTRLS = new RoutedCommand();

/// <summary>
/// The order of steps matters here. The temp folder must exist before any derived file is written,
/// and the history is loaded before the current file is added, so the current file ends up last and
/// selected. The first read runs near the end, before the timers start.
/// </summary>
public MainWindow()
{
    InitializeComponent();
    HideLabelClipboardPleaseWait();
    // CreateDirectory does nothing when the folder already exists.
    Directory.CreateDirectory(temppath + "\\DisplayTool");
    DisplayToolTempPath = temppath + "\\DisplayTool";
    Kontextmenue_Erstellen();
    LabelZugriff.Visibility = Visibility.Hidden;
    // Each history path goes through AddFileNameToComboBoxDateien, so the 50-entry limit and the
    // duplicate check also apply to the loaded list.
    historie_einlesen();
    if (args[3] == "")
    {
        TitelAusschalten();
    }
    else
    {
        TitelEinschalten();
    }
    args1_original = args[1];
    // Only this value, in any letter case, switches to code page 850; anything else keeps 1252.
    if (args[4].ToLower() == "cp:850")
    {
        encoder1_wert = 850;
    }
    // Slider index 0 means a timed read every second.
    Set_RefreshInterval(0);
    dateiname_ermitteln();
    // Without a path, the combo box gets a placeholder entry. Its text is compared in several
    // places to recognise the no-file state, so all spellings must stay the same.
    if (datei == "")
    {
        AddFileNameToComboBoxDateien("<keine Datei ausgewählt>");
        ComboBoxDateien.Text = "<keine Datei ausgewählt>";
        SetContextMenues();
    }
    else
    {
        AddFileNameToComboBoxDateien(datei);
        ComboBoxDateien.Text = datei;
        SetContextMenues();
    }
    // The new entry is already selected, so setting Text raises no SelectionChanged. The routine
    // runs here so that args[1] names the file shown and the history is written at the start.
    SelectionChanged_Routine();
    ComboBoxOptionenItem1.Content = "Optionen";
    ComboBoxOptionenItem2.Content = "Schrift kleiner";
    ComboBoxOptionenItem3.Content = "Schrift größer";
    ComboBoxOptionenItem4.Content = "Kodierung ändern (Umlaute)";
    ComboBoxOptionenItem6.Content = "Abbrechen";
    ComboBoxOptionen.Items.Add(ComboBoxOptionenItem1);
    ComboBoxOptionen.Items.Add(ComboBoxOptionenItem2);
    ComboBoxOptionen.Items.Add(ComboBoxOptionenItem3);
    ComboBoxOptionen.Items.Add(ComboBoxOptionenItem4);
    ComboBoxOptionen.Items.Add(ComboBoxOptionenItem6);
    ComboBoxOptionen.SelectedItem = ComboBoxOptionenItem1;
    ComboBoxOptionenItem1.IsEnabled = false;
    // Setting IsChecked raises CheckBoxFiltern_Checked, which sets filtern and forces a full read.
    // The filter from args[2] is therefore already used by the first read below.
    if ((args[2] != null) && (args[2] != ""))
    {
        TextBoxFilter.Text = args[2];
        CheckBoxFiltern.IsChecked = true;
    }

    // Reads the file at once instead of waiting up to one second for the first tick.
    TextAnzeigen();
    // The one-second timer checks the start flag and does the timed re-reads.
    DispatcherTimer dispatcherTimer = new DispatcherTimer();
    dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
    dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 1000); // Intervall von 1 Sekunde
    dispatcherTimer.Start();
    // The 200 ms timer fades the change marker, places the rectangle over the number column and
    // runs the deferred actions.
    DispatcherTimer ColorTimer = new DispatcherTimer();
    ColorTimer.Tick += new EventHandler(ColorTimer_Tick);
    ColorTimer.Interval = new TimeSpan(0, 0, 0, 0, 200); // Intervall von 200 Millisekunden
    ColorTimer.Start();

    cmndSettingsCTRLC.InputGestures.Add(new KeyGesture(Key.C, ModifierKeys.Control));
    CommandBindings.Add(new CommandBinding(cmndSettingsCTRLC, Shortcut_ClickCTRLC, null));
    cmndSettingsCTRLV.InputGestures.Add(new KeyGesture(Key.V, ModifierKeys.Control));
    CommandBindings.Add(new CommandBinding(cmndSettingsCTRLV, Shortcut_ClickCTRLV, null));
    cmndSettingsCTRLO.InputGestures.Add(new KeyGesture(Key.O, ModifierKeys.Control));
    CommandBindings.Add(new CommandBinding(cmndSettingsCTRLO, Shortcut_ClickCTRLO, null));
    cmndSettingsCTRLS.InputGestures.Add(new KeyGesture(Key.S, ModifierKeys.Control));
    CommandBindings.Add(new CommandBinding(cmndSettingsCTRLS, Shortcut_ClickCTRLS, null));
    // Going to a line is offered only while filtering; the Checked and Unchecked handlers keep
    // this item in step afterwards.
    if ((CheckBoxFiltern.IsChecked == true) && (CheckBoxFiltern.IsChecked != null))
    {
        ListBoxLogContextMenuItem0.IsEnabled = true;
    }
    else
    {
        ListBoxLogContextMenuItem0.IsEnabled = false;
    }
}

/// <summary>
/// Only starts the countdown. The copy itself runs in MarkierungInZwischenablage on the second 200
/// ms tick, after the wait label has been set visible.
/// </summary>
private void Shortcut_ClickCTRLC(object sender, RoutedEventArgs e)
{
    ShowLabelClipboardPleaseWait("Markierung wird in Zwischenablage kopiert. Bitte warten...");
    gl_CopyToClipBoard = 2;
}

/// <summary>
/// The Ctrl+V path is deferred like the copy, while the menu items call NewFromClipboard directly
/// without a wait label.
/// </summary>
private void Shortcut_ClickCTRLV(object sender, RoutedEventArgs e)
{
    ShowLabelClipboardPleaseWait("Datei aus Zwischenablage wird erstellt...");
    gl_NewFileFromClipBoard = 2;
}

private void ClickCTRLV()
{
    NewFromClipboard();
}

private void Shortcut_ClickCTRLO(object sender, RoutedEventArgs e)
{
    OpenFile();
}

private void Shortcut_ClickCTRLS(object sender, RoutedEventArgs e)
{
    SaveAs();
}

/// <summary>
/// Runs once per second. While the file is missing it reads only every tenth tick; otherwise it
/// reads when RefreshIntervalCounter reaches RefreshInterval. Example: with interval 5 the counter
/// goes 1, 2, 3, 4, 5, and the fifth tick reads and resets it to 0, so the file is checked every
/// five seconds.
/// </summary>
private void dispatcherTimer_Tick(object sender, EventArgs e)
{
    check_for_started_flag();
    if (FileNotFound)
    {
        FileNotFound_counter++;
        if (FileNotFound_counter >= (10))
        {
            FileNotFound_counter = 0;
            TextAnzeigen();
        }
    }
    else
    {
        RefreshIntervalCounter++;
        if (RefreshIntervalCounter >= (RefreshInterval))
        {
            TextAnzeigen();
            RefreshIntervalCounter = 0;
        }
    }
    ScriptCounter++;
    // Makes WPF ask the bound commands again whether they can run.
    System.Windows.Input.CommandManager.InvalidateRequerySuggested();
}

/// <summary>
/// Runs every 200 ms. The green marker stays for six ticks: colorcounter climbs from 0 to 5 over
/// five ticks, and the sixth tick sets the box white and resets the counter, about 1.2 seconds in
/// all.
/// </summary>
private void ColorTimer_Tick(object sender, EventArgs e)
{
    if (RichTextBoxLetzteZeile.Background == System.Windows.Media.Brushes.LightGreen)
    {
        if (colorcounter == 5)
        {
            RichTextBoxLetzteZeile.Background = System.Windows.Media.Brushes.White;
            colorcounter = 0;
        }
        else
        {
            colorcounter++;
        }
    }

    // Called on every tick, so the rectangle follows scrolling and font changes. It also reappears
    // here after the mouse handler has hidden it.
    RectanglePositionieren();
    
    // Each countdown is checked on its own, so several pending actions can run in one tick, in the
    // order shown here.
    if (gl_CopyToClipBoard > 0)
    {
        gl_CopyToClipBoard = gl_CopyToClipBoard - 1;
        if (gl_CopyToClipBoard == 0)
        {
            MarkierungInZwischenablage();
        }
    }
    if (gl_NewFileFromClipBoard > 0)
    {
        gl_NewFileFromClipBoard = gl_NewFileFromClipBoard - 1;
        if (gl_NewFileFromClipBoard == 0)
        {
            ClickCTRLV();
        }
    }
    if (gl_SaveNow > 0)
    {
        gl_SaveNow = gl_SaveNow - 1;
        if (gl_SaveNow == 0)
        {
            SaveNow();
        }
    }
    if (gl_ConcatenateNow > 0)
    {
        gl_ConcatenateNow = gl_ConcatenateNow - 1;
        if (gl_ConcatenateNow == 0)
        {
            ConcatenateFilesNow();
        }
    }
    if (gl_AddClipboardToFileNow > 0)
    {
        gl_AddClipboardToFileNow = gl_AddClipboardToFileNow - 1;
        if (gl_AddClipboardToFileNow == 0)
        {
            AddClipboardToFile();
        }
    }
    System.Windows.Input.CommandManager.InvalidateRequerySuggested();
}

/// <summary>
/// Checks existence on a thread-pool task and waits at most timeout milliseconds, so a slow or
/// unreachable drive holds the UI thread no longer than that. A task that has not finished in time
/// counts as missing and keeps running in the background. Any exception also yields false.
/// </summary>
private static bool VerifyFileExists(Uri uri, int timeout)
{
    try
    {
        var task = new System.Threading.Tasks.Task<bool>(() =>
        {
            // LocalPath turns the file URI back into a plain path.
            var fileInfo = new FileInfo(uri.LocalPath);
            return fileInfo.Exists;
        });
        task.Start();
        // When Wait returns false after the timeout, the && skips reading Result.
        return task.Wait(timeout) && task.Result;
    }
    catch (Exception ex)
    {
        return false;
    }
}

/// <summary>
/// Main read routine, called by the constructor, the one-second timer and the options handler's
/// forced reads. It updates the title and caption, resolves the path, checks that the file exists
/// and whether it is locked, and rebuilds the list only when the write time changed. The list shows
/// every line, a filtered subset or a line range, each with a ten-character number prefix. The last
/// line read goes to the box below.
/// </summary>
public void TextAnzeigen()
{
    String filterwort = TextBoxFilter.Text;
    HideLabelClipboardPleaseWait();
    // The title row belongs to the file the program was started with, so it is hidden for any
    // other file, and also when args[3] is empty.
    if (args1_original == datei)
    {
        TitelEinschalten();
    }
    else
    {
        TitelAusschalten();
    }
    if (args[3].Length == 0)
    {
        TitelAusschalten();
    }
    if (titel_eingeschaltet == true)
    {
        LabelTitel.Content = args[3];
    }
    // On a switch to another file the filter is turned off; the Unchecked handler then clears the
    // list and forces a full read.
    if ((datei_alt != "") && (datei != datei_alt))
    {
    CheckBoxFiltern.IsChecked = false;
    }
    datei_alt = datei;
    Application.Current.MainWindow.Title = "DisplayTool " + datei;
    if (loglevel > 1)
    {
        logg("Logpunkt1");
    }
    // The path is resolved again on every call, so a new path written to DisplayToolPath.tmp is
    // picked up while multiple_start is false.
    dateiname_ermitteln();
    if (datei == "")
        return;
    Boolean FileExists = false;
    Uri fileUri;
    try
    {
        // new Uri needs an absolute path. A relative or malformed one throws, and the empty catch
        // leaves FileExists false, so the file is treated as missing.
        fileUri = new Uri(datei);
        FileExists = VerifyFileExists(fileUri, FileExists_timeout);
    }
    catch (Exception ex)
    {
    }
    if (loglevel > 1)
    {
        logg("Logpunkt2");
    }
    // After a miss the next check waits only 1000 ms (set below). After a hit it waits 3000 ms
    // again. This keeps the UI from stalling for a full 3 s each time a missing file is checked
    // again.
    FileExists_timeout = 3000;
    if (FileExists == false)
    {
        // The list shows a waiting notice instead of content. The placeholder entry gets no
        // notice, so its list stays empty.
        ListBoxLog.Items.Clear();
        ListBoxLog.Foreground = System.Windows.Media.Brushes.Blue;
        if (datei != "<keine Datei ausgewählt>")
        {
            ListBoxLog.Items.Add("          <<< Datei nicht gefunden. Warte... >>>");
        }
        FileExists_timeout = 1000;
        LabelAnzahl.Content = "0 Zeile(n)";
        RichTextBoxLetzteZeile.Document.Blocks.Clear();
        FileNotFound_counter = 0;
        FileNotFound = true;
        // Forces a full read as soon as the file appears again.
        fileCreatedTime_alt = "...";
        return;
    }
    FileNotFound = false;
    if (datei.Trim() == "")
        return;
        
    if (loglevel > 1)
    {
        logg("Logpunkt3");
    }

    // IsFileLocked reports true when the file cannot be opened without sharing, for example while
    // another process holds it. Resetting the stored time then makes every call read the file
    // again, whatever its write time.
    datei_ist_geperrt = IsFileLocked(datei);
    if (datei_ist_geperrt == true)
    {
        fileCreatedTime_alt = "...";
        if (anzahl_zeilen_alt > 50000)
        {
            nur_alle_3000ms_einlesen = true;
            counter_3000ms = 0;
        }
        LabelZugriff.Visibility = Visibility.Visible;
    }
    else
    {
        LabelZugriff.Visibility = Visibility.Hidden;
        nur_alle_3000ms_einlesen = false;
    }
    // The time is compared as a formatted string, so only changes visible in that format start a
    // read.
    DateTime fileCreatedTime = System.IO.File.GetLastWriteTime(datei);
    if (fileCreatedTime.ToString() != fileCreatedTime_alt)
    {
        ListBoxLog.Items.Clear();
        string textline = "";
        String letzteZeile = "";
        int zaehler = 1;
        String lognummer = ""; // "1 234 567 890"
        int anzahlFilter = 0;
        ListBoxLog.Foreground = System.Windows.Media.Brushes.Black;
        // Without a filter, the word list holds one empty string.
        String[] filterwoerter = new String[1] { "" };
        char[] spearator = { '|' };
        if (filtern == true)
        {
            // Example: the filter "Error|WARN" becomes the words "error" and "warn".
            filterwoerter = filterwort.ToLower().Split(spearator);
        }
        try
        {
            // FileShare.ReadWrite lets the file be read while another process still has it open
            // for writing.
            FileStream filestream = new FileStream(datei, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            System.Text.Encoding encoder1 = System.Text.Encoding.GetEncoding(encoder1_wert); // Single Byte CP 850 & 1252
            StreamReader streamreader = new StreamReader(filestream, encoder1);
            while (streamreader.Peek() != -1)
            {
                textline = streamreader.ReadLine();
                lognummer = zaehler + "";
                if (zaehler < 10)
                {
                    lognummer = lognummer + " ";
                }
                if (zaehler < 100)
                {
                    lognummer = lognummer + " ";
                }
                if (zaehler < 1000)
                {
                    lognummer = lognummer + " ";
                }
                if (zaehler < 10000)
                {
                    lognummer = lognummer + " ";
                }
                if (zaehler < 100000)
                {
                    lognummer = lognummer + " ";
                }
                if (zaehler < 1000000)
                {
                    lognummer = lognummer + " ";
                }
                if (zaehler < 10000000)
                {
                    lognummer = lognummer + " ";
                }
                if (zaehler < 100000000)
                {
                    lognummer = lognummer + " ";
                }
                // Without a filter, a partial read skips lines before gl_ReadOnlyPartBegin; the
                // end of the range is handled after the counter step below.
                if (filtern == false)
                {
                    if (gl_ReadOnlyPartOfFile == false)
                    {
                        ListBoxLog.Items.Add(lognummer + " " + textline);
                    }
                    else if (zaehler >= gl_ReadOnlyPartBegin)
                    {
                        ListBoxLog.Items.Add(lognummer + " " + textline);
                    }
                }
                else
                {
                    // Filter words are split at '|' and matched without regard to case. A line is
                    // added once when it contains any of the words, and anzahlFilter counts the
                    // lines added. An empty word, for example from "a||b" or a trailing '|', is
                    // contained in every line.
                    foreach (String filterstring in filterwoerter)
                    {
                        if (textline.ToLower().Contains(filterstring))
                        {
                            ListBoxLog.Items.Add(lognummer + " " + textline);
                            anzahlFilter++;
                            break;
                        }
                    }
                }
                zaehler++;
                if ((gl_ReadOnlyPartOfFile) && (zaehler > gl_ReadOnlyPartEnd))
                {
                    break;
                }
            }
            streamreader.Close();
            // Partial mode covers a single read, so the next read after the file changes shows the
            // whole file.
            if (gl_ReadOnlyPartOfFile == true)
            {
                gl_ReadOnlyPartOfFile = false;
            }
            // Returning here also skips storing the write time, so each later call reads the file
            // again for as long as no line matches.
            if ((filtern == true) && (anzahlFilter == 0))
            {
                ListBoxLog.Foreground = System.Windows.Media.Brushes.Blue;
                ListBoxLog.Items.Add("          <<< Filterwort " + '"' + filterwort + '"' + " nicht gefunden >>>");
                LabelAnzahl.Content = "0 Zeile(n) angezeigt (von " + lognummer.Trim() + ") - Filter aktiv";
                return;
            }
            // textline holds the last line read: the last line of the file, or of the range in
            // partial mode, whether or not it matched the filter.
            letzteZeile = textline; // Letzte Zeile ist Synonym für aktuelle Zeile
            // When the list is empty, Items[Count - 1] throws, and the catch below sets the count
            // label to zero.
            ListBoxLog.ScrollIntoView(ListBoxLog.Items[ListBoxLog.Items.Count - 1]); // scrollt nach unten
            LabelAnzahl.Content = ListBoxLog.Items.Count.ToString() + " Zeile(n)";
            // zaehler stops one past the last line number read, so subtracting 1 gives the number
            // of lines read.
            int anzahlzeilen = zaehler - 1;
            if (filtern == true)
            {
                LabelAnzahl.Content = ListBoxLog.Items.Count.ToString() + " Zeile(n) angezeigt (von " + anzahlzeilen + ") - Filter aktiv";
            }
        }
        catch (Exception ex)
        {
            // Any failure to open or read, for example when the file vanishes between the checks
            // above and this point, leaves a zero count and an empty last-line box.
            LabelAnzahl.Content = "0 Zeile(n)";
            RichTextBoxLetzteZeile.Document.Blocks.Clear();
        }
        // The box is rewritten only when the last line changed. A line the user picked through
        // zeile_anzeigen therefore stays in the box across reads whose last line is the same.
        if (letzte_zeile_alt != letzteZeile)
        {
            RichTextBoxLetzteZeile.Document.Blocks.Clear();
            TextRange rangeOfText1 = new TextRange(RichTextBoxLetzteZeile.Document.ContentEnd, RichTextBoxLetzteZeile.Document.ContentEnd);
            rangeOfText1.Text = letzteZeile;
            rangeOfText1.ApplyPropertyValue(TextElement.ForegroundProperty, System.Windows.Media.Brushes.Black);
        }
        letzte_zeile_alt = letzteZeile;
        // The box turns green when the line count changed since the previous read; ColorTimer_Tick
        // turns it white again after about 1.2 seconds.
        if ((anzahl_zeilen_alt != zaehler) && (AnzeigeCounter > 0))
        {
            RichTextBoxLetzteZeile.Background = System.Windows.Media.Brushes.LightGreen;
        }
        anzahl_zeilen_alt = zaehler;
    }
    // Stored even when the list was not rebuilt, so the comparison above skips later reads until
    // the file is written again.
    fileCreatedTime_alt = fileCreatedTime.ToString();
    AnzeigeCounter++;
    if (loglevel > 1)
    {
        logg("Logpunkt4");
    }

    if (loglevel > 1)
    {
        logg("============================");
    }

    // Handled after the read so that the list is filled. The menu handler cleared the list and
    // switched the filter off, so the index refers to the full file.
    if (gl_gehezu == true)
    {
        // gl_gehezu_zeilennummer is the index of the target line. Scrolling to the line above it,
        // where there is one, leaves one line of context above the target.
        ListBoxLog.ScrollIntoView(ListBoxLog.Items[Math.Max(gl_gehezu_zeilennummer - 1, 0)]);
        // Adds the target to the selection, which zeile_anzeigen and the copy functions then see.
        ListBoxLog.SelectedItems.Add(ListBoxLog.Items.GetItemAt(gl_gehezu_zeilennummer));
        gl_gehezu = false;
        gl_gehezu_zeilennummer = 0;
    }
    // Saving and creating new files are offered once a file has been read.
    MenuItemSaveAs.IsEnabled = true;
    MenuItemNewFile.IsEnabled = true;
}

/// <summary>
/// Another start of the program signals through DisplayToolStartedFlag.tmp in %TEMP%, with the
/// title in DisplayToolTitle.tmp and the path in DisplayToolPath.tmp. When the flag is found it is
/// deleted and the title and path are taken over. The file is then selected and read on the next
/// tick, and the window is brought to the front.
/// </summary>
private void check_for_started_flag()
{
    if (System.IO.File.Exists(temppath + "\\DisplayToolStartedFlag.tmp") == true)
    {
        if (loglevel > 1)
        {
            logg("Started!");
        }
        try
        {
            System.IO.File.Delete(temppath + "\\DisplayToolStartedFlag.tmp");
        }
        catch (Exception ex)
        {
        }
        string titel = "";
        try
        {
            System.IO.StreamReader mystreamreaderTitle = new System.IO.StreamReader(temppath + "\\DisplayToolTitle.tmp", System.Text.Encoding.Default);
            // Keeps only the last line of the title file; a missing title file leaves the title
            // empty.
            while (mystreamreaderTitle.Peek() != -1)
            {
                titel = mystreamreaderTitle.ReadLine();
            }
            mystreamreaderTitle.Close();
            System.IO.File.Delete(temppath + "\\DisplayToolTitle.tmp");
        }
        catch (Exception ex)
        {
        }
        args[3] = titel; // setze Titeltext
        // Cleared so that dateiname_ermitteln reads the path file instead of args[1];
        // SelectionChanged_Routine sets it again afterwards.
        multiple_start = false;
        dateiname_ermitteln();
        args1_original = datei;
        AddFileNameToComboBoxDateien(datei);
        ComboBoxDateien.SelectedItem = datei;
        SelectionChanged_Routine();
        // A counter equal to the interval, together with the reset time below, makes the next
        // one-second tick read the file in full.
        RefreshIntervalCounter = RefreshInterval;
        fileCreatedTime_alt = "...";
        if (Application.Current.MainWindow.WindowState == WindowState.Minimized)
        {
            Application.Current.MainWindow.WindowState = WindowState.Normal;
        }
        Application.Current.MainWindow.Activate();
        // Setting Topmost and clearing it again brings the window in front of others even when
        // activation alone does not.
        Application.Current.MainWindow.Topmost = true;
        Application.Current.MainWindow.Focus();
        Application.Current.MainWindow.Topmost = false;
    }
}

/// <summary>
/// Sets datei to the last line of DisplayToolPath.tmp; when that file cannot be read, datei keeps
/// its old value. While multiple_start is true, args[1] overrides the result.
/// </summary>
private void dateiname_ermitteln()
{
    try
    {
        System.IO.StreamReader mystreamreader = new System.IO.StreamReader(temppath + "\\DisplayToolPath.tmp", System.Text.Encoding.Default);
        while (mystreamreader.Peek() != -1)
        {
            datei = mystreamreader.ReadLine();
        }
        mystreamreader.Close();
    }
    catch (Exception ex)
    {
    }
    if (multiple_start == true)
    {
        datei = args[1];
    }
}

public void msg (String text)
{
    System.Windows.MessageBox.Show(text);
}

/// <summary>
/// Keeps the combo box as a recent-files list of at most 50 paths, newest last and selected, and
/// makes name the current file and the window title. If name already appears later in the list
/// (case ignored), it is moved to the end in the spelling given. Otherwise name is appended, and at
/// 50 entries the first, oldest entry is dropped. Example: [a, b, c] plus "B" gives [a, c, B].
/// </summary>
private void AddFileNameToComboBoxDateien(String name)
{
    // Holds the current items; 51 slots leave room above the 50-entry limit.
    String[] oldnames = new String[51];
    int found = 0;
    int anzahl = ComboBoxDateien.Items.Count;
    String helpname = "";
    // Rebuilding the items changes the selection, which would run SelectionChanged_Routine; this
    // flag makes that call return at once.
    DoNoRunSelectionChangedRoutine = true;
    for (int i = 0; i < anzahl; i++)
    {
        helpname = ComboBoxDateien.Items[i].ToString();
        oldnames[i] = helpname;
        if (helpname.ToLower() == name.ToLower())
        {
            found = i;
        }
    }
    if (found > 0)
    {
        // Verschieben
        ComboBoxDateien.Items.Clear();
        for (int i = 0; i < anzahl; i++)
        {
            if (i != found)
            {
                ComboBoxDateien.Items.Add(oldnames[i]);
            }
            // letzten eintrag hinten anfügen
        }
        ComboBoxDateien.Items.Add(name);
        ComboBoxDateien.SelectedIndex = anzahl - 1;
        DoNoRunSelectionChangedRoutine = false;
    }
    else
    {
        // Einfügen
        // max. 50 Elemente
        ComboBoxDateien.Items.Clear();
        // Below 50 entries every old entry is kept, except exact copies of name, because name is
        // added at the end.
        if (anzahl < 50)
        {
            for (int i = 0; i < anzahl; i++)
            {
                if (oldnames[i] != name)
                {
                    ComboBoxDateien.Items.Add(oldnames[i]);
                }
            }
        }
        else
        {
            // erloschenen Eintrag löschen
            for (int i = 1; i < anzahl; i++)
            {
                // Starting at index 1 drops the oldest entry, so the list stays at 50 once name is
                // added.
                if (oldnames[i] != name)
                {
                    ComboBoxDateien.Items.Add(oldnames[i]);
                }
            }
        }
        ComboBoxDateien.Items.Add(name);
        ComboBoxDateien.SelectedIndex = ComboBoxDateien.Items.Count - 1;
        DoNoRunSelectionChangedRoutine = false;
    }
    Application.Current.MainWindow.Title = "DisplayTool " + name;
    datei = name;
}

/// <summary>
/// Ignored while SaveNow updates the combo box. Otherwise a wait label is shown for a real file and
/// SelectionChanged_Routine switches the view; the next TextAnzeigen hides the label again.
/// </summary>
private void ComboBoxDateien_SelectionChanged(object sender, SelectionChangedEventArgs e)
{
    if (gl_SourceIsSaveAs == false)
    {
        if (ComboBoxDateien.SelectedValue != null)
        {
            if (ComboBoxDateien.SelectedValue.ToString().ToLower() != "<keine datei ausgewählt>")
            {
                ShowLabelClipboardPleaseWait("Datei wird eingelesen. Bitte warten...");
            }
        }
        SelectionChanged_Routine();
    }
}

/// <summary>
/// Makes the selected combo entry the current file. args[1] takes its path, the view is cleared,
/// the history is written, and the counter is set so that the next one-second tick reads the file.
/// Example: slider index 2 gives interval 5 and counter 4; the next tick raises the counter to 5
/// and reads.
/// </summary>
private void SelectionChanged_Routine()
{
    // These two lines run even when the flag below makes the routine return, so
    // dateiname_ermitteln uses args[1] from here on.
    FileNotFound = false;
    multiple_start = true;
    if (DoNoRunSelectionChangedRoutine == true)
        return;
    if (ComboBoxDateien.SelectedValue != null)
    {
        args[1] = ComboBoxDateien.SelectedValue.ToString();
        // Re-adding moves the entry to the end of the list. The selection change this causes
        // returns early, because the flag is set during the rebuild.
        AddFileNameToComboBoxDateien(args[1]);
    }
    ListBoxLog.Items.Clear();
    RichTextBoxLetzteZeile.Document.Blocks.Clear();
    LabelAnzahl.Content = "0 Zeile(n)";
    history_schreiben();
    RefreshIntervalCounter = RefreshArray[get_slider_value()] - 1;
    if (datei == "<keine Datei ausgewählt>")
    {
        gl_HorizontalScrollBarVisible = false;
    }
    SetContextMenues();
}

/// <summary>
/// Enables the file-related menu items only when a real file is chosen. Item 3, new file from
/// clipboard, stays enabled in both cases, and item 0 follows the filter check box. MenuItemSaveAs
/// and MenuItemNewFile are enabled again only by the next successful read.
/// </summary>
private void SetContextMenues()
{
    if (datei == "<keine Datei ausgewählt>")
    {
        MenuItemSaveAs.IsEnabled = false;
        MenuItemNewFile.IsEnabled = false;
        MenuItemOpenWithEditor.IsEnabled = false;
        MenuItemShowFileInExplorer.IsEnabled = false;
        ListBoxLogContextMenuItem1.IsEnabled = false;
        ListBoxLogContextMenuItem2.IsEnabled = false;
        ListBoxLogContextMenuItem4.IsEnabled = false;
        ListBoxLogContextMenuItem5.IsEnabled = false;
        ListBoxLogContextMenuItem6.IsEnabled = false;
        ListBoxLogContextMenuItem7.IsEnabled = false;
        ListBoxLogContextMenuItem8.IsEnabled = false;
        ListBoxLogContextMenuItem9.IsEnabled = false;
        ListBoxLogContextMenuItem10.IsEnabled = false;
    }
    else
    {
        MenuItemShowFileInExplorer.IsEnabled = true;
        MenuItemOpenWithEditor.IsEnabled = true;
        ListBoxLogContextMenuItem1.IsEnabled = true;
        ListBoxLogContextMenuItem2.IsEnabled = true;
        ListBoxLogContextMenuItem4.IsEnabled = true;
        ListBoxLogContextMenuItem5.IsEnabled = true;
        ListBoxLogContextMenuItem6.IsEnabled = true;
        ListBoxLogContextMenuItem7.IsEnabled = true;
        ListBoxLogContextMenuItem8.IsEnabled = true;
        ListBoxLogContextMenuItem9.IsEnabled = true;
        ListBoxLogContextMenuItem10.IsEnabled = true;
    }
}

/// <summary>
/// Overwrites DisplayToolHistory.tmp with all combo entries, oldest first, so that
/// historie_einlesen restores the same order. Write errors are ignored.
/// </summary>
private void history_schreiben()
{
    try
    {
        System.IO.StreamWriter mystreamwriter = new System.IO.StreamWriter(temppath + "\\DisplayToolHistory.tmp", false, System.Text.Encoding.Default);
        for (int i = 0; i < ComboBoxDateien.Items.Count; i++)
        {
            mystreamwriter.WriteLine(ComboBoxDateien.Items[i].ToString());
        }
        mystreamwriter.Close();
    }
    catch (Exception ex)
    {
    }
}

/// <summary>
/// Steps one entry back in the list, and the SelectionChanged handler does the switch. At the first
/// entry the selection stays as it is, and the wait label shown below is hidden by the next read.
/// </summary>
private void ButtonZurueck_Click(object sender, RoutedEventArgs e)
{
    int pos = ComboBoxDateien.SelectedIndex;
    if (pos > 0)
    {
        ComboBoxDateien.SelectedIndex = pos - 1;
    }
    FileNotFound = false;
    if (ComboBoxDateien.SelectedValue != null)
    {
        if (ComboBoxDateien.Text.ToLower() != "<keine datei ausgewählt>")
        {
            ShowLabelClipboardPleaseWait("Datei wird eingelesen. Bitte warten...");
        }
    }
}

/// <summary>
/// Loads DisplayToolHistory.tmp into the combo box in file order. Lines of three characters or
/// fewer, such as empty ones, are skipped, and a missing history file leaves the list empty.
/// </summary>
private void historie_einlesen()
{
    String help_datei = "";
    try
    {
        System.IO.StreamReader mystreamreader = new System.IO.StreamReader(temppath + "\\DisplayToolHistory.tmp", System.Text.Encoding.Default);
        while (mystreamreader.Peek() != -1)
        {
            help_datei = mystreamreader.ReadLine();
            if (help_datei.Length > 3)
            {
                AddFileNameToComboBoxDateien(help_datei);
            }
        }
        mystreamreader.Close();
    }
    catch (Exception ex)
    {
    }
}

/// <summary>
/// Switching the filter on clears the list and forces a full read on the next tick. The filter box
/// turns blue while the filter is active.
/// </summary>
private void CheckBoxFiltern_Checked(object sender, RoutedEventArgs e)
{
    ListBoxLog.Items.Clear();
    ListBoxLogContextMenuItem0.IsEnabled = true;
    filtern = true;
    fileCreatedTime_alt = "...";
    TextBoxFilter.Background = System.Windows.Media.Brushes.DodgerBlue;
    TextBoxFilter.SelectionBrush = System.Windows.Media.Brushes.White;
    RefreshIntervalCounter = RefreshArray[get_slider_value()] - 1;
    letzte_zeile_füllen("");
}

private void CheckBoxFiltern_Unchecked(object sender, RoutedEventArgs e)
{
    ListBoxLog.Items.Clear();
    ListBoxLogContextMenuItem0.IsEnabled = false;
    filtern = false;
    fileCreatedTime_alt = "...";
    TextBoxFilter.Background = System.Windows.Media.Brushes.White;
    TextBoxFilter.SelectionBrush = System.Windows.Media.Brushes.DodgerBlue;
    RefreshIntervalCounter = RefreshArray[get_slider_value()] - 1;
    letzte_zeile_füllen("");
}

/// <summary>
/// Any edit switches the filter off. Pressing Return in the box (TextBoxFilter_KeyUp) switches it
/// on again, so a new filter text takes effect only then.
/// </summary>
private void TextBoxFilter_TextChanged(object sender, TextChangedEventArgs e)
{
    CheckBoxFiltern.IsChecked = false;
}

private void ListBoxLog_MouseUp(object sender, MouseButtonEventArgs e)
{
    zeile_anzeigen();
}

/// <summary>
/// Shows the first selected line, without its number prefix, in the box below, and updates the
/// selection count in LabelAnzahl. With no selection, SelectedItems[0] throws and the catch leaves
/// the box unchanged.
/// </summary>
private void zeile_anzeigen()
{
    String text;
    try
    {
        text = ListBoxLog.SelectedItems[0].ToString(); // Log-Nummer und Text
        text = text.Substring(10); // Log-Nummer entfernen
        letzte_zeile_füllen(text);
    }
    catch (Exception ex)
    {
    }
    // Mehrfachauswahl liest immer die 1. Zeile
    int anzahl = ListBoxLog.SelectedItems.Count;
    // Example: "120 Zeile(n)" with three lines selected becomes "3 ausgewählt - 120 Zeile(n)".
    // Selecting five replaces the 3 with 5, and going back to one restores "120 Zeile(n)".
    if (anzahl > 1)
    {
        if (LabelAnzahl.Content.ToString().Contains("ausgewählt") == true)
        {
            int pos = LabelAnzahl.Content.ToString().IndexOf(" ausgewählt - ");
            String label_nummer = LabelAnzahl.Content.ToString().Substring(pos + " ausgewählt - ".Length);
            LabelAnzahl.Content = anzahl + " ausgewählt - " + label_nummer;
        }
        else
        {
            LabelAnzahl.Content = anzahl + " ausgewählt - " + LabelAnzahl.Content;
        }
    }
    else
    {
        if (LabelAnzahl.Content.ToString().Contains("ausgewählt") == true)
        {
            int pos = LabelAnzahl.Content.ToString().IndexOf(" ausgewählt - ");
            String label_nummer = LabelAnzahl.Content.ToString().Substring(pos + " ausgewählt - ".Length);
            LabelAnzahl.Content = label_nummer;
        }
    }
}

/// <summary>
/// Replaces the box content with plain text, inserted at the end of the now empty document.
/// </summary>
private void letzte_zeile_füllen(String text1)
{
    RichTextBoxLetzteZeile.Document.Blocks.Clear();
    System.Windows.Documents.TextRange range1 = new System.Windows.Documents.TextRange(
        RichTextBoxLetzteZeile.Document.ContentEnd, RichTextBoxLetzteZeile.Document.ContentEnd);
    range1.Text = text1;
}

private void ListBoxLog_KeyUp(object sender, KeyEventArgs e)
{
    zeile_anzeigen();
}

private void ButtonOeffnen_Click(object sender, RoutedEventArgs e)
{
    OpenFile();
}


/// <summary>
/// Opens one or more files; a single file becomes the current file and is read on the next tick.
/// Several files open a dialog that lists their names one per line, which the user may reorder.
/// Each file then opens in its own new instance, or all are joined into one file, in the order of
/// that list, by the deferred ConcatenateFilesNow.
/// </summary>
private void OpenFile()
{
    Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
    dlg.Multiselect = true;
    Nullable<bool> result = dlg.ShowDialog();
    if (result == true)
    {
        String dlg_filename = dlg.FileNames[0];
        multiple_start = true;
        Application.Current.MainWindow.Title = "DisplayTool " + dlg_filename;
        // datei is set to the first chosen file even when several were chosen.
        datei = dlg_filename;
        if (dlg.FileNames.Length > 1)
        {
            OpenMultipleDlgBox OpenMultipleDlg = new OpenMultipleDlgBox();
            OpenMultipleDlg.TextBoxFileNames.Text = "";
            OpenMultipleDlg.TextBoxFileNames.IsEnabled = false;
            foreach (String dlg_filename1 in dlg.FileNames)
            {
                String helpdlg_filename1 = "";
                // The dialog lists names without their folder; a path with no backslash past index
                // 1 gives an empty line.
                int pos = dlg_filename1.LastIndexOf("\\");
                if (pos > 1)
                {
                    helpdlg_filename1 = dlg_filename1.Substring(pos + 1);
                }
                OpenMultipleDlg.TextBoxFileNames.Text = OpenMultipleDlg.TextBoxFileNames.Text + helpdlg_filename1 + '\r' + '\n';
            }
            OpenMultipleDlg.LabelCount.Content = dlg.FileNames.Length.ToString() + " Dateien - zum Ändern der Reihenfolge Textfeld editieren";
            OpenMultipleDlg.ShowDialog();
            // DialogResult stays null when the dialog is closed without a result, and then nothing
            // is opened.
            if (OpenMultipleDlg.DialogResult != null)
            {
                if (OpenMultipleDlg.DialogResult.Value == true)
                {
                    // alle Dateien einzeln öffnen
                    if (OpenMultipleDlg.RadioButtonIndividual.IsChecked == true)
                    {
                        foreach (String dlg_filename1 in dlg.FileNames)
                        {
                            // The path is quoted here because OpenWithDisplayTool passes it on
                            // unchanged.
                            OpenWithDisplayTool("\"" + dlg_filename1 + "\"", "/m");
                        }
                    }
                    // alle Dateien in eine öffnen
                    if (OpenMultipleDlg.RadioButtonTogether.IsChecked == true)
                    {
                        ShowLabelClipboardPleaseWait("Datei wird erzeugt. Bitte warten...");
                        // Saved for ConcatenateFilesNow, which runs on the second 200 ms tick.
                        gl_dlg1TextBoxFileNames = OpenMultipleDlg.TextBoxFileNames.Text;
                        gl_dlgFileNames = dlg.FileNames;
                        gl_ConcatenateNow = 2;
                    }
                }
            }
        }
        if (dlg.FileNames.Length == 1)
        {
            AddFileNameToComboBoxDateien(dlg_filename);
            SelectionChanged_Routine();
            ComboBoxDateien.SelectedItem = dlg_filename;
            // Forces a full read even when the new file's write time equals the stored one.
            fileCreatedTime_alt = "...";
        }
    }
}

/// <summary>
/// Returns true when the file cannot be opened for reading without sharing, for example while
/// another process holds it. A missing file or denied access also gives true. The test stream is
/// closed at once in the finally block.
/// </summary>
protected virtual bool IsFileLocked(string filename)
{
    FileStream stream = null;
    try
    {
        var fileInfo = new FileInfo(filename);
        stream = fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.None);
    }
    catch (Exception ex)
    {
        return true;
    }
    finally
    {
        if (stream != null)
            stream.Close();
    }
    return false;
}

/// <summary>
/// Sets the interval from RefreshArray, moves the slider to the index and labels the setting.
/// Setting the slider raises ValueChanged when the value differs, which calls back here with the
/// same index. Example: index 5 gives 60 seconds, shown as "1 Min."; index 9 is shown as "nie" in
/// bold blue.
/// </summary>
private void Set_RefreshInterval(int wert)
{
    RefreshInterval = RefreshArray[wert];
    SliderRefresh.Value = wert;
    if (wert == 9)
    {
        LabelRefresh.Content = "nie";
        LabelRefresh.FontWeight = System.Windows.FontWeights.Bold;
        LabelRefresh.Foreground = System.Windows.Media.Brushes.Blue;
    }
    else
    {
        // Values of a minute or more are rewritten from seconds to minutes, while 1, 2, 5, 10 and
        // 30 seconds keep "Sek.".
        String label = RefreshArray[wert] + " Sek.";
        String output = label;
        if (label == "60 Sek.")
        {
            output = "1 Min.";
        }
        if (label == "300 Sek.")
        {
            output = "5 Min.";
        }
        if (label == "600 Sek.")
        {
            output = "10 Min.";
        }
        if (label == "1800 Sek.")
        {
            output = "30 Min.";
        }
        LabelRefresh.Content = output;
        LabelRefresh.FontWeight = System.Windows.FontWeights.Normal;
        LabelRefresh.Foreground = System.Windows.Media.Brushes.Black;
    }
}

private void SliderRefresh_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
{
    Set_RefreshInterval(get_slider_value());
}

/// <summary>
/// Convert.ToInt32 rounds the slider's double value to the nearest whole number, with ties going to
/// the even one.
/// </summary>
private int get_slider_value()
{
    return Convert.ToInt32(SliderRefresh.Value);
}

/// <summary>
/// Clicking the label toggles between never (index 9) and every second (index 0).
/// </summary>
private void LabelRefresh_MouseUp(object sender, MouseButtonEventArgs e)
{
    int wert;
    if ((String)LabelRefresh.Content == "nie")
    {
        wert = 0;
    }
    else
    {
        wert = 9;
    }
    Set_RefreshInterval(wert);
}

/// <summary>
/// Builds the list's context menu in display order. Each item carries a Name ending in CALDERIA,
/// and the shared click handler dispatches on that Name, so a renamed item stops working unless the
/// handler changes with it.
/// </summary>
private void Kontextmenue_Erstellen()
{
    ContextMenu ListBoxLogContextMenu = new ContextMenu();
    ListBoxLogContextMenu.StaysOpen = true;
    ListBoxLog.ContextMenu = ListBoxLogContextMenu;
    ListBoxLogContextMenuItem0.Header = "Gehe zu dieser Zeile";
    ListBoxLogContextMenuItem0.Name = "GeheZuCALDERIA";
    ListBoxLogContextMenuItem0.Click += ListBoxLogContextMenuItem_Click;
    ListBoxLogContextMenu.Items.Add(ListBoxLogContextMenuItem0);
    ListBoxLogContextMenu.Items.Add(new Separator());
    ListBoxLogContextMenuItem2.Header = "Neue Datei aus aktueller Ansicht";
    ListBoxLogContextMenuItem2.Name = "NeuAusAnsichtCALDERIA";
    ListBoxLogContextMenuItem2.Click += ListBoxLogContextMenuItem_Click;
    ListBoxLogContextMenu.Items.Add(ListBoxLogContextMenuItem2);
    ListBoxLogContextMenuItem6.Header = "Neue Datei mit gekürzten Zeilen";
    ListBoxLogContextMenuItem6.Name = "NeuGekuerztCALDERIA";
    ListBoxLogContextMenuItem6.Click += ListBoxLogContextMenuItem_Click;
    ListBoxLogContextMenu.Items.Add(ListBoxLogContextMenuItem6);
    ListBoxLogContextMenuItem7.Header = "Neue Datei mit erweiterten Zeilen";
    ListBoxLogContextMenuItem7.Name = "NeuErweitertCALDERIA";
    ListBoxLogContextMenuItem7.Click += ListBoxLogContextMenuItem_Click;
    ListBoxLogContextMenu.Items.Add(ListBoxLogContextMenuItem7);
    ListBoxLogContextMenuItem8.Header = "Neue Datei mit weniger Zeilen";
    ListBoxLogContextMenuItem8.Name = "NeuWenigerZeilenCALDERIA";
    ListBoxLogContextMenuItem8.Click += ListBoxLogContextMenuItem_Click;
    ListBoxLogContextMenu.Items.Add(ListBoxLogContextMenuItem8);
    ListBoxLogContextMenuItem9.Header = "Neue Datei mit Ersetzungen";
    ListBoxLogContextMenuItem9.Name = "NeuErsetzungenCALDERIA";
    ListBoxLogContextMenuItem9.Click += ListBoxLogContextMenuItem_Click;
    ListBoxLogContextMenu.Items.Add(ListBoxLogContextMenuItem9);
    ListBoxLogContextMenuItem10.Header = "Neue Datei - aktuelle Zwischenablage anhängen";
    ListBoxLogContextMenuItem10.Name = "NeuAnhaengenCALDERIA";
    ListBoxLogContextMenuItem10.Click += ListBoxLogContextMenuItem_Click;
    ListBoxLogContextMenu.Items.Add(ListBoxLogContextMenuItem10);
    ListBoxLogContextMenuItem3.Header = "Neue Datei aus Zwischenablage (Strg-V)";
    ListBoxLogContextMenuItem3.Name = "DateiAusZwischenablageCALDERIA";
    ListBoxLogContextMenuItem3.Click += ListBoxLogContextMenuItem_Click;
    ListBoxLogContextMenu.Items.Add(ListBoxLogContextMenuItem3);
    ListBoxLogContextMenu.Items.Add(new Separator());
    ListBoxLogContextMenuItem4.Header = "Datei im Explorer anzeigen";
    ListBoxLogContextMenuItem4.Name = "ImExplorerAnzeigenCALDERIA";
    ListBoxLogContextMenuItem4.Click += ListBoxLogContextMenuItem_Click;
    ListBoxLogContextMenu.Items.Add(ListBoxLogContextMenuItem4);
    ListBoxLogContextMenuItem1.Header = "Datei mit Editor öffnen";
    ListBoxLogContextMenuItem1.Name = "EditorCALDERIA";
    ListBoxLogContextMenuItem1.Click += ListBoxLogContextMenuItem_Click;
    ListBoxLogContextMenu.Items.Add(ListBoxLogContextMenuItem1);
    ListBoxLogContextMenuItem5.Header = "Markierung in Zwischenablage kopieren (Strg-C)";
    ListBoxLogContextMenuItem5.Name = "MarkierungInZwischenablageCALDERIA";
    ListBoxLogContextMenuItem5.Click += ListBoxLogContextMenuItem_Click;
    ListBoxLogContextMenu.Items.Add(ListBoxLogContextMenuItem5);
}

/// <summary>
/// Dispatches on the Name of the clicked item. "Gehe zu" takes the number from the selected line,
/// switches the filter off, sets the refresh to never and leaves the selecting to the next
/// TextAnzeigen through gl_gehezu. The other items call their function directly, except the
/// clipboard copy, which is deferred.
/// </summary>
private void ListBoxLogContextMenuItem_Click(object sender, RoutedEventArgs e)
{
    MenuItem SourceItem = e.Source as MenuItem;
    if (SourceItem.Name == "GeheZuCALDERIA")
    {
        int Zeilennummer = 0;
        try
        {
            // The first ten characters are the number plus padding, and int.Parse accepts the
            // trailing spaces. With no selection, or with a notice line selected, parsing fails
            // and the number stays 0, which targets the first line.
            Zeilennummer = int.Parse(ListBoxLog.SelectedItems[0].ToString().Substring(0, 10));
        }
        catch (Exception ex)
        {
        }
        // Clearing the list and the stored time makes the next read rebuild the whole file without
        // the filter.
        ListBoxLog.Items.Clear();
        CheckBoxFiltern.IsChecked = false;
        filtern = false;
        // Sets refresh to never through the slider's ValueChanged. The counter below then becomes
        // 1000000000 - 1, so the next tick still reads once: it raises the counter to 1000000000,
        // which reaches the interval.
        SliderRefresh.Value = 9;
        fileCreatedTime_alt = "...";
        TextBoxFilter.Background = System.Windows.Media.Brushes.White;
        TextBoxFilter.SelectionBrush = System.Windows.Media.Brushes.DodgerBlue;
        RefreshIntervalCounter = RefreshArray[get_slider_value()] - 1;
        letzte_zeile_füllen("");
        if (Zeilennummer > 0)
        {
            // Line N is index N-1. TextAnzeigen selects it and scrolls to the line above it.
            Zeilennummer = Zeilennummer - 1;
        }
        // Example: the selected line numbered 57 gives index 56.
        gl_gehezu_zeilennummer = Zeilennummer;
        gl_gehezu = true;

    }
    // The remaining items are checked by Name one after another, and at most one of them matches.
    if (SourceItem.Name == "EditorCALDERIA")
    {
        OpenWithEditor();
    }
    if (SourceItem.Name == "NeuAusAnsichtCALDERIA")
    {
        NewFromCurrentView();
    }
    if (SourceItem.Name == "NeuGekuerztCALDERIA")
    {
        NewWithTrunkedLines();
    }
    if (SourceItem.Name == "NeuErweitertCALDERIA")
    {
        NewWithExtendedLines();
    }
    if (SourceItem.Name == "NeuErsetzungenCALDERIA")
    {
        NewWithReplacements();
    }
    if (SourceItem.Name == "NeuWenigerZeilenCALDERIA")
    {
        NewWithLessLines();
    }
    if (SourceItem.Name == "DateiAusZwischenablageCALDERIA")
    {
        NewFromClipboard();
    }
    if (SourceItem.Name == "NeuAnhaengenCALDERIA")
    {
        NewWithClipboardAppended();
    }
    if (SourceItem.Name == "ImExplorerAnzeigenCALDERIA")
    {
        ShowFileInExplorer();
    }
    // Deferred like Ctrl+C, so the wait label is set visible before the copy starts.
    if (SourceItem.Name == "MarkierungInZwischenablageCALDERIA")
    {
        ShowLabelClipboardPleaseWait("Markierung wird in Zwischenablage kopiert. Bitte warten...");
        gl_CopyToClipBoard = 2;
    }
}

/// <summary>
/// Copies the selected lines, without number prefixes, to the clipboard as CRLF-separated text, in
/// list order rather than in the order they were selected.
/// </summary>
private void MarkierungInZwischenablage()
{
    System.Text.StringBuilder sb = new System.Text.StringBuilder();
    // Equal counts mean that every line is selected, so the whole list is copied in a single pass.
    if (ListBoxLog.Items.Count == ListBoxLog.SelectedItems.Count)
    {
        // alles markiert
        {
            for (int i = 0; i < ListBoxLog.Items.Count; i++)
            {
                sb.Append(ListBoxLog.Items[i].ToString().Substring(10) + '\r' + '\n');
            }
        }
    }
    else
    {
        // Otherwise the selected items are matched back through their number prefix. Every list
        // entry whose prefix equals a selected one is copied.
        // One slot for each selected item, plus one spare.
        String[] zahl = new String[ListBoxLog.SelectedItems.Count + 1];
        int zaehler = 0;
        for (int i = 0; i < ListBoxLog.SelectedItems.Count; i++)
        {
            // The prefix holds the line number, which is unique for each line, so it identifies
            // the entry.
            zahl[zaehler] = ListBoxLog.SelectedItems[i].ToString().Substring(0, 10);
            zaehler++;
        }
        String zahl2 = "";
        for (int i = 0; i < ListBoxLog.Items.Count; i++)
        {
            zahl2 = ListBoxLog.Items[i].ToString().Substring(0, 10);
            // Stops at the first matching prefix, so each list line is copied at most once.
            for (int i2 = 0; i2 < zaehler; i2++)
            {
                if (zahl2 == zahl[i2])
                {
                    sb.Append(ListBoxLog.Items[i].ToString().Substring(10) + '\r' + '\n');
                    break;
                }
            }
        }
    }
    put_in_clipboard(sb.ToString());
    HideLabelClipboardPleaseWait();
}

/// <summary>
/// The first click into the filter box selects its whole text instead of placing the caret; marking
/// the event handled stops the default caret placement. Once focus is inside, later clicks behave
/// normally.
/// </summary>
private void TextBoxFilter_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
{
    System.Windows.Controls.TextBox tb = sender as System.Windows.Controls.TextBox;
    if (tb == null) return;
    if (!tb.IsKeyboardFocusWithin)
    {
        tb.SelectAll();
        e.Handled = true;
        tb.Focus();
    }
}

/// <summary>
/// Appends one timestamped line to DisplayTool.log in the DisplayTool temp folder; a write failure
/// shows its message in a box.
/// </summary>
private void logg(String logtext)
{
    DateTime now = DateTime.Now;
    String dat = now.ToShortDateString();
    String tim = now.ToLongTimeString();
    try
    {
        System.IO.StreamWriter mystreamwriter = new System.IO.StreamWriter(temppath + "\\DisplayTool\\DisplayTool.log", true, System.Text.Encoding.Default);
        mystreamwriter.WriteLine(dat + " " + tim + "   " + logtext);
        mystreamwriter.Close();
    }
    catch (Exception ex)
    {
        System.Windows.MessageBox.Show(ex.Message);
    }
}

/// <summary>
/// Shows the title row and moves the top controls down by 21 pixels to make room. For example,
/// ComboBoxDateien goes from a top margin of 8 to 29, and the list from 35 to 56.
/// </summary>
private void TitelEinschalten()
{
    LabelTitel.Content = args[3];
    LabelTitel.Visibility = System.Windows.Visibility.Visible;
    // Neue Positionen
    ButtonZurueck.Margin = new Thickness(10, 29, 0, 0);
    ComboBoxDateien.Margin = new Thickness(37, 29, 0, 0);
    ComboBoxOptionen.Margin = new Thickness(37, 29, 210, 0);
    ImagePointsAuswahl.Margin = new Thickness(37, 29, 306, 0);
    ButtonOeffnen.Margin = new Thickness(367, 29, 0, 0);
    SliderRefresh.Margin = new Thickness(444, 29, 0, 0);
    LabelRefresh.Margin = new Thickness(525, 27, 0, 0);
    CheckBoxFiltern.Margin = new Thickness(0, 33, 153, 0);
    TextBoxFilter.Margin = new Thickness(0, 29, 62, 0);
    ListBoxLog.Margin = new Thickness(10, 56, 10, 69);
    // The larger bottom margin keeps the rectangle clear of the horizontal scroll bar while that
    // bar is shown.
    if (gl_HorizontalScrollBarVisible == true)
    {
        RectangleLog.Margin = new Thickness(11, 57, 10, 85);
    }
    else
    {
        RectangleLog.Margin = new Thickness(11, 57, 10, 70);
    }
    RectangleOben.Margin = new Thickness(10, 25, 0, 0);
    ButtonHighlight.Margin = new Thickness(0, 29, 30, 0);
    if (ExperimentalMode == false)
    {
        ButtonHighlight.Visibility = System.Windows.Visibility.Hidden;
        TextBoxFilter.Margin = new Thickness(0, 29, 10, 0);
        TextBoxFilter.Width = 136;
        ImageJustHighlight.Visibility = System.Windows.Visibility.Hidden;
    }
    titel_eingeschaltet = true;
}

/// <summary>
/// Hides the title row and moves the controls back up; each top margin is 21 pixels less than in
/// TitelEinschalten.
/// </summary>
private void TitelAusschalten()
{
    LabelTitel.Visibility = System.Windows.Visibility.Hidden;
    // Neue Positionen
    ButtonZurueck.Margin = new Thickness(10, 8, 0, 0);
    ComboBoxDateien.Margin = new Thickness(37, 8, 0, 0);
    ComboBoxOptionen.Margin = new Thickness(37, 8, 210, 0);
    ImagePointsAuswahl.Margin = new Thickness(37, 8, 306, 0);
    ButtonOeffnen.Margin = new Thickness(367, 8, 0, 0);
    SliderRefresh.Margin = new Thickness(444, 8, 0, 0);
    LabelRefresh.Margin = new Thickness(525, 6, 0, 0);
    CheckBoxFiltern.Margin = new Thickness(0, 12, 153, 0);
    TextBoxFilter.Margin = new Thickness(0, 8, 62, 0);
    ListBoxLog.Margin = new Thickness(10, 35, 10, 69);
    if (gl_HorizontalScrollBarVisible == true)
    {
        RectangleLog.Margin = new Thickness(11, 36, 10, 88);
    }
    else
    {
        RectangleLog.Margin = new Thickness(11, 36, 10, 70);
    }
    RectangleOben.Margin = new Thickness(10, 4, 0, 0);
    ButtonHighlight.Margin = new Thickness(0, 8, 10, 0);
    ImageJustHighlight.Margin = new Thickness(0, 10, 40, 0);
    if (ExperimentalMode == false)
    {
        ButtonHighlight.Visibility = System.Windows.Visibility.Hidden;
        TextBoxFilter.Margin = new Thickness(0, 8, 10, 0);
        TextBoxFilter.Width = 136;
    }
    titel_eingeschaltet = false;
}

private void ComboBoxOptionen_SelectionChanged(object sender, SelectionChangedEventArgs e)
{
    // This event also fires when the code below sets the selection back to "Optionen". It also
    // fires during setup. Acting only when keyboard focus is on a ComboBoxItem limits the handling
    // to a real user pick, and stops the reset from being processed as a choice.
    var focusedElement = System.Windows.Input.Keyboard.FocusedElement;
    if (focusedElement != null)
    {
        if (focusedElement.GetType().ToString() != "System.Windows.Controls.ComboBoxItem")
        {
            return;
        }
    }
    String item_selected = "";
    // SelectedValue is the ComboBoxItem itself, and its ToString gives the type name followed by
    // the content. That is why the checks below compare against the full text.
    item_selected = ComboBoxOptionen.SelectedValue.ToString();
    ComboBoxOptionen.SelectedItem = ComboBoxOptionenItem1;
    if ((item_selected != "System.Windows.Controls.ComboBoxItem: Optionen") &&
        (item_selected != "Abbrechen"))
    {
        // Toggles between 850 and 1252 and forces a full read with the new code page on the next
        // tick.
        if (item_selected == "System.Windows.Controls.ComboBoxItem: Kodierung ändern (Umlaute)")
        {
            if (encoder1_wert == 850)
            {
                encoder1_wert = 1252;
            }
            else
            {
                encoder1_wert = 850;
            }
            RefreshIntervalCounter = RefreshInterval;
            fileCreatedTime_alt = "...";
        }
        // Font sizes step through 8, 9, 10, 12, 14, 16 and 20. The checks run from the largest
        // size down, so a size just changed is not matched again by a later check: 12 becomes 14
        // after the check for 14 has already passed. At 20 the "larger" entry is disabled.
        if (item_selected == "System.Windows.Controls.ComboBoxItem: Schrift größer")
        {
            ComboBoxOptionenItem3.IsEnabled = true;
            ComboBoxOptionenItem2.IsEnabled = true;
            if (ListBoxLog.FontSize == 16)
            {
                ListBoxLog.FontSize = 20;
                ComboBoxOptionenItem3.IsEnabled = false;
                gl_RectangleLogWidth = 118;
            }
            if (ListBoxLog.FontSize == 14)
            {
                ListBoxLog.FontSize = 16;
                gl_RectangleLogWidth = 94;
            }
            if (ListBoxLog.FontSize == 12)
            {
                ListBoxLog.FontSize = 14;
                gl_RectangleLogWidth = 83;
            }
            if (ListBoxLog.FontSize == 10)
            {
                ListBoxLog.FontSize = 12;
                gl_RectangleLogWidth = 71;
            }
            if (ListBoxLog.FontSize == 9)
            {
                ListBoxLog.FontSize = 10;
                gl_RectangleLogWidth = 60;
            }
            if (ListBoxLog.FontSize == 8)
            {
                ListBoxLog.FontSize = 9;
                gl_RectangleLogWidth = 55;
            }
        }
        // Here the checks run from the smallest size up for the same reason: 12 becomes 10 after
        // the checks for 9 and 10 have passed. At 8 the "smaller" entry is disabled.
        if (item_selected == "System.Windows.Controls.ComboBoxItem: Schrift kleiner")
        {
            ComboBoxOptionenItem2.IsEnabled = true;
            ComboBoxOptionenItem3.IsEnabled = true;
            if (ListBoxLog.FontSize == 9)
            {
                ListBoxLog.FontSize = 8;
                ComboBoxOptionenItem2.IsEnabled = false;
                gl_RectangleLogWidth = 49;
            }
            if (ListBoxLog.FontSize == 10)
            {
                ListBoxLog.FontSize = 9;
                gl_RectangleLogWidth = 55;
            }
            if (ListBoxLog.FontSize == 12)
            {
                ListBoxLog.FontSize = 10;
                gl_RectangleLogWidth = 60;
            }
            if (ListBoxLog.FontSize == 14)
            {
                ListBoxLog.FontSize = 12;
                gl_RectangleLogWidth = 71;
            }
            if (ListBoxLog.FontSize == 16)
            {
                ListBoxLog.FontSize = 14;
                gl_RectangleLogWidth = 83;
            }
            if (ListBoxLog.FontSize == 20)
            {
                ListBoxLog.FontSize = 16;
                gl_RectangleLogWidth = 94;
            }
        }
    }
}

private void put_in_clipboard(String text)
{
    for (int i = 0; i < 1; i++)
    {
        try
        {
            System.Windows.Clipboard.SetDataObject(text);
        }
        catch (Exception ex)
        {
            msg("Test");
            System.Threading.Thread.Sleep(10);
            continue;
        }
        break;
    }
}

private void LabelRefresh_MouseEnter(object sender, MouseEventArgs e)
{
    this.Cursor = System.Windows.Input.Cursors.Hand;
}

private void LabelRefresh_MouseLeave(object sender, MouseEventArgs e)
{
    this.Cursor = System.Windows.Input.Cursors.Arrow;
}

private void TextBoxFilter_KeyUp(object sender, KeyEventArgs e)
{
    if (e.Key == System.Windows.Input.Key.Return)
    {
        CheckBoxFiltern.IsChecked = true;
    }
}

private void ButtonHighlight_Click(object sender, RoutedEventArgs e)
{
    ListBoxLog.Focus();
}

/// <summary>
/// Writes the clipboard text to Clipboard&lt;time&gt;.txt in the DisplayTool temp folder and opens
/// it in a new instance of this program. The time is the long time string without colons, for
/// example "140509" for 14:05:09, so a file made in the same second replaces the earlier one.
/// </summary>
private void NewFromClipboard()
{
    String tim = DateTime.Now.ToLongTimeString();
    tim = tim.Replace(":", "");
    try
    {
        FileStream filestream = new FileStream(DisplayToolTempPath + "\\Clipboard" + tim + ".txt", FileMode.Create);
        StreamWriter streamwriter = new StreamWriter(filestream, System.Text.Encoding.Default);
        // When the clipboard holds no text, text is null and nothing is written, so an empty file
        // is opened.
        string text = System.Windows.Clipboard.GetData(System.Windows.DataFormats.Text) as string;
        streamwriter.Write(text);
        streamwriter.Close();
        filestream.Close();
    }
    catch (Exception ex)
    {
        System.Windows.MessageBox.Show(ex.Message);
    }
    // The first command-line argument is the path of the running program, so this starts another
    // instance of it.
    string strPath = System.Environment.GetCommandLineArgs()[0];
    try
    {
        ProcessStartInfo myProcessStartInfo = new ProcessStartInfo();
        myProcessStartInfo.CreateNoWindow = false;
        myProcessStartInfo.UseShellExecute = false;
        myProcessStartInfo.FileName = "\"" + strPath + "\"";
        myProcessStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
        myProcessStartInfo.Arguments = "\"" + DisplayToolTempPath + "\\Clipboard" + tim + ".txt\"";
        // "/m" is passed only when this window already shows lines of a real file.
        if ((ListBoxLog.Items.Count > 0) && (ComboBoxDateien.Text.ToLower() != "<keine datei ausgewählt>"))
        {
            myProcessStartInfo.Arguments = "/m \"" + DisplayToolTempPath + "\\Clipboard" + tim + ".txt\"";
        }
        Process.Start(myProcessStartInfo);
    }
    catch (Exception ex)
    {
        System.Windows.MessageBox.Show(ex.Message);
    }
}

/// <summary>
/// Double clicks on the scroll bar thumb or arrows, a column header or the scroll viewer background
/// are ignored. Anywhere else, the selected line opens in ShowLine.
/// </summary>
private void ListBoxLog_MouseDoubleClick(object sender, MouseButtonEventArgs e)
{
    String elementType = e.MouseDevice.DirectlyOver.GetType().ToString();
    if (elementType == "System.Windows.Controls.Primitives.Thumb")
    {
        return;
    }
    if (elementType == "System.Windows.Controls.Primitives.RepeatButton")
    {
        return;
    }
    if (elementType == "System.Windows.Controls.GridViewColumnHeader")
    {
        return;
    }
    if (elementType == "System.Windows.Controls.ScrollViewer")
    {
        return;
    }
    ShowLine();
}

/// <summary>
/// Opens a dialog with the first selected line's text, its line number and column 1. The dialog
/// result changes nothing here.
/// </summary>
private void ShowLine()
{
    // A double click on an empty part of the list, with no line selected, shows nothing.
    if (ListBoxLog.SelectedItems.Count == 0)
    {
        return;
    }
    ShowDlgBox ShowDlg = new ShowDlgBox();
    ShowDlg.TextBoxShow.Text = ListBoxLog.SelectedItems[0].ToString().Substring(10);
    ShowDlg.TextBoxRow.Text = ListBoxLog.SelectedItems[0].ToString().Substring(0, 10).Trim();
    ShowDlg.TextBoxColumn.Text = "1";
    ShowDlg.TextBoxShow.Focus();
    ShowDlg.ShowDialog();
    if (ShowDlg.DialogResult != null)
    {
        if (ShowDlg.DialogResult.Value == true)
        {
        }
    }
}

/// <summary>
/// After a left click in the list, the rectangle is placed again at once instead of at the next 200
/// ms tick. Clicks on a header, the scroll viewer or a text block are skipped.
/// </summary>
private void ListBoxLog_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
{
    String elementType = e.MouseDevice.DirectlyOver.GetType().ToString();
    if (elementType == "System.Windows.Controls.GridViewColumnHeader")
    {
        return;
    }
    if (elementType == "System.Windows.Controls.ScrollViewer")
    {
        return;
    }
    if (elementType == "System.Windows.Controls.TextBlock")
    {
        return;
    }
    RectanglePositionieren();
}

/// <summary>
/// Keeps RectangleLog over the number column. Its width is gl_RectangleLogWidth minus the
/// horizontal scroll offset, so it shrinks as the list scrolls right. Example: width 71 with offset
/// 30 gives 41, and offset 70 gives 1, which hides it. The ScrollViewer is taken from the list's
/// first visual child, which must be a Decorator; otherwise nothing changes.
/// </summary>
private void RectanglePositionieren()
{
    Decorator border = VisualTreeHelper.GetChild(ListBoxLog, 0) as Decorator;
    if (border != null)
    {
        ScrollViewer scroll = border.Child as ScrollViewer;
        if (scroll != null)
        {
            int horizontalOffset = (int)scroll.HorizontalOffset;
            if (scroll.ComputedHorizontalScrollBarVisibility == System.Windows.Visibility.Visible)
            {
                // With the horizontal bar shown, a bottom margin of 88 keeps the rectangle above
                // it.
                RectangleLog.Margin = new Thickness(RectangleLog.Margin.Left, RectangleLog.Margin.Top, RectangleLog.Margin.Right, 88);
                gl_HorizontalScrollBarVisible = true;
            }
            else
            {
                gl_HorizontalScrollBarVisible = false;
            }
            int rectangleWidth = gl_RectangleLogWidth - horizontalOffset;
            if (rectangleWidth > 1)
            {
                RectangleLog.Width = rectangleWidth;
                RectangleLog.Visibility = Visibility.Visible;
            }
            else
            {
                RectangleLog.Visibility = Visibility.Hidden;
            }
        }
    }
}

/// <summary>
/// Hides the rectangle when the press is within 161 pixels of the window's bottom, taking the
/// window height minus the Y position relative to the list. Example: a window 600 high and Y 450
/// give 150, which hides it. The next 200 ms tick shows it again through RectanglePositionieren.
/// </summary>
private void ListBoxLog_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
{
    String elementType = e.MouseDevice.DirectlyOver.GetType().ToString();
    if (elementType == "System.Windows.Controls.GridViewColumnHeader")
    {
        return;
    }
    if (elementType == "System.Windows.Controls.ScrollViewer")
    {
        return;
    }
    if (elementType == "System.Windows.Controls.TextBlock")
    {
        return;
    }
    try
    {
        var p = e.GetPosition(ListBoxLog);
        int windowHeight = (int)(this.Height);
        int mouseY = (int)p.Y;
        int distanceToBottom = windowHeight - mouseY;
        if (distanceToBottom < 161) // ohne Puffer = 131
        {
            RectangleLog.Visibility = Visibility.Hidden;
        }
    }
    catch (Exception ex)
    {
    }
}

private void SaveAs_Click(object sender, RoutedEventArgs e)
{
    SaveAs();
}

private void OpenWithEditor_Click(object sender, RoutedEventArgs e)
{
    OpenWithEditor();
}

private void ShowFileInExplorer_Click(object sender, RoutedEventArgs e)
{
    ShowFileInExplorer();
}

/// <summary>
/// Deferred like the other slow actions; AddClipboardToFile runs on the second 200 ms tick.
/// </summary>
private void AddClipboardToFile_Click(object sender, RoutedEventArgs e)
{
    ShowLabelClipboardPleaseWait("Datei wird erzeugt. Bitte warten...");
    gl_AddClipboardToFileNow = 2;
}

private void Help_Click(object sender, RoutedEventArgs e)
{
    String pt = Assembly.GetExecutingAssembly().Location;
    String pt1 = "";
    int pos = pt.LastIndexOf("\\");
    if (pos > -1)
    {
        pt1 = pt.Substring(0, pos);
    }
    System.Diagnostics.Process.Start("hh.exe", "mk:@MSITStore:" + pt1 + "\\DisplayTool.chm::/Funktionsweise.htm");
}

private void OpenLargeFile_Click(object sender, RoutedEventArgs e)
{
    OpenLargeFile();
}

private void NewFromClipboard_Click(object sender, RoutedEventArgs e)
{
    NewFromClipboard();
}

private void ImagePointsAuswahl_MouseEnter(object sender, MouseEventArgs e)
{
    this.Cursor = System.Windows.Input.Cursors.Hand;
}

private void ImagePointsAuswahl_MouseLeave(object sender, MouseEventArgs e)
{
    this.Cursor = System.Windows.Input.Cursors.Arrow;
}

/// <summary>
/// A left click opens the image's context menu placed at the image; without this handler, only a
/// right click opens it.
/// </summary>
private void ImagePointsAuswahl_MouseUp(object sender, MouseButtonEventArgs e)
{
    if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
    {
        System.Windows.Controls.Image SourceItem = sender as System.Windows.Controls.Image;
        ContextMenu menu = SourceItem.ContextMenu;
        menu.PlacementTarget = SourceItem;
        menu.IsOpen = true;
    }
}

/// <summary>
/// Opens the current file in Notepad, with the path quoted so that spaces survive. A start failure
/// is shown in a message box.
/// </summary>
private void OpenWithEditor()
{
    string strPath = datei;
    try
    {
        ProcessStartInfo myProcessStartInfo = new ProcessStartInfo();
        myProcessStartInfo.CreateNoWindow = false;
        myProcessStartInfo.UseShellExecute = false;
        myProcessStartInfo.FileName = "notepad.exe";
        myProcessStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
        myProcessStartInfo.Arguments = "\"" + strPath + "\"";
        Process.Start(myProcessStartInfo);
    }
    catch (Exception ex)
    {
        System.Windows.MessageBox.Show(ex.Message);
    }
}

/// <summary>
/// Builds a new file from the current file's full content, read with the chosen code page, followed
/// by the clipboard text, and opens it in a new instance. The new file is written with
/// Encoding.Default and named Clipboard&lt;time&gt;.txt, as in NewFromClipboard.
/// </summary>
private void AddClipboardToFile()
{
    String tim = DateTime.Now.ToLongTimeString();
    tim = tim.Replace(":", "");
    String text2 = "";
    try
    {
        // The current file is opened first, so that a missing one leaves no output stream open.
        FileStream filestream = new FileStream(datei, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        FileStream filestream1 = new FileStream(DisplayToolTempPath + "\\Clipboard" + tim + ".txt", FileMode.Create);
        StreamWriter streamwriter1 = new StreamWriter(filestream1, System.Text.Encoding.Default);
        string text = System.Windows.Clipboard.GetData(System.Windows.DataFormats.Text) as string;
        System.Text.Encoding encoder1 = System.Text.Encoding.GetEncoding(encoder1_wert); // Single Byte CP 850 & 1252
        StreamReader streamreader = new StreamReader(filestream, encoder1);
        text2 = streamreader.ReadToEnd();
        streamreader.Close();
        filestream.Close();
        streamwriter1.Write(text2);
        streamwriter1.Write(text);
        streamwriter1.Close();
        filestream1.Close();
    }
    catch (Exception ex)
    {
        System.Windows.MessageBox.Show(ex.Message);
    }
    // The instance is started even when writing above failed and a message was shown.
    string strPath = System.Environment.GetCommandLineArgs()[0];
    try
    {
        ProcessStartInfo myProcessStartInfo = new ProcessStartInfo();
        myProcessStartInfo.CreateNoWindow = false;
        myProcessStartInfo.UseShellExecute = false;
        myProcessStartInfo.FileName = "\"" + strPath + "\"";
        myProcessStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
        myProcessStartInfo.Arguments = "\"" + DisplayToolTempPath + "\\Clipboard" + tim + ".txt\"";
        if ((ListBoxLog.Items.Count > 0) && (ComboBoxDateien.Text.ToLower() != "<keine datei ausgewählt>"))
        {
            myProcessStartInfo.Arguments = "/m \"" + DisplayToolTempPath + "\\Clipboard" + tim + ".txt\"";
        }
        Process.Start(myProcessStartInfo);
    }
    catch (Exception ex)
    {
        System.Windows.MessageBox.Show(ex.Message);
    }
}

/// <summary>
/// Starts another instance with filename1 as its argument, so the caller must quote the path. "/m"
/// is prepended when this window shows lines of a real file, or when arguments1 is "/m".
/// </summary>
private void OpenWithDisplayTool(String filename1, String arguments1)
{
    string strPath = System.Environment.GetCommandLineArgs()[0];
    try
    {
        ProcessStartInfo myProcessStartInfo = new ProcessStartInfo();
        myProcessStartInfo.CreateNoWindow = false;
        myProcessStartInfo.UseShellExecute = false;
        myProcessStartInfo.FileName = "\"" + strPath + "\"";
        myProcessStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
        myProcessStartInfo.Arguments = filename1;
        if ((ListBoxLog.Items.Count > 0) && (ComboBoxDateien.Text.ToLower() != "<keine datei ausgewählt>"))
        {
            myProcessStartInfo.Arguments = "/m " + filename1;
        }
        if (arguments1 == "/m")
        {
            myProcessStartInfo.Arguments = "/m " + filename1;
        }
        Process.Start(myProcessStartInfo);
    }
    catch (Exception ex)
    {
        System.Windows.MessageBox.Show(ex.Message);
    }
}

/// <summary>
/// Asks for a target path, proposing the current file's name without its folder, and defers the
/// write to SaveNow on the 200 ms timer.
/// </summary>
private void SaveAs()
{
    String text1 = ComboBoxDateien.Text;
    String text = "";
    int pos = text1.LastIndexOf("\\");
    if (pos > 1)
    {
        text = text1.Substring(pos + 1);
    }
    Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
    dlg.FileName = text;
    Nullable<bool> result = dlg.ShowDialog();
    if (result == true)
    {
        ShowLabelClipboardPleaseWait("Datei wird gespeichert. Bitte warten...");
        gl_dlgFilename = dlg.FileName;
        gl_SaveNow = 2;
    }
}

/// <summary>
/// Writes the lines now in the list, without number prefixes, to the chosen path, so a filtered or
/// partial view saves only what is shown. The saved file then becomes the current file and enters
/// the history. gl_SourceIsSaveAs keeps the combo box update from running the selection handler,
/// and it is cleared again even when writing failed.
/// </summary>
private void SaveNow()
{
    String path = gl_dlgFilename;
    int totallines = ListBoxLog.Items.Count;
    int loopcounter = 0;
    try
    {
        FileStream filestream = new FileStream(path, FileMode.Create);
        StreamWriter streamwriter = new StreamWriter(filestream, System.Text.Encoding.Default);
        for (; loopcounter < totallines; loopcounter++)
        {
            streamwriter.WriteLine(ListBoxLog.Items[loopcounter].ToString().Substring(10));
        }
        streamwriter.Close();
        filestream.Close();
        gl_SourceIsSaveAs = true;
        datei = path;
        args[1] = path;
        AddFileNameToComboBoxDateien(path);
        ComboBoxDateien.Text = path;
        // Written at once, so that the saved path is kept in the history file.
        history_schreiben();
    }
    catch (Exception ex)
    {
        System.Windows.MessageBox.Show(ex.Message);
    }
    gl_SourceIsSaveAs = false;
}

/// <summary>
/// Shows the wait text, padded with five spaces on each side, about halfway down the list: half the
/// list height plus 20. Example: a list 400 pixels high places it 220 pixels from the top.
/// </summary>
private void ShowLabelClipboardPleaseWait(String text1)
{
    LabelClipboardPleaseWait.Content = "     " + text1 + "     ";
    int pos1 = 0;
    pos1 = (int)ListBoxLog.ActualHeight; //logheight
    pos1 = pos1 / 2;
    LabelClipboardPleaseWait.Margin = this.Margin = new Thickness(0, pos1 + 20, 0, 0);
    LabelClipboardPleaseWait.Visibility = Visibility.Visible;
}

private void HideLabelClipboardPleaseWait()
{
    LabelClipboardPleaseWait.Visibility = Visibility.Hidden;
}

/// <summary>
/// Builds the path for a derived file from the name in the combo box. "C:\logs\app.log" gives "app
/// - Neu.log" in the DisplayTool temp folder, and a name without an extension just gets " - Neu"
/// appended. The callers create the file with FileMode.Create, so each derived file replaces the
/// previous one from the same source.
/// </summary>
private String NewPath()
{
    String label_datei = "";
    String neuer_name = "";
    String name_ohne_endung = "";
    String endung = "";
    try {
        String help_datei = ComboBoxDateien.Text;
        int pos = help_datei.LastIndexOf("\\");
        if (pos > 0) {
            label_datei = help_datei.Substring(pos + 1);
            pos = label_datei.LastIndexOf(".");
            if (pos > 0) {
                name_ohne_endung = label_datei.Substring(0, pos);
                endung = label_datei.Substring(pos);
                neuer_name = name_ohne_endung + " - Neu" + endung;
            } else {
                neuer_name = label_datei + " - Neu";
            }
        }
    } catch (Exception ex) {
    }
    return DisplayToolTempPath + "\\" + neuer_name;
}

/// <summary>
/// Asks for a file and a line range, then shows only that range on the next read. The range fields
/// are set and the file becomes current; partial mode and the reset time then force a full read.
/// </summary>
private void OpenLargeFile()
{
    OpenLargeFileDlgBox OpenLargeFileDlg = new OpenLargeFileDlgBox();
    OpenLargeFileDlg.ShowDialog();
    if (OpenLargeFileDlg.DialogResult != null)
    {
        if (OpenLargeFileDlg.DialogResult.Value == true)
        {
            try
            {
                // int.Parse throws on non-numeric input. The catch then shows the message and
                // skips everything after it, so the file shown, partial mode and the combo box
                // stay as they were.
                gl_ReadOnlyPartBegin = int.Parse(OpenLargeFileDlg.TextBoxFrom.Text);
                gl_ReadOnlyPartEnd = int.Parse(OpenLargeFileDlg.TextBoxTo.Text);
                datei = OpenLargeFileDlg.TextBoxFile.Text;
                AddFileNameToComboBoxDateien(datei);
                // SelectionChanged_Routine copies the selected path into args[1] and sets
                // multiple_start, so later reads stay on this file.
                SelectionChanged_Routine();
                ComboBoxDateien.SelectedItem = OpenLargeFileDlg.TextBoxFile.Text;
                // Set after the routine; TextAnzeigen clears it again after the single partial
                // read.
                gl_ReadOnlyPartOfFile = true;
                fileCreatedTime_alt = "...";
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
    }
}

/// <summary>
/// Joins the files chosen in OpenFile into Neu&lt;time&gt;.txt in the order of the dialog's text,
/// then opens the result. The text is split at '\r', and only '\n' is removed before comparing, so
/// a name typed with extra spaces matches no file. Each listed name appends every chosen file of
/// exactly that name, so a name listed twice is appended twice. Example: "b.log\r\na.log\r\n"
/// appends b.log, then a.log.
/// </summary>
private void ConcatenateFilesNow()
{
    String timz = DateTime.Now.ToLongTimeString();
    timz = timz.Replace(":", "");
    String[] zeilendlgBox = gl_dlg1TextBoxFileNames.Split('\r');
    String dlg_label_file = "";
    foreach (String dlg_zeile1 in zeilendlgBox)
    {
        // Parts made only of white space, such as the one after the last line break, are skipped.
        if (dlg_zeile1.Trim().Length > 0)
        {
            foreach (String dlg_filename1 in gl_dlgFileNames)
            {
                int pos = dlg_filename1.LastIndexOf("\\");
                if (pos > 1)
                {
                    dlg_label_file = dlg_filename1.Substring(pos + 1);
                    String dlg_zeile2 = dlg_zeile1.Trim('\n');
                    if (dlg_label_file == dlg_zeile2)
                    {
                        String dlg_file_content = "";
                        try
                        {
                            // The source is opened first, so that a file that cannot be opened
                            // leaves no target stream open for the next append.
                            FileStream filestream1 = new FileStream(dlg_filename1, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                            // FileMode.Append creates the target on first use and adds to it
                            // afterwards. Each file is read with the chosen code page and written
                            // with Encoding.Default.
                            FileStream filestream = new FileStream(DisplayToolTempPath + "\\Neu" + timz + ".txt", FileMode.Append);
                            StreamWriter streamwriter = new StreamWriter(filestream, System.Text.Encoding.Default);
                            System.Text.Encoding encoder1 = System.Text.Encoding.GetEncoding(encoder1_wert); // Single Byte
                            StreamReader streamreader = new StreamReader(filestream1, encoder1);
                            dlg_file_content = streamreader.ReadToEnd();
                            streamreader.Close();
                            filestream1.Close();
                            streamwriter.Write(dlg_file_content);
                            streamwriter.Close();
                            filestream.Close();
                        }
                        catch (Exception ex)
                        {
                            System.Windows.MessageBox.Show(ex.Message);
                        }
                    }
                }
            }
        }
    }
    // The empty second argument makes "/m" depend only on whether this window shows a real file.
    OpenWithDisplayTool("\"" + DisplayToolTempPath + "\\Neu" + timz + ".txt\"", "");
    return;
}

public static String Replace(String str, String old, String @new, StringComparison comparison)
{
    try
    {
        @new = @new ?? "";
        if (string.IsNullOrEmpty(str) || string.IsNullOrEmpty(old) || old.Equals(@new, comparison))
            return str;
        int foundAt = 0;
        while ((foundAt = str.IndexOf(old, foundAt, StringComparison.CurrentCultureIgnoreCase)) != -1)
        {
            str = str.Remove(foundAt, old.Length).Insert(foundAt, @new);
            foundAt += @new.Length;    // Move past the end of the replaced word
        }
    }
    catch (Exception ex)
    {
    }
    return str;
}

private void NewFromCurrentView_Click(object sender, RoutedEventArgs e)
{
    NewFromCurrentView();
}

private void NewWithTrunkedLines_Click(object sender, RoutedEventArgs e)
{
    NewWithTrunkedLines();
}

private void NewWithExtendedLines_Click(object sender, RoutedEventArgs e)
{
    NewWithExtendedLines();
}

private void NewWithLessLines_Click(object sender, RoutedEventArgs e)
{
    NewWithLessLines();
}

private void NewWithReplacements_Click(object sender, RoutedEventArgs e)
{
    NewWithReplacements();
}

private void NewWithClipboardAppended_Click(object sender, RoutedEventArgs e)
{
    NewWithClipboardAppended();
}

/// <summary>
/// Writes the lines now in the list, without number prefixes, to the NewPath file and opens it with
/// "/m" in a new instance, so a filtered view becomes a file of its own.
/// </summary>
private void NewFromCurrentView()
{
    int anz_zeilen1 = ListBoxLog.Items.Count;
    int loopcounter = 0;
    String newPath = NewPath();
    try
    {
        FileStream filestream1 = new FileStream(newPath, FileMode.Create);
        StreamWriter streamwriter1 = new StreamWriter(filestream1, System.Text.Encoding.Default);
        for (; loopcounter < anz_zeilen1; loopcounter++)
        {
            streamwriter1.WriteLine(ListBoxLog.Items[loopcounter].ToString().Substring(10));
        }
        streamwriter1.Close();
        filestream1.Close();
    }
    catch (Exception ex)
    {
        System.Windows.MessageBox.Show(ex.Message);
    }
    string strPath = System.Environment.GetCommandLineArgs()[0];
    try
    {
        ProcessStartInfo myProcessStartInfo = new ProcessStartInfo();
        myProcessStartInfo.CreateNoWindow = false;
        myProcessStartInfo.UseShellExecute = false;
        myProcessStartInfo.FileName = "\"" + strPath + "\"";
        myProcessStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
        myProcessStartInfo.Arguments = "/m \"" + newPath + "\"";
        Process.Start(myProcessStartInfo);
    }
    catch (Exception ex)
    {
        System.Windows.MessageBox.Show(ex.Message);
    }
}

/// <summary>
/// Offers several ways to cut the shown lines, writes the result to the NewPath file and opens it
/// with "/m". The dialog's radio buttons pick the mode, and each branch below handles one of them
/// on the lines without their number prefix.
/// </summary>
private void NewWithTrunkedLines()
{
    int anz_zeilen1 = ListBoxLog.Items.Count;
    int loopcounter = 0;
    String newPath = NewPath();
    TrunkDlgBox TrunkDlg = new TrunkDlgBox();
    TrunkDlg.ComboBoxDelimiter.Items.Add("Enter");
    TrunkDlg.ComboBoxDelimiter.Items.Add(",");
    TrunkDlg.ComboBoxDelimiter.Items.Add(";");
    TrunkDlg.ComboBoxDelimiter.Items.Add("|");
    TrunkDlg.ComboBoxDelimiter.Items.Add("/");
    TrunkDlg.ComboBoxDelimiter.Items.Add("anderes");
    TrunkDlg.ComboBoxDelimiter.Items.Add("keins");
    TrunkDlg.ComboBoxDelimiter.Text = "Enter";
    TrunkDlg.ComboBoxSpaces.Items.Add("am Ende");
    TrunkDlg.ComboBoxSpaces.Items.Add("am Anfang");
    TrunkDlg.ComboBoxSpaces.Items.Add("Anfang und Ende");
    TrunkDlg.ComboBoxSpaces.Items.Add("alle");
    TrunkDlg.ComboBoxSpaces.Text = "am Ende";
    TrunkDlg.ComboBoxFromTo.Items.Add("ab");
    TrunkDlg.ComboBoxFromTo.Items.Add("bis zu");
    TrunkDlg.ComboBoxFromTo.Text = "ab";
    TrunkDlg.ComboBoxFromToColumn.Items.Add("nach");
    TrunkDlg.ComboBoxFromToColumn.Items.Add("vor");
    TrunkDlg.ComboBoxFromToColumn.Text = "nach";
    TrunkDlg.ShowDialog();
    if (TrunkDlg.DialogResult != null)
    {
        if (TrunkDlg.DialogResult.Value == true)
        {
            FileStream filestream1 = null;
            try
            {
                filestream1 = new FileStream(newPath, FileMode.Create);
                StreamWriter streamwriter1 = new StreamWriter(filestream1, System.Text.Encoding.Default);
                if (TrunkDlg.RadioButtonShortenFromTo.IsChecked == true)
                {
                    // "ab" cuts each line at the first match of the text, ignoring case, and the
                    // checkbox keeps the match itself. Example: "abc ERROR def" with "error" gives
                    // "abc ", or "abc ERROR" with the box checked. Lines without the text stay
                    // whole.
                    if (TrunkDlg.ComboBoxFromTo.Text == "ab")
                    {
                        String text = TrunkDlg.TextBoxShortenTo.Text.ToLower();
                        String text2 = "";
                        int pos3 = -1;
                        for (; loopcounter < anz_zeilen1; loopcounter++)
                        {
                            text2 = ListBoxLog.Items[loopcounter].ToString().Substring(10);
                            pos3 = text2.ToLower().IndexOf(text);
                            if (pos3 == -1)
                            {
                                streamwriter1.WriteLine(text2);
                            }
                            if (pos3 > -1)
                            {
                                if (TrunkDlg.CheckBoxShortenTo.IsChecked == true)
                                {
                                    streamwriter1.WriteLine(text2.Substring(0, pos3 + text.Length));
                                }
                                else
                                {
                                    streamwriter1.WriteLine(text2.Substring(0, pos3));
                                }
                            }
                        }
                    }
                    // "bis zu" removes everything up to the match instead: the same example gives
                    // " def", or "ERROR def" with the box checked.
                    if (TrunkDlg.ComboBoxFromTo.Text == "bis zu")
                    {
                        String text = TrunkDlg.TextBoxShortenTo.Text.ToLower();
                        String text2 = "";
                        int pos3 = -1;
                        for (; loopcounter < anz_zeilen1; loopcounter++)
                        {
                            text2 = ListBoxLog.Items[loopcounter].ToString().Substring(10);
                            pos3 = text2.ToLower().IndexOf(text);
                            if (pos3 == -1)
                            {
                                streamwriter1.WriteLine(text2);
                            }
                            if (pos3 > -1)
                            {
                                if (TrunkDlg.CheckBoxShortenTo.IsChecked == false)
                                {
                                    streamwriter1.WriteLine(text2.Substring(pos3 + text.Length));
                                }
                                else
                                {
                                    streamwriter1.WriteLine(text2.Substring(pos3));
                                }
                            }
                        }
                    }
                }
                if (TrunkDlg.RadioButtonShortenFromToNumber.IsChecked == true)
                {
                    // "nach" keeps the first N characters, and shorter lines stay whole. Example:
                    // N = 3 on "abcdef" gives "abc".
                    if (TrunkDlg.ComboBoxFromToColumn.Text == "nach")
                    {
                        String text = "";
                        // A non-numeric column throws here. The file is then left as far as it was
                        // written, and the new instance still opens it.
                        int spalte = int.Parse(TrunkDlg.TextBoxShortenFromToNumber.Text);
                        for (; loopcounter < anz_zeilen1; loopcounter++)
                        {
                            text = ListBoxLog.Items[loopcounter].ToString().Substring(10);
                            if (text.Length >= spalte)
                            {
                                streamwriter1.WriteLine(text.Substring(0, spalte));
                            }
                            else
                            {
                                streamwriter1.WriteLine(text);
                            }
                        }
                    }
                    // "vor" drops the first N - 1 characters, so each line starts at column N
                    // counted from 1. Example: N = 5 on "abcdefg" gives "efg". A line shorter than
                    // N - 1 becomes empty.
                    if (TrunkDlg.ComboBoxFromToColumn.Text == "vor")
                    {
                        String text = "";
                        int spalte = int.Parse(TrunkDlg.TextBoxShortenFromToNumber.Text) - 1;
                        for (; loopcounter < anz_zeilen1; loopcounter++)
                        {
                            text = ListBoxLog.Items[loopcounter].ToString().Substring(10);
                            if (text.Length >= spalte)
                            {
                                streamwriter1.WriteLine(text.Substring(spalte));
                            }
                            else
                            {
                                streamwriter1.WriteLine("");
                            }
                        }
                    }
                }
                // Collects each text between a start marker and the next end marker, matched
                // without regard to case, and writes each piece followed by the delimiter, with no
                // line breaks of its own. Example: "a[1]b[2]" with "[" and "]" and delimiter ","
                // gives "1,2,". "Enter" writes a line feed, "keins" writes nothing, and "anderes"
                // writes the typed text.
                if (TrunkDlg.RadioButtonBrackets.IsChecked == true)
                {
                    String text3 = TrunkDlg.TextBoxRemoveBracketFrom.Text.ToLower();
                    String text4 = TrunkDlg.TextBoxRemoveBracketTo.Text.ToLower();
                    String text = "";
                    String text2 = "";
                    String text5 = "";
                    String delim = "";
                    int pos3 = -1;
                    int pos4 = -1;
                    char entertaste = '\n';
                    delim = TrunkDlg.ComboBoxDelimiter.Text;
                    if (TrunkDlg.ComboBoxDelimiter.Text == "Enter")
                    {
                        delim = entertaste.ToString();
                    }
                    if (TrunkDlg.ComboBoxDelimiter.Text == "keins")
                    {
                        delim = "";
                    }
                    if (TrunkDlg.ComboBoxDelimiter.Text == "anderes")
                    {
                        delim = TrunkDlg.TextBoxOtherDelimiter.Text;
                    }
                    for (; loopcounter < anz_zeilen1; loopcounter++)
                    {
                        text = ListBoxLog.Items[loopcounter].ToString().Substring(10);
                        text2 = text;
                        // Each pass consumes one pair from the remaining text. A start marker
                        // without a following end marker, or no further start marker, ends the
                        // work on that line.
                        for (int innercounter = 0; innercounter < 999999; innercounter++)
                        {
                            pos3 = text2.ToLower().IndexOf(text3);
                            if (pos3 > -1)
                            {
                                text2 = text2.Substring(pos3 + text3.Length);
                                pos4 = text2.ToLower().IndexOf(text4);
                                if (pos4 > -1)
                                {
                                    text5 = text2.Substring(0, pos4);
                                    if (text2.Length > pos4)
                                    {
                                        text2 = text2.Substring(pos4 + text4.Length);
                                    }
                                    streamwriter1.Write(text5 + delim);
                                }
                                else
                                {
                                    break;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                // Removes spaces at the end, at the start, at both ends or everywhere. "alle"
                // removes only space characters, while the other three use Trim and also remove
                // other white space.
                if (TrunkDlg.RadioButtonTrim.IsChecked == true)
                {
                    String text = "";
                    String newtext = "";
                    for (; loopcounter < anz_zeilen1; loopcounter++)
                    {
                        text = ListBoxLog.Items[loopcounter].ToString().Substring(10);
                        if (TrunkDlg.ComboBoxSpaces.Text == "am Ende")
                        {
                            newtext = text.TrimEnd();
                        }
                        if (TrunkDlg.ComboBoxSpaces.Text == "am Anfang")
                        {
                            newtext = text.TrimStart();
                        }
                        if (TrunkDlg.ComboBoxSpaces.Text == "Anfang und Ende")
                        {
                            newtext = text.Trim();
                        }
                        if (TrunkDlg.ComboBoxSpaces.Text == "alle")
                        {
                            newtext = text.Replace(" ", "");
                        }
                        streamwriter1.WriteLine(newtext);
                    }
                }
                streamwriter1.Close();
                filestream1.Close();
            }
            catch (Exception ex)
            {
                // A wrong number throws after the file was opened, so it is closed here.
                if (filestream1 != null)
                {
                    filestream1.Close();
                }
                System.Windows.MessageBox.Show(ex.Message);
            }
            string strPath = System.Environment.GetCommandLineArgs()[0];
            try
            {
                ProcessStartInfo myProcessStartInfo = new ProcessStartInfo();
                myProcessStartInfo.CreateNoWindow = false;
                myProcessStartInfo.UseShellExecute = false;
                myProcessStartInfo.FileName = "\"" + strPath + "\"";
                myProcessStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                myProcessStartInfo.Arguments = "/m \"" + newPath + "\"";
                Process.Start(myProcessStartInfo);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
    }
}

/// <summary>
/// Fills a template once for each shown line: every "%old%" in the dialog's text, matched
/// case-sensitively, becomes the line. Example: "echo %old%;" and the line "x" give "echo x;". The
/// result goes to the NewPath file and is opened with "/m".
/// </summary>
private void NewWithExtendedLines()
{
    int anz_zeilen1 = ListBoxLog.Items.Count;
    int loopcounter = 0;
    String newPath = NewPath();
    ExtendDlgBox ExtendDlg = new ExtendDlgBox();
    ExtendDlg.ShowDialog();
    if (ExtendDlg.DialogResult != null)
    {
        if (ExtendDlg.DialogResult.Value == true)
        {
            try
            {
                FileStream filestream1 = new FileStream(newPath, FileMode.Create);
                StreamWriter streamwriter1 = new StreamWriter(filestream1, System.Text.Encoding.Default);
                String text = "";
                String text5 = "";
                for (; loopcounter < anz_zeilen1; loopcounter++)
                {
                    text = ListBoxLog.Items[loopcounter].ToString().Substring(10);
                    text5 = ExtendDlg.TextBoxInput.Text.Replace("%old%", text);
                    streamwriter1.WriteLine(text5);
                }
                streamwriter1.Close();
                filestream1.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
            string strPath = System.Environment.GetCommandLineArgs()[0];
            try
            {
                ProcessStartInfo myProcessStartInfo = new ProcessStartInfo();
                myProcessStartInfo.CreateNoWindow = false;
                myProcessStartInfo.UseShellExecute = false;
                myProcessStartInfo.FileName = "\"" + strPath + "\"";
                myProcessStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                myProcessStartInfo.Arguments = "/m \"" + newPath + "\"";
                Process.Start(myProcessStartInfo);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
    }
}

/// <summary>
/// Writes a reduced copy of the shown lines to the NewPath file and opens it with "/m". The modes
/// keep lines by words, keep or remove the first or last x lines, drop blank lines or drop repeated
/// lines.
/// </summary>
private void NewWithLessLines()
{
    int anz_zeilen1 = ListBoxLog.Items.Count;
    int loopcounter = 0;
    String newPath = NewPath();
    ReduceLinesDlgBox ReduceLinesDlg = new ReduceLinesDlgBox();
    ReduceLinesDlg.ComboBoxInclude.Items.Add("vorkommt");
    ReduceLinesDlg.ComboBoxInclude.Items.Add("nicht vorkommt");
    ReduceLinesDlg.ComboBoxInclude.Text = "vorkommt";
    ReduceLinesDlg.ComboBoxLast1.Items.Add("ersten");
    ReduceLinesDlg.ComboBoxLast1.Items.Add("letzten");
    ReduceLinesDlg.ComboBoxLast1.Text = "letzten";
    ReduceLinesDlg.ComboBoxLast2.Items.Add("behalten");
    ReduceLinesDlg.ComboBoxLast2.Items.Add("entfernen");
    ReduceLinesDlg.ComboBoxLast2.Text = "behalten";
    ReduceLinesDlg.TextBoxOr1.Focus();
    ReduceLinesDlg.ShowDialog();
    if (ReduceLinesDlg.DialogResult != null)
    {
        if (ReduceLinesDlg.DialogResult.Value == true)
        {
            FileStream filestream1 = null;
            try
            {
                filestream1 = new FileStream(newPath, FileMode.Create);
                StreamWriter streamwriter1 = new StreamWriter(filestream1, System.Text.Encoding.Default);

                // Nur Zeilen
                String text = "";
                Boolean trifftZu = false;
                if (ReduceLinesDlg.RadioButtonOnlyLines.IsChecked == true)
                {
                    // "Or" with "vorkommt" keeps a line that contains any non-empty word. With
                    // "nicht vorkommt" it keeps a line that lacks at least one non-empty word.
                    // Matching ignores case. Example: with the words "a" and "b", a line holding
                    // only "a" is kept in both cases.
                    if (ReduceLinesDlg.RadioButtonOr.IsChecked == true)
                    {
                        for (; loopcounter < anz_zeilen1; loopcounter++)
                        {
                            trifftZu = false;
                            text = ListBoxLog.Items[loopcounter].ToString().Substring(10);
                            if (ReduceLinesDlg.ComboBoxInclude.Text == "vorkommt")
                            {
                                if ((text.ToLower().Contains(ReduceLinesDlg.TextBoxOr1.Text.ToLower())) && (ReduceLinesDlg.TextBoxOr1.Text != ""))
                                {
                                    trifftZu = true;
                                }
                                if ((text.ToLower().Contains(ReduceLinesDlg.TextBoxOr2.Text.ToLower())) && (ReduceLinesDlg.TextBoxOr2.Text != ""))
                                {
                                    trifftZu = true;
                                }
                                if ((text.ToLower().Contains(ReduceLinesDlg.TextBoxOr3.Text.ToLower())) && (ReduceLinesDlg.TextBoxOr3.Text != ""))
                                {
                                    trifftZu = true;
                                }
                            }
                            else
                            {
                                trifftZu = false;
                                if ((ReduceLinesDlg.TextBoxOr1.Text != "") && (!text.ToLower().Contains(ReduceLinesDlg.TextBoxOr1.Text.ToLower())))
                                {
                                    trifftZu = true;
                                }
                                if ((ReduceLinesDlg.TextBoxOr2.Text != "") && (!text.ToLower().Contains(ReduceLinesDlg.TextBoxOr2.Text.ToLower())))
                                {
                                    trifftZu = true;
                                }
                                if ((ReduceLinesDlg.TextBoxOr3.Text != "") && (!text.ToLower().Contains(ReduceLinesDlg.TextBoxOr3.Text.ToLower())))
                                {
                                    trifftZu = true;
                                }
                            }
                            if (trifftZu)
                            {
                                streamwriter1.WriteLine(text);
                            }
                        }
                    }
                    // "And" with "vorkommt" keeps lines containing all three words, and an empty
                    // box counts as contained. With "nicht vorkommt" it keeps lines containing
                    // none of the non-empty words, so three empty boxes keep every line.
                    if (ReduceLinesDlg.RadioButtonAnd.IsChecked == true)
                    {
                        for (; loopcounter < anz_zeilen1; loopcounter++)
                        {
                            trifftZu = false;
                            text = ListBoxLog.Items[loopcounter].ToString().Substring(10);
                            if (ReduceLinesDlg.ComboBoxInclude.Text == "vorkommt")
                            {
                                if (
                                    (text.ToLower().Contains(ReduceLinesDlg.TextBoxAnd1.Text.ToLower())) &&
                                    (text.ToLower().Contains(ReduceLinesDlg.TextBoxAnd2.Text.ToLower())) &&
                                    (text.ToLower().Contains(ReduceLinesDlg.TextBoxAnd3.Text.ToLower()))
                                )
                                {
                                    trifftZu = true;
                                }
                            }
                            else
                            {
                                trifftZu = true;
                                if ((ReduceLinesDlg.TextBoxAnd1.Text != "") && (text.ToLower().Contains(ReduceLinesDlg.TextBoxAnd1.Text.ToLower())))
                                {
                                    trifftZu = false;
                                }
                                if ((ReduceLinesDlg.TextBoxAnd2.Text != "") && (text.ToLower().Contains(ReduceLinesDlg.TextBoxAnd2.Text.ToLower())))
                                {
                                    trifftZu = false;
                                }
                                if ((ReduceLinesDlg.TextBoxAnd3.Text != "") && (text.ToLower().Contains(ReduceLinesDlg.TextBoxAnd3.Text.ToLower())))
                                {
                                    trifftZu = false;
                                }
                            }
                            if (trifftZu)
                            {
                                streamwriter1.WriteLine(text);
                            }
                        }
                    }
                }

                // Letzte/Erste x
                if (ReduceLinesDlg.RadioButtonLast.IsChecked == true)
                {
                    int anzahl_x = 0;
                    // A non-numeric entry throws here. The catch below reports it and closes the
                    // file, which stays empty.
                    anzahl_x = int.Parse(ReduceLinesDlg.TextBoxLast.Text);
                    if (ReduceLinesDlg.ComboBoxLast1.Text == "ersten")
                    {
                        if (ReduceLinesDlg.ComboBoxLast2.Text == "behalten")
                        {
                            for (; loopcounter < anz_zeilen1; loopcounter++)
                            {
                                text = ListBoxLog.Items[loopcounter].ToString().Substring(10);
                                if (loopcounter < anzahl_x)
                                {
                                    streamwriter1.WriteLine(text);
                                }
                            }
                        }
                    }
                    if (ReduceLinesDlg.ComboBoxLast1.Text == "letzten")
                    {
                        if (ReduceLinesDlg.ComboBoxLast2.Text == "behalten")
                        {
                            for (; loopcounter < anz_zeilen1; loopcounter++)
                            {
                                text = ListBoxLog.Items[loopcounter].ToString().Substring(10);
                                if ((anz_zeilen1 - loopcounter) <= anzahl_x)
                                {
                                    streamwriter1.WriteLine(text);
                                }
                            }
                        }
                    }
                    if (ReduceLinesDlg.ComboBoxLast1.Text == "ersten")
                    {
                        if (ReduceLinesDlg.ComboBoxLast2.Text == "entfernen")
                        {
                            for (; loopcounter < anz_zeilen1; loopcounter++)
                            {
                                text = ListBoxLog.Items[loopcounter].ToString().Substring(10);
                                if (loopcounter >= anzahl_x)
                                {
                                    streamwriter1.WriteLine(text);
                                }
                            }
                        }
                    }
                    if (ReduceLinesDlg.ComboBoxLast1.Text == "letzten")
                    {
                        if (ReduceLinesDlg.ComboBoxLast2.Text == "entfernen")
                        {
                            for (; loopcounter < anz_zeilen1; loopcounter++)
                            {
                                text = ListBoxLog.Items[loopcounter].ToString().Substring(10);
                                if (loopcounter < (anz_zeilen1 - anzahl_x))
                                {
                                    streamwriter1.WriteLine(text);
                                }
                            }
                        }
                    }
                }

                // Leere Zeilen
                if (ReduceLinesDlg.RadioButtonBlankLines.IsChecked == true)
                {
                    // With the checkbox, lines made only of white space count as blank too;
                    // without it, only empty lines are dropped.
                    for (; loopcounter < anz_zeilen1; loopcounter++)
                    {
                        trifftZu = false;
                        text = ListBoxLog.Items[loopcounter].ToString().Substring(10);
                        if (ReduceLinesDlg.CheckBoxBlankLines.IsChecked == true)
                        {
                            if (text.Trim() != "")
                            {
                                trifftZu = true;
                            }
                        }
                        else
                        {
                            if (text != "")
                            {
                                trifftZu = true;
                            }
                        }
                        if (trifftZu)
                        {
                            streamwriter1.WriteLine(text);
                        }
                    }
                }

                // Duplikate löschen
                if (ReduceLinesDlg.RadioButtonDuplicates.IsChecked == true)
                {
                    // Keeps the first copy of each line. Pass i keeps entry i and rebuilds the
                    // entries after it without copies of it and without empty lines. Example: a,
                    // b, a, "", b becomes a, b. The work grows with the square of the line count.
                    int wr = 0;
                    int wr2 = 0;
                    String wr_text = "";
                    for (; loopcounter < anz_zeilen1; loopcounter++)
                    {
                        trifftZu = false;
                        helparray1[wr] = ListBoxLog.Items[loopcounter].ToString().Substring(10);
                        wr++;
                    }
                    for (int i = 0; i < loopcounter; i++)
                    {
                        if (i > wr)
                        {
                            break;
                        }
                        wr2 = 0;
                        wr_text = helparray1[i];
                        helparray2[i] = wr_text;
                        wr2 = i + 1;
                        for (int i2 = i + 1; i2 < wr; i2++)
                        {
                            if (wr_text != helparray1[i2])
                            {
                                if (helparray1[i2].Length > 0)
                                {
                                    helparray2[wr2] = helparray1[i2];
                                    wr2++;
                                }
                            }
                        }
                        for (int i3 = 0; i3 < wr2; i3++)
                        {
                            helparray1[i3] = helparray2[i3];
                        }
                        // A marker entry after the kept part stops the output loop below, so
                        // leftover entries from longer earlier passes are not written.
                        helparray1[wr2] = "<!EndOfThisDisplayToolArray>";
                        wr = wr2;
                    }
                    for (int i = 0; i < wr; i++)
                    {
                        if (helparray1[i] == "<!EndOfThisDisplayToolArray>")
                        {
                            break;
                        }
                        else
                        {
                            streamwriter1.WriteLine(helparray1[i]);
                        }
                    }
                }

                streamwriter1.Close();
                filestream1.Close();
            }
            catch (Exception ex)
            {
                // A wrong number throws after the file was opened, so it is closed here.
                if (filestream1 != null)
                {
                    filestream1.Close();
                }
                System.Windows.MessageBox.Show(ex.Message);
            }
            string strPath = System.Environment.GetCommandLineArgs()[0];
            try
            {
                ProcessStartInfo myProcessStartInfo = new ProcessStartInfo();
                myProcessStartInfo.CreateNoWindow = false;
                myProcessStartInfo.UseShellExecute = false;
                myProcessStartInfo.FileName = "\"" + strPath + "\"";
                myProcessStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                myProcessStartInfo.Arguments = "/m \"" + newPath + "\"";
                Process.Start(myProcessStartInfo);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
    }
}

/// <summary>
/// Replaces the search text in the shown lines, ignoring case, and writes all lines to the NewPath
/// file, which opens with "/m". With the "only every X" option, only every Xth line that contains
/// the text is changed, starting with the first. With X = 3, the 1st, 4th and 7th matching lines
/// change, each in all its occurrences. A non-numeric X keeps 1, so every matching line changes.
/// </summary>
private void NewWithReplacements()
{
    int anz_zeilen1 = ListBoxLog.Items.Count;
    int loopcounter = 0;
    String newPath = NewPath();
    ReplaceDlgBox ReplaceDlg = new ReplaceDlgBox();
    ReplaceDlg.ShowDialog();
    if (ReplaceDlg.DialogResult != null)
    {
        if (ReplaceDlg.DialogResult.Value == true)
        {
            try
            {
                FileStream filestream1 = new FileStream(newPath, FileMode.Create);
                StreamWriter streamwriter1 = new StreamWriter(filestream1, System.Text.Encoding.Default);
                String text = "";
                String text1 = "";
                int number1 = 1;
                int counter = 1;
                if (ReplaceDlg.CheckBoxOnlyXMatches.IsChecked == true)
                {
                    try
                    {
                        number1 = int.Parse(ReplaceDlg.TextBoxXMatches.Text);
                    }
                    catch(Exception e3)
                    {
                    }
                }
                counter = 0;
                for (; loopcounter < anz_zeilen1; loopcounter++)
                {
                    text = ListBoxLog.Items[loopcounter].ToString().Substring(10);
                    text1 = text;
                    if (text.ToLower().Contains(ReplaceDlg.TextBoxInput1.Text.ToLower()))
                    {
                        // counter holds how many matching lines are still to be skipped; at 0 the
                        // current match is replaced and the count starts again.
                        if (counter == 0)
                        {
                            text1 = Replace(text, ReplaceDlg.TextBoxInput1.Text, ReplaceDlg.TextBoxInput2.Text, StringComparison.CurrentCultureIgnoreCase);
                            counter = number1;
                        }
                        counter--;
                    }
                    // Every line is written, changed or not, so the line count stays the same.
                    streamwriter1.WriteLine(text1);
                }
                streamwriter1.Close();
                filestream1.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
            string strPath = System.Environment.GetCommandLineArgs()[0];
            try
            {
                ProcessStartInfo myProcessStartInfo = new ProcessStartInfo();
                myProcessStartInfo.CreateNoWindow = false;
                myProcessStartInfo.UseShellExecute = false;
                myProcessStartInfo.FileName = "\"" + strPath + "\"";
                myProcessStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                myProcessStartInfo.Arguments = "/m \"" + newPath + "\"";
                Process.Start(myProcessStartInfo);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
    }
}

/// <summary>
/// Same as AddClipboardToFile_Click, for the context menu.
/// </summary>
private void NewWithClipboardAppended()
{
    ShowLabelClipboardPleaseWait("Datei wird erzeugt. Bitte warten...");
    gl_AddClipboardToFileNow = 2;
}

/// <summary>
/// explorer.exe with "/select," opens the folder of the current file with that file selected.
/// </summary>
private void ShowFileInExplorer()
{
    ProcessStartInfo myProcessStartInfo = new ProcessStartInfo();
    myProcessStartInfo.FileName = "explorer.exe";
    myProcessStartInfo.CreateNoWindow = false;
    myProcessStartInfo.UseShellExecute = false;
    myProcessStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
    myProcessStartInfo.Arguments = " /select,\"" + datei + "\"";
    Process.Start(myProcessStartInfo);
}

} // end of class
} //end of namespace
