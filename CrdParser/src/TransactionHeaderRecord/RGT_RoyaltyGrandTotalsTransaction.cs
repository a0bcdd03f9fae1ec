using CisacLib.EDI;
using CisacLib.EDI.JSON;
using CisacLib.EDI.Meta;
using CisacLib.EDI.Records;
using CisacLib.EDI.Validation;
using CisacLib.Model;
using DevFsFunctions.Logging;

namespace CrdParser.Model.TransactionHeaderRecord
{
    /// <summary>
    /// Maps the RGT royalty grand totals header onto thirteen mandatory string fields, each placed
    /// by StringPosition and keyed for JSON by JsonShort, and built through
    /// TransactionHeaderRecordBase with the RGT tag. Every amount is 14 characters wide, and the
    /// fields run contiguously from 19 up to 149.
    /// </summary>
    [CisacEDIRecord( "RGT" )]
    public class RGT_RoyaltyGrandTotalsTransaction : TransactionHeaderRecordBase
    {
        public RGT_RoyaltyGrandTotalsTransaction() : base( "RGT" ) { }

        public RGT_RoyaltyGrandTotalsTransaction( string line, int lineNumber,
            CisacLib.EDI.CisacEDIParserResult parserResultItem,
          CisacEDIRecordAttributeCache cache ) : base( "RGT", line, lineNumber,
          parserResultItem, cache ) { }

        public override void FieldLevelValidation(
            ValidationManagerBase validationManager)
        {

        }

        /// <summary>
        /// The WEx remitted amount at 19 has no sign field, so the next amount starts directly at
        /// 33.
        /// </summary>
        [StringPosition(19,14)]
        [Mandatory]
        [JsonShort("wrr")]
        public string WExRemittedRoyaltyAmount { get; set; }

        /// <summary>
        /// The contingency, adjustment and FEO return amounts each pair a 14-character value with a
        /// one-character sign right after it. For example, the value spans 33 to 46 and its sign
        /// sits at 47, so each pair takes 15 characters.
        /// </summary>
        [StringPosition( 33, 14 )]
        [Mandatory]
        [JsonShort("isca")]
        public string ICCSourceSocietyContingencyAmount { get; set; }

        /// <summary>
        /// Sign fields are Enumeration checks named Sign at Warning level, the same level AHP uses
        /// for its payment sign.
        /// </summary>
        [StringPosition( 47, 1 ), DataType( DataTypEnumeration.Enumeration, RejectionLevel.Warning, "Sign")]
        [Mandatory]
        [JsonShort("iscs")]
        public string ICCSourceSocietyContingencyAmountSign { get; set; }

        [StringPosition( 48, 14 )]
        [Mandatory]
        [JsonShort("irsa")]
        public string ICCRemittingSocietyContingencyAmount { get; set; }

        [StringPosition( 62, 1 ), DataType( DataTypEnumeration.Enumeration, RejectionLevel.Warning, "Sign")]
        [Mandatory]
        [JsonShort("irss")]
        public string ICCRemittingSocietyContingencyAmountSign { get; set; }

        [StringPosition( 63, 14 )]
        [Mandatory]
        [JsonShort("ada")]
        public string ADJAdjustmentAmount { get; set; }

        [StringPosition( 77, 1 ), DataType( DataTypEnumeration.Enumeration, RejectionLevel.Warning, "Sign")]
        [Mandatory]
        [JsonShort("adas")]
        public string ADJAdjustmentAmountSign { get; set; }

        [StringPosition( 78, 14 )]
        [Mandatory]
        [JsonShort("fra")]
        public string FEOReturnAmount { get; set; }

        [StringPosition( 92, 1 ), DataType( DataTypEnumeration.Enumeration, RejectionLevel.Warning, "Sign")]
        [Mandatory]
        [JsonShort("fras")]
        public string FEOReturnAmountSign { get; set; }

        /// <summary>
        /// The four gross amounts from 93 onward carry no sign fields and follow each other in
        /// 14-character steps: 93, 107, 121, 135.
        /// </summary>
        [StringPosition( 93, 14 )]
        [Mandatory]
        [JsonShort("wep")]
        public string WEPGrossRoyaltyAmount { get; set; }

        [StringPosition( 107, 14 )]
        [Mandatory]
        [JsonShort("wea")]
        public string WEAGrossRoyaltyAmount { get; set; }

        [StringPosition( 121, 14 )]
        [Mandatory]
        [JsonShort("wer")]
        public string WERGrossRoyaltyAmount { get; set; }

        [StringPosition( 135, 14 )]
        [Mandatory]
        [JsonShort("ahp")]
        public string AHPGrossRoyaltyAmount { get; set; }
    }
}
