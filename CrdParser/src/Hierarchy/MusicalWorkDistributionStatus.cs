/*
 * Builds a tree from a flat run of parsed records: one distribution status record with its child
 * groups, and under it one subtree per interested-party record holding that party's exploitation,
 * payment and adjustment records. Both builders take the record that opens the group and a shared
 * cursor. Each appends records while the cursor's current item has an expected type, then stops on
 * the first record it does not claim, so the caller resumes there. Nothing is read ahead or put
 * back, so the order of the calls decides what gets grouped.
 */
using System.Collections.Generic;
using CisacLib.EDI;
using CisacLib.EDI.JSON;
using CisacLib.EDI.Validation;
using CrdParser.Model.Records;

namespace CrdParser.Model.Hierarchy
{
    #region MusicalWorkDistributionStatus

    /// <summary>
    /// Groups one MDS record with the right, territory, interested-party and fee-in-error records
    /// that follow it. The lists are created in the constructor and have private setters, so they
    /// are never null and are filled only by adding to them.
    /// </summary>
    [JsonShort("Mds")]
    public class MusicalWorkDistributionStatus
    {
        public MusicalWorkDistributionStatus()
        {
            MusicalWorkDistributionStatusRights = new List<MDR_MusicalWorkDistributionStatusRight>();
            MusicalWorkDistributionStatusTerritories = new List<MDT_MusicalWorkDistributionStatusTerritory>();
            MusicalWorkInterestedParties = new List<MusicalWorkInterestedParty>();
            FeesInErrorNotificationsToOriginalSociety = new List<FEO_FeesInErrorNotificationToOriginalSociety>();
        }

        [JsonShort("MDS")]
        public MDS_MusicalWorkDistributionStatus MDS_MusicalWorkDistributionStatus { get; set; }

        [JsonShort("Mdrs")]
        public List<MDR_MusicalWorkDistributionStatusRight> MusicalWorkDistributionStatusRights { get; private set; }

        [JsonShort("Mdts")]
        public List<MDT_MusicalWorkDistributionStatusTerritory> MusicalWorkDistributionStatusTerritories { get; private set; }

        [JsonShort("Mips")]
        public List<MusicalWorkInterestedParty> MusicalWorkInterestedParties { get; private set; }

        [JsonShort("Feos")]
        public List<FEO_FeesInErrorNotificationToOriginalSociety> FeesInErrorNotificationsToOriginalSociety { get; private set; }


        #region internals

        /// <summary>
        /// Reads the children as four groups in a fixed sequence: all MDR, then all MDT, then all
        /// MIP subtrees, then all FEO. Example: for MDS, MDR, MDR, MDT, MIP, WEP, MIP, FEO, MDS
        /// this collects two rights, one territory, two parties (the first holding one WEP) and one
        /// fee record, and returns with the cursor on the second MDS. A record of an earlier group
        /// that appears after a later group is not picked up here.
        /// </summary>
        internal static MusicalWorkDistributionStatus Parse(MDS_MusicalWorkDistributionStatus mds, CisacEDIParserWorkerData workerData)
        {
            MusicalWorkDistributionStatus result = new MusicalWorkDistributionStatus();
            result.MDS_MusicalWorkDistributionStatus = mds;

            // The mds argument is the current record, so step past it before looking for children.
            workerData.NextRecord();

            // The first probe of each of the first three groups uses the overload that takes
            // "MWN", a validation level and a number. Repeat probes in each loop, and the FEO
            // probe, use the plain overload.
            var mdr = workerData.CurrentItem<MDR_MusicalWorkDistributionStatusRight>("MWN", ValidationLevel.ERR, 2);
            while (mdr != null)
            {
                result.MusicalWorkDistributionStatusRights.Add(mdr);
                workerData.NextRecord();
                mdr = workerData.CurrentItem<MDR_MusicalWorkDistributionStatusRight>();
            }

            var mdt = workerData.CurrentItem<MDT_MusicalWorkDistributionStatusTerritory>("MWN", ValidationLevel.ERR, 3);
            while (mdt != null)
            {
                result.MusicalWorkDistributionStatusTerritories.Add(mdt);
                workerData.NextRecord();
                mdt = workerData.CurrentItem<MDT_MusicalWorkDistributionStatusTerritory>();
            }

            // This loop has no NextRecord because Create moves the cursor past the MIP and all its
            // children, so the next probe sees whatever follows that subtree.
            var mip = workerData.CurrentItem<MIP_MusicalWorkInterestedParty>("MWN", ValidationLevel.ERR, 4);
            while (mip != null)
            {
                var item = MusicalWorkInterestedParty.Create(mip, workerData);
                if (item != null)
                    result.MusicalWorkInterestedParties.Add(item);

                mip = workerData.CurrentItem<MIP_MusicalWorkInterestedParty>();
            }

            var feo = workerData.CurrentItem<FEO_FeesInErrorNotificationToOriginalSociety>();
            while (feo != null)
            {
                result.FeesInErrorNotificationsToOriginalSociety.Add(feo);
                workerData.NextRecord();
                feo = workerData.CurrentItem<FEO_FeesInErrorNotificationToOriginalSociety>();
            }

            return result;
        }

