/*
 * Builds an SIN transaction whose detail records are SIDs. Parse walks a copy of the records with
 * a cursor, collects the leading run of SID records into one list, and reports findings to the
 * transaction's ValidationResult.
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
    [JsonShort("tSIN")]
    [TransactionType("SIN")]
    public class Transaction_SIN : CrdTransactionBase
    {
        public Transaction_SIN(TransactionHeaderRecordBase headerRecord, List<TransactionRecordBase> transactionRecords)
            : base(headerRecord, transactionRecords)
        {
            // The list is created empty so that Parse can add to it directly, and a transaction
            // with no SIDs serializes an empty list.
            SocietyspecificInformationDetails = new List<SID_SocietyspecificInformationDetail>();
        }

        [JsonShort("SIN")]
        public SIN_SocietyspecificInformationNotification SIN_SocietyspecificInformationNotification => _transactionHeaderRecord as SIN_SocietyspecificInformationNotification;

        [JsonShort("Sids")]
        public List<SID_SocietyspecificInformationDetail> SocietyspecificInformationDetails { get; private set; }

        public override void Parse()
        {
            var workerData = new CisacEDIParserWorkerData(new List<CisacEDIRecordBase>(Records), ValidationResult);
            workerData.NextRecord();

            // Index 1 is passed only on this first read. The loop ends at the first record that is
            // not a SID, and that record and all records after it stay out of the list.
            var sid = workerData.CurrentItem<SID_SocietyspecificInformationDetail>("SIN", ValidationLevel.DTT, 1);
            while (sid != null)
            {
                SocietyspecificInformationDetails.Add(sid);
                workerData.NextRecord();
                sid = workerData.CurrentItem<SID_SocietyspecificInformationDetail>();
            }
        }

    }
}
