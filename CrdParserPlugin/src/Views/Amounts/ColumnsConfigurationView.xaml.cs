using DevFsFunctions.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CrdParserPlugin.Views.Amounts
{
    /// <summary>
    /// Lets the user choose the payment columns to show.
    /// </summary>
    public partial class ColumnsConfigurationView : UserControl
    {
        private List<ColumnChoice> _choices = new List<ColumnChoice>();

        public ColumnsConfigurationView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Carries the property names of the columns left unchecked, i.e. to hide.
        /// </summary>
        public event EventHandler<EventArgs<HashSet<string>>> Apply;

        public event EventHandler Cancel;

        /// <summary>
        /// One check box per payment column, unchecked when the user has hidden the column (not when
        /// it merely has no content in the loaded files).
        /// </summary>
        public void Init(IEnumerable<AmountColumnItem> columns)
        {
            var hidden = Controller.Instance.FilteredColumns.ToHashSet();
            _choices = columns.Select(c => new ColumnChoice { Name = c.PropertyInfo.Name, Display = c.Display, IsChecked = !hidden.Contains(c.PropertyInfo.Name) })
                              .ToList();
            ItemsControl_Columns.ItemsSource = _choices;
        }

        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            Apply?.Invoke(this, new EventArgs<HashSet<string>>(_choices.Where(c => !c.IsChecked).Select(c => c.Name).ToHashSet()));
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Cancel?.Invoke(this, EventArgs.Empty);
        }

        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clicks inside the dialog must not reach the backdrop, which closes it.
            e.Handled = true;
        }

        private class ColumnChoice
        {
            public string Name { get; set; }
            public string Display { get; set; }
            public bool IsChecked { get; set; }
        }
    }
}
