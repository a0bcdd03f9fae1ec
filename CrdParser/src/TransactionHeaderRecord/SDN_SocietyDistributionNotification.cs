/*
 * Maps the SDN society distribution notification header onto string fields positioned by
 * StringPosition and built through TransactionHeaderRecordBase with the SDN tag. Every field
 * except the bank payment date is Mandatory. Fields run contiguously from 19 up to 122.
 */
using CisacLib.EDI;
using CisacLib.EDI.JSON;
using CisacLib.EDI.Meta;
using CisacLib.EDI.Records;
using CisacLib.EDI.Validation;
using CisacLib.Model;
using DevFsFunctions.Logging;
using System;

namespace CrdParser.Model.TransactionHeaderRecord
{
    [CisacEDIRecord( "SDN" )]
    public class SDN_SocietyDistributionNotification : TransactionHeaderRecordBase
    {
        public SDN_SocietyDistributionNotification() : base( "SDN" ) { }

        public SDN_SocietyDistributionNotification( string line, int lineNumber,
            CisacLib.EDI.CisacEDIParserResult parserResultItem,
          CisacEDIRecordAttributeCache cache ) : base( "SDN", line, lineNumber,
          parserResultItem, cache ) { }

        /// <summary>
        /// Adds no checks specific to SDN headers.
        /// </summary>
        public override void FieldLevelValidation(
            ValidationManagerBase validationManager)
        {

        }

        [StringPosition( 19, 10 )]
        [Mandatory]
        [JsonShort( "rsdi" )]
        public string RemittingSocietyDistributionIdentifier { get; set; }

        /// <summary>
        /// The type of right category is the only Enumeration field here, and a bad value is
        /// rejected at Hdr level rather than at Error or Warning.
        /// </summary>
        [StringPosition( 29, 3 ), DataType( DataTypEnumeration.Enumeration, RejectionLevel.Hdr, "Type of right category"  ) ]
        [Mandatory]
        [JsonShort( "torc" )]
        public string TypeOfRightCategory { get; set; }

        /// <summary>
        /// Accounting period start and end are adjacent 8-character fields at 32 and 40, kept as
        /// raw text.
        /// </summary>
        [StringPosition( 32, 8 )]
        [Mandatory]
        [JsonShort( "aps" )]
        public string AccountingPeriodStart { get; set; }

        [StringPosition( 40, 8 )]
        [Mandatory]
        [JsonShort( "ape" )]
        public string AccountingPeriodEnd { get; set; }

        [StringPosition( 48, 11 )]
        [Mandatory]
        [JsonShort( "rspc" )]
        public string RecipientSocietyOrPublisherCode { get; set; }

        [StringPosition( 59, 45 )]
        [Mandatory]
        [JsonShort( "nor" )]
        public string NameOfRecipient { get; set; }

        [StringPosition( 104, 8 )]
        [JsonShort( "bpd" )]
        public string BankPaymentDate { get; set; }

        /// <summary>
        /// Amount and percentage decimal places are single characters kept as text, not as parsed
        /// numbers.
        /// </summary>
        [StringPosition( 112, 1 )]
        [Mandatory]
        [JsonShort( "adp" )]
        public string AmountDecimalPlaces { get; set; }

        [StringPosition( 113, 1 )]
        [Mandatory]
        [JsonShort( "pdp" )]
        public string PercentageDecimalPlaces { get; set; }

        [StringPosition( 114, 5 )]
        [Mandatory]
        [JsonShort( "ver" )]
        public string VersionNumber { get; set; }

        /// <summary>
        /// The 3-character remittance currency ends the mapped layout just before 122.
        /// </summary>
        [StringPosition( 119, 3 )]
        [Mandatory]
        [JsonShort( "rec" )]
        public string RemittanceCurrency { get; set; }
    }
}
