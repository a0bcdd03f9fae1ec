/*
 * Maps the MWN musical work notification header onto string fields placed by StringPosition start
 * and length, passing the MWN tag and the parse context to TransactionHeaderRecordBase. Only the
 * society work identifier and the original title are Mandatory, and every later field is optional.
 * Fields run contiguously from 19 up to 290, so any width change shifts every following start.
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
    [CisacEDIRecord( "MWN" )]
    public class MWN_MusicalWorkNotification : TransactionHeaderRecordBase
    {
        public MWN_MusicalWorkNotification() : base( "MWN" ) { }

        public MWN_MusicalWorkNotification( string line, int lineNumber,
            CisacLib.EDI.CisacEDIParserResult parserResultItem,
          CisacEDIRecordAttributeCache cache ) : base( "MWN", line, lineNumber,
          parserResultItem, cache ) { }

        public override void FieldLevelValidation(
            ValidationManagerBase validationManager)
        {

        }

        [StringPosition(19,14)]
        [Mandatory]
        [JsonShort("swi")]
        public string SocietyWorkIdentifier { get; set; }

        [StringPosition( 33, 60 )]
        [Mandatory]
        [JsonShort( "owt" )]
        public string OriginalWorkTitle { get; set; }

        [StringPosition( 93, 60 )]
        [JsonShort( "lwt" )]
        public string LocalWorkTitle { get; set; }

        /// <summary>
        /// The 11-character ISWC is tagged with the ISWC default format rather than with an
        /// enumeration check.
        /// </summary>
        [StringPosition(153,11), DefaultFormat( DefaultFormatEnumeration.ISWC ) ]
        [JsonShort("iswc")]
        public string ISWC { get; set; }

        /// <summary>
        /// Three short code fields use Enumeration checks rejected at Error level: the composite
        /// indicator at 164, vocal use at 247 and the distribution category at 248.
        /// </summary>
        [StringPosition( 164, 1 ), DataType( DataTypEnumeration.Enumeration, RejectionLevel.Error, "Composite Work Indicator" ) ]
        [JsonShort("cwi")]
        public string CompositeWorkIndicator { get; set; }

        [StringPosition( 165, 14 )]
        [JsonShort("cwo")]
        public string CompositeWorkIdentifier { get; set; }

        [StringPosition( 179, 60 )]
        [JsonShort("cwt")]
        public string CompositeWorkTitle { get; set; }

        /// <summary>
        /// The percentage of the composite is kept as 8 raw characters, the same width as the share
        /// percentages in ADJ.
        /// </summary>
        [StringPosition(239,8)]
        [JsonShort("wpc")]
        public string WorkPercentageOfComposite { get; set; }

        [StringPosition( 247, 1 ), DataType( DataTypEnumeration.Enumeration, RejectionLevel.Error, "Instrumental Or Vocal Use" ) ]
        [JsonShort("iov")]
        public string InstrumentalOrVocalUse { get; set; }

        [StringPosition( 248, 3 ), DataType( DataTypEnumeration.Enumeration, RejectionLevel.Error, "Musical Work Distribution Category" ) ]
        [JsonShort("mwd")]
        public string MusicalWorkDistributionCategory { get; set; }

        [StringPosition( 251, 25 )]
        [JsonShort("onr")]
        public string OpusNumber { get; set; }

        [StringPosition(276,14)]
        [JsonShort("scp")]
        public string SongCodeOfPublisher { get; set; }
    }
}
