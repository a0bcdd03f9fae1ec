/*
 * Builds an SDN transaction from its header record and a flat run of detail records, sorting the
 * detail records into six typed lists that are serialized under short JSON keys. The constructor
 * passes the header and records to the base class and creates the empty lists. Parse then walks a
 * copy of the records with one cursor, filling each list in turn, and reports validation findings
 * to the transaction's ValidationResult.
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
    [JsonShort("tSDN")]
    [TransactionType("SDN")]
    public class Transaction_SDN : CrdTransactionBase
    {
        public Transaction_SDN(TransactionHeaderRecordBase headerRecord, List<TransactionRecordBase> transactionRecords)
            : base(headerRecord, transactionRecords)
        {
            // The lists start empty so that Parse can add to them directly, and a transaction with
            // no detail records of a kind still has an empty list rather than null.
            CurrencyConversionRates = new List<CCR_CurrencyConversionRate>();
            TerritorySpecificDistributionInformations = new List<TDI_TerritorySpecificDistributionInformation>();
            ExploitationSourceInformations = new List<ESI_ExploitationSourceInformation>();
            InterestedPartyInformations = new List<IPI_InterestedPartyInformation>();
            AudioVisualProgramInformations = new List<API_AudioVisualProgramInformation>();
            RecordedProductInformations = new List<RPI_RecordedProductInformation>();
        }

        /// <summary>
        /// Because of the as cast, this returns null when the base class holds a header of some
        /// other type.
        /// </summary>
        [JsonShort("SDN")]
        public SDN_SocietyDistributionNotification SDN_SocietyDistributionNotification => _transactionHeaderRecord as SDN_SocietyDistributionNotification;

        [JsonShort("Ccrs")]
        public List<CCR_CurrencyConversionRate> CurrencyConversionRates { get; private set; }

        [JsonShort("Tdis")]
        public List<TDI_TerritorySpecificDistributionInformation> TerritorySpecificDistributionInformations { get; private set; }

        [JsonShort("Esis")]
        public List<ESI_ExploitationSourceInformation> ExploitationSourceInformations { get; private set; }

        [JsonShort("Ipis")]
        public List<IPI_InterestedPartyInformation> InterestedPartyInformations { get; private set; }

        [JsonShort("Apis")]
        public List<API_AudioVisualProgramInformation> AudioVisualProgramInformations { get; private set; }

        [JsonShort("Rpis")]
        public List<RPI_RecordedProductInformation> RecordedProductInformations { get; private set; }

        /// <summary>
        /// Reads the detail records in the order ESI, IPI, API, CCR, TDI, RPI. Each loop takes
        /// consecutive records of one type and stops at the first record of another type, so
        /// reordering these loops changes which records get collected.
        /// </summary>
        public override void Parse()
        {
            // The worker gets its own list holding the same record references, so moving its
            // cursor leaves Records untouched, and its findings go into this transaction's
            // ValidationResult.
            var workerData = new CisacEDIParserWorkerData(new List<CisacEDIRecordBase>(Records), ValidationResult);
            // CurrentItem reads at the cursor, so the cursor is moved onto the first record before
            // any read.
            workerData.NextRecord();

            // Only this first ESI read passes the transaction name, level and index 1. The reads
            // inside the loop use the overload without arguments.
            var esi = workerData.CurrentItem<ESI_ExploitationSourceInformation>("SDN", ValidationLevel.DTT, 1);
            while (esi != null)
            {
                ExploitationSourceInformations.Add(esi);
                workerData.NextRecord();
                esi = workerData.CurrentItem<ESI_ExploitationSourceInformation>();
            }

            // Reports a missing IPI at index 2 in the same way. API, CCR, TDI and RPI lines after this
            // are optional.
            var ipi = workerData.CurrentItem<IPI_InterestedPartyInformation>("SDN", ValidationLevel.DTT, 2);
            while (ipi != null)
            {
                InterestedPartyInformations.Add(ipi);
                workerData.NextRecord();
                ipi = workerData.CurrentItem<IPI_InterestedPartyInformation>();
            }

            // Example: the records ESI, ESI, IPI, TDI give two ESIs and one IPI. The API and CCR
            // loops meet the TDI straight away and add nothing, and the TDI loop takes the last
            // record.
            var api = workerData.CurrentItem<API_AudioVisualProgramInformation>();
            while (api != null)
            {
                AudioVisualProgramInformations.Add(api);
                workerData.NextRecord();
                api = workerData.CurrentItem<API_AudioVisualProgramInformation>();
            }

            var ccr = workerData.CurrentItem<CCR_CurrencyConversionRate>();
            while (ccr != null)
            {
                CurrencyConversionRates.Add(ccr);
                workerData.NextRecord();
                ccr = workerData.CurrentItem<CCR_CurrencyConversionRate>();
            }

            var tdi = workerData.CurrentItem<TDI_TerritorySpecificDistributionInformation>();
            while (tdi != null)
            {
                TerritorySpecificDistributionInformations.Add(tdi);
                workerData.NextRecord();
                tdi = workerData.CurrentItem<TDI_TerritorySpecificDistributionInformation>();
            }

            // A record out of this order stops its loop and goes into no list, along with every
            // record after it. For example, a CCR after a TDI ends the TDI loop and is not matched
            // here.
            var rpi = workerData.CurrentItem<RPI_RecordedProductInformation>();
            while (rpi != null)
            {
                RecordedProductInformations.Add(rpi);
                workerData.NextRecord();
                rpi = workerData.CurrentItem<RPI_RecordedProductInformation>();
            }
        }

    }
}
