/*
 * Shows one transaction as a header record view followed by one record view per contained record.
 * All of them are built by Init with the same property documentation.
 */
using CisacLib.EDI.Hierarchy;
using CisacWPFComponents.Records;
using DevFsFunctions.Documentation;
using System.Windows.Controls;

namespace CrdParserPlugin.Views.Details
{
    /// <summary>
    /// Interaction logic for MWNView.xaml
    /// </summary>
    public partial class MWNView : UserControl
    {
        public MWNView()
        {
            InitializeComponent();
        }

        internal void Init(TransactionBase transaction, PropertyXMLDocumentation documentation)
        {
            RecordView_TransactionHeader.Init(transaction.HeaderRecordBase, null, documentation);

            // Clearing first lets Init be called again for another transaction without the earlier
            // record views piling up in the panel.
            StackPanel_MWNRecords.Children.Clear();
            foreach (var r in transaction.Records)
            {
                var recordView = new RecordView();
                recordView.Init(r, null, documentation);
                StackPanel_MWNRecords.Children.Add(recordView);
            }
        }
    }
}
