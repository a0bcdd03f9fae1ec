using CisacLib.EDI;
using CisacLib.EDI.Meta;
using CisacLib.EDI.Validation;
using System.Linq;
using System.Windows.Controls;

namespace CisacWPFComponents.MainViews
{
    /// <summary>
    /// Interaction logic for LogMessageView.xaml
    /// </summary>
    public partial class LogMessageView : UserControl
    {
        public LogMessageView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lists the file's log messages in the order they were logged, followed by its
        /// validation messages ordered by line number, each as the error or warning it was logged as. Log messages have no line number, and their
        /// type is the log category; a validation message's type is its rule id.
        /// </summary>
        public void Init(CisacEDIParserResult result)
        {
            if (result == null)
            {
                ListView_Messages.ItemsSource = null;
                return;
            }

            // Validation messages are in the log too; they are listed once, with their line number.
            var rows = result.Log.Messages
                .Where(m => !LogMsgType.Validation.Equals(m.MessageType))
                .Select(m => new
                {
                    Level = m.Level.ToString(),
                    LineNumber = string.Empty,
                    Type = m.MessageType?.ToString(),
                    Text = m.Message
                })
                .ToList();

            rows.AddRange(result.ValidationResult.Items
                .OrderBy(m => m.LineNumber)
                .Select(m => new
                {
                    Level = m.ValidationMessageType.RejectionLevel == RejectionLevel.Unknown ? "Warning" : "Error",
                    LineNumber = m.LineNumber.ToString(),
                    Type = m.ValidationMessageType.Id,
                    Text = m.ValidationMessageType.Description
                           + (string.IsNullOrWhiteSpace(m.Reason) ? string.Empty : " - " + m.Reason)
                }));

            ListView_Messages.ItemsSource = rows;
        }
    }
}
