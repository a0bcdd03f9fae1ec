/*
 * Displays one summable column's name beside a running total, which callers build by calling
 * ClearSum and then AddValue for each value; the total reads ??? until the first value arrives,
 * and attributes on the column's property choose currency formatting and bold emphasis.
 */
using CrdParserPlugin.Model;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace CrdParserPlugin.Views.Amounts
{
    /// <summary>
    /// Interaction logic for SumDisplayItem.xaml
    /// </summary>
    public partial class SumDisplayItem : UserControl
    {
        private AmountColumnItem _amountColumnItem;
        private double sum;
        private bool _isCurrency;

        public SumDisplayItem(AmountColumnItem amountColumnItem)
        {
            InitializeComponent();

            _amountColumnItem = amountColumnItem;
            this.TextBlock_ColumnName.Text = _amountColumnItem.Display;
            this.sum = 0;
            this.TextBlock_Value.Text = "???";

            // The property must carry IsSummableColumnAttribute, because its IsCurrency flag is
            // read here without a null check.
            var customAttribute = _amountColumnItem.PropertyInfo.GetCustomAttribute<IsSummableColumnAttribute>();
            _isCurrency = customAttribute.IsCurrency;

            var emphasizedAttribute = _amountColumnItem.PropertyInfo.GetCustomAttribute<EmphasizedColumnAttribute>();
            if (emphasizedAttribute != null)
            {
                this.TextBlock_ColumnName.FontWeight = FontWeights.Bold;
                this.TextBlock_Value.FontWeight = FontWeights.Bold;
            }
        }

        public AmountColumnItem AmountColumnItem
        {
            get
            {
                return _amountColumnItem;
            }
        }

        internal void ClearSum()
        {
            sum = 0;
            this.TextBlock_Value.Text = "???";
        }

        internal void AddValue(double d)
        {
            sum += d;
            if (_isCurrency)
                TextBlock_Value.Text = sum.ToString("#,##0.00 " + Controller.Instance.DefaultCurrency);
            else
                TextBlock_Value.Text = sum.ToString("#,##0");
        }
    }
}
