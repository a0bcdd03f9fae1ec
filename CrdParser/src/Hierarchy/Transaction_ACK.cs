/*
 * Splits an acknowledgement transaction's records into a list of successful-process records and a
 * list of unsuccessful-process advices. Parse walks the records with its own cursor and expects
 * every SPW record first, then every UPA record. It stops at the first record that does not fit
 * that order.
 */
using CisacLib.EDI;
using CisacLib.EDI.JSON;
using CisacLib.EDI.Meta;
using CisacLib.EDI.Records;
using CisacLib.EDI.Validation;
using CrdParser.Model.Records;
using CrdParser.Model.TransactionHeaderRecord;
using System.Collections.Generic;

namespace CrdParser.Model.Hierarchy
{
    [JsonShort("tACK")]
    [TransactionType("ACK")]
    public class Transaction_ACK : CrdTransactionBase
    {
        /// <summary>
        /// The lists start empty and stay empty until Parse runs.
        /// </summary>
        public Transaction_ACK(TransactionHeaderRecordBase headerRecord, List<TransactionRecordBase> transactionRecords)
        : base(headerRecord, transactionRecords)
        { 
            SuccessfulProcessWorks = new List<SPW_SuccessfulProcessWork>();
            UnsuccessfulProcessAdvices = new List<UPA_UnsuccessfulProcessAdvice>();
        }


        [JsonShort("ACK")]
        public ACK_AcknowledgementTransaction ACK_AcknowledgementTransaction { get => _transactionHeaderRecord as ACK_AcknowledgementTransaction; }

        [JsonShort("Spws")]
        public List<SPW_SuccessfulProcessWork> SuccessfulProcessWorks { get; private set; }

        [JsonShort("Upas")]
        public List<UPA_UnsuccessfulProcessAdvice> UnsuccessfulProcessAdvices { get; private set; }


        /// <summary>
        /// The cursor runs over a new list built from the transaction's records and is given this
        /// transaction's ValidationResult. Example: SPW, SPW, UPA gives two successes and one
        /// failure; UPA, SPW gives one failure and leaves the trailing SPW unread.
        /// </summary>
        public override void Parse()
        {
            CisacEDIParserWorkerData workerData = new CisacEDIParserWorkerData(new List<CisacEDIRecordBase>(Records), ValidationResult);
            workerData.NextRecord();

            var spw = workerData.CurrentItem<SPW_SuccessfulProcessWork>();
            while (spw != null)
            {
                SuccessfulProcessWorks.Add(spw);
                workerData.NextRecord();
                spw = workerData.CurrentItem<SPW_SuccessfulProcessWork>();
            }

            var upa = workerData.CurrentItem<UPA_UnsuccessfulProcessAdvice>();
            while (upa != null)
            {
                UnsuccessfulProcessAdvices.Add(upa);
                workerData.NextRecord();
                upa = workerData.CurrentItem<UPA_UnsuccessfulProcessAdvice>();
            }
        }
    }
}
