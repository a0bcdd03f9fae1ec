/*
 * Turns parsed EDI results into a WPF list of payment rows that can be filtered, sorted, summed
 * and exported as CSV. Init flattens each result's SDN, MWN and AHP groups into
 * PaymentRecordDisplayItem rows, makes them the ListView source and installs Filter as the
 * predicate of the default collection view. Filter chips in WrapPanel_Filter are mirrored in
 * _filter, and a begin/end date range is kept beside them; together they drive Filter. Each change
 * refreshes the view and then recomputes which columns have content and what the sum items show.
 * Init must run before any filter or date change, because those handlers refresh the view built
 * over ItemsSource.
 */
using CisacLib.EDI;
using CisacLib.EDI.Records;
using CrdParser.Model.Hierarchy;
using CrdParser.Model.Records;
using CrdParser.Model.TransactionHeaderRecord;
using CrdParserPlugin.Model;
using DevFsFunctions.Documentation;
using DevFsFunctions.Events;
using DevFsFunctions.Extensions;
using DevFsFunctions.Logging;
using DevFsFunctions.WPF;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;

namespace CrdParserPlugin.Views.Amounts
{
    /// <summary>
    /// Interaction logic for AmountListView.xaml
    /// </summary>
    public partial class AmountListView : UserControl
    {
        /// <summary>
        /// Maps a filter attribute such as "Beneficiary" to its accepted values. Filter accepts a
        /// row if any value of an attribute matches, and only if every attribute present matches.
        /// An attribute's key is removed once its set is empty, so an empty set never rejects every
        /// row.
        /// </summary>
        private Dictionary<string, HashSet<string>> _filter;
        /// <summary>
        /// The sort arrow on the last clicked header, or null before the first sort. Its Direction
        /// decides the next sort: after an ascending sort, the next click on any column sorts
        /// descending.
        /// </summary>
        private ListViewSortAdorner? _sortAdorner;
        /// <summary>
        /// One entry per PaymentRecordDisplayItem property that carries RelatedRecordTypeAttribute.
        /// Grid columns and the CSV export are both rebuilt from this list in its order, which
        /// Columns_CollectionChanged keeps in step with header drags.
        /// </summary>
        private List<AmountColumnItem> _columns;

        /// <summary>
        /// Bounds of the date range from BeginEndFilter_Object. Null leaves that side open, and
        /// when both are null Filter skips the date check.
        /// </summary>
        private DateTime? _startFilter;
        private DateTime? _endFilter;
        public AmountListView()
        {
            InitializeComponent();
            _filter = new Dictionary<string, HashSet<string>>();
            _columns = new List<AmountColumnItem>();
            // Handlers are attached before CreateColumns, so the child views report to this
            // control from the start.
            FilterConfigurationView_Object.CreatedFilter += CreatedFilterHandler;
            ColumnsConfigurationView_Object.Apply += ColumnsConfigurationChangedHandler;
            ColumnsConfigurationView_Object.Cancel += ColumnsConfigurationCancelHandler;

            BeginEndFilter_Object.SelectionChanged += BeginEndFilterChangedHandler;

            CreateColumns();
        }

