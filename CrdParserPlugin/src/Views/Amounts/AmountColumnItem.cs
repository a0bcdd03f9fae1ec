/*
 * Turns one model property, found by reflection, into a column for a WPF GridView. The constructor
 * reads the property's attributes to build the cell template, the header text, the tooltip and the
 * set of related record types. CreateDataTemplate builds, in code, a grid that holds a read-only
 * monospaced text box bound one-way to the property, with a thin gray line beneath it. IsVisible
 * reports false whenever no related record types are set, whatever value was assigned. Display
 * gives a single-line label taken from the column-name attribute, or else the property name.
 */
using DevFsFunctions.Documentation;

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using CrdParserPlugin.Model;
using System.Collections;

namespace CrdParserPlugin.Views.Amounts
{
    public class AmountColumnItem
    {
        public PropertyInfo PropertyInfo { get; private set; }

        private bool _isVisible;
        public bool IsVisible 
        {
            get
            {
                // The stored flag counts only when at least one related record type exists, so a
                // property without RelatedRecordTypeAttribute (null set) or with an empty set
                // always reads as hidden.
                if (PaymentRecordTypes == null || PaymentRecordTypes.Count == 0) 
                    return false;
                else 
                    return _isVisible;
            }
            set
            {
                _isVisible = value;
            }
        }
        public bool HasContent { get; set; }
        public GridViewColumn Column { get; private set; }
        public HashSet<PaymentRecordEnum> PaymentRecordTypes { get; private set; }
        public string Display
        {
            get
            {
                // Column names may hold CRLF breaks, which the header shows as they are; here they
                // become spaces for a one-line label. If no name is set it falls back to the
                // property name, then to "undefined" when PropertyInfo is null.
                return PropertyInfo?.GetCustomAttribute<ColumnNameAttribute>()?.ColumnName?.Replace("\r\n", " ")
                            ?? PropertyInfo?.Name
                            ?? "undefined";
            }
        }

        public AmountColumnItem(PropertyInfo propertyInfo, PropertyXMLDocumentation xmlDocu)
        {
            PropertyInfo = propertyInfo;
            // This only sets the backing flag; the column still reads as hidden until
            // PaymentRecordTypes is set non-empty at the end of the constructor.
            IsVisible = true;

            Column = new GridViewColumn();

            // A summable column is right-aligned. A property type that implements the non-generic
            // IDictionary binds to its Key rather than to the whole value.
            Column.CellTemplate = CreateDataTemplate(
                                        propertyInfo.Name,
                                        propertyInfo.GetCustomAttribute<IsSummableColumnAttribute>() != null,
                                        propertyInfo.GetCustomAttribute<EmphasizedColumnAttribute>() != null,
                                        propertyInfo.PropertyType.GetInterface("IDictionary") != null
                                        );
            
            var header = new GridViewColumnHeader()
            {
                Content = propertyInfo.GetCustomAttribute<ColumnNameAttribute>()?.ColumnName ?? propertyInfo.Name
            };
            // The tooltip is set only when documentation was supplied; otherwise the header has
            // none.
            if (xmlDocu != null) header.ToolTip = xmlDocu.GetSummary(propertyInfo, true);
            Column.Header = header;

            // This stays null when the attribute is missing, which keeps IsVisible false.
            PaymentRecordTypes = propertyInfo.GetCustomAttribute<RelatedRecordTypeAttribute>()?.RecordTypes;
        }

        private DataTemplate CreateDataTemplate(string name, bool rightAligned, bool emphasized, bool isDictionary)
        {
            DataTemplate dataTemplate = new DataTemplate();
            FrameworkElementFactory gridFactory = new FrameworkElementFactory(typeof(Grid));

            // The first row keeps the default star height, so the text box takes the remaining
            // space; the second row is Auto and shrinks to the 1-unit line.
            FrameworkElementFactory rowFactory1 = new FrameworkElementFactory(typeof(RowDefinition));

            FrameworkElementFactory rowFactory2 = new FrameworkElementFactory(typeof(RowDefinition));
            rowFactory2.SetValue(RowDefinition.HeightProperty, new GridLength(0.0, GridUnitType.Auto));

            gridFactory.AppendChild(rowFactory1);
            gridFactory.AppendChild(rowFactory2);

            FrameworkElementFactory textBoxFactory = new FrameworkElementFactory(typeof(TextBox));
            var binding = new Binding();
            if (isDictionary)
                binding.Path = new PropertyPath(name + ".Key");
            else 
                binding.Path = new PropertyPath(name);
            binding.Mode = BindingMode.OneWay;
            textBoxFactory.SetBinding(TextBox.TextProperty, binding);
            textBoxFactory.SetValue(TextBox.TextWrappingProperty, TextWrapping.Wrap);
            textBoxFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, rightAligned ? HorizontalAlignment.Right : HorizontalAlignment.Left);
            textBoxFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Bottom);
            // The -6 left margin pulls the text 6 units left of where the grid would place it.
            textBoxFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(-6, 2, 2, 0));
            textBoxFactory.SetValue(Control.FontFamilyProperty, new FontFamily("Courier New"));
            // A null background and border make the box look like plain text while still letting
            // the user select and copy it.
            textBoxFactory.SetValue(Control.BackgroundProperty, null);
            textBoxFactory.SetValue(Control.BorderBrushProperty, null);
            textBoxFactory.SetValue(Control.ForegroundProperty, new SolidColorBrush(Colors.Black));
            textBoxFactory.SetValue(TextBoxBase.SelectionBrushProperty, new SolidColorBrush(Color.FromArgb(255, 141, 141, 141)));
            textBoxFactory.SetValue(Control.PaddingProperty, new Thickness(0));
            textBoxFactory.SetValue(TextBoxBase.IsReadOnlyProperty, true);
            if (emphasized) textBoxFactory.SetValue(Control.FontWeightProperty, FontWeights.Bold);

            // The text box sets no Grid.Row, so it sits in row 0.
            gridFactory.AppendChild(textBoxFactory);

            FrameworkElementFactory lineFactory = new FrameworkElementFactory(typeof(Rectangle));
            lineFactory.SetValue(FrameworkElement.HeightProperty, 1.0);
            lineFactory.SetValue(Shape.FillProperty, new SolidColorBrush(Colors.SlateGray));
            lineFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 0, 0, 0));
            // Row 1 places the line in the Auto row below the text.
            lineFactory.SetValue(Grid.RowProperty, 1);
            gridFactory.AppendChild(lineFactory);

            dataTemplate.VisualTree = gridFactory;
            return dataTemplate;
        }
    }
}
