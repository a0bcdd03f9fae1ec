using CisacLib.EDI.Records;
using CisacLib.EDI.Validation;
using System.Collections.Generic;

namespace CisacLib.EDI
{
    /// <summary>
    /// A cursor over a transaction's records. It starts before the first record, so NextRecord
    /// must be called before the first read.
    /// </summary>
    public class CisacEDIParserWorkerData
    {
        private readonly List<CisacEDIRecordBase> _records;
        private readonly ValidationResult _validationResult;
        private int _position = -1;

        public CisacEDIParserWorkerData(List<CisacEDIRecordBase> records, ValidationResult validationResult)
        {
            _records = records;
            _validationResult = validationResult;
        }

        public void NextRecord()
        {
            if (_position < _records.Count)
                _position++;
        }

        private CisacEDIRecordBase Current => _position >= 0 && _position < _records.Count ? _records[_position] : null;

        /// <summary>
        /// The current record as T, or null when it is of another type or the records are used up.
        /// </summary>
        public T CurrentItem<T>() where T : CisacEDIRecordBase
        {
            return Current as T;
        }

        /// <summary>
        /// Like CurrentItem, and adds the message context-level-sequence when the current record
        /// is not a T.
        /// </summary>
        public T CurrentItem<T>(string context, ValidationLevel level, int sequenceNumber) where T : CisacEDIRecordBase
        {
            T result = CurrentItem<T>();
            if (result == null)
            {
                var current = Current ?? (_records.Count > 0 ? _records[_records.Count - 1] : null);
                string found = Current == null ? "the end of the transaction" : "a " + Current.RecordType + " record";
                _validationResult.Add(context, level, sequenceNumber, "Expected a " + typeof(T).Name.Split('_')[0] + " record, found " + found + ".",
                    current?.LineNumber ?? 0, null);
            }
            return result;
        }
    }
}
