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
  /// Right of a distribution status: the type of right the work was distributed for.
  /// </summary>
  [CisacEDIRecord( "MDR" )]
  public class MDR_MusicalWorkDistributionStatusRight : TransactionRecordBase
  {
    public MDR_MusicalWorkDistributionStatusRight() : base( "MDR" )
    {

    }

    public MDR_MusicalWorkDistributionStatusRight( string line, int lineNumber,
    CisacLib.EDI.CisacEDIParserResult parserResultItem,
    CisacEDIRecordAttributeCache cache ) : base( "MDR", line, lineNumber,
    parserResultItem, cache ) { }

    public override void FieldLevelValidation( ValidationManagerBase validationManager )
    {

    }

    /// <summary>
    /// Type of right the work was distributed for (PER, MEC)
    /// </summary>
    [StringPosition( 19, 3 ),
      DataType( DataTypEnumeration.Enumeration, RejectionLevel.Error, "Type of right category" )]
    [Mandatory]
    [JsonShort( "torc" )]
    public string TypeOfRightCategory { get; set; }
  }
}
