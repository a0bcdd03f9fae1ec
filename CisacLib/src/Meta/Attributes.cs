using System;

namespace CisacLib.EDI.Meta
{
    public enum DataTypEnumeration
    {
        Enumeration = 0,
        ListOrTableLookup = 1,
        Numeric = 2,
        Alphanumeric = 3
    }

    public enum DefaultFormatEnumeration
    {
        ISWC = 0
    }

    public enum RejectionLevel
    {
        File = 0,
        Group = 1,
        Transaction = 2,
        Record = 3,
        Field = 4,
        Unknown = 5,
        Hdr = 6,
        Warning = 7,
        Error = 8
    }

    /// <summary>
    /// The three-character record type that a record class is read from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CisacEDIRecordAttribute : Attribute
    {
        public CisacEDIRecordAttribute(string tag) { Tag = tag; }

        public string Tag { get; private set; }
    }

    /// <summary>
    /// The record type of the header record that starts a transaction of this class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionTypeAttribute : Attribute
    {
        public TransactionTypeAttribute(string tag) { Tag = tag; }

        public string Tag { get; private set; }
    }

    /// <summary>
    /// 0-based start and length of a field in its line.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class StringPositionAttribute : Attribute
    {
        public StringPositionAttribute(int start, int length)
        {
            Start = start;
            Length = length;
        }

        public int Start { get; private set; }

        public int Length { get; private set; }
    }

    /// <summary>
    /// The field must not be blank.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MandatoryAttribute : Attribute
    {
    }

    /// <summary>
    /// What a non-blank value must be: a code of the named lookup table, or a number.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DataTypeAttribute : Attribute
    {
        public DataTypeAttribute(DataTypEnumeration dataType, RejectionLevel rejectionLevel, string tableName)
        {
            DataType = dataType;
            RejectionLevel = rejectionLevel;
            TableName = tableName;
        }

        public DataTypEnumeration DataType { get; private set; }

        public RejectionLevel RejectionLevel { get; private set; }

        public string TableName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class DefaultFormatAttribute : Attribute
    {
        public DefaultFormatAttribute(DefaultFormatEnumeration format) { Format = format; }

        public DefaultFormatEnumeration Format { get; private set; }
    }
}
