using CisacLib.EDI.Records;
using System.Collections.Generic;

namespace CrdParser.Model.Hierarchy
{
    /// <summary>
    /// Base of the CRD transactions: a transaction header record with the records that follow it.
    /// </summary>
    public abstract class CrdTransactionBase : CisacLib.EDI.Hierarchy.TransactionBase
    {
        protected CrdTransactionBase(TransactionHeaderRecordBase headerRecord, List<TransactionRecordBase> transactionRecords)
            : base(headerRecord, transactionRecords)
        {
        }
    }
}
