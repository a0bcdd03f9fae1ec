/*
 * Models the GRH group header record, whose fixed-width fields are mapped by StringPosition(start,
 * length) attributes, and checks it against the rest of its transmission. FieldLevelValidation
 * asks the validation manager for the enclosing Group and then that group's Transmission. It then
 * checks three rules: GroupID must equal the group's 1-based position, the version must be
 * "02.10", and the transaction type must not repeat one used by an earlier group. Each failure
 * goes to ValidationResult.Add as a field-level "GRH" message with sequence number 2, 4 or 5.
 */
using CisacLib.EDI.Hierarchy;
using CisacLib.EDI.JSON;
using CisacLib.EDI.Meta;
using CisacLib.EDI.Validation;
using System.Collections.Generic;

namespace CisacLib.EDI.Records
{
    /// <summary>
    /// The record code given here matches the code both constructors pass to the base class.
    /// </summary>
    [CisacEDIRecord("GRH")]
    public class GRH_GroupHeader : CisacEDIRecordBase
    {
        /// <summary>
        /// Builds an empty header with all fields left unset.
        /// </summary>
        public GRH_GroupHeader() : base("GRH")
        {
        }

        /// <summary>
        /// Passes the raw line, its number, the parser result and the attribute cache straight to
        /// the base constructor; this class adds no parsing of its own.
        /// </summary>
        public GRH_GroupHeader(string line, int lineNumber, CisacEDIParserResult parserResultItem, CisacEDIRecordAttributeCache cache)
                               : base("GRH", line, lineNumber, parserResultItem, cache)
        {
        }

        /// <summary>
        /// "GRH" FieldLevelValidation
        /// </summary>
        /// <param name="validationManager"></param>
        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
            // The header's parent is its Group, and that Group's parent is the Transmission, so
            // the two lookups must run in this order.
            Group currentGroup = validationManager.GetParent(this) as Group;
            Transmission currentTransmission = validationManager.GetParent(currentGroup) as Transmission;

            // Finds this header's position by comparing each group's Header with this record; the
            // index i is 0-based, so the expected GroupID is i + 1.
            for (int i = 0; i < currentTransmission.Groups.Count; i++)
                if (currentTransmission.Groups[i].Header.Equals(this))
                {
                    // A non-numeric GroupID fails TryParse and gets no message here. Example: the
                    // third group (i = 2) with GroupID "00002" parses to 2, which is not 3, so
                    // message 2 is added.
                    if (int.TryParse(GroupID, out int groupId))
                        if (!groupId.Equals(i + 1))
                            ValidationResult.Add("GRH", ValidationLevel.Field, 2, "This is the " + (i + 1) + ". group in the list, but" +
                                " has the GroupID [" + GroupID + "].", LineNumber, ValidatedFields.Create(this, nameof(GroupID)));
                }

            // The comparison is exact, so any other text in this field, including different
            // padding, is reported.
            if (!TransactionTypeVersionNumber.Equals("02.10"))
                ValidationResult.Add("GRH", ValidationLevel.Field, 4, "The Version number of this document is [" +
                                TransactionTypeVersionNumber + "].", LineNumber, ValidatedFields.Create(this, nameof(TransactionTypeVersionNumber)));

            // The set fills in transmission order, so a type is flagged only on its second and
            // later occurrences, never on the first.
            HashSet<string> txCodes = new HashSet<string>();
            foreach (var group in currentTransmission.Groups)
            {
                // Add returns false when an earlier group already used this transaction type.
                bool added = txCodes.Add(group.TransactionType);
                // Only the outcome for this header's own group is reported; the other iterations
                // just fill the set. Example: groups NWR, REV, NWR give a message only for the
                // third group, and Find reports the first NWR header's line.
                if (group.Header.Equals(this)) //current group
                    if (added == false)
                        ValidationResult.Add("GRH", ValidationLevel.Field, 5, "The transaction type [" + TransactionType + "] has been already used " +
                                                                    "before in line [" + currentTransmission.Groups.Find(g => g.TransactionType.Equals(TransactionType)).Header.LineNumber + "].", LineNumber, ValidatedFields.Create(this, nameof(TransactionType)));
            }
        }

        /// <summary>
        /// GRH_03: Transaction Type
        /// </summary>
        [StringPosition(3, 3)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Group, "Transaction Type")]
        [Mandatory]
        [JsonShort("ttp")]
        public string TransactionType { get; set; }

        /// <summary>
        /// GRH_06: Transaction Group ID
        /// </summary>
        [StringPosition(6, 5)]
        [DataType(DataTypEnumeration.Numeric, RejectionLevel.Field, "")]
        [Mandatory]
        [JsonShort("gid")]
        public string GroupID { get; set; }

        /// <summary>
        /// GRH_11: Transaction Type Version Number
        /// </summary>
        [StringPosition(11, 5)]
        [DataType(DataTypEnumeration.Alphanumeric, RejectionLevel.Field, "")]
        [Mandatory]
        [JsonShort("ver")]
        public string TransactionTypeVersionNumber { get; set; }

        /// <summary>
        /// GRH_16: Batch Request
        /// </summary>
        [StringPosition(16, 10)]
        [DataType(DataTypEnumeration.Numeric, RejectionLevel.Field, "")]
        [JsonShort("btc")]
        public string BatchRequest { get; set; }

        /// <summary>
        /// GRH_26: Submission Type
        /// </summary>
        [StringPosition(26, 2)]
        [DataType(DataTypEnumeration.Alphanumeric, RejectionLevel.Field, "")]
        [JsonShort("smt")]
        public string SubmissionType { get; set; }
    }
}