        #endregion
    }

    /// <summary>
    /// Groups one MIP record with the exploitation, bonus, contingency payment and adjustment
    /// records after it. As with the status type, the lists are created once and only appended to.
    /// </summary>
    [JsonShort("Mip")]
    public class MusicalWorkInterestedParty
    {
        public MusicalWorkInterestedParty()
        {
            WorkExploitationWorkPerformances = new List<WEP_WorkExploitationWorkPerformance>();
            WorkExploitationAudiovisualProgramPerformances = new List<WEA_WorkExploitationAudiovisualProgramPerformance>();
            WorkExploitationRecordingUseSales = new List<WER_WorkExploitationRecordingUseSale>();
            WorkExploitationPerformanceBonusIndications = new List<WBI_WorkExploitationPerformanceBonusIndication>();
            InterestedPartyCategorizedContingencyPayments = new List<ICC_InterestedPartyCategorizedContingencyPayment>();
            Adjustments = new List<ADJ_Adjustment>();
        }

        [JsonShort("MIP")]
        public MIP_MusicalWorkInterestedParty MIP_MusicalWorkInterestedParty { get; set; }

        [JsonShort("Weps")]
        public List<WEP_WorkExploitationWorkPerformance> WorkExploitationWorkPerformances { get; private set; }

        [JsonShort("Weas")]
        public List<WEA_WorkExploitationAudiovisualProgramPerformance> WorkExploitationAudiovisualProgramPerformances { get; private set; }

        [JsonShort("Wers")]
        public List<WER_WorkExploitationRecordingUseSale> WorkExploitationRecordingUseSales { get; private set; }

        [JsonShort("Wbis")]
        public List<WBI_WorkExploitationPerformanceBonusIndication> WorkExploitationPerformanceBonusIndications { get; private set; }

        [JsonShort("Iccs")]
        public List<ICC_InterestedPartyCategorizedContingencyPayment> InterestedPartyCategorizedContingencyPayments { get; private set; }

        [JsonShort("Adjs")]
        public List<ADJ_Adjustment> Adjustments { get; private set; }

        #region internals

        /// <summary>
        /// Unlike the status parser, these six record types may come in any interleaving. Each pass
        /// checks the current record against all six, files it under the first matching type in the
        /// order WEP, WEA, WER, WBI, ICC, ADJ, and advances. The loop ends on the first record that
        /// matches none, such as the next MIP or an FEO, and leaves it as the current item. Always
        /// returns a new result, possibly with every list empty.
        /// </summary>
        internal static MusicalWorkInterestedParty Create(MIP_MusicalWorkInterestedParty mip, CisacEDIParserWorkerData workerData)
        {
            MusicalWorkInterestedParty result = new MusicalWorkInterestedParty();
            result.MIP_MusicalWorkInterestedParty = mip;

            // Move off the MIP record itself so the first pass inspects its first child.
            workerData.NextRecord();
            bool continueIteration = true;
            while (continueIteration)
            {
                var wep = workerData.CurrentItem<WEP_WorkExploitationWorkPerformance>();
                var wea = workerData.CurrentItem<WEA_WorkExploitationAudiovisualProgramPerformance>();
                var wer = workerData.CurrentItem<WER_WorkExploitationRecordingUseSale>();
                var wbi = workerData.CurrentItem<WBI_WorkExploitationPerformanceBonusIndication>();
                var icc = workerData.CurrentItem<ICC_InterestedPartyCategorizedContingencyPayment>();
                var adj = workerData.CurrentItem<ADJ_Adjustment>();

                if (wep != null)
                {
                    result.WorkExploitationWorkPerformances.Add(wep);
                    workerData.NextRecord();
                }
                else if (wea != null)
                {
                    result.WorkExploitationAudiovisualProgramPerformances.Add(wea);
                    workerData.NextRecord();
                }
                else if (wer != null)
                {
                    result.WorkExploitationRecordingUseSales.Add(wer);
                    workerData.NextRecord();
                }
                else if (wbi != null)
                {
                    result.WorkExploitationPerformanceBonusIndications.Add(wbi);
                    workerData.NextRecord();
                }
                else if (icc != null)
                {
                    result.InterestedPartyCategorizedContingencyPayments.Add(icc);
                    workerData.NextRecord();
                }
                else if (adj != null)
                {
                    result.Adjustments.Add(adj);
                    workerData.NextRecord();
                }
                else
                    continueIteration = false;
            }
            // The cursor now rests on the unclaimed record, which the caller examines next.
            return result;
        }

        #endregion
    }

    #endregion
}
