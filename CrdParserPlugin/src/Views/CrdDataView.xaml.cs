/*
 * Shows parsed CRD results as expandable SDN, IPI, ESI and MWN sections alongside an amount list.
 * Init collects IPI and ESI records from each file's SDN transaction and MWN transactions from
 * each file's MWN group. It removes duplicates with HashSets and passes each set to its section
 * view. Opening one expander closes the others. Selecting an IPI, ESI or MWN entry filters the
 * amount list and switches to the details tab.
 */
using CisacLib.EDI;
using CisacLib.EDI.Records;
using CrdParser.Model.Hierarchy;
using CrdParser.Model.Records;
using CrdParserPlugin.Views.Data;
using DevFsFunctions.WPF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CrdParserPlugin.Views
{
    /// <summary>
    /// Interaction logic for CrdDataView.xaml
    /// </summary>
    public partial class CrdDataView : UserControl
    {
        private IEnumerable<CisacEDIParserResult> _cisacEDIParserResult = null;

        public CrdDataView()
        {
            InitializeComponent();
            SDNView_Object.ExpanderOpened += ExpanderOpenedHandler;
            IPIView_Object.ExpanderOpened += ExpanderOpenedHandler;
            ESIView_Object.ExpanderOpened += ExpanderOpenedHandler;
            MWNView_Object.ExpanderOpened += ExpanderOpenedHandler;

            IPIView_Object.IPISelected += ElementSelectedHandler;
            ESIView_Object.ESISelected += ElementSelectedHandler;
            MWNView_Object.MWNSelected += ElementSelectedHandler;

            AmountListView_Object.CloseMe += AmountListViewClosingHandler;
        }

        private void AmountListViewClosingHandler(object sender, EventArgs e)
        {
            AmountListView_Object.Visibility = Visibility.Collapsed;
        }

        private void ElementSelectedHandler(object sender, DevFsFunctions.Events.EventArgs<CisacEDIRecordBase> e)
        {
            AmountListView_Object.LoadFilter(e.theArgument);
            TabControl_Main.SelectTab("TabItem_Details");
        }

        private void ExpanderOpenedHandler(object sender, EventArgs e)
        {
            // Each child of StackPanel_Main is cast to IExpandable, so a child that does not
            // implement it throws InvalidCastException.
            foreach (IExpandable item in StackPanel_Main.Children)
            {
                // This is a reference comparison, so only the expander that raised the event stays
                // open.
                if (item != sender) item.CloseExpander();
            }
        }

        internal void Init(IEnumerable<CisacEDIParserResult> cisacEDIParserResults)
        {
            // Filters are cleared first, so a selection from an earlier load does not carry over
            // to the new data.
            AmountListView_Object.ClearFilters();
            _cisacEDIParserResult = cisacEDIParserResults;
            SDNView_Object.Init(cisacEDIParserResults);

            // The HashSets drop records that the record types consider equal, so a record seen in
            // several files is listed once.
            HashSet<IPI_InterestedPartyInformation> ipis = new HashSet<IPI_InterestedPartyInformation>();
            HashSet<ESI_ExploitationSourceInformation> esis = new HashSet<ESI_ExploitationSourceInformation>();
            HashSet<Transaction_MWN> mwns = new HashSet<Transaction_MWN>();

            foreach (var cisacEDIParserResult in cisacEDIParserResults)
            {
                // Only the first SDN group in a file is used. A null Hierarchy makes the whole
                // expression null, and the file is skipped.
                var sdnGroup = cisacEDIParserResult.Hierarchy?.Groups.Where(x => x.TransactionType.Equals("SDN")).FirstOrDefault();
                // IPIs and ESIs are taken only when the SDN group holds exactly one transaction.
                // Zero or several transactions contribute nothing.
                if (sdnGroup != null) if (sdnGroup.Transactions.Count == 1)
                    {
                        if (sdnGroup.Transactions[0] is Transaction_SDN transactionSDN)
                        {
                            // IPIs
                            ipis.UnionWith(transactionSDN.InterestedPartyInformations);

                            // ESIs
                            esis.UnionWith(transactionSDN.ExploitationSourceInformations);
                        }
                    }

                // Only the first MWN group is read. The type pattern below skips any transaction
                // in it that is not a Transaction_MWN.
                var mwnGroup = cisacEDIParserResult.Hierarchy?.Groups.Where(x => x.TransactionType.Equals("MWN")).FirstOrDefault();
                if (mwnGroup != null)
                {
                    foreach (var item in mwnGroup.Transactions)
                    {
                        if (item is Transaction_MWN mwnTransaction) mwns.Add(mwnTransaction);
                    }
                }
            }

            IPIView_Object.Init(ipis);
            ESIView_Object.Init(esis);
            MWNView_Object.Init(mwns);
            AmountListView_Object.Init(cisacEDIParserResults);

            // Open first view
            SDNView_Object.Expander_Main.IsExpanded = true;
        }
    }
}
