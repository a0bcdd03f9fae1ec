using CisacLib.EDI.Meta;
using CisacLib.EDI.Validation;
using DevFsFunctions.Extensions;

namespace CisacLib.EDI.Records
{
    /// <summary>
    /// One line of an EDI file. The line constructor fills every [StringPosition] property with
    /// the trimmed text at that position; a field beyond the end of the line stays empty.
    /// </summary>
    public abstract class CisacEDIRecordBase
    {
        protected CisacEDIRecordBase(string recordType)
        {
            RecordType = recordType;
            ValidationResult = new ValidationResult();
        }

        protected CisacEDIRecordBase(string recordType, string line, int lineNumber, CisacEDIParserResult parserResultItem, CisacEDIRecordAttributeCache cache)
            : this(recordType)
        {
            LineNumber = lineNumber;
            foreach (var field in cache.GetFields(GetType()))
                field.Property.SetValue(this, line.SaveSubString(field.Position.Start, field.Position.Length).Trim());
        }

        public string RecordType { get; private set; }

        /// <summary>
        /// 1-based line of the file the record was read from.
        /// </summary>
        public int LineNumber { get; private set; }

        public ValidationResult ValidationResult { get; private set; }

        public abstract void FieldLevelValidation(ValidationManagerBase validationManager);
    }

    /// <summary>
    /// A record inside a transaction: type, transaction sequence and record sequence come first,
    /// so its own fields start at 19.
    /// </summary>
    public abstract class TransactionRecordBase : CisacEDIRecordBase
    {
        protected TransactionRecordBase(string recordType) : base(recordType) { }

        protected TransactionRecordBase(string recordType, string line, int lineNumber, CisacEDIParserResult parserResultItem, CisacEDIRecordAttributeCache cache)
            : base(recordType, line, lineNumber, parserResultItem, cache) { }

        /// <summary>
        /// Transaction sequence number
        /// </summary>
        [StringPosition(3, 8)]
        [DataType(DataTypEnumeration.Numeric, RejectionLevel.Record, "")]
        [Mandatory]
        public string TransactionNumber { get; set; }

        /// <summary>
        /// Record sequence number within the transaction
        /// </summary>
        [StringPosition(11, 8)]
        [DataType(DataTypEnumeration.Numeric, RejectionLevel.Record, "")]
        [Mandatory]
        public string RecordNumber { get; set; }
    }

    /// <summary>
    /// The record that starts a transaction.
    /// </summary>
    public abstract class TransactionHeaderRecordBase : TransactionRecordBase
    {
        protected TransactionHeaderRecordBase(string recordType) : base(recordType) { }

        protected TransactionHeaderRecordBase(string recordType, string line, int lineNumber, CisacEDIParserResult parserResultItem, CisacEDIRecordAttributeCache cache)
            : base(recordType, line, lineNumber, parserResultItem, cache) { }
    }
}
