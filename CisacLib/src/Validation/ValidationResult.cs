/*
 * Pairs each reported problem with its catalogue entry and collects these pairs.
 * ValidationResult.Add builds the catalogue id from context, level abbreviation and sequence
 * number, and ValidationMessage.Create looks it up in ValidationMessageTypeProvider. An unknown id
 * gives no message, so nothing is stored for it.
 */
using System.Collections.Generic;
using CisacLib.EDI.Records;
using CisacLib.EDI.JSON;
using CisacLib.EDI.Validation.ValidationMessageTypes;
using Newtonsoft.Json;

namespace CisacLib.EDI.Validation
{
    public class ValidationMessage
    {
        [JsonShort("rsn")]
        public string Reason { get; private set; }
        [JsonShort("lnr")]
        public int LineNumber { get; private set; }
        [JsonIgnore]
        public ValidatedFields ValidatedFields { get; private set; }


        //שם היצירה הרלוונטי
        [JsonIgnore]
        public string WorkTitle { get; set; }

        [JsonShort("vmt")]
        public ValidationMessageType ValidationMessageType { get; private set; }


        /// <summary>
        /// The private constructor forces every instance through Create, which guarantees a
        /// non-null ValidationMessageType.
        /// </summary>
        private ValidationMessage() { }

        public static ValidationMessage Create(string id, string reason, int lineNumber, ValidatedFields validatedFields)
        {
            ValidationMessageType type = ValidationMessageTypeProvider.Instance.GetById(id);
            // Callers must handle the null that comes back for an id missing from the catalogue.
            if (type == null) return null;

            ValidationMessage result = new ValidationMessage();
            result.ValidationMessageType = type;
            result.Reason = reason;
            result.LineNumber = lineNumber;
            result.ValidatedFields = validatedFields;
            return result;
        }

    }

    public class ValidationResult
    {
        private List<ValidationMessage> _items;


        public ValidationResult()
        {
            _items = new List<ValidationMessage>();
        }

        public void Add(string context, ValidationLevel level, int sequenceNumber, string reason, int lineNumber, ValidatedFields validatedFields)
        {
            // Example: context "GRH", level Field and sequence number 4 give the id "GRH-", then
            // Field's abbreviation, then "-4".
            ValidationMessage validationItem = ValidationMessage.Create(context + "-" + level.Abbreviation() + "-" + sequenceNumber.ToString(), reason,
                                                                        lineNumber, validatedFields);
            // Drops the message without any trace here; the provider has already logged the
            // missing id.
            if (validationItem != null)
                _items.Add(validationItem);
        }

        public void Add(ValidationMessage validationItem)
        {
            if (validationItem != null)
                _items.Add(validationItem);
        }

        public IEnumerable<ValidationMessage> Items
        {
            get
            {
                foreach (var validationMessage in _items)
                {
                    yield return validationMessage;
                }
            }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// Appends the source's messages in order as the same objects; a null source is ignored.
        /// </summary>
        public void Merge(ValidationResult source)
        {
            if (source != null)
                foreach (var item in source.Items)
                    _items.Add(item);
        }

        /// <summary>
        /// ValidationMessage does not override Equals, so this checks for the same instance, not
        /// for equal content.
        /// </summary>
        public bool Contains(ValidationMessage item)
        {
            return _items.Contains(item);
        }
    }
}
