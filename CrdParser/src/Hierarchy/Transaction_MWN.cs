/*
 * Builds a musical work notification from the OIP records directly under the header and one
 * distribution status subtree per MDS record. Parse owns a cursor over the transaction's records
 * and hands it to MusicalWorkDistributionStatus.Parse. That method consumes each MDS group and
 * leaves the cursor on the next MDS or on whatever record ends the group.
 */
using CisacLib.EDI;
using CisacLib.EDI.JSON;
using CisacLib.EDI.Meta;
using CisacLib.EDI.Records;
using CisacLib.EDI.Validation;
using CrdParser.Model.Hierarchy;
using CrdParser.Model.Records;
using CrdParser.Model.TransactionHeaderRecord;
using System.Collections.Generic;

namespace CrdParser.Model.Hierarchy
{
    #region Transaction

    [JsonShort("MWN")]
    [TransactionType("MWN")]
    public class Transaction_MWN : CrdTransactionBase
    {
        [JsonShort("MWN")]
        public MWN_MusicalWorkNotification MWN_MusicalWorkNotification { get => _transactionHeaderRecord as MWN_MusicalWorkNotification; }

        [JsonShort("Oips")]
        public List<OIP_OtherInterestedParty> OtherInterestedParties { get; private set; }

        [JsonShort("Mdss")]
        public List<MusicalWorkDistributionStatus> MusicalWorkDistributionStati { get; private set; }

        public Transaction_MWN(TransactionHeaderRecordBase headerRecord, List<TransactionRecordBase> transactionRecords)
        : base(headerRecord, transactionRecords)
        {
            OtherInterestedParties = new List<OIP_OtherInterestedParty>();
            MusicalWorkDistributionStati = new List<MusicalWorkDistributionStatus>();
        }

        /// <summary>
        /// OIP records must come before the first MDS; an OIP after an MDS group is not collected
        /// into OtherInterestedParties.
        /// </summary>
        public override void Parse()
        {
            CisacEDIParserWorkerData workerData = new CisacEDIParserWorkerData(new List<CisacEDIRecordBase>(Records), ValidationResult);
            workerData.NextRecord();

            OIP_OtherInterestedParty oip;
            while ((oip = workerData.CurrentItem<OIP_OtherInterestedParty>()) != null)
            {
                OtherInterestedParties.Add(oip);
                workerData.NextRecord();
            }

            // The first MDS probe passes "MWN", a level and 1, and the first probes inside the
            // status parser pass 2, 3 and 4. Repeat probes use the plain overload.
            var mds = workerData.CurrentItem<MDS_MusicalWorkDistributionStatus>("MWN", ValidationLevel.ERR, 1);
            while (mds != null)
            {
                var mdsItem = MusicalWorkDistributionStatus.Parse(mds, workerData);
                if (mdsItem != null)
                    MusicalWorkDistributionStati.Add(mdsItem);

                // There is no NextRecord here because the nested parser has already moved past the
                // MDS and its children.
                mds = workerData.CurrentItem<MDS_MusicalWorkDistributionStatus>();
            }
        }
    }

    #endregion
}
