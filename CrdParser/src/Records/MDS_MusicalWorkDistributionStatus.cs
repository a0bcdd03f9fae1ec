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
  /// Musical work distribution status record; it starts a group of MDR, MDT, MIP and FEO records.
  /// </summary>
  [CisacEDIRecord( "MDS" )]
  public class MDS_MusicalWorkDistributionStatus : TransactionRecordBase
  {
    public MDS_MusicalWorkDistributionStatus() : base( "MDS" )
    {

    }

    public MDS_MusicalWorkDistributionStatus( string line, int lineNumber,
    CisacLib.EDI.CisacEDIParserResult parserResultItem,
    CisacEDIRecordAttributeCache cache ) : base( "MDS", line, lineNumber,
    parserResultItem, cache ) { }

    public override void FieldLevelValidation( ValidationManagerBase validationManager )
    {

    }
  }
}
