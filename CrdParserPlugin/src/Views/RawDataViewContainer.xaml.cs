/*
 * Builds one tab per parsed file, titled with its file name and holding a raw data view
 * initialised with that result and the shared documentation.
 */
using CisacLib.EDI;
using DevFsFunctions.Documentation;
using System.Collections.Generic;
using System.Windows.Controls;

namespace CrdParserPlugin.Views
{
    /// <summary>
    /// Interaction logic for RawDataViewContainer.xaml
    /// </summary>
    public partial class RawDataViewContainer : UserControl
    {
        public RawDataViewContainer()
        {
            InitializeComponent();
        }

        public void Init(IEnumerable<CisacEDIParserResult> cisacEDIParserResults, PropertyXMLDocumentation documentation)
        {
            // Unlike the log container, this does not reset the selected item; it only detaches
            // the old tab list before building the new one.
            TabControl_Main.ItemsSource = null;
            var list = new List<TabItem>();
            foreach (var r in cisacEDIParserResults)
            {
                var tabItem = new TabItem();
                tabItem.Header = r.FileName;
                var rawDataView = new RawDataView();
                rawDataView.Init(r, documentation);
                tabItem.Content = rawDataView;
                list.Add(tabItem);
            }
            TabControl_Main.ItemsSource = list;
        }
    }
}
