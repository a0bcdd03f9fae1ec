/*
 * Lists interested parties, ordered by full name, in a collapsible panel. Init replaces the list;
 * a double-click on a row raises IPISelected with that IPI record as a general EDI record.
 * Expanding the panel raises ExpanderOpened, and the host can collapse it again with
 * CloseExpander.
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
    /// The interested parties of the loaded files; a double-click selects one.
    /// </summary>
    public partial class IPIView : UserControl, IExpandable
    {
        public IPIView()
        {
            InitializeComponent();
        }

        public event EventHandler ExpanderOpened;

        public event EventHandler<EventArgs<CisacEDIRecordBase>> IPISelected;

        public void CloseExpander()
        {
            Expander_Main.IsExpanded = false;
        }

        internal void Init(IEnumerable<IPI_InterestedPartyInformation> parties)
        {
            // The sorted copy is taken once per Init, so the shown order does not follow later
            // changes to parties.
            ListView_Parties.ItemsSource = parties.OrderBy(x => x.FullName).ToList();
        }

        private void ListView_Parties_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicks with no selected row are ignored.
            if (ListView_Parties.SelectedItem is IPI_InterestedPartyInformation party)
                IPISelected?.Invoke(this, new EventArgs<CisacEDIRecordBase>(party));
        }

        private void Expander_Main_Expanded(object sender, RoutedEventArgs e)
        {
            ExpanderOpened?.Invoke(this, EventArgs.Empty);
        }
    }
}
