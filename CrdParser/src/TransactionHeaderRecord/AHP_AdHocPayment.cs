/*
 * Maps the AHP ad hoc payment header line onto string fields positioned by StringPosition start
 * and length. Every field except the 128-character Comments is marked Mandatory. Both constructors
 * hand the AHP tag to TransactionHeaderRecordBase, and the parsing one also passes the line, line
 * number, parser result and attribute cache. Each field starts where the previous one ends, from
 * 19 up to 221.
 */
using CisacLib.EDI;
using CisacLib.EDI.JSON;
using CisacLib.EDI.Meta;
using CisacLib.EDI.Records;
using CisacLib.EDI.Validation;
using CisacLib.Model;
using DevFsFunctions.Logging;

namespace CrdParser.Model.TransactionHeaderRecord
{
    [CisacEDIRecord( "AHP" )]
    public class AHP_AdHocPayment : TransactionHeaderRecordBase
    {
        public AHP_AdHocPayment() : base( "AHP" ) { }

        public AHP_AdHocPayment( string line, int lineNumber,
            CisacLib.EDI.CisacEDIParserResult parserResultItem,
          CisacEDIRecordAttributeCache cache ) : base( "AHP", line, lineNumber,
          parserResultItem, cache ) { }

        public override void FieldLevelValidation(
            ValidationManagerBase validationManager)
        {

        }

        [StringPosition( 19, 11 )]
        [Mandatory]
        [JsonShort( "ipn" )]
        public string InterestedPartyNumber { get; set; }

        [StringPosition( 30, 3 )]
        [Mandatory]
        [JsonShort( "ips" )]
        public string InterestedPartySociety { get; set; }

        [StringPosition( 33, 3 )]
        [Mandatory]
        [JsonShort( "cur" )]
        public string Currency { get; set; }

        /// <summary>
        /// The payment amount at 36 is kept as unsigned text; its sign sits in the next field at 48
        /// and is an Enumeration named Sign at Warning level.
        /// </summary>
        [StringPosition( 36, 12 )]
        [Mandatory]
        [JsonShort( "pa" )]
        public string PaymentAmount { get; set; }

        [StringPosition( 48, 1 ), DataType( DataTypEnumeration.Enumeration, RejectionLevel.Warning, "Sign")]
        [Mandatory]
        [JsonShort( "ps" )]
        public string PaymentSign { get; set; }

        /// <summary>
        /// The tax, commission and remitted amounts are 12 characters each, at 57, 69 and 81, while
        /// the tax rate takes 8.
        /// </summary>
        [StringPosition( 49, 8 )]
        [Mandatory]
        [JsonShort( "txr" )]
        public string TaxRate { get; set; }

        [StringPosition( 57, 12 )]
        [Mandatory]
        [JsonShort( "txa" )]
        public string TaxAmount { get; set; }

        [StringPosition( 69, 12 )]
        [Mandatory]
        [JsonShort( "cma" )]
        public string CommissionAmount { get; set; }

        [StringPosition( 81, 12 )]
        [Mandatory]
        [JsonShort( "rra" )]
        public string RemittedRoyaltyAmount { get; set; }

        [StringPosition( 93, 128 )]
        [JsonShort( "cmt" )]
        public string Comments { get; set; }
    }
}
