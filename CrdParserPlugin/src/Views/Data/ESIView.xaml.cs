/*
 * Lists exploitation sources, sorted by name, in a collapsible panel and passes user actions
 * upward. Init replaces the list. A double-click raises ESISelected with the chosen ESI record as
 * a general EDI record. Opening the expander raises ExpanderOpened, so a host can close other
 * panels through CloseExpander.
 */
using CisacLib.EDI.Records;
using CrdParser.Model.Records;
using DevFsFunctions.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CrdParserPlugin.Views.Data
{
    /// <summary>
    /// The exploitation sources of the loaded files; a double-click selects one.
    /// </summary>
    public partial class ESIView : UserControl, IExpandable
    {
        public ESIView()
        {
            InitializeComponent();
        }

        public event EventHandler ExpanderOpened;

        public event EventHandler<EventArgs<CisacEDIRecordBase>> ESISelected;

        public void CloseExpander()
        {
            Expander_Main.IsExpanded = false;
        }

        internal void Init(IEnumerable<ESI_ExploitationSourceInformation> sources)
        {
            // ToList fixes the sorted list once, so later changes to the passed sequence show only
            // after another Init.
            ListView_Sources.ItemsSource = sources.OrderBy(x => x.ExploitationSourceName).ToList();
        }

        private void ListView_Sources_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click with no row selected raises nothing.
            if (ListView_Sources.SelectedItem is ESI_ExploitationSourceInformation source)
                ESISelected?.Invoke(this, new EventArgs<CisacEDIRecordBase>(source));
        }

        private void Expander_Main_Expanded(object sender, RoutedEventArgs e)
        {
            ExpanderOpened?.Invoke(this, EventArgs.Empty);
        }
    }
}
