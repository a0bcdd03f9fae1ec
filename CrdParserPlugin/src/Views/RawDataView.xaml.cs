/*
 * Presents a parsed EDI result as a drill-down over three tabs: groups, then the transactions of a
 * chosen group, then one transaction's details. Init stores the result and documentation, empties
 * the list and detail views, fills the header view and returns to the groups tab. Selection events
 * from the header and list views feed the next view and switch to its tab.
 */
#region namespaces

#region using

using System;
using System.Windows;
using System.Windows.Controls;

using CisacLib.EDI;
using CisacLib.EDI.Hierarchy;

using CrdParserPlugin.Views.Details;

using DevFsFunctions.WPF;
using DevFsFunctions.Events;
using DevFsFunctions.Documentation;

#endregion

#endregion

namespace CrdParserPlugin.Views
{
  public partial class RawDataView : UserControl
  {
    #region members

    private CisacEDIParserResult _parserResult;
    private PropertyXMLDocumentation _documentation;

    #endregion

    public  RawDataView()
    {
      this.InitializeComponent();

      // Subscribed once here, so repeated Init calls reuse these handlers without adding
      // duplicates.
      this.HeaderView_Object.GroupSelected += this.GroupSelectedHandler;
      this.TransactionListView_Object.TransactionSelected += this.TransactionSelectedHandler;      
    }

    internal  void Init( CisacEDIParserResult cisacEDIParserResult, PropertyXMLDocumentation documentation )
    {
      this._parserResult   = cisacEDIParserResult;
      this._documentation  = documentation;

      // Emptied first so entries from a previously loaded result do not remain visible.
      this.TransactionDetailView_Object.Clear();
      this.TransactionListView_Object.Clear();

      if( cisacEDIParserResult?.Hierarchy != null )
      {
        this.HeaderView_Object.Init( cisacEDIParserResult, documentation );            
      }

      WpfHelper.SelectTab( this.TabControl_Main, "TabItem_Groups" );
    }
    
    private void GroupSelectedHandler( object sender, EventArgs<Group> e )
    {
      this.TransactionListView_Object.Init( e.theArgument );

      WpfHelper.SelectTab( this.TabControl_Main, "TabItem_Transactions" );
    }

    private void TransactionSelectedHandler( object sender, EventArgs<TransactionBase> e )
    {
      // Uses the documentation stored by Init; before Init has run this field is still null.
      this.TransactionDetailView_Object.Init( e.theArgument, this._documentation );

      WpfHelper.SelectTab( this.TabControl_Main, "TabItem_Details" );
    }
    
  }
}
