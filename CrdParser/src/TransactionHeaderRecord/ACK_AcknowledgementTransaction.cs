/*
 * Maps the ACK transaction header line onto four mandatory string fields, built through
 * TransactionHeaderRecordBase with the ACK tag by either constructor. The fields are contiguous:
 * distribution identifier at 19 for 10 characters, accounting period start and end as two
 * 8-character fields at 29 and 37, then a 64-character file name ending before 109.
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
    [CisacEDIRecord( "ACK" )]
    public class ACK_AcknowledgementTransaction : TransactionHeaderRecordBase
    {
        public ACK_AcknowledgementTransaction() : base( "ACK" ) { }

        public ACK_AcknowledgementTransaction( string line, int lineNumber,
            CisacLib.EDI.CisacEDIParserResult parserResultItem,
          CisacEDIRecordAttributeCache cache ) : base( "ACK", line, lineNumber,
          parserResultItem, cache ) { }

        /// <summary>
        /// Adds no checks specific to ACK headers.
        /// </summary>
        public override void FieldLevelValidation(
            ValidationManagerBase validationManager)
        {

        }

        [StringPosition( 19, 10 )]
        [Mandatory]
        [JsonShort( "rsd" )]
        public string RemittingSocietyDistributionIdentifier { get; set; }

        [StringPosition( 29, 8 )]
        [Mandatory]
        [JsonShort( "aps" )]
        public string AccountingPeriodStart { get; set; }

        [StringPosition( 37, 8 )]
        [Mandatory]
        [JsonShort( "ape" )]
        public string AccountingPeriodEnd { get; set; }

        [StringPosition( 45, 64 )]
        [Mandatory]
        [JsonShort( "fnm" )]
        public string FileName { get; set; }
    }
}
