/*
 * Lets the user build filters from values found in a list of payment records. Init sorts record
 * fields into ten value caches, one per filter type. Hovering a filter-type border highlights it
 * and loads that type's cached values, sorted, into the value list, and the text box narrows that
 * list as it changes. Picking a value raises CreatedFilter with a FilterDisplayItem and takes the
 * value out of its cache, and AddValueToFiltertype can put one back. Init must run before any
 * hover, selection or AddValueToFiltertype call, since those read the cache it creates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using CrdParserPlugin.Model;
using DevFsFunctions.Events;
using DevFsFunctions.WPF;


namespace CrdParserPlugin.Views.Amounts
{
    /// <summary>
    /// Attribute carrying a single column name string, given through the constructor.
    /// </summary>
    public class ColumnNameAttribute : Attribute
    {
        public string ColumnName { get; set; }


        public ColumnNameAttribute(string columnName)
        {
            ColumnName = columnName;
        }
    }

    /// <summary>
    /// Attribute whose only data is a currency flag; the private setter fixes it at construction.
    /// </summary>
    public class IsSummableColumnAttribute : Attribute
    {
        public bool IsCurrency { get; private set; }


        public IsSummableColumnAttribute(bool isCurrency)
        {
            IsCurrency = isCurrency;
        }
    }

    /// <summary>
    /// Holds an optional begin and end date; either bound may be null.
    /// </summary>
    public class BeginEndFilterResult
    {
        public DateTime? Begin { get; set; }
        public DateTime? End { get; set; }

        public BeginEndFilterResult(DateTime? begin, DateTime? end)
        {
            Begin = begin;
            End = end;
        }
    }

    public partial class FilterConfigurationView
    {
        /// <summary>
        /// The active brush also marks the chosen filter type: ListBox_ValueList_SelectionChanged
        /// finds the border whose background equals it.
        /// </summary>
        private readonly SolidColorBrush _inactiveBrush;
        private readonly SolidColorBrush _activeBrush;

        private List<PaymentRecordDisplayItem> _source;
        /// <summary>
        /// Maps a filter-type name, which is the border name without its prefix, to filter value /
        /// display text pairs; null until Init runs.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _filterValueCache;

        public FilterConfigurationView()
        {
            InitializeComponent();

            // The inactive brush is read from the XAML background of Border_ExploitationSource, so
            // every filter-type border is reset to that same brush.
            _inactiveBrush = Border_ExploitationSource.Background as SolidColorBrush;
            _activeBrush = new SolidColorBrush(Color.FromRgb(185, 185, 185));
        }

        /// <summary>
        /// Raised once per selected value with a new FilterDisplayItem holding type, filter value
        /// and display text.
        /// </summary>
        public event EventHandler<EventArgs<FilterDisplayItem>> CreatedFilter;


        /// <summary>
        /// Predicate for the value list view. Items are KeyValuePair&lt;string, string&gt;, whose
        /// ToString gives "[key, value]", so typed text matches either part case-insensitively;
        /// blank or whitespace text lets every item through.
        /// </summary>
        public bool Filter(object item)
        {
            string displayValue = item?.ToString() ?? string.Empty;

            if (string.IsNullOrWhiteSpace(TextBox_Filter.Text))
                return true;
            
            if (displayValue.IndexOf(TextBox_Filter.Text, StringComparison.CurrentCultureIgnoreCase) >= 0)
                return true;
             

            return false;
        }

        private void ListBox_ValueList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        private void Border_IsMouseDirectlyOverChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is Border border)
            {
                // Only reacts when the mouse enters the border; leaving it keeps the highlight and
                // the list as they are.
                if (e.NewValue is bool bValue && bValue)
                {
                    HighlightProperty(border);
                    InitFilterList(border);
                }
            }
        }

        private void HighlightProperty(Border border)
        {
            List<Border> siblings = WpfHelper.FindSiblings<Border>(border, false);

            foreach (Border sibling in siblings)
                sibling.Background = _inactiveBrush;

            border.Background = _activeBrush;
        }

        private void InitFilterList(Border border)
        {
            TextBox_Filter.Text = string.Empty;
            ListBox_ValueList.ItemsSource = null;

            // Border names start with the seven characters "Border_", so Border_Day yields the
            // cache key "Day".
            string name = border.Name.Substring(7);
            if (_filterValueCache.TryGetValue(name, out Dictionary<string, string> values))
            {
                switch (name)
                {
                    case "Day":
                        // Keys are dd.MM.yyyy strings sorted as dates, so 02.01.2020 comes before
                        // 01.02.2020; a key that fails to parse sorts as DateTime.MinValue, first.
                        ListBox_ValueList.ItemsSource = values.OrderBy(x =>
                        {
                            DateTime.TryParseExact(x.Key, "dd.MM.yyyy", CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out DateTime dt);

                            return dt;
                        });  

                        break;
                    case "Period":
                        // Period keys look like "start - end": they sort by start date, ties are
                        // broken by end date, and each part is trimmed before parsing.
                        ListBox_ValueList.ItemsSource = values.OrderBy(x =>
                            {
                                string[] arr = x.Key.Split("-".ToCharArray());

                                DateTime.TryParseExact(arr[0].Trim(), "dd.MM.yyyy", CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out DateTime dt);

                                return dt;
                            })
                            .ThenBy(x =>
                            {
                                string[] arr = x.Key.Split("-".ToCharArray());

                                DateTime.TryParseExact(arr[1].Trim(), "dd.MM.yyyy", CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out DateTime dt);

                                return dt;
                            });

                        break;
            
                    default:
                        // Other types sort by display text rather than by key.
                        ListBox_ValueList.ItemsSource = values.OrderBy(x => x.Value);

                        break;
                }
            }
            else MessageBox.Show("No Cache for Filtertype [" + name + "].", "Internal error", MessageBoxButton.OK, MessageBoxImage.Hand);

            // A default view is taken for the new source and given the text predicate; when no
            // cache matched, the source stays null and the null check skips this.
            ICollectionView view = CollectionViewSource.GetDefaultView(ListBox_ValueList.ItemsSource);
            if (view != null)
                view.Filter = Filter;
        }

        private void TextBox_Filter_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Re-runs Filter over the current list on each keystroke; nothing happens before a
            // list is loaded.
            var view = CollectionViewSource.GetDefaultView(ListBox_ValueList?.ItemsSource);
            if (view == null) return;
            view.Refresh();
        }

        internal void Clear()
        {
            TextBox_Filter.Text = string.Empty;
            ListBox_ValueList.ItemsSource = null;

            // Resetting every background also removes the active marker, so a later selection
            // finds no active border until one is hovered again.
            List<Border> list = WpfHelper.FindVisualChildren<Border>(Grid_FilterTypes);
            foreach (Border border in list)
                border.Background = _inactiveBrush;
        }

        internal void Init(List<PaymentRecordDisplayItem> sourceList)
        {
            _source = sourceList;
            // Rebuilding replaces any earlier cache, which also brings back values removed by
            // earlier selections.
            _filterValueCache = new Dictionary<string, Dictionary<string, string>>();

            Dictionary<string, string> exploitationSource = new Dictionary<string, string>();
            Dictionary<string, string> interestedParty = new Dictionary<string, string>();
            Dictionary<string, string> work = new Dictionary<string, string>();
            Dictionary<string, string> territory = new Dictionary<string, string>();
            Dictionary<string, string> authors = new Dictionary<string, string>();
            Dictionary<string, string> recordType = new Dictionary<string, string>();
            Dictionary<string, string> distributionCategory = new Dictionary<string, string>();
            Dictionary<string, string> day = new Dictionary<string, string>();
            Dictionary<string, string> period = new Dictionary<string, string>();
            Dictionary<string, string> rightCategory = new Dictionary<string, string>();

            // Keys must match the border names after the "Border_" prefix, or InitFilterList
            // reports a missing cache.
            _filterValueCache.Add("ExploitationSource",     exploitationSource);
            _filterValueCache.Add("Beneficiary",            interestedParty);
            _filterValueCache.Add("WorkTitle",              work);
            _filterValueCache.Add("Territory",              territory);
            _filterValueCache.Add("Authors",                authors);
            _filterValueCache.Add("RecordTypes",            recordType);
            _filterValueCache.Add("DistributionCategory",   distributionCategory);
            _filterValueCache.Add("Day",                    day);
            _filterValueCache.Add("Period",                 period);
            _filterValueCache.Add("RightCategory",          rightCategory);


            foreach (PaymentRecordDisplayItem i in sourceList)
            {
                // The last argument of AddToDictionary is a type label; authors are filed under
                // the same label as beneficiaries.
                Controller.Instance.AddToDictionary(exploitationSource,     i.ExploitationSourceIdentifier, i.ExploitationSourceName, "Exploitation Source");
                Controller.Instance.AddToDictionary(interestedParty,        i.InterestedPartyNumber, i.Beneficiary, "Interested Party");
                Controller.Instance.AddToDictionary(work,                   i.SocietyWorkIdentifier, i.WorkTitle, "Work");
                Controller.Instance.AddToDictionary(territory,              i.Territories, "Territory");
                Controller.Instance.AddToDictionary(authors,                i.Authors, "Interested Party");
                Controller.Instance.AddToDictionary(recordType,             i.RecordType, i.RecordType, "Record Type");
                Controller.Instance.AddToDictionary(distributionCategory,   i.DistributionCategory, i.DistributionCategory, "Distribution Category");

                // A period containing "-" is a range and goes to Period; a single date goes to
                // Day, e.g. "01.01.2020 - 31.03.2020" versus "15.02.2020".
                if (i.Period.Split("-".ToCharArray()).Length > 1)
                    Controller.Instance.AddToDictionary(period, i.Period, i.Period, "Period");
                else
                    Controller.Instance.AddToDictionary(day, i.Period, i.Period, "Day");

                Controller.Instance.AddToDictionary(rightCategory,          i.RightCategory, i.RightCategory, "Right Category");
            }
        }

        private void ListBox_ValueList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ListBox_ValueList.SelectedItem == null) return;

            FilterDisplayItem filterDisplayItem = new FilterDisplayItem();

            // The filter type is read from whichever border currently carries the active brush.
            List<Border> list = WpfHelper.FindVisualChildren<Border>(Grid_FilterTypes);
            foreach(Border border in list)
                if(border.Background.Equals(_activeBrush))
                {
                    filterDisplayItem.TextBlock_FilterAttribute.Text = border.Name.Substring(7);
                    break;
                }

            if (ListBox_ValueList.SelectedItem is KeyValuePair<string, string> selection)
            {
                filterDisplayItem.TextBlock_FilterFilterValue.Text = selection.Key;
                filterDisplayItem.TextBlock_FilterDisplayValue.Text = selection.Value;

                // The chosen value is removed from its cache so it is not offered again until
                // AddValueToFiltertype restores it.
                if (_filterValueCache.TryGetValue(filterDisplayItem.TextBlock_FilterAttribute.Text, out Dictionary<string, string> values))
                    values.Remove(selection.Key);

                CreatedFilter?.Invoke(this, new EventArgs<FilterDisplayItem>(filterDisplayItem));
            }
        }

        public void AddValueToFiltertype(string type, string filterValue, string displayValue)
        {
            // Unknown type names are ignored without any message.
            if (_filterValueCache.TryGetValue(type, out Dictionary<string, string> values))
                Controller.Instance.AddToDictionary(values, filterValue, displayValue, type);
        }

        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // ignore and hide all inner clicks ...
            e.Handled = true;
        }
    }
}
