/*
 * Builds one section per parser result: the file name in bold, then either the detail view of that
 * file's SDN transaction or a note that it has none. Init clears the panel first, so calling it
 * again replaces the sections. One documentation, loaded from the assembly of Transaction_SDN,
 * serves every detail view. Opening the expander raises ExpanderOpened.
 */
using CisacLib.EDI;
using CrdParser.Model.Hierarchy;
using DevFsFunctions.Documentation;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CrdParserPlugin.Views.Data
{
    /// <summary>
    /// The SDN transaction of each loaded file, with its records.
    /// </summary>
    public partial class SDNView : UserControl, IExpandable
    {
        public SDNView()
        {
            InitializeComponent();
        }

        public event EventHandler ExpanderOpened;

        public void CloseExpander()
        {
            Expander_Main.IsExpanded = false;
        }

        internal void Init(IEnumerable<CisacEDIParserResult> cisacEDIParserResults)
        {
            // Loaded once per Init, not once per file.
            var documentation = PropertyXMLDocumentation.Create(typeof(Transaction_SDN).Assembly, Controller.Instance.Log);
            StackPanel_Distributions.Children.Clear();
            foreach (var result in cisacEDIParserResults)
            {
                StackPanel_Distributions.Children.Add(new TextBlock { Text = result.FileName, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 4, 0, 2) });
                var sdn = Controller.SdnTransaction(result);
                // A file without an SDN transaction still gets its heading, followed by a note.
                if (sdn == null)
                {
                    StackPanel_Distributions.Children.Add(new TextBlock { Text = "No SDN transaction." });
                    continue;
                }
                var view = new Details.SDNView();
                view.Init(sdn, documentation);
                StackPanel_Distributions.Children.Add(view);
            }
        }

        private void Expander_Main_Expanded(object sender, RoutedEventArgs e)
        {
            ExpanderOpened?.Invoke(this, EventArgs.Empty);
        }
    }
}
