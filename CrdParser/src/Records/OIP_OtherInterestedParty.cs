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
  /// Other interested party of the work; OIP records come before the work's distribution statuses.
  /// </summary>
  [CisacEDIRecord( "OIP" )]
  public class OIP_OtherInterestedParty : TransactionRecordBase
  {
    public OIP_OtherInterestedParty() : base( "OIP" )
    {

    }

    public OIP_OtherInterestedParty( string line, int lineNumber,
    CisacLib.EDI.CisacEDIParserResult parserResultItem,
    CisacEDIRecordAttributeCache cache ) : base( "OIP", line, lineNumber,
    parserResultItem, cache ) { }

    public override void FieldLevelValidation( ValidationManagerBase validationManager )
    {

    }
  }
}
