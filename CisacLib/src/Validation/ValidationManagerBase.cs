/*
 * Validates one parsed result in a fixed order. It loads the implementation's rules once, then
 * rebuilds a map from each group, transaction and record to its parent. Next it runs the attribute
 * checks and each record's FieldLevelValidation, and merges the record and transaction results
 * into the result. Finally it applies the implementation's rules and copies every merged message
 * into the result's Log. The map is built before any check so that FieldLevelValidation and the
 * rules can call GetParent, and it holds only the hierarchy of the last Validate call.
 */
using CisacLib.EDI.Meta;
using CisacLib.EDI.Records;
using DevFsFunctions.Logging;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace CisacLib.EDI.Validation
{
    /// <summary>
    /// Validates a parsed file: the attribute checks of every record, each record's own
    /// FieldLevelValidation and the implementation's rules. All messages end up in the result's
    /// ValidationResult and, as errors or warnings, in its Log.
    /// </summary>
    public abstract class ValidationManagerBase
    {
        private readonly CisacEDIRecordAttributeCache _cache = new CisacEDIRecordAttributeCache();
        /// <summary>
        /// Keyed by reference, so two items that compare equal still each get their own parent.
        /// </summary>
        private readonly Dictionary<object, object> _parents = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        /// <summary>
        /// Set only after InitImplementationSpecific returns, so an init that throws is tried again
        /// on the next call.
        /// </summary>
        private bool _initialized;

        protected ValidationManagerBase() : this(new Log()) { }

        protected ValidationManagerBase(Log log)
        {
            Log = log;
        }

        public Log Log { get; private set; }

        /// <summary>
        /// Loads the implementation's rules and code tables.
        /// </summary>
        protected abstract void InitImplementationSpecific(CisacEDIParserResult resultItem);

        protected abstract void ImplementationSpecificRules(CisacEDIParserResult resultItem);

        /// <summary>
        /// Runs InitImplementationSpecific once; the parser calls it before the transactions parse,
        /// since their messages need the implementation's rules.
        /// </summary>
        internal void Initialize(CisacEDIParserResult resultItem)
        {
            // The flag belongs to the instance: a manager reused for a second result keeps the
            // rules it loaded for the first.
            if (!_initialized)
            {
                InitImplementationSpecific(resultItem);
                _initialized = true;
            }
        }

        public void Validate(CisacEDIParserResult resultItem)
        {
            Initialize(resultItem);

            // Drops the parents left from a result validated earlier.
            _parents.Clear();
            var transmission = resultItem.Hierarchy;
            foreach (var group in transmission.Groups)
            {
                _parents[group] = transmission;
                _parents[group.Header] = group;
                // A group may have no trailer, and a null dictionary key would throw.
                if (group.Trailer != null)
                    _parents[group.Trailer] = group;
                foreach (var transaction in group.Transactions)
                {
                    _parents[transaction] = group;
                    _parents[transaction.HeaderRecordBase] = transaction;
                    foreach (var record in transaction.Records)
                        _parents[record] = transaction;
                }
            }

            foreach (var record in resultItem.Records)
            {
                CheckAttributes(record);
                record.FieldLevelValidation(this);
                // Merged after both checks, so the messages from either one reach the result.
                resultItem.ValidationResult.Merge(record.ValidationResult);
            }
            foreach (var transaction in transmission.Groups.SelectMany(g => g.Transactions))
                resultItem.ValidationResult.Merge(transaction.ValidationResult);

            // Runs after every merge; whatever it adds to the result's ValidationResult is logged
            // by the loop below.
            ImplementationSpecificRules(resultItem);

            // RejectionLevel Unknown is logged as a warning and any other level as an error. The
            // Validation type lets LogMessageView skip these entries and list them from
            // ValidationResult instead.
            foreach (var message in resultItem.ValidationResult.Items)
                resultItem.Log.Add("Line " + message.LineNumber + ": [" + message.ValidationMessageType.Id + "] " + message.ValidationMessageType.Description + ". " + message.Reason,
                    message.ValidationMessageType.RejectionLevel == RejectionLevel.Unknown ? EnumLogLevel.Warning : EnumLogLevel.Error, LogMsgType.Validation);
        }

        /// <summary>
        /// A record's transaction or group, a transaction's group, a group's transmission; null for
        /// anything else.
        /// </summary>
        public object GetParent(object item)
        {
            // TryGetValue throws on a null key, hence the null check first.
            if (item != null && _parents.TryGetValue(item, out object parent))
                return parent;
            return null;
        }

        private void CheckAttributes(CisacEDIRecordBase record)
        {
            foreach (var field in _cache.GetFields(record.GetType()))
            {
                // A property that is not a string yields null here and is then handled as empty.
                string value = field.Property.GetValue(record) as string;
                var fields = ValidatedFields.Create(record, field.Property);
                // A value of only whitespace counts as empty; an empty optional field skips every
                // check below.
                if (string.IsNullOrWhiteSpace(value))
                {
                    if (field.IsMandatory)
                        record.ValidationResult.Add("EDI", ValidationLevel.Field, 1, "Field [" + field.Property.Name + "] is empty.", record.LineNumber, fields);
                    continue;
                }

                switch (field.DataType?.DataType)
                {
                    case DataTypEnumeration.Enumeration:
                    case DataTypEnumeration.ListOrTableLookup:
                        // A table whose DataType has RejectionLevel Warning, such as the Sign
                        // fields of ICC, gives a warning; any other level gives a field error.
                        if (CisacCodes.Instance.GetInformationByCode(field.DataType.TableName, value, Log) == null)
                            record.ValidationResult.Add("EDI", field.DataType.RejectionLevel == RejectionLevel.Warning ? ValidationLevel.Warning : ValidationLevel.Field, 2,
                                "Field [" + field.Property.Name + "]: [" + value + "] is not in the table [" + field.DataType.TableName + "].", record.LineNumber, fields);
                        break;
                    case DataTypEnumeration.Numeric:
                        // Any non-digit fails: "0012" passes, but "12.5" or "-3" gets rule 3.
                        if (!value.All(char.IsDigit))
                            record.ValidationResult.Add("EDI", ValidationLevel.Field, 3, "Field [" + field.Property.Name + "]: [" + value + "] is not numeric.", record.LineNumber, fields);
                        break;
                }

                // Checked apart from the DataType switch, so one value can get two messages;
                // "T1234567890" passes, "T-123456789-0" does not.
                if (field.DefaultFormat?.Format == DefaultFormatEnumeration.ISWC && !Regex.IsMatch(value, @"^T\d{10}$"))
                    record.ValidationResult.Add("EDI", ValidationLevel.Field, 4, "Field [" + field.Property.Name + "]: [" + value + "] is no ISWC (T and 10 digits).", record.LineNumber, fields);
            }
        }
    }
}
