/*
 * Lists the works passed to Init, sorted by original work title, and shows the records of the
 * selected work in a details view below the list. Init loads the property documentation and must
 * run before any selection, because the details view receives that documentation. A double-click
 * raises MWNSelected with the work's MWN header record, and opening the expander raises
 * ExpanderOpened.
 */
using CisacLib.EDI.Records;
using CrdParser.Model.Hierarchy;
using DevFsFunctions.Documentation;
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
    /// The works of the loaded files. Choosing one shows its records below the list; a
    /// double-click selects it.
    /// </summary>
    public partial class MWNView : UserControl, IExpandable
    {
        /// <summary>
        /// Set by Init and handed to the details view at each selection.
        /// </summary>
        private PropertyXMLDocumentation _documentation;

        public MWNView()
        {
            InitializeComponent();
        }

        public event EventHandler ExpanderOpened;

        /// <summary>
        /// Carries the MWN header record of the chosen work.
        /// </summary>
        public event EventHandler<EventArgs<CisacEDIRecordBase>> MWNSelected;

        public void CloseExpander()
        {
            Expander_Main.IsExpanded = false;
        }

        internal void Init(IEnumerable<Transaction_MWN> works)
        {
            _documentation = PropertyXMLDocumentation.Create(typeof(Transaction_MWN).Assembly, Controller.Instance.Log);
            MWNView_Details.Visibility = Visibility.Collapsed;
            // The sorted works are materialized once; the details stay hidden until a work is
            // selected.
            ListView_Works.ItemsSource = works.OrderBy(x => x.MWN_MusicalWorkNotification.OriginalWorkTitle).ToList();
        }

        private void ListView_Works_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection fails this test, so the details of the previous work stay
            // visible.
            if (ListView_Works.SelectedItem is Transaction_MWN work)
            {
                MWNView_Details.Init(work, _documentation);
                MWNView_Details.Visibility = Visibility.Visible;
            }
        }

        private void ListView_Works_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only the MWN header record is sent, not the whole transaction.
            if (ListView_Works.SelectedItem is Transaction_MWN work)
                MWNSelected?.Invoke(this, new EventArgs<CisacEDIRecordBase>(work.MWN_MusicalWorkNotification));
        }

        private void Expander_Main_Expanded(object sender, RoutedEventArgs e)
        {
            ExpanderOpened?.Invoke(this, EventArgs.Empty);
        }
    }
}
