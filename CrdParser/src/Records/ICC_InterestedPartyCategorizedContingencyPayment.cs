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
  /// Categorized contingency payment to an interested party from a non-royalty source.
  /// </summary>
  [CisacEDIRecord( "ICC" )]
  public class ICC_InterestedPartyCategorizedContingencyPayment : TransactionRecordBase
  {
    public ICC_InterestedPartyCategorizedContingencyPayment() : base( "ICC" )
    {

    }

    public ICC_InterestedPartyCategorizedContingencyPayment( string line, int lineNumber,
    CisacLib.EDI.CisacEDIParserResult parserResultItem,
    CisacEDIRecordAttributeCache cache ) : base( "ICC", line, lineNumber,
    parserResultItem, cache ) { }

    public override void FieldLevelValidation( ValidationManagerBase validationManager )
    {

    }

    /// <summary>
    /// Identifier the remitting society gives this contingency payment record
    /// </summary>
    [StringPosition( 19, 15 )]
    [Mandatory]
    [JsonShort( "ref" )]
    public string ReferenceIdentifier { get; set; }

    /// <summary>
    /// Distribution category the royalties were distributed under
    /// </summary>
    [StringPosition( 34, 2 ),
      DataType( DataTypEnumeration.Enumeration, RejectionLevel.Error, "Distribution Category" )]
    [JsonShort( "dc" )]
    public string DistributionCategory { get; set; }

    /// <summary>
    /// Identifier of the exploitation source, as given in an ESI record
    /// </summary>
    [StringPosition( 36, 20 )]
    [Mandatory]
    [JsonShort( "esi" )]
    public string ExploitationSourceIdentifier { get; set; }

    /// <summary>
    /// IP number of the party paid, as given in an IPI record
    /// </summary>
    [StringPosition( 56, 11 )]
    [Mandatory]
    [JsonShort( "ipn" )]
    public string InterestedPartyNumber { get; set; }

    /// <summary>
    /// Currency of the amounts (ISO 4217 code)
    /// </summary>
    [StringPosition( 67, 3 )]
    [JsonShort( "cur" )]
    public string Currency { get; set; }

    /// <summary>
    /// Contingency amount received from the source society
    /// </summary>
    [StringPosition( 70, 12 )]
    [Mandatory]
    [JsonShort( "ssca" )]
    public string SourceSocietyContingencyAmount { get; set; }

    /// <summary>
    /// Sign of the source society contingency amount
    /// </summary>
    [StringPosition( 82, 1 ),
      DataType( DataTypEnumeration.Enumeration, RejectionLevel.Warning, "Sign" )]
    [Mandatory]
    [JsonShort( "sscs" )]
    public string SourceSocietyContingencyAmountSign { get; set; }

    /// <summary>
    /// Contingency rate in percent
    /// </summary>
    [StringPosition( 83, 8 )]
    [JsonShort( "cgr" )]
    public string ContingencyRate { get; set; }

    /// <summary>
    /// Contingency amount remitted by the remitting society
    /// </summary>
    [StringPosition( 91, 12 )]
    [Mandatory]
    [JsonShort( "rsca" )]
    public string RemittingSocietyContingencyAmount { get; set; }

    /// <summary>
    /// Sign of the remitted contingency amount
    /// </summary>
    [StringPosition( 103, 1 ),
      DataType( DataTypEnumeration.Enumeration, RejectionLevel.Warning, "Sign" )]
    [Mandatory]
    [JsonShort( "rscs" )]
    public string RemittingSocietyContingencyAmountSign { get; set; }
  }
}
