/*
 * Loads the validation message catalogue from an embedded CSV resource and exposes each row as a
 * ValidationMessageType. The key is Context-Level-SequenceNumber. ValidationMessageTypeProvider is
 * a lazily created singleton: its constructor splits the resource into non-blank lines, parses
 * them with ';' as the separator, and fills a dictionary in which the first row with a given Id
 * wins. GetById serves the ids that ValidationMessage.Create builds, and it logs ids that are
 * missing. Each type also carries an IsDisplayed flag that raises PropertyChanged when it changes.
 */
using CisacLib.EDI.Meta;
using CisacLib.EDI.JSON;
using DevFsFunctions.CSV;
using DevFsFunctions.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using CisacLib.Properties;
using Newtonsoft.Json;

namespace CisacLib.EDI.Validation.ValidationMessageTypes
{
    public class ValidationMessageType : INotifyPropertyChanged
    {
        /// <summary>
        /// All catalogue properties read through this CSV row, so a type never holds its own copies
        /// of them.
        /// </summary>
        private ValidationMessageTypeCsvItem _csvItem;

        private bool _isDisplayed;

        public ValidationMessageType(ValidationMessageTypeCsvItem csvItem)
        {
            _csvItem = csvItem;
            // Every type starts out displayed.
            _isDisplayed = true;
        }

        [JsonShort("cnt")]
        public string Context => _csvItem.Context;

        [JsonShort("vlv")]
        public string ValidationLevelString => _csvItem.ValidationLevelString;

        [JsonShort("sqn")]
        public int SequenceNumber => _csvItem.SequenceNumber;

        [JsonShort("dsc")]
        public string Description => _csvItem.Description;

        [JsonShort("rlv")]
        public string RejectionLevelString => _csvItem.RejectionLevelString;

        [JsonIgnore]
        public RejectionLevel RejectionLevel
        {
            get
            {
                // Maps the two-letter code to the enum. Example: "TR" gives Transaction, while any
                // other value, including null, falls to the default and gives Unknown.
                switch (RejectionLevelString)
                {
                    case "ER":
                        return RejectionLevel.File;
                    case "GR":
                        return RejectionLevel.Group;
                    case "TR":
                        return RejectionLevel.Transaction;
                    case "RR":
                        return RejectionLevel.Record;
                    case "FR":
                        return RejectionLevel.Field;
                    default:
                        return RejectionLevel.Unknown;
                }
            }
        }

        [JsonShort("scc")]
        public string SocietyCode => _csvItem.SocietyCode;

        /// <summary>
        /// This key must match the id built in ValidationResult.Add, so the CSV level column has to
        /// equal the level abbreviation used there, for example "GRH-&lt;level&gt;-5".
        /// </summary>
        [JsonIgnore]
        public string Id => Context + "-" + ValidationLevelString + "-" + SequenceNumber;

