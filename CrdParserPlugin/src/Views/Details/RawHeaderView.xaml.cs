/*
 * Shows a parsed transmission as header and trailer record views plus one group view per group. It
 * passes group selection, record navigation and message-id filtering down to those children. Init
 * must run before Navigate2Record or Refresh, because both walk the views Init creates.
 */
using CisacLib.EDI;
using CisacLib.EDI.Hierarchy;
using CisacLib.EDI.Records;
using CisacWPFComponents.MainViews;
using CisacWPFComponents.Records;
using DevFsFunctions.Documentation;
using DevFsFunctions.Events;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CrdParserPlugin.Views.Details
{
    /// <summary>
    /// Interaction logic for RawHeaderView.xaml
    /// </summary>
    public partial class RawHeaderView : UserControl
    {
        public RawHeaderView()
        {
            InitializeComponent();
        }

        public event EventHandler<EventArgs<Group>> GroupSelected;

        public void Init(CisacEDIParserResult cisacEDIParserResult, PropertyXMLDocumentation documentation)
        {
            // A null result leaves the view as it was, including any groups from an earlier call.
            if (cisacEDIParserResult == null) return;
            RecordView_TransmissionHeader.Init(cisacEDIParserResult.Hierarchy.Header, null, documentation);
            RecordView_TransmissionTrailer.Init(cisacEDIParserResult.Hierarchy.Trailer, null, documentation);

            StackPanel_Groups.Children.Clear();
            foreach (var g in cisacEDIParserResult.Hierarchy.Groups)
            {
                var groupView = new GroupView();
                groupView.GroupSelected += GroupSelectedHandler;
                groupView.Init(g, null, documentation);
                groupView.Margin = new Thickness(0, 10, 0, 10);
                StackPanel_Groups.Children.Add(groupView);
            }
        }

        private void GroupSelectedHandler(object sender, EventArgs<Group> e)
        {
            // Re-raised with the original sender, so listeners see which group view made the
            // selection.
            GroupSelected?.Invoke(sender, e);
        }

        internal void Navigate2Record(CisacEDIRecordBase item)
        {
            // A header match expands only the header and leaves the trailer and groups as they
            // are. Otherwise the header collapses and the trailer is checked. Only if that also
            // misses is every group asked to navigate.
            if (RecordView_TransmissionHeader.Record.Equals(item)) RecordView_TransmissionHeader.ShowContent();
            else
            {
                RecordView_TransmissionHeader.HideContent();
                if (RecordView_TransmissionTrailer.Record.Equals(item)) RecordView_TransmissionTrailer.ShowContent();
                else
                {
                    RecordView_TransmissionTrailer.HideContent();

                    // The cast relies on the panel holding only GroupView children, which is all
                    // Init adds.
                    foreach (GroupView child in StackPanel_Groups.Children)
                    {
                        child.Navigate2Record(item);
                    }
                }
            }
        }

        internal void Refresh(HashSet<string> filteredMessageIds)
        {
            RecordView_TransmissionHeader.Refresh(filteredMessageIds);
            RecordView_TransmissionTrailer.Refresh(filteredMessageIds);

            foreach (GroupView child in StackPanel_Groups.Children)
            {
                child.Refresh(filteredMessageIds);
            }
        }
    }
}
