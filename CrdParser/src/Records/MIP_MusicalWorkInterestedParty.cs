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
  /// Interested party of a distribution status, with its role and share; the payment records that
  /// follow belong to it.
  /// </summary>
  [CisacEDIRecord( "MIP" )]
  public class MIP_MusicalWorkInterestedParty : TransactionRecordBase
  {
    public MIP_MusicalWorkInterestedParty() : base( "MIP" )
    {

    }

    public MIP_MusicalWorkInterestedParty( string line, int lineNumber,
    CisacLib.EDI.CisacEDIParserResult parserResultItem,
    CisacEDIRecordAttributeCache cache ) : base( "MIP", line, lineNumber,
    parserResultItem, cache ) { }

    public override void FieldLevelValidation( ValidationManagerBase validationManager )
    {

    }

    /// <summary>
    /// IP number of the interested party, as given in an IPI record
    /// </summary>
    [StringPosition( 19, 11 )]
    [Mandatory]
    [JsonShort( "ipn" )]
    public string InterestedPartyNumber { get; set; }

    /// <summary>
    /// Role of the interested party in the work, e.g. C (composer), A (author), E (publisher)
    /// </summary>
    [StringPosition( 30, 2 )]
    [Mandatory]
    [JsonShort( "rol" )]
    public string IPRole { get; set; }

    /// <summary>
    /// Numerator of the party's share, used when no share percentage is given
    /// </summary>
    [StringPosition( 32, 5 )]
    [JsonShort( "shn" )]
    public string ShareNumerator { get; set; }

    /// <summary>
    /// Denominator of the party's share
    /// </summary>
    [StringPosition( 37, 5 )]
    [JsonShort( "shd" )]
    public string ShareDenominator { get; set; }

    /// <summary>
    /// Share of the party in percent, with the SDN percentage decimal places
    /// </summary>
    [StringPosition( 42, 8 )]
    [JsonShort( "shp" )]
    public string SharePercentage { get; set; }
  }
}
