/*
 * Represents a royalty grand totals transaction through its header record only. Parse is empty, so
 * no trailing records are sorted into collections, and the header is the only typed data this
 * class exposes.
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
    [JsonShort("tRGT")]
    [TransactionType("RGT")]
    public class Transaction_RGT : CrdTransactionBase
    {
        public Transaction_RGT(TransactionHeaderRecordBase headerRecord, List<TransactionRecordBase> transactionRecords)
        : base(headerRecord, transactionRecords)
        { }

        [JsonShort("RGT")]
        public RGT_RoyaltyGrandTotalsTransaction RGT_RoyaltyGrandTotalsTransaction { get => _transactionHeaderRecord as RGT_RoyaltyGrandTotalsTransaction; }


        public override void Parse()
        {
        }
    }
}
