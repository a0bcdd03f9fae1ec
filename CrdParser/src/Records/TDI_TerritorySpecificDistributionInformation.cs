/*
 * Ties the TDI record type to a record class: the attribute and both constructors pass the code
 * "TDI" to TransactionRecordBase. One constructor makes an empty record; the other builds one from
 * a file line with its line number, parser result and attribute cache.
 */
using CisacLib.EDI;
using CisacLib.EDI.JSON;
using CisacLib.EDI.Meta;
using CisacLib.EDI.Records;
using CisacLib.EDI.Validation;
using CisacLib.Model;
using DevFsFunctions.Logging;

namespace CrdParser.Model.Records
{
  /// <summary>
  /// Territory-specific distribution information.
  /// </summary>
  [CisacEDIRecord( "TDI" )]
  public class TDI_TerritorySpecificDistributionInformation : TransactionRecordBase
  {
    public TDI_TerritorySpecificDistributionInformation() : base( "TDI" )
    {

    }

    public TDI_TerritorySpecificDistributionInformation( string line, int lineNumber,
    CisacLib.EDI.CisacEDIParserResult parserResultItem,
    CisacEDIRecordAttributeCache cache ) : base( "TDI", line, lineNumber,
    parserResultItem, cache ) { }

    public override void FieldLevelValidation( ValidationManagerBase validationManager )
    {

    }
  }
}
