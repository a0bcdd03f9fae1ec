using CisacLib.EDI.Records;
using CisacLib.EDI.Validation;
using System.Collections.Generic;
using System.Linq;

namespace CisacLib.EDI.Hierarchy
{
    /// <summary>
    /// A whole file: its HDR and TRL and the groups between them.
    /// </summary>
    public class Transmission
    {
        public HDR_TransmissionHeader Header { get; set; }

        public TRL_TransmissionTrailer Trailer { get; set; }

        public List<Group> Groups { get; } = new List<Group>();

        public int TotalTransactionCount => Groups.Sum(g => g.Transactions.Count);
    }

    /// <summary>
    /// The transactions between a GRH and its GRT.
    /// </summary>
    public class Group
    {
        public Group(GRH_GroupHeader header)
        {
            Header = header;
        }

        public GRH_GroupHeader Header { get; private set; }

        public GRT_GroupTrailer Trailer { get; set; }

        public string TransactionType => Header.TransactionType;

        public List<TransactionBase> Transactions { get; } = new List<TransactionBase>();
    }

    /// <summary>
    /// A transaction header record with the records after it; Parse sorts them into the
    /// transaction's own lists.
    /// </summary>
    public abstract class TransactionBase
    {
        protected TransactionHeaderRecordBase _transactionHeaderRecord;

        protected TransactionBase(TransactionHeaderRecordBase headerRecord, List<TransactionRecordBase> transactionRecords)
        {
            _transactionHeaderRecord = headerRecord;
            Records = transactionRecords;
            ValidationResult = new ValidationResult();
        }

        public TransactionHeaderRecordBase HeaderRecordBase => _transactionHeaderRecord;

        /// <summary>
        /// The records after the header, in file order.
        /// </summary>
        public List<TransactionRecordBase> Records { get; private set; }

        public ValidationResult ValidationResult { get; private set; }

        public abstract void Parse();
    }
}
