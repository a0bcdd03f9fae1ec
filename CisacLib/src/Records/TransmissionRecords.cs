using CisacLib.EDI.JSON;
using CisacLib.EDI.Meta;
using CisacLib.EDI.Validation;

namespace CisacLib.EDI.Records
{
    /// <summary>
    /// Transmission header: the first line of a file.
    /// </summary>
    [CisacEDIRecord("HDR")]
    public class HDR_TransmissionHeader : CisacEDIRecordBase
    {
        public HDR_TransmissionHeader() : base("HDR") { }

        public HDR_TransmissionHeader(string line, int lineNumber, CisacEDIParserResult parserResultItem, CisacEDIRecordAttributeCache cache)
            : base("HDR", line, lineNumber, parserResultItem, cache) { }

        public override void FieldLevelValidation(ValidationManagerBase validationManager) { }

        /// <summary>
        /// HDR_03: Sender Type
        /// </summary>
        [StringPosition(3, 2)]
        [Mandatory]
        [JsonShort("stp")]
        public string SenderType { get; set; }

        /// <summary>
        /// HDR_05: Sender ID, the society code for a society
        /// </summary>
        [StringPosition(5, 9)]
        [Mandatory]
        [JsonShort("sid")]
        public string SenderID { get; set; }

        /// <summary>
        /// HDR_14: Sender Name
        /// </summary>
        [StringPosition(14, 45)]
        [Mandatory]
        [JsonShort("snm")]
        public string SenderName { get; set; }

        /// <summary>
        /// HDR_59: EDI Standard Version Number
        /// </summary>
        [StringPosition(59, 5)]
        [Mandatory]
        [JsonShort("evn")]
        public string EDIStandardVersionNumber { get; set; }

        /// <summary>
        /// HDR_64: Creation Date (yyyyMMdd)
        /// </summary>
        [StringPosition(64, 8)]
        [DataType(DataTypEnumeration.Numeric, RejectionLevel.Field, "")]
        [Mandatory]
        [JsonShort("crd")]
        public string CreationDate { get; set; }

        /// <summary>
        /// HDR_72: Creation Time (HHmmss)
        /// </summary>
        [StringPosition(72, 6)]
        [JsonShort("crt")]
        public string CreationTime { get; set; }

        /// <summary>
        /// HDR_78: Transmission Date (yyyyMMdd)
        /// </summary>
        [StringPosition(78, 8)]
        [DataType(DataTypEnumeration.Numeric, RejectionLevel.Field, "")]
        [Mandatory]
        [JsonShort("trd")]
        public string TransmissionDate { get; set; }

        /// <summary>
        /// HDR_86: Character Set
        /// </summary>
        [StringPosition(86, 15)]
        [JsonShort("chs")]
        public string CharacterSet { get; set; }
    }

    /// <summary>
    /// Group trailer: ends the group its GRH started.
    /// </summary>
    [CisacEDIRecord("GRT")]
    public class GRT_GroupTrailer : CisacEDIRecordBase
    {
        public GRT_GroupTrailer() : base("GRT") { }

        public GRT_GroupTrailer(string line, int lineNumber, CisacEDIParserResult parserResultItem, CisacEDIRecordAttributeCache cache)
            : base("GRT", line, lineNumber, parserResultItem, cache) { }

        public override void FieldLevelValidation(ValidationManagerBase validationManager) { }

        /// <summary>
        /// GRT_03: Group ID
        /// </summary>
        [StringPosition(3, 5)]
        [DataType(DataTypEnumeration.Numeric, RejectionLevel.Field, "")]
        [Mandatory]
        [JsonShort("gid")]
        public string GroupID { get; set; }

        /// <summary>
        /// GRT_08: Transaction Count of the group
        /// </summary>
        [StringPosition(8, 8)]
        [DataType(DataTypEnumeration.Numeric, RejectionLevel.Field, "")]
        [Mandatory]
        [JsonShort("tct")]
        public string TransactionCount { get; set; }

        /// <summary>
        /// GRT_16: Record Count of the group, GRH and GRT included
        /// </summary>
        [StringPosition(16, 8)]
        [DataType(DataTypEnumeration.Numeric, RejectionLevel.Field, "")]
        [Mandatory]
        [JsonShort("rct")]
        public string RecordCount { get; set; }
    }

    /// <summary>
    /// Transmission trailer: the last line of a file.
    /// </summary>
    [CisacEDIRecord("TRL")]
    public class TRL_TransmissionTrailer : CisacEDIRecordBase
    {
        public TRL_TransmissionTrailer() : base("TRL") { }

        public TRL_TransmissionTrailer(string line, int lineNumber, CisacEDIParserResult parserResultItem, CisacEDIRecordAttributeCache cache)
            : base("TRL", line, lineNumber, parserResultItem, cache) { }

        public override void FieldLevelValidation(ValidationManagerBase validationManager) { }

        /// <summary>
        /// TRL_03: Group Count
        /// </summary>
        [StringPosition(3, 5)]
        [DataType(DataTypEnumeration.Numeric, RejectionLevel.Field, "")]
        [Mandatory]
        [JsonShort("gct")]
        public string GroupCount { get; set; }

        /// <summary>
        /// TRL_08: Transaction Count
        /// </summary>
        [StringPosition(8, 8)]
        [DataType(DataTypEnumeration.Numeric, RejectionLevel.Field, "")]
        [Mandatory]
        [JsonShort("tct")]
        public string TransactionCount { get; set; }

        /// <summary>
        /// TRL_16: Record Count, HDR and TRL included
        /// </summary>
        [StringPosition(16, 8)]
        [DataType(DataTypEnumeration.Numeric, RejectionLevel.Field, "")]
        [Mandatory]
        [JsonShort("rct")]
        public string RecordCount { get; set; }
    }
}
