/*
 * Maps a fixed-width ADJ adjustment line onto string properties. Each property is placed by a
 * StringPosition start and length, flagged Mandatory where required and given a short JSON key.
 * The parsing constructor passes the line, its number, the parser result and the attribute cache
 * to TransactionRecordBase with the ADJ tag, while the parameterless one only sets the tag. Each
 * field starts where the previous one ends, from 19 up to 391, so widening any field means
 * shifting every later start.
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
  [CisacEDIRecord( "ADJ" )]
  public class ADJ_Adjustment : TransactionRecordBase
  {
    public ADJ_Adjustment() : base( "ADJ" )
    {

    }

    public ADJ_Adjustment( string line, int lineNumber,
    CisacLib.EDI.CisacEDIParserResult parserResultItem,
    CisacEDIRecordAttributeCache cache ) : base( "ADJ", line, lineNumber,
    parserResultItem, cache ) { }

    /// <summary>
    /// Adds no checks of its own for ADJ records.
    /// </summary>
    public override void FieldLevelValidation( ValidationManagerBase validationManager )
    {

    }

    [StringPosition( 19, 15 )]
    [Mandatory]
    [JsonShort( "ref" )]
    public string ReferenceIdentifier { get; set; }

    [StringPosition( 34, 15 )]
    [Mandatory]
    [JsonShort( "orf" )]
    public string OriginalReferenceIdentifier { get; set; }

    [StringPosition( 49, 10 )]
    [JsonShort( "odi" )]
    public string OriginalDistributionIdentifier { get; set; }

    [StringPosition( 59, 11 )]
    [JsonShort( "oip" )]
    public string OriginalInterestedPartyNumber { get; set; }

    [StringPosition( 70, 90 )]
    [JsonShort( "oin" )]
    public string OriginalInterestedPartyName { get; set; }

    [StringPosition( 160, 45 )]
    [JsonShort( "oif" )]
    public string OriginalInterestedPartyFirstName { get; set; }

    /// <summary>
    /// The incorrect share block from 205 (numerator 5, denominator 5, percentage 8 characters) is
    /// mirrored by the correct share block from 223 with the same widths.
    /// </summary>
    [StringPosition( 205, 5 )]
    [JsonShort( "isn" )]
    public string IncorrectShareNumerator { get; set; }

    [StringPosition( 210, 5 )]
    [JsonShort( "isd" )]
    public string IncorrectShareDenominator { get; set; }

    [StringPosition( 215, 8 )]
    [JsonShort( "isp" )]
    public string IncorrectSharePercentage { get; set; }

    [StringPosition( 223, 5 )]
    [JsonShort( "csn" )]
    public string CorrectShareNumerator { get; set; }

    [StringPosition( 228, 5 )]
    [JsonShort( "csd" )]
    public string CorrectShareDenominator { get; set; }

    [StringPosition( 233, 8 )]
    [JsonShort( "csp" )]
    public string CorrectSharePercentage { get; set; }

    /// <summary>
    /// Enumeration fields carry a name and a rejection level: the reason and the sign use Hdr,
    /// while the distribution category at 366 uses Error.
    /// </summary>
    [StringPosition( 241, 2 ),
      DataType( DataTypEnumeration.Enumeration, RejectionLevel.Hdr, "Adjustment Reason" )]
    [Mandatory]
    [JsonShort( "ars" )]
    public string AdjustmentReasonCode { get; set; }

    [StringPosition( 243, 80 )]
    [JsonShort( "arc" )]
    public string AdjustmentReasonCommentary { get; set; }

    [StringPosition( 323, 30 )]
    [Mandatory]
    [JsonShort( "arn" )]
    public string AdjustmentReferenceNumber { get; set; }

    /// <summary>
    /// The 12-character amount at 353 holds no sign; its sign is the separate one-character field
    /// at 365.
    /// </summary>
    [StringPosition( 353, 12 )]
    [Mandatory]
    [JsonShort( "aa" )]
    public string AdjustmentAmount { get; set; }

    [StringPosition( 365, 1 ),
      DataType( DataTypEnumeration.Enumeration, RejectionLevel.Hdr, "Sign" )]
    [Mandatory]
    [JsonShort( "aas" )]
    public string AdjustmentAmountSign { get; set; }

    [StringPosition( 366, 2 ),
      DataType( DataTypEnumeration.Enumeration, RejectionLevel.Error, "Distribution Category" )]
    [JsonShort( "odc" )]
    public string OriginalDistributionCategory { get; set; }

    [StringPosition( 368, 20 )]
    [JsonShort( "oci" )]
    public string OriginalContainerIdentifier { get; set; }

    [StringPosition( 388, 3 )]
    [JsonShort( "ac" )]
    public string AdjustmentCurrency { get; set; }
  }
}
