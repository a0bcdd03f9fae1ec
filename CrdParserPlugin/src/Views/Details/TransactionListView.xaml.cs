/*
 * Shows one parsed group as a caption and its list of transactions. Init fills both from the
 * group, Clear empties them, and each change of the selected row raises TransactionSelected with
 * that transaction.
 */
using CisacLib.EDI.Hierarchy;
using DevFsFunctions.Events;
using System;
using System.Windows.Controls;

namespace CrdParserPlugin.Views.Details
{
    /// <summary>
    /// The transactions of one group; choosing one raises TransactionSelected.
    /// </summary>
    public partial class TransactionListView : UserControl
    {
        public TransactionListView()
        {
            InitializeComponent();
        }

        public event EventHandler<EventArgs<TransactionBase>> TransactionSelected;

        internal void Init(Group group)
        {
            TextBlock_Group.Text = "Group " + group.Header.GroupID + ": " + group.TransactionType;
            // Binds the group's own collection rather than a copy.
            ListView_Transactions.ItemsSource = group.Transactions;
        }

        internal void Clear()
        {
            TextBlock_Group.Text = string.Empty;
            ListView_Transactions.ItemsSource = null;
        }

        private void ListView_Transactions_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // When Clear removes the source or the selection empties, SelectedItem is null and no
            // event is raised.
            if (ListView_Transactions.SelectedItem is TransactionBase transaction)
                TransactionSelected?.Invoke(this, new EventArgs<TransactionBase>(transaction));
        }
    }
}
