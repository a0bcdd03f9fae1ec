/*
 * WPF host control for the importer. It opens on an intro view and raises FilesSelected with the
 * files picked in an open dialog. Once Init receives the parse results, it fills the header
 * summary tiles and passes the same results to four views that are built once. Clicking a header
 * tile swaps one of those views into ContentControl_Main. The menu, about and busy overlays are
 * Borders shown or hidden through Visibility. Loading the control calls Controller.Instance.Start,
 * and dispatcher shutdown calls End.
 */
using CisacLib.EDI;
using CrdParserPlugin.Views;
using DevFsFunctions.Documentation;
using DevFsFunctions.Events;
using DevFsFunctions.Extensions;
using DevFsFunctions.WPF;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace CrdParserPlugin
{
    public partial class CrdImportUI : UserControl
    {
        /// <summary>
        /// These views are created once and reused. Switching tiles keeps their state, and each
        /// Init call re-initialises all of them.
        /// </summary>
        private LogMessageViewContainer _logView;
        private CrdDataView _crdDataView;
        private RawDataViewContainer _rawDataView;
        private ExportView _exportView;

        /// <summary>
        /// Carries every path chosen in the multi-select dialog, and is raised only when the dialog
        /// returns true.
        /// </summary>
        public event EventHandler<EventArgs<IEnumerable<string>>> FilesSelected;
        public event EventHandler ReloadFile;

        public CrdImportUI()
        {
            InitializeComponent();
            TextBox_Version.Text = "v" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() +
                " [alpha]";
            // The header stays hidden until Init runs, so the data tiles cannot be clicked before
            // any file is parsed.
            Grid_Header.Visibility = Visibility.Collapsed;

            _logView = new LogMessageViewContainer();
            _crdDataView = new CrdDataView();
            _rawDataView = new RawDataViewContainer();
            _exportView = new ExportView();

            var introView = new IntroView();
            introView.LoadFile += IntroView_LoadFileHandler;
            ContentControl_Main.Content = introView;

            MainMenuView_Object.Close += MainMenuViewCloseHandler;
            MainMenuView_Object.MenuLoadCrd += MainMenuViewMenuLoadCrdHandler;
            MainMenuView_Object.MenuAbout += MainMenuViewMenuAboutHandler;
            MainMenuView_Object.MenuFeedback += MainMenuViewMenuFeedbackHandler;

            AboutWindow_Object.Close += AboutWindowCloseHandler;

            // Ending the controller is tied to dispatcher shutdown, so it runs when the
            // application's dispatcher stops, not when this control unloads.
            this.Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
        }
        private void AboutWindowCloseHandler(object sender, EventArgs e)
        {
            Border_AboutDisplay.Visibility = Visibility.Collapsed;
        }

        private void MainMenuViewMenuFeedbackHandler(object sender, EventArgs e)
        {
            Controller.Instance.ShowFeedbackWindow();
        }

        private void MainMenuViewMenuAboutHandler(object sender, EventArgs e)
        {
            Border_AboutDisplay.Visibility = Visibility.Visible;
        }

        private void MainMenuViewMenuLoadCrdHandler(object sender, EventArgs e)
        {
            LoadNewCrdFile();
        }

        private void MainMenuViewCloseHandler(object sender, EventArgs e)
        {
            Border_MenuDisplay.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Adds up errors, warnings and transactions over all results. A result with a null
        /// Hierarchy counts as zero transactions. The method sets control properties, so it must
        /// run on the UI thread.
        /// </summary>
        internal void Init(IEnumerable<CisacEDIParserResult> cisacEDIParserResults, DevFsFunctions.Logging.Log log)
        {
            var filenames = string.Empty;
            var totalErrors = 0;
            var totalWarnings = 0;
            var totalTransactions = 0;

            // Gather some data
            foreach (var item in cisacEDIParserResults)
            {
                filenames += item.FileName + Environment.NewLine;
                totalErrors += item.Log.CountByType(DevFsFunctions.Logging.EnumLogLevel.Error);
                totalWarnings += item.Log.CountByType(DevFsFunctions.Logging.EnumLogLevel.Warning);
                totalTransactions += item.Hierarchy?.TotalTransactionCount ?? 0;
            }
            // Count() enumerates the sequence again. One result gives "1 file loaded." and three
            // give "3 files loaded."
            TextBlock_StatusMain.Text = cisacEDIParserResults.Count().ToString() + " file" +
                (cisacEDIParserResults.Count() != 1 ? "s" : "") + " loaded.";
            // Every file name is followed by a newline, and Shorten is passed that newline's
            // length.
            TextBlock_StatusMain_Tooltip.Text = filenames.Shorten(Environment.NewLine.Length);

            // Only the first result's Version is used, taking its characters at index 1 and 2. If
            // there is no result, both operands are null, which concatenate as empty strings,
            // giving "CRD v.".
            TextBlock_StatusSub.Text = "CRD v" + cisacEDIParserResults.ElementAtOrDefault(0)?.Version.SaveSubString(1, 1) + 
                "." + cisacEDIParserResults.ElementAtOrDefault(0)?.Version.SaveSubString(2, 1);

            Grid_Header.Visibility = Visibility.Visible;

            // Import Log should display number of messages
            TextBlock_ViewImportLog_Details.Text = totalErrors.ToString() + " errors, " + totalWarnings.ToString() + " warnings";


            // Raw data
            TextBlock_ViewRawData_Details.Text = totalTransactions + " transactions";

            // CRD-Data
            TextBlock_ViewCrdData_Details.Text = totalTransactions + " transactions";

            // Export
            TextBlock_ExportCrd_Details.Text = "Export CRD-Data in various formats";

            // Create documentation
            var assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(x => x.GetName().Name.Equals("CrdParser"));
            // FirstOrDefault gives null when no assembly named "CrdParser" is loaded, and that
            // null is passed on as is.
            var doc = PropertyXMLDocumentation.Create(assembly, log);

            // All four views get the same result sequence, and the export view also gets the log.
            _crdDataView.Init(cisacEDIParserResults);
            _rawDataView.Init(cisacEDIParserResults, doc);
            _exportView.Init(cisacEDIParserResults, log);
            _logView.Init(cisacEDIParserResults);
        }

        /// <summary>
        /// Shows the busy overlay and its text only; the percentage is not clamped. For example,
        /// ("Parsing", 40) displays "Parsing" and "40%". Call HideProgress to remove the overlay.
        /// </summary>
        public void ShowProgress(string message, int progressPercentage)
        {
            Border_BusyIndicator.Visibility = Visibility.Visible;
            TextBlock_BusyText.Text = message;
            TextBlock_BusyPercent.Text = progressPercentage.ToString() + "%";
        }

        public void HideProgress()
        {
            Border_BusyIndicator.Visibility = Visibility.Collapsed;
        }

        #region Events

        #region Command Buttons

        private void Button_ShowMenu_Click(object sender, RoutedEventArgs e)
        {
            Border_MenuDisplay.Visibility = Visibility.Visible;
        }

        private void Border_Reload_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void Border_ViewImportLog_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DisplayImportLog();
        }

        private void Border_ViewCrdData_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DisplayCrdData();
        }

        private void Border_RawData_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DisplayRawData();
        }

        private void Border_Export_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DisplayExport();
        }
        #endregion

        private void Button_Filter_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Hides whichever overlay Border was clicked. VisibilityProperty is the inherited
        /// UIElement dependency property.
        /// </summary>
        private void Border_Overlay_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            (sender as Border)?.SetValue(UserControl.VisibilityProperty, Visibility.Collapsed);
        }

        #endregion
        #region IntroView
        private void IntroView_LoadFileHandler(object sender, EventArgs e)
        {
            LoadNewCrdFile();
        }

        private void LoadNewCrdFile()
        {
            // The .022 filter is listed first, so it is selected by default. Cancelling the dialog
            // raises nothing.
            var dialog = new OpenFileDialog();
            dialog.Filter = "CRD v2.2 Files (*.022)|*.022|All files (*.*)|*.*";
            dialog.Multiselect = true;
            if (dialog.ShowDialog() == true) FilesSelected?.Invoke(this, new EventArgs<IEnumerable<string>>(dialog.FileNames));
        }
        #endregion

        /// <summary>
        /// Walks every Border below Grid_Header. It paints the active one light grey (230, 230,
        /// 230) and every other Border white, nested ones included.
        /// </summary>
        private void DisplayActiveHeader(Border activeHeader)
        {
            foreach (var item in Grid_Header.FindVisualChildren<Border>())
            {
                if (item.Equals(activeHeader))
                {
                    item.SetValue(UserControl.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 230, 230, 230)));
                }
                else
                {
                    item.SetValue(UserControl.BackgroundProperty, new SolidColorBrush(Colors.White));
                }
            }
        }

        private void DisplayImportLog()
        {
            DisplayActiveHeader(Border_ViewImportLog);
            ContentControl_Main.Content = _logView;
        }

        public void DisplayCrdData()
        {
            DisplayActiveHeader(Border_ViewCrdData);
            ContentControl_Main.Content = _crdDataView;
        }

        private void DisplayRawData()
        {
            DisplayActiveHeader(Border_RawData);
            ContentControl_Main.Content = _rawDataView;
        }

        private void DisplayExport()
        {
            DisplayActiveHeader(Border_Export);
            ContentControl_Main.Content = _exportView;
        }

        private void IgnoreMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // WPF can raise Loaded more than once if the control is added to the visual tree
            // again, and Start runs each time.
            Controller.Instance.Start();
        }
        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            Controller.Instance.End();
        }
    }
}
