/*
 * Lists every record of one transaction as a record view. Init fills the panel and keeps the
 * transaction, and Clear empties both.
 */
using CisacLib.EDI.Hierarchy;
using CisacWPFComponents.Records;
using DevFsFunctions.Documentation;
using System.Windows.Controls;

namespace CrdParserPlugin.Views.Details
{
    /// <summary>
    /// Interaction logic for TransactionDetailView.xaml
    /// </summary>
    public partial class TransactionDetailView : UserControl
    {
        #region Members

        /// <summary>
        /// Set by Init and reset by Clear; nothing else in this class reads it.
        /// </summary>
        TransactionBase _transaction = null;

        #endregion Members

        public TransactionDetailView()
        {
            InitializeComponent();
        }

        public void Init(TransactionBase transaction, PropertyXMLDocumentation documentation)
        {
            _transaction = transaction;

            // Earlier record views are removed so that repeated Init calls replace the list rather
            // than append to it.
            StackPanel_Records.Children.Clear();
            foreach (var r in transaction.Records)
            {
                var recordView = new RecordView();
                recordView.Init(r, null, documentation);
                StackPanel_Records.Children.Add(recordView);
            }
        }

        internal void Clear()
        {
            _transaction = null;
            StackPanel_Records.Children.Clear();
        }
    }
}