        [JsonIgnore]
        public bool IsDisplayed
        {
            get => _isDisplayed;

            set
            {
                // Setting the same value again raises no event.
                if (_isDisplayed.Equals(value))
                    return;

                _isDisplayed = value;
                OnPropertyChanged("IsDisplayed");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call lets the event fire safely when it has no subscribers.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class ValidationMessageTypeCsvItem : CsvItem
    {
        public ValidationMessageTypeCsvItem() { }

        /// <summary>
        /// The first argument is the column index, 0 through 5, in the ';'-separated row.
        /// </summary>
        [CsvFieldDescription(0, CsvFieldType.String, 0)]
        public string Context { get; set; }

        [CsvFieldDescription(1, CsvFieldType.String, 0)]
        public string ValidationLevelString { get; set; }

        [CsvFieldDescription(2, CsvFieldType.Int, 0)]
        public int SequenceNumber { get; set; }

        [CsvFieldDescription(3, CsvFieldType.String, 0)]
        public string Description { get; set; }

        [CsvFieldDescription(4, CsvFieldType.String, 0)]
        public string RejectionLevelString { get; set; }

        [CsvFieldDescription(5, CsvFieldType.String, 0)]
        public string SocietyCode { get; set; }
    }

    public class ValidationMessageTypeProvider
    {
        /// <summary>
        /// volatile, together with the double check under syncRoot in Instance, ensures the
        /// constructor runs only once across threads.
        /// </summary>
        private static volatile ValidationMessageTypeProvider _instance;
        private static object syncRoot = new Object();

        private Dictionary<string, ValidationMessageType> _validationMessages;

        private ValidationMessageTypeProvider()
        {
            _validationMessages = new Dictionary<string, ValidationMessageType>();

            Log = new Log();

            List<string> loadedCsvFileLines = new List<string>();
            // Splitting on each character of Environment.NewLine turns a "\r\n" pair into an empty
            // piece between the two characters; the whitespace check drops these pieces and any
            // blank lines.
            foreach (string line in Resources.CisacEDIValidationRules.Split(Environment.NewLine.ToCharArray()))
                if (string.IsNullOrWhiteSpace(line) == false)
                    loadedCsvFileLines.Add(line);

            // The provider's own Log is passed to the parser and then to
            // AddValidationMessageTypes, so problems from loading collect in one place.
            List<ValidationMessageTypeCsvItem> validationMessageTypeCsvItems = CsvParser.Parse<ValidationMessageTypeCsvItem>(loadedCsvFileLines, ";".ToCharArray(),
                            true, true, Log, null);

            AddValidationMessageTypes(validationMessageTypeCsvItems, Log);
        }

        public static ValidationMessageTypeProvider Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (syncRoot)
                    {
                        if (_instance == null)
                            _instance = new ValidationMessageTypeProvider();
                    }
                }

                return _instance;
            }
        }

        public Log Log { get; private set; }

        /// <summary>
        /// The dictionary is created at the start of the constructor, so this returns true on any
        /// instance that Instance returns.
        /// </summary>
        public bool IsInitialized => _validationMessages != null;

        public IEnumerable<ValidationMessageType> AllValidationMessageTypes
        {
            get
            {
                if (_validationMessages != null)
                {
                    foreach (var validationMessage in _validationMessages.Values)
                    {
                        yield return validationMessage;
                    }
                }
            }
        }

        public ValidationMessageType GetById(string id)
        {
            // A blank id returns null without logging.
            if (_validationMessages == null || string.IsNullOrWhiteSpace(id))
                return null;

            // An unknown id is logged as an error and returns null; ValidationMessage.Create then
            // returns null, and the message is dropped.
            _validationMessages.TryGetValue(id, out ValidationMessageType result);
            if (result == null)
                Log.Add("Validation ID [" + id + "] not found. Unable to create Validation Message.", EnumLogLevel.Error, LogMsgType.Internal);

            return result;
        }

        public void AddValidationMessageTypes(IEnumerable<ValidationMessageTypeCsvItem> validationMessageTypeCsvItems, Log log)
        {
            foreach (var validationMessageTypeCsvItem in validationMessageTypeCsvItems)
            {
                ValidationMessageType type = new ValidationMessageType(validationMessageTypeCsvItem);

                // When an Id is already present, the type that is already stored is kept.
                if (_validationMessages.TryGetValue(type.Id, out ValidationMessageType existingType))
                {
                    // A duplicate with the same description is skipped silently; a warning is
                    // logged only when the descriptions differ.
                    if (!type.Description.Equals(existingType.Description))
                        log.Add("Validation Message [" + type.Id + "]: (" + type.Description + ") could not be loaded, because a message with the same ID " +
                                    "is already in the list (" + existingType.Description + ").", EnumLogLevel.Warning, LogMsgType.Internal);
                }
                else
                    _validationMessages.Add(type.Id, type);
            }
        }
    }
}
