using CisacLib.EDI.Records;
using DevFsFunctions.Documentation;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CisacWPFComponents.Records
{
    /// <summary>
    /// Interaction logic for RecordView.xaml
    /// </summary>
    public partial class RecordView : UserControl
    {
        #region Members

        private static readonly CisacEDIRecordAttributeCache _attributeCache = new CisacEDIRecordAttributeCache();

        #endregion Members

        public RecordView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The record passed to the last Init; null before Init or when Init got no record.
        /// </summary>
        public CisacEDIRecordBase Record { get; private set; }

        /// <summary>
        /// Shows the record's fields in position order, each with its documentation summary as
        /// tooltip, and its validation messages except those whose type id is in
        /// filteredMessageIds (null shows all). A null record leaves the view empty and collapsed.
        /// </summary>
        public void Init(CisacEDIRecordBase record, HashSet<string> filteredMessageIds, PropertyXMLDocumentation documentation)
        {
            Record = record;
            Expander_Record.IsExpanded = false;

            if (record == null)
            {
                TextBlock_RecordType.Text = string.Empty;
                TextBlock_LineNumber.Text = string.Empty;
                ItemsControl_Fields.ItemsSource = null;
                Refresh(filteredMessageIds);
                Visibility = Visibility.Collapsed;
                return;
            }

            Visibility = Visibility.Visible;
            TextBlock_RecordType.Text = record.RecordType;
            TextBlock_LineNumber.Text = "line " + record.LineNumber;
            ItemsControl_Fields.ItemsSource = _attributeCache.GetFields(record.GetType())
                .Select(f => new
                {
                    Name = f.Property.Name,
                    Value = f.Property.GetValue(record)?.ToString(),
                    Summary = documentation?.GetSummary(f.Property, true)
                })
                .ToList();

            Refresh(filteredMessageIds);
        }

        /// <summary>
        /// Rebuilds the message list, hiding the messages whose type id is in filteredMessageIds
        /// (null shows all).
        /// </summary>
        public void Refresh(HashSet<string> filteredMessageIds)
        {
            if (Record == null)
            {
                ItemsControl_Messages.ItemsSource = null;
                TextBlock_MessageCount.Text = string.Empty;
                return;
            }

            List<string> messages = Record.ValidationResult.Items
                .Where(m => filteredMessageIds == null || !filteredMessageIds.Contains(m.ValidationMessageType.Id))
                .Select(m => m.ValidationMessageType.Id + ": " + m.ValidationMessageType.Description
                             + (string.IsNullOrWhiteSpace(m.Reason) ? string.Empty : " - " + m.Reason)
                             + " (line " + m.LineNumber + ")")
                .ToList();

            ItemsControl_Messages.ItemsSource = messages;
            TextBlock_MessageCount.Text = messages.Count == 0 ? string.Empty
                : messages.Count == 1 ? "1 message" : messages.Count + " messages";
        }

        /// <summary>
        /// Opens the view and scrolls it into sight; does nothing without a record.
        /// </summary>
        public void ShowContent()
        {
            if (Record == null) return;

            Expander_Record.IsExpanded = true;
            BringIntoView();
        }

        public void HideContent()
        {
            Expander_Record.IsExpanded = false;
        }
    }
}
