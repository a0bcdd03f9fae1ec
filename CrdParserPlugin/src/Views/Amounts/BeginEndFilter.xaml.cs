using DevFsFunctions.Events;
using System;
using System.Windows.Controls;

namespace CrdParserPlugin.Views.Amounts
{
    /// <summary>
    /// The date range of the payment list; an empty date leaves that side open.
    /// </summary>
    public partial class BeginEndFilter : UserControl
    {
        public BeginEndFilter()
        {
            InitializeComponent();
        }

        public event EventHandler<EventArgs<BeginEndFilterResult>> SelectionChanged;

        private void DatePicker_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectionChanged?.Invoke(this, new EventArgs<BeginEndFilterResult>(new BeginEndFilterResult(DatePicker_Begin.SelectedDate, DatePicker_End.SelectedDate)));
        }
    }
}
