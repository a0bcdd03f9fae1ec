using System;
using System.Windows;
using System.Windows.Controls;

namespace CrdParserPlugin.Views.Amounts
{
    /// <summary>
    /// One active filter: the attribute filtered by, the value shown to the user and, hidden,
    /// the value the rows are compared with.
    /// </summary>
    public partial class FilterDisplayItem : UserControl
    {
        public FilterDisplayItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised by the remove button; the list that holds the filter removes it.
        /// </summary>
        public event EventHandler Remove;

        private void Button_Remove_Click(object sender, RoutedEventArgs e)
        {
            Remove?.Invoke(this, EventArgs.Empty);
        }
    }
}
