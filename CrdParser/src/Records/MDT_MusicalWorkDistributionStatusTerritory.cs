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
  /// Territory of a distribution status: a territory the interests of the work apply to.
  /// </summary>
  [CisacEDIRecord( "MDT" )]
  public class MDT_MusicalWorkDistributionStatusTerritory : TransactionRecordBase
  {
    public MDT_MusicalWorkDistributionStatusTerritory() : base( "MDT" )
    {

    }

    public MDT_MusicalWorkDistributionStatusTerritory( string line, int lineNumber,
    CisacLib.EDI.CisacEDIParserResult parserResultItem,
    CisacEDIRecordAttributeCache cache ) : base( "MDT", line, lineNumber,
    parserResultItem, cache ) { }

    public override void FieldLevelValidation( ValidationManagerBase validationManager )
    {

    }

    /// <summary>
    /// TIS number of the territory the interests apply to
    /// </summary>
    [StringPosition( 19, 4 )]
    [Mandatory]
    [JsonShort( "tis" )]
    public string InterestTerritoryTISNumber { get; set; }

    /// <summary>
    /// Abbreviated TIS name of the territory the interests apply to
    /// </summary>
    [StringPosition( 23, 50 )]
    [JsonShort( "tin" )]
    public string InterestTerritoryTISAbbreviatedName { get; set; }
  }
}
