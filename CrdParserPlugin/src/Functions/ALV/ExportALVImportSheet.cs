/*
 * Flattens parsed CISAC EDI distribution results into rows of the ALV import sheet. Do walks each
 * parser result. For every MWN work transaction it descends through the distribution statuses and
 * interested parties and builds one template row with the work, party and share values. It then
 * copies that template once per payment record (WEP, WEA, WER, WBI, ICC, ADJ) and adds the
 * record-specific licensee, period, quantity and amount. AHP ad-hoc payments become standalone
 * rows without work data, and names, exploitation sources and the rights fallback all come from
 * the first SDN transaction of the same parser result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CisacLib.EDI;
using CisacLib.EDI.Records;
using CrdParser.Model.Hierarchy;
using CrdParser.Model.Records;
using DevFsFunctions.Extensions;
using DevFsFunctions.Logging;

namespace CrdParserPlugin.Functions.ALV
{
    public class ExportALVImportSheet
    {
        /// <summary>
        /// Shortened sender id set by the constructor, written into the SocietyId column of every
        /// row.
        /// </summary>
        string _senderId;
        public ExportALVImportSheet(string senderId)
        {
            // Keeps only the last three characters, e.g. "ABC1234" becomes "234"; Math.Max keeps
            // ids shorter than three characters whole instead of giving a negative start index.
            // senderId must not be null.
            _senderId = senderId.Substring(Math.Max(0, senderId.Length - 3));
        }
        /// <summary>
        /// Routine converts a List of CisacEDIParserResults into a List of ALVImportSheetItems
        /// </summary>
        /// <param name="parserResults">A list of CisacEDIParserResults</param>
        /// <returns>A list of ALVImportSheetItems</returns>
        public List<ALVImportSheetItem> Do(IEnumerable<CisacEDIParserResult> parserResults)
        {
            // Rows are appended in input order: for each parser result, first all MWN-derived
            // rows, then its AHP rows.
            var result = new List<ALVImportSheetItem>();
            //Loop through all parser results
            foreach (var parserResult in parserResults)
            {
                //Get the sdn transaction of the parserResult
                var sdnTransaction = GetSDNTransaction(parserResult);
                //Get all the mwn transactions of the parserResult
                foreach (var mwnTransaction in GetAllMWNTransactions(parserResult))
                {
                    //Loop through all distributionStati of the mwnTransaction
                    foreach (var distributionStatus in mwnTransaction.MusicalWorkDistributionStati)
                    {
                        //Loop through each interested party of the MDRs in the mwnTransaction
                        foreach (var interestedParty in distributionStatus.MusicalWorkInterestedParties)
                        {
                            // Built once per interested party and never added itself. It only
                            // serves as the template each payment record below copies, so a party
                            // without payment records yields no row.
                            var commonEntries = CreateResultWithCommonEntries(mwnTransaction, interestedParty, distributionStatus, sdnTransaction, parserResult);
                            //Loop through all WEPs of the interested party
                            foreach(var wep in interestedParty.WorkExploitationWorkPerformances)
                            {
                                // A fresh copy per record keeps the record-specific columns of one
                                // row from leaking into the next.
                                var perfResult = CreateCopyFromCommonEntries(commonEntries);
                                SetExploitationSource(parserResult, wep.ExploitationSourceIdentifier, perfResult);
                                SetZeitraum(wep.ExploitationDate, wep.AggregationPeriodType, perfResult);
                                // Leading zeros are dropped, e.g. "000012" becomes "12"; an
                                // all-zero quantity becomes an empty string.
                                perfResult.Anzahl = wep.Quantity.TrimStart("0".ToCharArray());
                                // Amount text, currency and line number go to the shared
                                // controller for conversion, and the result is written with two
                                // decimals.
                                perfResult.Betrag_Netto = Controller.Instance.ConvertStringToAmount(wep.RemittedRoyaltyAmount, wep.Currency, wep.LineNumber).ToString("0.00");
                                result.Add(perfResult);
                            }
                            //Loop through all WEAs of the interested party
                            foreach(var wea in interestedParty.WorkExploitationAudiovisualProgramPerformances)
                            {
                                var audioVisualResult = CreateCopyFromCommonEntries(commonEntries);
                                SetExploitationSource(parserResult, wea.ExploitationSourceIdentifier, audioVisualResult);
                                SetZeitraum(wea.ExploitationDate, wea.AggregationPeriodType, audioVisualResult);
                                audioVisualResult.Anzahl = wea.Quantity.TrimStart("0".ToCharArray());
                                audioVisualResult.Betrag_Netto = Controller.Instance.ConvertStringToAmount(wea.RemittedRoyaltyAmount, wea.Currency, wea.LineNumber).ToString("0.00");
                                result.Add(audioVisualResult);
                            }
                            //Loop through all WERs of the interested party
                            foreach(var wer in interestedParty.WorkExploitationRecordingUseSales)
                            {
                                var recordingResult = CreateCopyFromCommonEntries(commonEntries);
                                SetExploitationSource(parserResult, wer.ExploitationSourceIdentifier, recordingResult);
                                // Recording sales carry a sales period start instead of an
                                // exploitation date, and that start begins the period.
                                SetZeitraum(wer.SalesPeriodStart, wer.AggregationPeriodType, recordingResult);
                                recordingResult.Anzahl = wer.Quantity.TrimStart("0".ToCharArray());
                                recordingResult.Betrag_Netto = Controller.Instance.ConvertStringToAmount(wer.RemittedRoyaltyAmount, wer.Currency, wer.LineNumber).ToString("0.00");
                                result.Add(recordingResult);
                            }
                            //Loopt through all WBIs of the interested party
                            foreach(var wbi in interestedParty.WorkExploitationPerformanceBonusIndications)
                            {
                                var wbiResult = CreateCopyFromCommonEntries(commonEntries);
                                // Bonus rows get a fixed licensee label instead of an exploitation
                                // source lookup and keep the work exploitation reference in Info;
                                // they get no period or quantity.
                                wbiResult.Lizenznehmer = "Bonus";
                                wbiResult.Info = wbi.WorkExploitationReferenceIdentifier;
                                wbiResult.Betrag_Netto = Controller.Instance.ConvertStringToAmount(wbi.RemittedRoyaltyAmount, wbi.Currency, wbi.LineNumber).ToString("0.00");
                                result.Add(wbiResult);
                            }
                            //Loop through all ICCs of the interested party
                            foreach(var icc in interestedParty.InterestedPartyCategorizedContingencyPayments)
                            {
                                var iccResult = CreateCopyFromCommonEntries(commonEntries);
                                SetExploitationSource(parserResult, icc.ExploitationSourceIdentifier, iccResult);
                                iccResult.Info = "non royalty source (ICC).";
                                // ICC and ADJ amounts pass their sign field as a fourth argument
                                // to the conversion, unlike the other record types.
                                iccResult.Betrag_Netto = Controller.Instance.ConvertStringToAmount(icc.RemittingSocietyContingencyAmount, icc.Currency, icc.LineNumber, icc.RemittingSocietyContingencyAmountSign).ToString("0.00");
                                result.Add(iccResult);
                            }
                            //Loop through all ADJs of the interested party
                            foreach(var adj in interestedParty.Adjustments)
                            {
                                var adjResult = CreateCopyFromCommonEntries(commonEntries);
                                // Adjustments likewise get a fixed licensee label, carry the
                                // original reference identifier in Info, and have no period or
                                // quantity.
                                adjResult.Lizenznehmer = "Adjustment";
                                adjResult.Info = adj.OriginalReferenceIdentifier;
                                adjResult.Betrag_Netto = Controller.Instance.ConvertStringToAmount(adj.AdjustmentAmount, adj.AdjustmentCurrency, adj.LineNumber, adj.AdjustmentAmountSign).ToString("0.00");
                                result.Add(adjResult);
                            }
                        }
                    }
                }
                //Get all the AHP transactions of the parserResult
                foreach(var ahpTransaction in GetAllAHPTransactions(parserResult))
                {
                    // Ad-hoc payments are not tied to a work, so the row starts empty instead of
                    // from a template and gets no title, work id, composer or share.
                    var ahpResult = new ALVImportSheetItem();
                    var ipiRecord = GetIPIRecord(parserResult, ahpTransaction.AHP_AdHocPayment.InterestedPartyNumber);
                    // First name and name are joined with a space and trimmed, so a missing first
                    // name leaves no leading blank; an unmatched party number gives UNKNOWN.
                    if(ipiRecord != null) ahpResult.AssignedTo = (ipiRecord.IpFirstName + " " + ipiRecord.IpName).Trim();
                    else ahpResult.AssignedTo = "UNKNOWN";
                    ahpResult.Betrag_Netto = Controller.Instance.ConvertStringToAmount(ahpTransaction.AHP_AdHocPayment.RemittedRoyaltyAmount, ahpTransaction.AHP_AdHocPayment.Currency, ahpTransaction.AHP_AdHocPayment.LineNumber).ToString("0.00");
                    ahpResult.Info = ahpTransaction.AHP_AdHocPayment.Comments;
                    ahpResult.SocietyId = _senderId;
                    ahpResult.Rechteart = "ADHOC";
                    result.Add(ahpResult);
                }
            }
            return result;
        }
        #region "Sources from pool"
        /// <summary>
        /// Provides a list with all sources currently loaded in the plugin
        /// </summary>
        /// <returns>A list containing the sources names</returns>
        public static List<string> GetSourceList()
        {
            // Builds a new list with a single fixed entry on each call.
            var result = new List<string>();
            result.Add("SUISA");
            return result;
        }
        #endregion
        #region "private helpers"
        /// <summary>
        /// Lazily yields the transactions of the first MWN group only, and an absent group yields
        /// nothing. Each transaction is cast to Transaction_MWN, so one of another type in that
        /// group throws InvalidCastException during enumeration.
        /// </summary>
        private IEnumerable<Transaction_MWN> GetAllMWNTransactions(CisacEDIParserResult parserResult)
        {
            CisacLib.EDI.Hierarchy.Group mwnGroup = parserResult.Hierarchy.Groups.Where(x => x.TransactionType.Equals("MWN")).FirstOrDefault();
            if(mwnGroup != null)
            {
                foreach(CisacLib.EDI.Hierarchy.TransactionBase transactionBase in mwnGroup.Transactions)
                {
                    yield return (Transaction_MWN)transactionBase;
                }
            }
        }
        /// <summary>
        /// Same pattern as GetAllMWNTransactions, applied to the first AHP group.
        /// </summary>
        private IEnumerable<Transaction_AHP> GetAllAHPTransactions(CisacEDIParserResult parserResult)
        {
            var ahpGroup = parserResult.Hierarchy.Groups.Where(x => x.TransactionType.Equals("AHP")).FirstOrDefault();
            if(ahpGroup != null)
            {
                foreach(var transactionBase in ahpGroup.Transactions)
                {
                    yield return (Transaction_AHP)transactionBase;
                }
            }
        }
        /// <summary>
        /// Linear search through the IPI records of the SDN transaction using an exact,
        /// case-sensitive match on party number. Returns the first hit, or null when there is no
        /// SDN transaction or no match.
        /// </summary>
        private IPI_InterestedPartyInformation GetIPIRecord(CisacEDIParserResult parserResult, string interestedPartyNumber)
        {
            var transaction = GetSDNTransaction(parserResult);
            if(transaction != null)
            {
                foreach(var ipiRecord in transaction.InterestedPartyInformations)
                {
                    if(ipiRecord.InterestedPartyNumber.Equals(interestedPartyNumber))
                        return ipiRecord;
                }
            }
            return null;
        }
        /// <summary>
        /// Same lookup as GetIPIRecord, run over the ESI records and keyed by exploitation source
        /// identifier.
        /// </summary>
        private ESI_ExploitationSourceInformation GetESIRecord(CisacEDIParserResult parserResult, string exploitationSourceIdentifier)
        {
            var transaction = GetSDNTransaction(parserResult);
            if(transaction != null)
            {
                foreach(var esiRecord in transaction.ExploitationSourceInformations)
                {
                    if(esiRecord.ExploitationSourceIdentifier.Equals(exploitationSourceIdentifier))
                        return esiRecord;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the first transaction of the first SDN group, or null; every lookup helper calls
        /// this again and rescans the groups.
        /// </summary>
        private Transaction_SDN GetSDNTransaction(CisacEDIParserResult parserResult)
        {
            var sdnGroup = parserResult.Hierarchy.Groups.Where(x => x.TransactionType.Equals("SDN")).FirstOrDefault();
            if(sdnGroup != null)
            {
                foreach(var sdnBase in sdnGroup.Transactions)
                {
                    return (Transaction_SDN)sdnBase;
                }
            }
            return null;
        }
        private string GetEndDate(string aggregationPeriod, DateTime startDate, string prefix)
        {
            switch (aggregationPeriod)
            {
                case "I":
                    return string.Empty;
                case "D":
                    return string.Empty;
                case "W":
                    return prefix + startDate.AddDays(7).ToString("dd.MM.yyyy");
                case "M":
                    return prefix + startDate.AddMonths(1).ToString("dd.MM.yyyy");
                case "Q":
                    return prefix + startDate.AddMonths(3).ToString("dd.MM.yyyy");
                case "H":
                    return prefix + startDate.AddMonths(6).ToString("dd.MM.yyyy");
                case "Y":
                    return prefix + startDate.AddYears(1).ToString("dd.MM.yyyy");
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Fills licensee and country from the ESI record matching the identifier. With no matching
        /// record both stay unset; a non-integer territory code or one without a TIS entry sets
        /// only the licensee.
        /// </summary>
        private void SetExploitationSource(CisacEDIParserResult parserResult, string exploitationSourceIdentifier, ALVImportSheetItem target)
        {
            var esi = GetESIRecord(parserResult, exploitationSourceIdentifier);
            if(esi != null)
            {
                target.Lizenznehmer = esi.ExploitationSourceName;
                if(int.TryParse(esi.ExploitationTerritoryCode, out int tisInt))
                {
                    // Maps the numeric TIS territory code to a two-letter country code through the
                    // shared CISAC code table.
                    CisacLib.Model.TisItem tisItem = CisacLib.CisacCodes.Instance.TisCodes.GetItemByTisNumber(tisInt, new Log());
                    if(tisItem != null)
                        target.Land = tisItem.CountryCode2;
                }
            }
        }
        /// <summary>
        /// Expects the date as yyyyMMdd text, split into year, month and day, and gives e.g. "start
        /// - end" for a weekly period. Any failure, such as non-numeric text or an impossible date,
        /// is swallowed and leaves Zeitraum unset instead of stopping the export.
        /// </summary>
        private void SetZeitraum(string exploitationDate, string aggregationPeriodType, ALVImportSheetItem target)
        {
            try
            {
                var year = exploitationDate.SaveSubString(0, 4);
                var month = exploitationDate.SaveSubString(4, 2);
                var day = exploitationDate.SaveSubString(6, 2);
                var date = new DateTime(Convert.ToInt32(year), Convert.ToInt32(month), Convert.ToInt32(day));
                target.Zeitraum = date.ToString("dd.MM.yyyy") + GetEndDate(aggregationPeriodType, date, " - ");
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Collects the values shared by all rows of one interested party within one distribution
        /// status: title, assigned name, work id, right type, share, society id and composers.
        /// </summary>
        private ALVImportSheetItem CreateResultWithCommonEntries(Transaction_MWN transaction, MusicalWorkInterestedParty ip, MusicalWorkDistributionStatus distribution, Transaction_SDN sdn, CisacEDIParserResult parserResult)
        {
            var result = new ALVImportSheetItem();
            result.Titel = transaction.MWN_MusicalWorkNotification.OriginalWorkTitle;
            var ipiRecord = GetIPIRecord(parserResult, ip.MIP_MusicalWorkInterestedParty.InterestedPartyNumber);
            if(ipiRecord != null) result.AssignedTo = (ipiRecord.IpFirstName + " " + ipiRecord.IpName).Trim();
            else result.AssignedTo = "UNKNOWN";
            // Work id falls back in order from publisher song code to society work identifier to
            // ISWC; whitespace-only counts as missing.
            result.Werk_ID = transaction.MWN_MusicalWorkNotification.SongCodeOfPublisher;
            if (string.IsNullOrWhiteSpace(result.Werk_ID))
                result.Werk_ID = transaction.MWN_MusicalWorkNotification.SocietyWorkIdentifier;
            //MWN: Entweder die songCodeOfPublisher oder die SocietyWorkIdentifier oder ISWC.
            if (string.IsNullOrWhiteSpace(result.Werk_ID))
                result.Werk_ID = transaction.MWN_MusicalWorkNotification.ISWC;
            var art = String.Empty;
            // Every MDR is checked, and the last one with category PER or MEC decides: PER maps to
            // AR, MEC to MR, and other categories leave art unchanged.
            foreach (var mdr in distribution.MusicalWorkDistributionStatusRights)
                if (mdr.TypeOfRightCategory.Equals("PER"))
                    art = "AR";
                else if (mdr.TypeOfRightCategory.Equals("MEC"))
                    art = "MR";
            // The SDN header's right category applies, with the same mapping, only when no MDR
            // decided; without an SDN transaction art stays empty.
            if (string.IsNullOrWhiteSpace(art))
                if (sdn != null)
                    if (sdn.SDN_SocietyDistributionNotification.TypeOfRightCategory.Equals("PER"))
                        art = "AR";
                    else if (sdn.SDN_SocietyDistributionNotification.TypeOfRightCategory.Equals("MEC"))
                        art = "MR";
            result.Rechteart = art;
            // SharePercentage is read as an integer in hundredths and written with a comma: "5000"
            // gives "50,00" and "1234" gives "12,34". A zero or unparsable value leaves the column
            // empty, so the fraction below is tried.
            if(int.TryParse(ip.MIP_MusicalWorkInterestedParty.SharePercentage, out int percentage))
            {
                if(percentage != 0)
                    result.Anteil_Proz = (percentage / 100) + "," + (percentage % 100).ToString("00");
            }
            // Fallback from numerator and denominator, e.g. 1 and 3 give 33.33, using the current
            // culture's decimal separator. A zero or unparsable denominator leaves the share
            // empty.
            if(string.IsNullOrEmpty(result.Anteil_Proz))
            {
                if(int.TryParse(ip.MIP_MusicalWorkInterestedParty.ShareNumerator, out int numerator))
                {
                    if(int.TryParse(ip.MIP_MusicalWorkInterestedParty.ShareDenominator, out int denominator) && denominator != 0)
                        result.Anteil_Proz = (Convert.ToDouble(numerator) / Convert.ToDouble(denominator) * 100).ToString("0.00");
                }
            }
            result.SocietyId = _senderId;
            var composers = string.Empty;
            // Takes composers from every party of the distribution status with role C or CA,
            // resolved through the controller instead of the SDN records. Each resolved name is
            // followed by " / ", and unresolved parties are skipped.
            foreach(var party in distribution.MusicalWorkInterestedParties)
                if (party.MIP_MusicalWorkInterestedParty.IPRole.Equals("C") || party.MIP_MusicalWorkInterestedParty.IPRole.Equals("CA"))
                {
                    var ipiComp = Controller.Instance.GetIPIfromId(party.MIP_MusicalWorkInterestedParty.InterestedPartyNumber);
                    if (ipiComp != null)
                        composers = composers + (ipiComp.IpFirstName + " " + ipiComp.IpName).Trim() + " / ";
                }
            // Shorten is given 3, the length of the " / " separator appended after each name.
            result.Composer = composers.Shorten(3);
            return result;
        }
        /// <summary>
        /// Copies only the seven template columns; licensee, info, country, period, quantity and
        /// amount stay unset for the caller to fill per payment record.
        /// </summary>
        private ALVImportSheetItem CreateCopyFromCommonEntries(ALVImportSheetItem source)
        {
            var result = new ALVImportSheetItem();
            result.Titel = source.Titel;
            result.AssignedTo = source.AssignedTo;
            result.Werk_ID = source.Werk_ID;
            result.Rechteart = source.Rechteart;
            result.Anteil_Proz = source.Anteil_Proz;
            result.SocietyId = source.SocietyId;
            result.Composer = source.Composer;
            return result;
        }
        #endregion
    }
}
