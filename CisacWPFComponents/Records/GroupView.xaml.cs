using CisacLib.EDI.Hierarchy;
using CisacLib.EDI.Records;
using DevFsFunctions.Documentation;
using DevFsFunctions.Events;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CisacWPFComponents.Records
{
    /// <summary>
    /// Interaction logic for GroupView.xaml
    /// </summary>
    public partial class GroupView : UserControl
    {
        #region Members

        private Group _group = null;

        #endregion Members

        public GroupView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised by the "Show transactions" button, with the group passed to Init.
        /// </summary>
        public event EventHandler<EventArgs<Group>> GroupSelected;

        /// <summary>
        /// Shows the group's transaction type and count and its header and trailer records. A
        /// missing trailer leaves the trailer view empty.
        /// </summary>
        public void Init(Group group, HashSet<string> filteredMessageIds, PropertyXMLDocumentation documentation)
        {
            _group = group;
            TextBlock_Summary.Text = "Group " + group.TransactionType + ": " + group.Transactions.Count
                                     + (group.Transactions.Count == 1 ? " transaction" : " transactions");
            RecordView_GroupHeader.Init(group.Header, filteredMessageIds, documentation);
            RecordView_GroupTrailer.Init(group.Trailer, filteredMessageIds, documentation);
        }

        /// <summary>
        /// Opens the record view showing item and closes the other.
        /// </summary>
        public void Navigate2Record(CisacEDIRecordBase item)
        {
            foreach (RecordView recordView in new[] { RecordView_GroupHeader, RecordView_GroupTrailer })
            {
                if (item != null && ReferenceEquals(recordView.Record, item)) recordView.ShowContent();
                else recordView.HideContent();
            }
        }

        public void Refresh(HashSet<string> filteredMessageIds)
        {
            RecordView_GroupHeader.Refresh(filteredMessageIds);
            RecordView_GroupTrailer.Refresh(filteredMessageIds);
        }

        private void Button_ShowTransactions_Click(object sender, RoutedEventArgs e)
        {
            if (_group != null)
                GroupSelected?.Invoke(this, new EventArgs<Group>(_group));
        }
    }
}
