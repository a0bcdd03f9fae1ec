/*
 * Represents an ad hoc payment transaction by its header record alone. Parse does nothing, so the
 * records passed to the constructor are never sorted into child lists.
 */
using CisacLib.EDI;
using CisacLib.EDI.JSON;
using CisacLib.EDI.Meta;
using CisacLib.EDI.Records;
using CrdParser.Model.Records;
using CrdParser.Model.TransactionHeaderRecord;
using System.Collections.Generic;

namespace CrdParser.Model.Hierarchy
{
    [JsonShort("tAHP")]
    [TransactionType("AHP")]
    public class Transaction_AHP : CrdTransactionBase
    {
        public Transaction_AHP(TransactionHeaderRecordBase headerRecord, List<TransactionRecordBase> transactionRecords)
        : base(headerRecord, transactionRecords)
        { }


        [JsonShort("SDN")]
        public AHP_AdHocPayment AHP_AdHocPayment { get => _transactionHeaderRecord as AHP_AdHocPayment; }


        public override void Parse()
        {
        }
    }
}
