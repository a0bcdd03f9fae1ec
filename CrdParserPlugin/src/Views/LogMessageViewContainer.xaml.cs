/*
 * Builds one tab per parsed file, titled with its file name and holding a log message view for
 * that result.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace CrdParserPlugin.Views
{
    /// <summary>
    /// Interaction logic for LogMessageViewContainer.xaml
    /// </summary>
    public partial class LogMessageViewContainer : UserControl
    {
        public LogMessageViewContainer()
        {
            InitializeComponent();
        }

        public void Init(IEnumerable<CisacLib.EDI.CisacEDIParserResult> cisacEDIParserResults)
        {
            // Detaching the source and selection first drops the tabs from an earlier Init before
            // the new list is assigned.
            TabControl_Main.ItemsSource = null;
            TabControl_Main.SelectedItem = null;

            var list = new List<TabItem>();
            foreach (var r in cisacEDIParserResults)
            {
                var tabItem = new TabItem();
                tabItem.Header = r.FileName;
                var logMessageView = new CisacWPFComponents.MainViews.LogMessageView();
                logMessageView.Init(r);
                tabItem.Content = logMessageView;
                list.Add(tabItem);
            }

            // Assigned once, after every tab is built.
            TabControl_Main.ItemsSource = list;
        }
    }
}
