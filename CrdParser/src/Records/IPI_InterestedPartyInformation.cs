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
  /// Interested party: the name of an IP number that MIP, ICC and AHP records refer to.
  /// </summary>
  [CisacEDIRecord( "IPI" )]
  public class IPI_InterestedPartyInformation : TransactionRecordBase
  {
    public IPI_InterestedPartyInformation() : base( "IPI" )
    {

    }

    public IPI_InterestedPartyInformation( string line, int lineNumber,
    CisacLib.EDI.CisacEDIParserResult parserResultItem,
    CisacEDIRecordAttributeCache cache ) : base( "IPI", line, lineNumber,
    parserResultItem, cache ) { }

    public override void FieldLevelValidation( ValidationManagerBase validationManager )
    {

    }

    /// <summary>
    /// IP number of the interested party
    /// </summary>
    [StringPosition( 19, 11 )]
    [Mandatory]
    [JsonShort( "ipn" )]
    public string InterestedPartyNumber { get; set; }

    /// <summary>
    /// Last name of the interested party or name of the company
    /// </summary>
    [StringPosition( 30, 90 )]
    [JsonShort( "nam" )]
    public string IpName { get; set; }

    /// <summary>
    /// First name of the interested party
    /// </summary>
    [StringPosition( 120, 45 )]
    [JsonShort( "fnm" )]
    public string IpFirstName { get; set; }

    /// <summary>
    /// First name and name of the interested party, separated by a space
    /// </summary>
    public string FullName => (IpFirstName + " " + IpName).Trim();
  }
}
