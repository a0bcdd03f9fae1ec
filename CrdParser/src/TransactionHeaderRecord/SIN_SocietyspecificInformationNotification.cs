/*
 * Maps the SIN header line onto a single mandatory field, the 6-character SID type starting at 19,
 * built through TransactionHeaderRecordBase with the SIN tag.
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
    [CisacEDIRecord( "SIN" )]
    public class SIN_SocietyspecificInformationNotification : TransactionHeaderRecordBase
    {
        public SIN_SocietyspecificInformationNotification() : base( "SIN" ) { }

        public SIN_SocietyspecificInformationNotification( string line, int lineNumber,
            CisacLib.EDI.CisacEDIParserResult parserResultItem,
          CisacEDIRecordAttributeCache cache ) : base( "SIN", line, lineNumber,
          parserResultItem, cache ) { }

        /// <summary>
        /// Adds no checks of its own, and the class maps nothing beyond the SID type.
        /// </summary>
        public override void FieldLevelValidation(
            ValidationManagerBase validationManager)
        {

        }

        [StringPosition( 19, 6 )]
        [Mandatory]
        [JsonShort("sdt")]
        public string SIDType { get; set; }
    }
}