        /// <summary>
        /// e.theArgument holds the property names of the columns to hide, and every other column
        /// becomes visible. The set is also stored through Controller.Instance, so a later
        /// InitColumnFilter hides the same columns again.
        /// </summary>
        private void ColumnsConfigurationChangedHandler(object? sender, EventArgs<HashSet<string>> e)
        {
            foreach (var item in _columns)
                item.IsVisible = !e.theArgument.Contains(item.PropertyInfo.Name);

            Controller.Instance.UpdateColumnFilter(e.theArgument);
            UpdateColumnDisplay();

            Border_ConfigureColumns.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Builds the grid columns, plus one SumDisplayItem for each summable column that is
        /// visible at this point. Sum items are created only here, so UpdateColumnDisplay can show
        /// or hide them but never adds one for a column that was invisible now.
        /// </summary>
        private void CreateColumns()
        {

            var gridView = ListView_Main.View as GridView;
            gridView!.Columns.Clear();

            WrapPanel_Sums.Children.Clear();

            var documentation = PropertyXMLDocumentation.Create(Assembly.GetExecutingAssembly(), new Log());

            foreach (var prop in typeof(PaymentRecordDisplayItem).GetProperties())
            {
                if (prop.GetCustomAttribute<Model.RelatedRecordTypeAttribute>() != null)
                {
                    AmountColumnItem item = new(prop, documentation);
                    _columns.Add(item);

                    if (item.IsVisible)
                    {
                        gridView.Columns.Add(item.Column);
                        if (item.PropertyInfo.GetCustomAttribute<IsSummableColumnAttribute>() != null)
                        {
                            SumDisplayItem? sumItem = new SumDisplayItem(item);
                            sumItem.SetValue(MarginProperty, new Thickness(2));
                            WrapPanel_Sums.Children.Add(sumItem);
                        }
                    }
                }
            }

            // Reports header drags (Move actions) to Columns_CollectionChanged, which reorders
            // _columns to match.
            gridView.Columns.CollectionChanged += Columns_CollectionChanged;
        }

        /// <summary>
        /// Raised when the close border is clicked; the host decides what closing means.
        /// </summary>
        public event EventHandler? CloseMe;

        /// <summary>
        /// Adds a filter chip unless a chip with the same attribute and filter-value text already
        /// exists. In that case the call returns early and nothing else changes. Otherwise it
        /// records the value in _filter, and re-initialises the shares display with all chips. It
        /// then refreshes the view so Filter runs again, and updates the columns and sums to fit
        /// the remaining rows.
        /// </summary>
        private void CreatedFilterHandler(object? sender, EventArgs<FilterDisplayItem> e)
        {
            var existingFilter = from x in WpfHelper.FindVisualChildren<FilterDisplayItem>(WrapPanel_Filter)
                                 where x.TextBlock_FilterAttribute.Text.Equals(e.theArgument.TextBlock_FilterAttribute.Text)
                                     && x.TextBlock_FilterFilterValue.Text.Equals(e.theArgument.TextBlock_FilterFilterValue.Text)
                                 select x;

            if (existingFilter.Any())
                return;

            if (!_filter.TryGetValue(e.theArgument.TextBlock_FilterAttribute.Text, out HashSet<string>? filterBy))
                _filter.Add(e.theArgument.TextBlock_FilterAttribute.Text, new HashSet<string> { e.theArgument.TextBlock_FilterFilterValue.Text });
            else
                filterBy.Add(e.theArgument.TextBlock_FilterFilterValue.Text);

            e.theArgument.SetValue(MarginProperty, new Thickness(4));
            // Inserting at Count - 1 keeps the panel's last existing child at the end. The panel
            // must already hold at least one child, or the index is -1 and Insert throws.
            WrapPanel_Filter.Children.Insert(WrapPanel_Filter.Children.Count - 1, e.theArgument);
            e.theArgument.Remove += RemoveFilterHandler;

            Border_ConfigureFilter.Visibility = Visibility.Hidden;

            SharesDisplay_Object.Init(WpfHelper.FindVisualChildren<FilterDisplayItem>(WrapPanel_Filter));
            var view = CollectionViewSource.GetDefaultView(ListView_Main.ItemsSource) as CollectionView;
            view!.Refresh();

            UpdateColumnDisplay();
            UpdateSumDisplay();
        }

        /// <summary>
        /// Replaces every current filter with filters taken from one record: its exploitation
        /// source, interested party or musical work. A source record also yields a second Territory
        /// chip, and the two apply together. For a party with money records, leading zeros are
        /// trimmed from the number, so "000123" becomes "123", before Filter compares it to
        /// record.InterestedPartyNumber. Otherwise the untrimmed number goes into the Authors
        /// filter.
        /// </summary>
        internal void LoadFilter(CisacEDIRecordBase theArgument)
        {
            FilterDisplayItem filterItem = new();
            FilterDisplayItem? territoryFilterItem = null;

            if (theArgument is ESI_ExploitationSourceInformation sourceRecord)
            {
                filterItem.TextBlock_FilterAttribute.Text = "ExploitationSource";
                filterItem.TextBlock_FilterDisplayValue.Text = sourceRecord.ExploitationSourceName;
                filterItem.TextBlock_FilterFilterValue.Text = sourceRecord.ExploitationSourceIdentifier;

                territoryFilterItem = new FilterDisplayItem();
                territoryFilterItem.TextBlock_FilterAttribute.Text = "Territory";
                territoryFilterItem.TextBlock_FilterDisplayValue.Text = sourceRecord.ExploitationTerritoryAbbreviatedName;
                territoryFilterItem.TextBlock_FilterFilterValue.Text = sourceRecord.ExploitationTerritoryCode;
            }
            else if (theArgument is IPI_InterestedPartyInformation party)
            {
                // Controller.Instance decides whether the party is filtered as a beneficiary or as
                // an author; the two are matched against different row fields in Filter.
                if (Controller.Instance.HasMoneyRecords(party.InterestedPartyNumber))
                {
                    filterItem.TextBlock_FilterAttribute.Text = "Beneficiary";
                    filterItem.TextBlock_FilterDisplayValue.Text = party.FullName;
                    filterItem.TextBlock_FilterFilterValue.Text = party.InterestedPartyNumber.TrimStart("0".ToCharArray());
                }
                else
                {
                    filterItem.TextBlock_FilterAttribute.Text = "Authors";
                    filterItem.TextBlock_FilterDisplayValue.Text = party.FullName;
                    filterItem.TextBlock_FilterFilterValue.Text = party.InterestedPartyNumber;
                }
            }
            else if (theArgument is MWN_MusicalWorkNotification work)
            {
                filterItem.TextBlock_FilterAttribute.Text = "WorkTitle";
                filterItem.TextBlock_FilterDisplayValue.Text = work.OriginalWorkTitle;
                filterItem.TextBlock_FilterFilterValue.Text = work.SocietyWorkIdentifier;
                // If the record is of none of the three types, filterItem stays empty and is still
                // passed on. That adds a chip with empty attribute and value texts.
                filterItem.Tag = work.SocietyWorkIdentifier;
            }

            // Clearing first makes the loaded record the only filter. Each chip then goes through
            // CreatedFilterHandler, so duplicates are dropped and the view refreshes.
            ClearFilters();
            CreatedFilterHandler(this, new EventArgs<FilterDisplayItem>(filterItem));
            if (territoryFilterItem != null) CreatedFilterHandler(this, new EventArgs<FilterDisplayItem>(territoryFilterItem));
        }



        /// <summary>
        /// Removes every chip through RemoveFilterHandler, so _filter and the configuration view
        /// are updated as for a manual removal.
        /// </summary>
        public void ClearFilters()
        {
            // Chips are collected first because RemoveFilterHandler removes them from
            // WrapPanel_Filter.Children; removing while enumerating that collection would throw.
            HashSet<FilterDisplayItem> toDelete = new HashSet<FilterDisplayItem>();

            foreach (var child in WrapPanel_Filter.Children)
            {
                if (child is FilterDisplayItem filter)
                    toDelete.Add(filter);
            }

            foreach (var filter in toDelete)
                RemoveFilterHandler(filter, new EventArgs());
        }

        /// <summary>
        /// Undoes CreatedFilterHandler for one chip. It detaches the handler, removes the chip and
        /// its value from _filter, and passes the value back to FilterConfigurationView_Object so
        /// it can be picked again. Then it refreshes the view. A sender that is not a chip only
        /// updates the columns.
        /// </summary>
        private void RemoveFilterHandler(object? sender, EventArgs e)
        {
            if (sender is FilterDisplayItem filter)
            {
                filter.Remove -= RemoveFilterHandler;
                WrapPanel_Filter.Children.Remove(filter);

                if (_filter.TryGetValue(filter.TextBlock_FilterAttribute.Text, out HashSet<string>? filterBy))
                {
                    filterBy.Remove(filter.TextBlock_FilterFilterValue.Text);
                    // An empty set would make Contains fail for every row; dropping the key makes
                    // Filter ignore the attribute instead.
                    if (filterBy.Count == 0)
                        _filter.Remove(filter.TextBlock_FilterAttribute.Text);
                }

                FilterConfigurationView_Object.AddValueToFiltertype(filter.TextBlock_FilterAttribute.Text, filter.TextBlock_FilterFilterValue.Text, filter.TextBlock_FilterDisplayValue.Text);

                var view = CollectionViewSource.GetDefaultView(ListView_Main.ItemsSource) as CollectionView;
                view!.Refresh();
            }
            UpdateColumnDisplay();
        }

        /// <summary>
        /// Stores the new date bounds, reruns Filter through a refresh, and then updates the
        /// columns and sums to the rows that remain.
        /// </summary>
        private void BeginEndFilterChangedHandler(object? sender, EventArgs<BeginEndFilterResult> e)
        {
            _startFilter = e.theArgument.Begin;
            _endFilter = e.theArgument.End;

            var view = CollectionViewSource.GetDefaultView(ListView_Main.ItemsSource) as CollectionView;
            view!.Refresh();

            UpdateColumnDisplay();
            UpdateSumDisplay();
        }

        /// <summary>
        /// The order matters here. ItemsSource must be set before GetDefaultView can return the
        /// view, and InitColumnFilter runs before Filter is installed, so its content check sees
        /// all rows. An empty input gives an empty list, every column hidden and zero sums.
        /// </summary>
        public void Init(IEnumerable<CisacEDIParserResult> cisacEDIParserResult)
        {
            Border_ConfigureFilter.Visibility = Visibility.Hidden;

            var sourceList = CreateDisplayList(cisacEDIParserResult);

            ListView_Main.ItemsSource = sourceList;
            FilterConfigurationView_Object.Init(sourceList);
            InitColumnFilter(sourceList);

            CollectionView? view = CollectionViewSource.GetDefaultView(ListView_Main.ItemsSource) as CollectionView;
            view!.Filter = Filter;
            // Sums are recomputed whenever the view raises CurrentChanged, besides the explicit
            // UpdateSumDisplay calls.
            view.CurrentChanged += View_CurrentChanged;

            UpdateSumDisplay();
        }

        private void View_CurrentChanged(object? sender, EventArgs e)
        {
            UpdateSumDisplay();
        }

        /// <summary>
        /// Columns start hidden and are shown if at least one source row has a non-blank value for
        /// them. Columns whose PaymentRecordTypes is null are skipped and stay hidden. Columns
        /// named in Controller.Instance.FilteredColumns are then hidden again, whatever their
        /// content.
        /// </summary>
        public void InitColumnFilter(IEnumerable<PaymentRecordDisplayItem> source)
        {
            foreach (var item in _columns)
                item.IsVisible = false;

            foreach (var item in _columns)
            {
                if (item.PaymentRecordTypes == null)
                    continue;

                item.HasContent = false;

                foreach (var record in source)
                {
                    if (!string.IsNullOrWhiteSpace(item.PropertyInfo.GetValue(record)?.ToString()))
                    {
                        item.IsVisible = true;
                        item.HasContent = true;
                    }
                }
            }

            var columnFilter = Controller.Instance.FilteredColumns.ToHashSet();
            foreach (var item in _columns)
                if (columnFilter.Contains(item.PropertyInfo.Name))
                    item.IsVisible = false;

            UpdateColumnDisplay();
        }

        /// <summary>
        /// Rebuilds the grid columns in _columns order, keeping only columns that are visible and
        /// have content in the filtered view. Sum items follow IsVisible only, so a visible
        /// summable column without content keeps its sum item. Visibility.Hidden keeps that item's
        /// space in the WrapPanel.
        /// </summary>
        public void UpdateColumnDisplay()
        {
            var gridView = ListView_Main.View as GridView;
            gridView!.Columns.Clear();


            CheckContentOfColumns();

            foreach (var item in _columns)
            {
                if (item.IsVisible && item.HasContent)
                    gridView.Columns.Add(item.Column);

                if (item.PropertyInfo.GetCustomAttribute<IsSummableColumnAttribute>() != null)
                {
                    // The cast in this foreach assumes every child of WrapPanel_Sums is a
                    // SumDisplayItem; any other child would throw InvalidCastException.
                    foreach (SumDisplayItem column in WrapPanel_Sums.Children)
                        if (column.AmountColumnItem.Equals(item))
                            if (item.IsVisible)
                                column.Visibility = Visibility.Visible;
                            else
                                column.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Enumerating the CollectionView yields only rows that pass Filter. So HasContent means a
        /// non-blank value exists among the rows now shown, and the loop stops at the first such
        /// value. A column blank in every remaining row is then dropped by UpdateColumnDisplay.
        /// </summary>
        private void CheckContentOfColumns()
        {
            var view = CollectionViewSource.GetDefaultView(ListView_Main.ItemsSource) as CollectionView;

            foreach (var item in _columns)
            {
                item.HasContent = false;
                foreach (var record in view!)
                {
                    if (record is PaymentRecordDisplayItem recordDisplay)
                    if (!string.IsNullOrWhiteSpace(item.PropertyInfo.GetValue(record)?.ToString()))
                    {
                        item.HasContent = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// For each parser result, takes the first SDN, MWN and AHP groups only, and tags every row
        /// with that result's SDN record. MWN data is walked work by work, then through each
        /// distribution status and each interested party. It yields one row per record in six
        /// lists: contingency payments, adjustments, work performances, audiovisual programme
        /// performances, recording sales and performance bonuses. Each AHP transaction yields one
        /// row. A null result or hierarchy gives no rows.
        /// </summary>
        private List<PaymentRecordDisplayItem> CreateDisplayList(IEnumerable<CisacEDIParserResult> cisacEDIParserResults)
        {
            List<PaymentRecordDisplayItem> result = new List<PaymentRecordDisplayItem>();

            foreach (var cisacEDIParserResult in cisacEDIParserResults)
            {
                var sourceTransactionHeader = cisacEDIParserResult?.Hierarchy?.Groups.Where(x => x.TransactionType.Equals("SDN")).FirstOrDefault();
                // Null when the result has no SDN group or its first transaction is not
                // Transaction_SDN. The null-forgiving ! used below does not check, so the null is
                // passed on to every row.
                var sourceRecord = (sourceTransactionHeader?.Transactions.ElementAtOrDefault(0) as Transaction_SDN)?.SDN_SocietyDistributionNotification;

                var workTransactions = cisacEDIParserResult?.Hierarchy?.Groups.Where(x => x.TransactionType.Equals("MWN")).FirstOrDefault();
                if (workTransactions != null)
                {
                    foreach (var trans in workTransactions.Transactions)
                    {
                        if (trans is Transaction_MWN work)
                        {
                            foreach (var musicalWorkDistributionStatus in work.MusicalWorkDistributionStati)
                            {
                                foreach (var musicalWorkInterestedParty in musicalWorkDistributionStatus.MusicalWorkInterestedParties)
                                {
                                    // All six loops below pass the same work, MIP, MDS,
                                    // territories, source record and rights, so rows differ only
                                    // in their payment record.
                                    foreach (var paymentRecord in musicalWorkInterestedParty.InterestedPartyCategorizedContingencyPayments)
                                        result.Add(new PaymentRecordDisplayItem(
                                            paymentRecord,
                                            work,
                                            musicalWorkInterestedParty.MIP_MusicalWorkInterestedParty,
                                            musicalWorkDistributionStatus.MDS_MusicalWorkDistributionStatus,
                                            musicalWorkDistributionStatus.MusicalWorkDistributionStatusTerritories,
                                            sourceRecord!,
                                            musicalWorkDistributionStatus.MusicalWorkDistributionStatusRights
                                        ));

                                    foreach (var paymentRecord in musicalWorkInterestedParty.Adjustments)
                                        result.Add(new PaymentRecordDisplayItem(
                                            paymentRecord,
                                            work,
                                            musicalWorkInterestedParty.MIP_MusicalWorkInterestedParty,
                                            musicalWorkDistributionStatus.MDS_MusicalWorkDistributionStatus,
                                            musicalWorkDistributionStatus.MusicalWorkDistributionStatusTerritories,
                                            sourceRecord!,
                                            musicalWorkDistributionStatus.MusicalWorkDistributionStatusRights
                                        ));

                                    foreach (var paymentRecord in musicalWorkInterestedParty.WorkExploitationWorkPerformances)
                                        result.Add(new PaymentRecordDisplayItem(
                                            paymentRecord,
                                            work,
                                            musicalWorkInterestedParty.MIP_MusicalWorkInterestedParty,
                                            musicalWorkDistributionStatus.MDS_MusicalWorkDistributionStatus,
                                            musicalWorkDistributionStatus.MusicalWorkDistributionStatusTerritories,
                                            sourceRecord!,
                                            musicalWorkDistributionStatus.MusicalWorkDistributionStatusRights
                                        ));


                                    foreach (var paymentRecord in musicalWorkInterestedParty.WorkExploitationAudiovisualProgramPerformances)
                                        result.Add(new PaymentRecordDisplayItem(
                                            paymentRecord,
                                            work,
                                            musicalWorkInterestedParty.MIP_MusicalWorkInterestedParty,
                                            musicalWorkDistributionStatus.MDS_MusicalWorkDistributionStatus,
                                            musicalWorkDistributionStatus.MusicalWorkDistributionStatusTerritories,
                                            sourceRecord!,
                                            musicalWorkDistributionStatus.MusicalWorkDistributionStatusRights
                                        ));


                                    foreach (var paymentRecord in musicalWorkInterestedParty.WorkExploitationRecordingUseSales)
                                        result.Add(new PaymentRecordDisplayItem(
                                            paymentRecord,
                                            work,
                                            musicalWorkInterestedParty.MIP_MusicalWorkInterestedParty,
                                            musicalWorkDistributionStatus.MDS_MusicalWorkDistributionStatus,
                                            musicalWorkDistributionStatus.MusicalWorkDistributionStatusTerritories,
                                            sourceRecord!,
                                            musicalWorkDistributionStatus.MusicalWorkDistributionStatusRights
                                        ));

                                    foreach (var paymentRecord in musicalWorkInterestedParty.WorkExploitationPerformanceBonusIndications)
                                        result.Add(new PaymentRecordDisplayItem(
                                            paymentRecord,
                                            work,
                                            musicalWorkInterestedParty.MIP_MusicalWorkInterestedParty,
                                            musicalWorkDistributionStatus.MDS_MusicalWorkDistributionStatus,
                                            musicalWorkDistributionStatus.MusicalWorkDistributionStatusTerritories,
                                            sourceRecord!,
                                            musicalWorkDistributionStatus.MusicalWorkDistributionStatusRights
                                        ));
                                }
                            }
                        }
                    }
                }

                // Ad hoc payments carry no work or party context, so only the payment and the
                // source record are passed.
                var contingencyTransactions = cisacEDIParserResult?.Hierarchy?.Groups.Where(x => x.TransactionType.Equals("AHP")).FirstOrDefault();
                if (contingencyTransactions != null)
                {
                    foreach (var trans in contingencyTransactions.Transactions)
                    {
                        if (trans is Transaction_AHP ahp)
                        {
                            result.Add(new PaymentRecordDisplayItem(ahp.AHP_AdHocPayment, sourceRecord!));
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns false at the first attribute that fails, so all attributes in _filter must
        /// match. Territory and Authors pass when any key of the row's dictionary is among the
        /// chosen values. Day and Period both compare the raw Period string, and other keys are
        /// ignored. Items that are not PaymentRecordDisplayItem always pass.
        /// </summary>
        private bool Filter(object item)
        {
            if (item is PaymentRecordDisplayItem record)
            {
                foreach (var attribute in _filter.Keys)
                {
                    switch (attribute)
                    {
                        case "ExploitationSource":
                            if (!_filter[attribute].Contains(record.ExploitationSourceIdentifier))
                                return false;
                            break;
                        case "Beneficiary":
                            if (!_filter[attribute].Contains(record.InterestedPartyNumber))
                                return false;
                            break;
                        case "WorkTitle":
                            if (!_filter[attribute].Contains(record.SocietyWorkIdentifier))
                                return false;
                            break;
                        case "Territory":
                            if (!_filter[attribute].Overlaps(record.Territories.Keys))
                                return false;
                            break;
                        case "Authors":
                            if (!_filter[attribute].Overlaps(record.Authors.Keys))
                                return false;
                            break;
                        case "RecordTypes":
                            if (!_filter[attribute].Contains(record.RecordType))
                                return false;
                            break;
                        case "DistributionCategory":
                            if (!_filter[attribute].Contains(record.DistributionCategory))
                                return false;
                            break;
                        case "Day":
                        case "Period":
                            if (!_filter[attribute].Contains(record.Period))
                                return false;
                            break;
                        case "RightCategory":
                            if (!_filter[attribute].Contains(record.RightCategory))
                                return false;
                            break;
                    }
                }

                // Period is either one "dd.MM.yyyy" date or two such dates joined by '-'. A single
                // date must lie within the bounds, inclusive. A range is kept if it overlaps them,
                // and dropped only if it ends before the start or begins after the end. Periods
                // that fail to parse are kept.
                if (_startFilter != null || _endFilter != null)
                {
                    var split = record.Period.Split("-".ToCharArray());

                    if (split.Length== 1)
                    {
                        if (DateTime.TryParseExact(record.Period, "dd.MM.yyyy", CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out DateTime period))
                        {
                            if ((_startFilter != null && period < _startFilter) || (_endFilter != null && period > _endFilter))
                                return false;
                        }
                    }
                    else
                    {
                        if (DateTime.TryParseExact(split[0], "dd.MM.yyyy", CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out DateTime begin) &&
                            DateTime.TryParseExact(split[1], "dd.MM.yyyy", CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out DateTime end))
                        {
                            if ((_startFilter != null && end < _startFilter) || (_endFilter != null && begin > _endFilter))
                                return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Sorts the view by the property behind the clicked header, replacing any previous sort
        /// and moving the arrow adorner to that header. Clicks that do not map to a column in
        /// _columns, such as on padding, change nothing.
        /// </summary>
        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            var header = e.OriginalSource as GridViewColumnHeader;
            if (header != null)
            {
                var gridView = ListView_Main.View as GridView;
                if (gridView != null)
                {
                    // Finds the grid column whose Header is the clicked header object; if none
                    // matches, nothing happens.
                    var column = (from x in gridView.Columns where x.Header.Equals(header) select x).FirstOrDefault();
                    if (column != null)
                    {
                        var amountColumn = (from x in _columns where x.Column.Equals(column) select x).FirstOrDefault();
                        if (amountColumn != null)
                        {
                            string sortBy = amountColumn.PropertyInfo.Name;
                            ListSortDirection sortDirection = ListSortDirection.Ascending;

                            if (_sortAdorner != null)
                                if (_sortAdorner.Direction.Equals(ListSortDirection.Ascending))
                                    sortDirection = ListSortDirection.Descending;

                            CollectionView? dataView = CollectionViewSource.GetDefaultView(ListView_Main.ItemsSource) as CollectionView;

                            if (_sortAdorner != null)
                                AdornerLayer.GetAdornerLayer(header).Remove(_sortAdorner);

                            // Clearing first keeps only one sort at a time. The SortDescription
                            // uses the property name, so the view sorts on the raw property
                            // values, not on any formatted cell text.
                            dataView!.SortDescriptions.Clear();

                            _sortAdorner = new ListViewSortAdorner(header, sortDirection);
                            AdornerLayer.GetAdornerLayer(header).Add(_sortAdorner);
                            dataView.SortDescriptions.Add(new SortDescription(sortBy, sortDirection));
                        }
                    }
                }
            }
        }

        private void Border_ConfigureFilter_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Border_ConfigureFilter.Visibility = Visibility.Hidden;
        }

        private void Border_Close_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            CloseMe?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Mirrors a header drag into _columns so later rebuilds and the CSV export keep the user's
        /// order. The grid holds only visible columns, so the moved item is placed after the item
        /// of the grid column now left of it. Example: _columns A,X,B,C with X hidden shows A,B,C.
        /// Dragging C to index 1 puts C after A, giving A,C,X,B.
        /// </summary>
        private void Columns_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
        {
            if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Move)
            {
                if (args.OldItems[0] is GridViewColumn moveColumn)
                {
                    var item = (from x in _columns where x.Column.Equals(moveColumn) select x).FirstOrDefault();
                    if (item != null)
                    {
                        if (args.NewStartingIndex == 0)
                        {
                            _columns.Remove(item);
                            _columns.Insert(0, item);
                        }
                        else
                        {
                            if (sender is GridViewColumnCollection collection)
                            {
                                // NewStartingIndex is at least 1 here, so index - 1 is the column
                                // now directly left of the moved one.
                                var insertAfterThisColumn = collection[args.NewStartingIndex - 1];

                                var insertAfterThisItem = (from x in _columns where x.Column.Equals(insertAfterThisColumn) select x).FirstOrDefault();
                                if (insertAfterThisItem != null)
                                {
                                    _columns.Remove(item);
                                    // The IndexOf call comes after the Remove, so the insert
                                    // position already accounts for the removed item.
                                    _columns.Insert(_columns.IndexOf(insertAfterThisItem) + 1, item);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void Button_ColumnsFilter_Click(object sender, RoutedEventArgs e)
        {
            // Passes the live _columns list, so the configuration view sees the current order and
            // visibility.
            ColumnsConfigurationView_Object.Init(_columns);
            Border_ConfigureColumns.Visibility = Visibility.Visible;
        }

        private void Button_AddFilter_Click(object sender, RoutedEventArgs e)
        {
            // Clears the configuration view before the overlay is shown.
            FilterConfigurationView_Object.Clear();
            Border_ConfigureFilter.Visibility = Visibility.Visible;
        }

        private void Border_ConfigureColumns_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Border_ConfigureColumns.Visibility = Visibility.Hidden;
        }

        private void ColumnsConfigurationCancelHandler(object? sender, EventArgs e)
        {
            Border_ConfigureColumns.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Resets every sum item, then adds each filtered row's value for that item's property. A
        /// null value counts as "0", and text that double.TryParse (current culture) rejects is
        /// skipped. It also shows the count of filtered rows and, when ItemsSource is a List, the
        /// count of all rows.
        /// </summary>
        private void UpdateSumDisplay()
        {
            // The casts in these foreach loops assume every child of WrapPanel_Sums is a
            // SumDisplayItem.
            foreach (SumDisplayItem item in WrapPanel_Sums.Children)
                item.ClearSum();

            var view = CollectionViewSource.GetDefaultView(ListView_Main.ItemsSource) as CollectionView;
            if (view != null)
            {
                foreach (var record in view)
                {
                    foreach (SumDisplayItem item in WrapPanel_Sums.Children)
                    {
                        var value = item.AmountColumnItem.PropertyInfo.GetValue(record)?.ToString() ?? "0";
                        if (double.TryParse(value, out double amount))
                            item.AddValue(amount);
                    }
                }

                TextBlock_NumberOfDisplayedRows.Text = view.Count.ToString();

                if (ListView_Main.ItemsSource is List<PaymentRecordDisplayItem> records)
                    TextBlock_NumberOfAllRows.Text = records.Count.ToString();
            }
        }

        /// <summary>
        /// Writes the view as semicolon-separated text. Only columns that are visible and have
        /// content are included, in _columns order. The rows come from the filtered and sorted
        /// view. Nothing is written if the dialog is cancelled.
        /// </summary>
        private void Button_ExportViewAsCSV_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "CSV-Datei (*.csv)|*.csv";
            if (saveFileDialog.ShowDialog() == true)
            {
                StringBuilder stringBuilder = new StringBuilder();

                string line = string.Empty;
                List<AmountColumnItem> finalList = new List<AmountColumnItem>();
                foreach (var column in _columns)
                    if (column.IsVisible && column.HasContent)
                    {
                        finalList.Add(column);
                        // The header uses ColumnNameAttribute with line breaks turned into spaces,
                        // or the property name when the attribute is missing. Each field is
                        // followed by "; " before Shorten(2) is applied to the line.
                        line += $"{column.PropertyInfo.GetCustomAttribute<ColumnNameAttribute>()?.ColumnName?.Replace(Environment.NewLine, " ") ?? column.PropertyInfo.Name}; ";
                    }

                stringBuilder.AppendLine(line.Shorten(2));

                var view = CollectionViewSource.GetDefaultView(ListView_Main.ItemsSource);
                foreach (var record in view)
                {
                    if (record is PaymentRecordDisplayItem item)
                    {
                        line = string.Empty;

                        foreach (var column in finalList)
                            line += $"{column.PropertyInfo.GetValue(item)?.ToString()}; ";

                        stringBuilder.AppendLine(line.Shorten(2));
                    }
                }


                // The StreamWriter(string) constructor overwrites an existing file and writes
                // UTF-8 without a byte order mark.
                using (StreamWriter outputFile = new StreamWriter(saveFileDialog.FileName)) { outputFile.Write(stringBuilder.ToString()); }
            }
        }
    }
}
