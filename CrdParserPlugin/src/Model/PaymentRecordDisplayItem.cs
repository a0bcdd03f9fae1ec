/*
 * Turns one parsed payment record of type ICC, ADJ, WEP, WEA, WER, WBI or AHP into a flat row of
 * display strings, mostly one property per column, whose attributes give the column header and the
 * record codes the column belongs to. Each constructor takes one record plus its context. The six
 * work-based constructors call GetBaseValues, then GetMWNTransactionValues, then copy their own
 * fields; the AHP constructor calls only GetBaseValues. GetBaseValues creates the Territories and
 * Authors dictionaries that GetMWNTransactionValues fills, so that order must hold. Codes become
 * names through the CisacCodes lookup tables, amounts pass through
 * Controller.ConvertStringToAmount and are written with two decimals, and padded numbers lose
 * their leading zeros in TrimZeros.
 */
using CisacLib;
using CisacLib.EDI;
using CrdParser.Model.Hierarchy;
using CrdParser.Model.Records;
using CrdParser.Model.TransactionHeaderRecord;
using CrdParserPlugin.Views.Amounts;
using DevFsFunctions.Extensions;
using System;
using System.Collections.Generic;

namespace CrdParserPlugin.Model
{
    /// <summary>
    /// Every property holds text ready for display, and amounts are already formatted strings, so
    /// anything that reads them as numbers has to parse them back.
    /// </summary>
    public class PaymentRecordDisplayItem
    {
        #region Base
        /// <summary>
        /// This attribute names all seven record codes because GetBaseValues, which every
        /// constructor runs, sets RecordType. A \r\n inside a ColumnName splits the header caption
        /// over two lines.
        /// </summary>
        [RelatedRecordType("ICC, ADJ, WEP, WEA, WER, WBI, AHP")]
        [ColumnName("Record\r\nType")]
        public string RecordType { get; set; }
        /// <summary>
        /// Record.TransactionNumber with its leading zeros removed by TrimZeros, so "00000012"
        /// becomes "12".
        /// </summary>
        [RelatedRecordType("ICC, ADJ, WEP, WEA, WER, WBI, AHP")]
        [ColumnName("Transaction\r\nSequence")]
        [OptionalColumn]
        public string TransactionSequence { get; set; }
        /// <summary>
        /// Record.RecordNumber, trimmed the same way as TransactionSequence.
        /// </summary>
        [RelatedRecordType("ICC, ADJ, WEP, WEA, WER, WBI, AHP")]
        [ColumnName("Record\r\nSequence")]
        [OptionalColumn]
        public string RecordSequence { get; set; }
        /// <summary>
        /// The first name and name of the beneficiary's IPI record, joined by a space and trimmed.
        /// When no IPI record is found, both parts are null and the result is an empty string.
        /// </summary>
        [RelatedRecordType("ICC, ADJ, WEP, WEA, WER, WBI, AHP")]
        public string Beneficiary { get; set; }
        /// <summary>
        /// Taken from the MWN notification's original title in GetMWNTransactionValues, so AHP rows
        /// leave it null.
        /// </summary>
        [RelatedRecordType("ICC, ADJ, WEP, WEA, WER, WBI")]
        [ColumnName("Work\r\nTitle")]
        public string WorkTitle { get; set; }
        [RelatedRecordType("ICC, ADJ, WEP, WEA, WER, WBI")]
        [ColumnName("Territory")]
        public string TerritoryDisplay
        {
            // Rebuilt on every read from the Territories values, joined with a comma. It relies on
            // GetBaseValues having created the dictionary, which every constructor does first. AHP
            // rows have an empty dictionary here.
            get { return Territories.Values.ToDisplay(","); }
        }
        [RelatedRecordType("ICC, ADJ, WEP, WEA, WER, WBI")]
        [ColumnName("Authors")]
        public string AuthorsDisplay
        {
            // Rebuilt on every read from the Authors values, joined with a comma. Only rows built
            // with an MWN transaction can have entries.
            get { return Authors.Values.ToDisplay(","); }
        }
        /// <summary>
        /// Copied unchanged by the ICC, ADJ, WEP, WEA, WER and WBI constructors.
        /// </summary>
        [RelatedRecordType("ICC, ADJ, WEP, WEA, WER, WBI")]
        [ColumnName("Reference\r\nIdentifier")]
        [OptionalColumn]
        public string ReferenceIdentifier { get; set; }
        /// <summary>
        /// The raw source code, kept beside the looked-up name. It carries no column attributes and
        /// is set by the ICC, WEP, WEA and WER constructors.
        /// </summary>
        public string ExploitationSourceIdentifier { get; set; }
        /// <summary>
        /// The name on the object that Controller.GetExploitationSource returns for the record's
        /// source identifier.
        /// </summary>
        [RelatedRecordType("ICC, WEP, WEA, WER, AHP")]
        [ColumnName("Exploitation\r\nSource Name")]
        public string ExploitationSourceName { get; set; }
        /// <summary>
        /// ICC and ADJ copy their currency as given. WEP, WEA, WER and WBI replace a blank or
        /// whitespace-only value with Controller.DefaultCurrency. AHP never sets it, so it stays
        /// null.
        /// </summary>
        [RelatedRecordType("ICC, WEP, WEA, WER, WBI")]
        public string Currency { get; set; }
        /// <summary>
        /// The ICC constructor converts this amount with the record's own sign field. The work
        /// exploitation amounts pass null for the sign instead.
        /// </summary>
        [RelatedRecordType("ICC")]
        [ColumnName("Source Society\r\nContingency Amount")]
        [IsSummableColumn(true)]
        public string SourceSocietyContingencyAmount { get; set; }
        [RelatedRecordType("ICC")]
        [ColumnName("Contingency\r\nRate")]
        public string ContingencyRate { get; set; }
        /// <summary>
        /// The name from the "Distribution Category" table, or the raw code when the table has no
        /// entry for it.
        /// </summary>
        [RelatedRecordType("ICC, WEP, WEA, WER")]
        [ColumnName("Distribution\r\nCategory")]
        public string DistributionCategory { get; set; }
        /// <summary>
        /// GetBaseValues stores the beneficiary number here with leading zeros trimmed. The ICC
        /// constructor then overwrites it with icc.InterestedPartyNumber exactly as given.
        /// </summary>
        [RelatedRecordType("ICC, AHP")]
        [ColumnName("Interested\r\nParty Number")]
        public string InterestedPartyNumber { get; set; }
        #endregion 

        #region Adjustment
        /// <summary>
        /// Only the ADJ constructor fills the fields in this region, so all other rows leave them
        /// null.
        /// </summary>
        [RelatedRecordType("ADJ")]
        [ColumnName("Original Reference\r\nIdentifier")]
        public string OriginalReferenceIdentifier { get; set; }
        [RelatedRecordType("ADJ")]
        [ColumnName("Original Distribution\r\nIdentifier")]
        public string OriginalDistributionIdentifier { get; set; }
        [RelatedRecordType("ADJ")]
        [ColumnName("Original Interested\r\nParty Number")]
        public string OriginalInterestedPartyNumber { get; set; }
        /// <summary>
        /// The original first name and name, joined and trimmed, so an empty first name leaves just
        /// the name.
        /// </summary>
        [RelatedRecordType("ADJ")]
        [ColumnName("Original Interested\r\nParty Name")]
        public string OriginalInterestedPartyName { get; set; }
        /// <summary>
        /// Text from GetSharePercentage. An integer percentage field is scaled by
        /// Controller.DecimalPlacesDivisor. When the field isn't an integer, the numerator is
        /// divided by the denominator instead.
        /// </summary>
        [RelatedRecordType("ADJ")]
        [ColumnName("Incorrect\r\nShare Percentage")]
        public string IncorrectSharePercentage { get; set; }
        [RelatedRecordType("ADJ")]
        [ColumnName("Correct\r\nShare Percentage")]
        public string CorrectSharePercentage { get; set; }
        /// <summary>
        /// The reason code resolved in the "Adjustment Reason" table, falling back to the raw code.
        /// </summary>
        [RelatedRecordType("ADJ")]
        [ColumnName("Adjustment\r\nReason")]
        public string AdjustmentReason { get; set; }
        [RelatedRecordType("ADJ")]
        [ColumnName("Adjustment\r\nReason Commentary")]
        public string AdjustmentReasonCommentary { get; set; }
        [RelatedRecordType("ADJ")]
        [ColumnName("Adjustment\r\nReference Number")]
        public string AdjustmentReferenceNumber { get; set; }
        /// <summary>
        /// The original distribution category code, resolved through the same "Distribution
        /// Category" table as DistributionCategory.
        /// </summary>
        [RelatedRecordType("ADJ")]
        [ColumnName("Original Distribution\r\nCategory Type")]
        public string OriginalDistributionCategoryType { get; set; }
        [RelatedRecordType("ADJ")]
        [ColumnName("Original Container\r\nIdentifier")]
        public string OriginalContainerIdentifier { get; set; }
        #endregion

        #region Work Exploitation
        /// <summary>
        /// Trimmed of leading zeros, so "000150" gives "150" and "0000" gives "0". It is flagged as
        /// not summable, unlike the amount columns.
        /// </summary>
        [RelatedRecordType("WEP, WEA, WER")]
        [IsSummableColumn(false)]
        public string Quantity { get; set; }
        /// <summary>
        /// Starts as an empty string, so ICC, ADJ and WBI rows show nothing. WEP and WEA rows get a
        /// date or range from GetPeriod, WER rows a range built from their sales dates, and AHP
        /// rows the text "[na]".
        /// </summary>
        [RelatedRecordType("WEP, WEA, WER")]
        [ColumnName("Period\r\nor day")]
        public string Period { get; set; } = string.Empty;
        [RelatedRecordType("WEP, WEA")]
        [ColumnName("Exploitation\r\nTime")]
        public string ExploitationTime { get; set; }
        [RelatedRecordType("WEP, WER")]
        public string ISRC { get; set; }
        /// <summary>
        /// The first and last names joined by a space and trimmed, so a missing first name leaves
        /// no leading space.
        /// </summary>
        [RelatedRecordType("WEP")]
        [ColumnName("Performing\r\nArtist Name")]
        public string PerformingArtistName { get; set; }
        /// <summary>
        /// The survey type code resolved in the "Survey Type" table, falling back to the raw code.
        /// </summary>
        [RelatedRecordType("WEP, WEA")]
        [ColumnName("Survey\r\nType")]
        public string SurveyType { get; set; }
        [RelatedRecordType("WEP, WEA")]
        [ColumnName("Day Of\r\nWeek Code")]
        public string DayOfWeekCode { get; set; }
        [RelatedRecordType("WEP, WEA")]
        [ColumnName("Basis Of Rate\r\nCalculation")]
        public string BasisOfRateCalculation { get; set; }
        /// <summary>
        /// The header text contains a literal backslash. The value itself is only trimmed of
        /// leading zeros.
        /// </summary>
        [RelatedRecordType("WEP")]
        [ColumnName("Minute\\Second\r\nPoint Value")]
        public string MinuteSecondPointValue { get; set; }
        [RelatedRecordType("WEP, WBI")]
        [ColumnName("Bonus Level\r\nPerformance Indicator")]
        public string BonusLevelPerformanceIndicator { get; set; }
        [RelatedRecordType("WEP, WEA, WER, WBI")]
        [ColumnName("National Grouping\r\nIdentifier")]
        public string NationalGroupingIdentifier { get; set; }
        /// <summary>
        /// For AHP rows this holds the payment amount, converted with the payment sign.
        /// </summary>
        [RelatedRecordType("WEP, WEA, WER, WBI")]
        [ColumnName("Gross\r\nRoyalty Amount")]
        [IsSummableColumn(true)]
        public string GrossRoyaltyAmount { get; set; }
        /// <summary>
        /// Only trimmed of leading zeros. It is neither scaled nor reformatted like the amounts.
        /// </summary>
        [RelatedRecordType("WEP, WEA, WER, WBI, AHP")]
        [ColumnName("Tax\r\nRate")]
        public string TaxRate { get; set; }
        [RelatedRecordType("WEP, WEA, WER, WBI, AHP")]
        [ColumnName("Tax\r\nAmount")]
        [IsSummableColumn(true)]
        public string TaxAmount { get; set; }
        [RelatedRecordType("WEP, WEA, WER, WBI, AHP")]
        [ColumnName("Commission\r\nAmount")]
        [IsSummableColumn(true)]
        public string CommissionAmount { get; set; }
        /// <summary>
        /// The code "000" is shown as "-" with no lookup. Any other code is resolved in the
        /// "Society Code" table and falls back to the raw code.
        /// </summary>
        [RelatedRecordType("WEP, WEA, WER, WBI")]
        [ColumnName("Source\r\nSociety")]
        public string SourceSociety { get; set; }
        [RelatedRecordType("WEP, WEA, WER, WBI")]
        [ColumnName("Source Society\r\nTax Amount")]
        [IsSummableColumn(true)]
        public string SourceSocietyTaxAmount { get; set; }
        [RelatedRecordType("WEP, WEA, WER, WBI")]
        [ColumnName("Source Society\r\nCommission Amount")]
        [IsSummableColumn(true)]
        public string SourceSocietyCommissionAmount { get; set; }
        /// <summary>
        /// Every record type fills this. ICC uses the remitting society contingency amount, ADJ the
        /// adjustment amount, and the others the remitted royalty amount.
        /// </summary>
        [RelatedRecordType("ICC, ADJ, WEP, WEA, WER, WBI, AHP")]
        [ColumnName("Remitted\r\nAmount")]
        [IsSummableColumn(true)]
        [EmphasizedColumn]
        public string RemittedAmount { get; set; }
        /// <summary>
        /// The fields from here to ProductCatalogueNumber are set only by the WEA constructor,
        /// apart from Duration, which WER also sets.
        /// </summary>
        [RelatedRecordType("WEA")]
        [ColumnName("Society AV\r\nWork Identifier")]
        public string SocietyAVWorkIdentifier { get; set; }
        [RelatedRecordType("WEA")]
        public string Origin { get; set; }
        [RelatedRecordType("WEA")]
        [ColumnName("Cue\r\nSequence")]
        public string CueSequence { get; set; }
        [RelatedRecordType("WEA, WER")]
        public string Duration { get; set; }
        [RelatedRecordType("WEA")]
        [ColumnName("Product\r\nCatalogue Number")]
        public string ProductCatalogueNumber { get; set; }
        /// <summary>
        /// The fields from here to CommissionRate are WER values, either copied or converted in the
        /// WER constructor.
        /// </summary>
        [RelatedRecordType("WER")]
        [ColumnName("Recorded\r\nProduct Number")]
        public string RecordedProductNumber { get; set; }
        [RelatedRecordType("WER")]
        [ColumnName("Country Of Licensing\r\nTerritory Name")]
        public string CountryOfLicensingTerritoryName { get; set; }
        [RelatedRecordType("WER")]
        [ColumnName("Base Price\r\nType")]
        public string BasePriceType { get; set; }
        [RelatedRecordType("WER")]
        [ColumnName("Sale\r\nType")]
        public string SaleType { get; set; }
        /// <summary>
        /// Converted and formatted the same way as the other amounts.
        /// </summary>
        [RelatedRecordType("WER")]
        [ColumnName("Royalty\r\nBasis Price")]
        [IsSummableColumn(true)]
        public string RoyaltyBasisPrice { get; set; }
        [RelatedRecordType("WER")]
        [ColumnName("Track Country Of\r\nOrigin Territory Code")]
        public string TrackCountryOfOriginTerritoryName { get; set; }
        /// <summary>
        /// GetSharePercentage is called with no numerator or denominator here, so a value that
        /// isn't an integer shows as "0.00".
        /// </summary>
        [RelatedRecordType("WER")]
        [ColumnName("Track Share\r\nPercentage")]
        public string TrackSharePercentage { get; set; }
        [RelatedRecordType("WER")]
        [ColumnName("Commission\r\nRate")]
        public string CommissionRate { get; set; }
        [RelatedRecordType("WBI")]
        [ColumnName("Work Exploitation\r\nReference Identifier")]
        public string WorkExploitationReferenceIdentifier { get; set; }
        #endregion
        #region Ad Hoc Payment
        /// <summary>
        /// Resolved like SourceSociety: "000" gives "-", and other codes go through the "Society
        /// Code" table.
        /// </summary>
        [RelatedRecordType("AHP")]
        [ColumnName("Interested\r\nParty Society")]
        public string InterestedPartySociety { get; set; }
        [RelatedRecordType("AHP")]
        public string Comments { get; set; }
        #endregion
        /// <summary>
        /// Chosen in GetBaseValues from the SDN record, or from the MDR rights when the SDN
        /// category is "BOT".
        /// </summary>
        [RelatedRecordType("ICC, ADJ, WEP, WEA, WER, WBI, AHP")]
        [ColumnName("Right\r\nCategory")]
        public string RightCategory { get; set; }

        /// <summary>
        /// Keyed by IPI interested party number, with the full name as value. It is created in
        /// GetBaseValues and filled in GetMWNTransactionValues through Controller.AddToDictionary.
        /// </summary>
        public Dictionary<string, string> Authors { get; private set; }

        /// <summary>
        /// Keyed by TIS number, with the abbreviated territory name as value.
        /// </summary>
        public Dictionary<string, string> Territories { get; set; }
        /// <summary>
        /// Copied from the MWN notification in GetMWNTransactionValues.
        /// </summary>
        [RelatedRecordType("ICC, ADJ, WEP, WEA, WER, WBI")]
        [ColumnName("Society\r\nWork ID")]
        public string SocietyWorkIdentifier { get; set; }

        /// <summary>
        /// The MIP supplies the beneficiary number for GetBaseValues, the MDS selects which
        /// distribution status supplies the authors, and the MDTs supply the territories.
        /// </summary>
        public PaymentRecordDisplayItem(ICC_InterestedPartyCategorizedContingencyPayment icc, Transaction_MWN mwnTransaction, MIP_MusicalWorkInterestedParty mip, MDS_MusicalWorkDistributionStatus mds, IEnumerable<MDT_MusicalWorkDistributionStatusTerritory> mdts, SDN_SocietyDistributionNotification sdnRecord, IEnumerable<MDR_MusicalWorkDistributionStatusRight> mdrs)
        {
            GetBaseValues(icc, mip.InterestedPartyNumber, sdnRecord, mdrs);
            GetMWNTransactionValues(mwnTransaction, mdts, mds);
            ReferenceIdentifier = icc.ReferenceIdentifier;
            ExploitationSourceIdentifier = icc.ExploitationSourceIdentifier;
            // Resolves the source identifier into a display name through
            // Controller.GetExploitationSource.
            ExploitationSourceName = Controller.Instance.GetExploitationSource(icc.ExploitationSourceIdentifier).ExploitationSourceName;
            Currency = icc.Currency;
            // Each amount goes through ConvertStringToAmount with the record's line number and
            // sign field. It is then formatted "#,##0.00" in the current culture, so 1234.5 reads
            // "1,234.50" where the culture groups with commas and uses a decimal point.
            SourceSocietyContingencyAmount = Controller.Instance.ConvertStringToAmount(icc.SourceSocietyContingencyAmount, icc.LineNumber, icc.SourceSocietyContingencyAmountSign).ToString("#,##0.00");
            RemittedAmount = Controller.Instance.ConvertStringToAmount(icc.RemittingSocietyContingencyAmount, icc.LineNumber, icc.RemittingSocietyContingencyAmountSign).ToString("#,##0.00");
            ContingencyRate = icc.ContingencyRate;
            // The pattern lookup?.Name ?? code shows the table's name for the code, and falls back
            // to the raw code when the lookup returns null.
            DistributionCategory = CisacCodes.Instance.GetInformationByCode("Distribution Category", icc.DistributionCategory, Controller.Instance.Log)?.Name ?? icc.DistributionCategory;
            InterestedPartyNumber = icc.InterestedPartyNumber;
        }

        /// <summary>
        /// Adjustments set no exploitation source or distribution category, and their currency
        /// comes from AdjustmentCurrency rather than a currency field.
        /// </summary>
        public PaymentRecordDisplayItem(ADJ_Adjustment adj, Transaction_MWN mwnTransaction, MIP_MusicalWorkInterestedParty mip, MDS_MusicalWorkDistributionStatus mds, IEnumerable<MDT_MusicalWorkDistributionStatusTerritory> mdts, SDN_SocietyDistributionNotification sdnRecord, IEnumerable<MDR_MusicalWorkDistributionStatusRight> mdrs)
        {
            GetBaseValues(adj, mip.InterestedPartyNumber, sdnRecord, mdrs);
            GetMWNTransactionValues(mwnTransaction, mdts, mds);
            ReferenceIdentifier = adj.ReferenceIdentifier;
            OriginalReferenceIdentifier = adj.OriginalReferenceIdentifier;
            OriginalDistributionIdentifier = adj.OriginalDistributionIdentifier;
            OriginalInterestedPartyNumber = adj.OriginalInterestedPartyNumber;
            OriginalInterestedPartyName = (adj.OriginalInterestedPartyFirstName + " " + adj.OriginalInterestedPartyName).Trim();
            // Incorrect and correct shares use the same rule. The percentage field is used when it
            // parses as an integer; otherwise numerator over denominator is used.
            IncorrectSharePercentage = GetSharePercentage(adj.IncorrectSharePercentage, adj.IncorrectShareNumerator, adj.IncorrectShareDenominator);
            CorrectSharePercentage = GetSharePercentage(adj.CorrectSharePercentage, adj.CorrectShareNumerator, adj.CorrectShareDenominator);
            AdjustmentReason = CisacCodes.Instance.GetInformationByCode("Adjustment Reason", adj.AdjustmentReasonCode, Controller.Instance.Log)?.Name ?? adj.AdjustmentReasonCode;
            AdjustmentReasonCommentary = adj.AdjustmentReasonCommentary;
            AdjustmentReferenceNumber = adj.AdjustmentReferenceNumber;

            // The adjustment amount is converted with its own sign field and shown as the remitted
            // amount.
            RemittedAmount = Controller.Instance.ConvertStringToAmount(adj.AdjustmentAmount, adj.LineNumber, adj.AdjustmentAmountSign).ToString("#,##0.00");
            OriginalDistributionCategoryType = CisacCodes.Instance.GetInformationByCode("Distribution Category", adj.OriginalDistributionCategory, Controller.Instance.Log)?.Name ?? adj.OriginalDistributionCategory;
            OriginalContainerIdentifier = adj.OriginalContainerIdentifier;
            Currency = adj.AdjustmentCurrency;
        }

        /// <summary>
        /// Builds a performance row. The amounts use null as the sign, and the dates go through
        /// GetPeriod.
        /// </summary>
        public PaymentRecordDisplayItem(WEP_WorkExploitationWorkPerformance wep, Transaction_MWN mwnTransaction, MIP_MusicalWorkInterestedParty mip, MDS_MusicalWorkDistributionStatus mds, IEnumerable<MDT_MusicalWorkDistributionStatusTerritory> mdts, SDN_SocietyDistributionNotification sdnRecord, IEnumerable<MDR_MusicalWorkDistributionStatusRight> mdrs)
        {
            GetBaseValues(wep, mip.InterestedPartyNumber, sdnRecord, mdrs);
            GetMWNTransactionValues(mwnTransaction, mdts, mds);
            ReferenceIdentifier = wep.ReferenceIdentifier;
            ExploitationSourceIdentifier = wep.ExploitationSourceIdentifier;
            ExploitationSourceName = Controller.Instance.GetExploitationSource(wep.ExploitationSourceIdentifier).ExploitationSourceName;
            // A blank currency falls back to the controller's default currency.
            Currency = string.IsNullOrWhiteSpace(wep.Currency) ? Controller.Instance.DefaultCurrency : wep.Currency;
            DistributionCategory = CisacCodes.Instance.GetInformationByCode("Distribution Category", wep.DistributionCategory, Controller.Instance.Log)?.Name ?? wep.DistributionCategory;
            Quantity = TrimZeros(wep.Quantity);
            // The exploitation date and aggregation period type become one date or a date range.
            Period = GetPeriod(wep.ExploitationDate, wep.AggregationPeriodType);
            ExploitationTime = wep.ExploitationTime;
            ISRC = wep.ISRC;
            PerformingArtistName = (wep.PerformingArtistFirstName + " " + wep.PerformingArtistLastName).Trim();
            SurveyType = CisacCodes.Instance.GetInformationByCode("Survey Type", wep.SurveyType, Controller.Instance.Log)?.Name ?? wep.SurveyType;
            DayOfWeekCode = CisacCodes.Instance.GetInformationByCode("Day-of-Week Code", wep.DayOfWeekCode, Controller.Instance.Log)?.Name ?? wep.DayOfWeekCode;
            MinuteSecondPointValue = TrimZeros(wep.MinuteSecondPointValue);
            BonusLevelPerformanceIndicator = wep.BonusLevelPerformanceIndicator;
            NationalGroupingIdentifier = wep.NationalGroupingIdentifier;
            // Work exploitation records pass no separate sign field here, so null is given as the
            // sign.
            GrossRoyaltyAmount = Controller.Instance.ConvertStringToAmount(wep.GrossRoyaltyAmount, wep.LineNumber, null).ToString("#,##0.00");
            TaxRate = TrimZeros(wep.TaxRate);
            TaxAmount = Controller.Instance.ConvertStringToAmount(wep.TaxAmount, wep.LineNumber, null).ToString("#,##0.00");
            CommissionAmount = Controller.Instance.ConvertStringToAmount(wep.CommissionAmount, wep.LineNumber, null).ToString("#,##0.00");
            // SourceSociety.Equals is called directly on the record value, so this line needs a
            // non-null society code.
            SourceSociety = wep.SourceSociety.Equals("000") ? "-" : (CisacCodes.Instance.GetInformationByCode("Society Code", wep.SourceSociety, Controller.Instance.Log)?.Name ?? wep.SourceSociety);
            SourceSocietyTaxAmount = Controller.Instance.ConvertStringToAmount(wep.SourceSocietyTaxAmount, wep.LineNumber, null).ToString("#,##0.00");
            SourceSocietyCommissionAmount = Controller.Instance.ConvertStringToAmount(wep.SourceSocietyCommissionAmount, wep.LineNumber, null).ToString("#,##0.00");
            RemittedAmount = Controller.Instance.ConvertStringToAmount(wep.RemittedRoyaltyAmount, wep.LineNumber, null).ToString("#,##0.00");
            BasisOfRateCalculation = CisacCodes.Instance.GetInformationByCode("Basis of Rate Calculation", wep.BasisOfRateCalculation, Controller.Instance.Log)?.Name ?? wep.BasisOfRateCalculation;
        }

        /// <summary>
        /// Follows the WEP constructor's steps, minus ISRC, artist name, point value and bonus
        /// indicator, plus the audiovisual fields further down.
        /// </summary>
        public PaymentRecordDisplayItem(WEA_WorkExploitationAudiovisualProgramPerformance wea, Transaction_MWN mwnTransaction, MIP_MusicalWorkInterestedParty mip, MDS_MusicalWorkDistributionStatus mds, IEnumerable<MDT_MusicalWorkDistributionStatusTerritory> mdts, SDN_SocietyDistributionNotification sdnRecord, IEnumerable<MDR_MusicalWorkDistributionStatusRight> mdrs)
        {
            GetBaseValues(wea, mip.InterestedPartyNumber, sdnRecord, mdrs);
            GetMWNTransactionValues(mwnTransaction, mdts, mds);
            ReferenceIdentifier = wea.ReferenceIdentifier;
            ExploitationSourceIdentifier = wea.ExploitationSourceIdentifier;
            ExploitationSourceName = Controller.Instance.GetExploitationSource(wea.ExploitationSourceIdentifier).ExploitationSourceName;
            Currency = string.IsNullOrWhiteSpace(wea.Currency) ? Controller.Instance.DefaultCurrency : wea.Currency;
            DistributionCategory = CisacCodes.Instance.GetInformationByCode("Distribution Category", wea.DistributionCategory, Controller.Instance.Log)?.Name ?? wea.DistributionCategory;
            Quantity = TrimZeros(wea.Quantity);
            Period = GetPeriod(wea.ExploitationDate, wea.AggregationPeriodType);
            ExploitationTime = wea.ExploitationTime;
            SurveyType = CisacCodes.Instance.GetInformationByCode("Survey Type", wea.SurveyType, Controller.Instance.Log)?.Name ?? wea.SurveyType;
            DayOfWeekCode = CisacCodes.Instance.GetInformationByCode("Day-of-Week Code", wea.DayOfWeekCode, Controller.Instance.Log)?.Name ?? wea.DayOfWeekCode;
            NationalGroupingIdentifier = wea.NationalGroupingIdentifier;
            GrossRoyaltyAmount = Controller.Instance.ConvertStringToAmount(wea.GrossRoyaltyAmount, wea.LineNumber, null).ToString("#,##0.00");
            TaxRate = TrimZeros(wea.TaxRate);
            TaxAmount = Controller.Instance.ConvertStringToAmount(wea.TaxAmount, wea.LineNumber, null).ToString("#,##0.00");
            CommissionAmount = Controller.Instance.ConvertStringToAmount(wea.CommissionAmount, wea.LineNumber, null).ToString("#,##0.00");
            SourceSociety = wea.SourceSociety.Equals("000") ? "-" : (CisacCodes.Instance.GetInformationByCode("Society Code", wea.SourceSociety, Controller.Instance.Log)?.Name ?? wea.SourceSociety);
            SourceSocietyTaxAmount = Controller.Instance.ConvertStringToAmount(wea.SourceSocietyTaxAmount, wea.LineNumber, null).ToString("#,##0.00");
            SourceSocietyCommissionAmount = Controller.Instance.ConvertStringToAmount(wea.SourceSocietyCommissionAmount, wea.LineNumber, null).ToString("#,##0.00");
            RemittedAmount = Controller.Instance.ConvertStringToAmount(wea.RemittedRoyaltyAmount, wea.LineNumber, null).ToString("#,##0.00");
            SocietyAVWorkIdentifier = wea.SocietyAudiovisualWorkIdentifier;
            Origin = wea.Origin;
            // The cue sequence and duration are trimmed of leading zeros, so "0005" gives "5".
            CueSequence = TrimZeros(wea.CueSequence);
            Duration = TrimZeros(wea.Duration);
            ProductCatalogueNumber = wea.ProductCatalogueNumber;
            BasisOfRateCalculation = CisacCodes.Instance.GetInformationByCode("Basis of Rate Calculation", wea.BasisOfRateCalculation, Controller.Instance.Log)?.Name ?? wea.BasisOfRateCalculation;
        }

        /// <summary>
        /// Builds a sale or usage row. Its period comes from the sales start and end dates, not
        /// from GetPeriod.
        /// </summary>
        public PaymentRecordDisplayItem(WER_WorkExploitationRecordingUseSale wer, Transaction_MWN mwnTransaction, MIP_MusicalWorkInterestedParty mip, MDS_MusicalWorkDistributionStatus mds, IEnumerable<MDT_MusicalWorkDistributionStatusTerritory> mdts, SDN_SocietyDistributionNotification sdnRecord, IEnumerable<MDR_MusicalWorkDistributionStatusRight> mdrs)
        {
            GetBaseValues(wer, mip.InterestedPartyNumber, sdnRecord, mdrs);
            GetMWNTransactionValues(mwnTransaction, mdts, mds);
            ReferenceIdentifier = wer.ReferenceIdentifier;
            ExploitationSourceIdentifier = wer.ExploitationSourceIdentifier;
            ExploitationSourceName = Controller.Instance.GetExploitationSource(wer.ExploitationSourceIdentifier).ExploitationSourceName;
            Currency = string.IsNullOrWhiteSpace(wer.Currency) ? Controller.Instance.DefaultCurrency : wer.Currency;
            DistributionCategory = CisacCodes.Instance.GetInformationByCode("Distribution Category", wer.DistributionCategory, Controller.Instance.Log)?.Name ?? wer.DistributionCategory;
            Quantity = TrimZeros(wer.Quantity);
            // The start date is converted by CisacCodes.ConvertStringToDate and written as
            // dd.MM.yyyy. A date that doesn't convert yields null here.
            Period = CisacCodes.Instance.ConvertStringToDate(wer.SalesPeriodStart)?.ToString("dd.MM.yyyy");
            // The raw start and end strings are compared. When they differ, the end date is
            // appended after " - ", so a 1 January 2020 start and a 31 March 2020 end give
            // "01.01.2020 - 31.03.2020". A null start contributes empty text to the concatenation.
            if (!wer.SalesPeriodStart.Equals(wer.SalesPeriodEnd))
                Period += " - " + CisacCodes.Instance.ConvertStringToDate(wer.SalesPeriodEnd)?.ToString("dd.MM.yyyy");
            NationalGroupingIdentifier = wer.NationalGroupingIdentifier;
            GrossRoyaltyAmount = Controller.Instance.ConvertStringToAmount(wer.GrossRoyaltyAmount, wer.LineNumber, null).ToString("#,##0.00");
            TaxRate = TrimZeros(wer.TaxRate);
            TaxAmount = Controller.Instance.ConvertStringToAmount(wer.TaxAmount, wer.LineNumber, null).ToString("#,##0.00");
            CommissionAmount = Controller.Instance.ConvertStringToAmount(wer.CommissionAmount, wer.LineNumber, null).ToString("#,##0.00");
            SourceSociety = wer.SourceSociety.Equals("000") ? "-" : (CisacCodes.Instance.GetInformationByCode("Society Code", wer.SourceSociety, Controller.Instance.Log)?.Name ?? wer.SourceSociety);
            SourceSocietyTaxAmount = Controller.Instance.ConvertStringToAmount(wer.SourceSocietyTaxAmount, wer.LineNumber, null).ToString("#,##0.00");
            SourceSocietyCommissionAmount = Controller.Instance.ConvertStringToAmount(wer.SourceSocietyCommissionAmount, wer.LineNumber, null).ToString("#,##0.00");
            RemittedAmount = Controller.Instance.ConvertStringToAmount(wer.RemittedRoyaltyAmount, wer.LineNumber, null).ToString("#,##0.00");
            Duration = TrimZeros(wer.Duration);
            RecordedProductNumber = wer.RecordedProductNumber;
            // Abbreviated territory names from the record are shown directly, with no table
            // lookup.
            CountryOfLicensingTerritoryName = wer.CountryOfLicencingAbbreviatedName;
            // The price type and sale type codes are resolved in the "Price Type" and "Sale Type"
            // tables, falling back to the raw codes.
            BasePriceType = CisacCodes.Instance.GetInformationByCode("Price Type", wer.BasePriceType, Controller.Instance.Log)?.Name ?? wer.BasePriceType;
            SaleType = CisacCodes.Instance.GetInformationByCode("Sale Type", wer.SaleType, Controller.Instance.Log)?.Name ?? wer.SaleType;
            RoyaltyBasisPrice = Controller.Instance.ConvertStringToAmount(wer.RoyaltyBasePrice, wer.LineNumber, null).ToString("#,##0.00");
            TrackCountryOfOriginTerritoryName = wer.TrackCountryOfOriginAbbreviatedName;
            TrackSharePercentage = GetSharePercentage(wer.TrackSharePercentage, null, null);
            CommissionRate = GetSharePercentage(wer.CommissionRate, null, null);
        }

        /// <summary>
        /// Bonus rows set no exploitation source, distribution category, quantity or period, so
        /// those columns keep their defaults.
        /// </summary>
        public PaymentRecordDisplayItem(WBI_WorkExploitationPerformanceBonusIndication wbi, Transaction_MWN mwnTransaction, MIP_MusicalWorkInterestedParty mip, MDS_MusicalWorkDistributionStatus mds, IEnumerable<MDT_MusicalWorkDistributionStatusTerritory> mdts, SDN_SocietyDistributionNotification sdnRecord, IEnumerable<MDR_MusicalWorkDistributionStatusRight> mdrs)
        {
            GetBaseValues(wbi, mip.InterestedPartyNumber, sdnRecord, mdrs);
            GetMWNTransactionValues(mwnTransaction, mdts, mds);
            ReferenceIdentifier = wbi.ReferenceIdentifier;
            Currency = string.IsNullOrWhiteSpace(wbi.Currency) ? Controller.Instance.DefaultCurrency : wbi.Currency;
            BonusLevelPerformanceIndicator = wbi.BonusLevelPerformanceIndicator;
            NationalGroupingIdentifier = wbi.NationalGroupingIdentifier;
            GrossRoyaltyAmount = Controller.Instance.ConvertStringToAmount(wbi.GrossRoyaltyAmount, wbi.LineNumber, null).ToString("#,##0.00");
            TaxRate = TrimZeros(wbi.TaxRate);
            TaxAmount = Controller.Instance.ConvertStringToAmount(wbi.TaxAmount, wbi.LineNumber, null).ToString("#,##0.00");
            CommissionAmount = Controller.Instance.ConvertStringToAmount(wbi.CommissionAmount, wbi.LineNumber, null).ToString("#,##0.00");
            SourceSociety = wbi.SourceSociety.Equals("000") ? "-" : (CisacCodes.Instance.GetInformationByCode("Society Code", wbi.SourceSociety, Controller.Instance.Log)?.Name ?? wbi.SourceSociety);
            SourceSocietyTaxAmount = Controller.Instance.ConvertStringToAmount(wbi.SourceSocietyTaxAmount, wbi.LineNumber, null).ToString("#,##0.00");
            SourceSocietyCommissionAmount = Controller.Instance.ConvertStringToAmount(wbi.SourceSocietyCommissionAmount, wbi.LineNumber, null).ToString("#,##0.00");
            RemittedAmount = Controller.Instance.ConvertStringToAmount(wbi.RemittedRoyaltyAmount, wbi.LineNumber, null).ToString("#,##0.00");
            WorkExploitationReferenceIdentifier = wbi.WorkExploitationReferenceIdentifier;
        }

        /// <summary>
        /// Ad hoc payments are not tied to a work, and no MWN, MIP or MDR is given. The beneficiary
        /// number therefore comes from the AHP itself, Authors and Territories stay empty, and a
        /// "BOT" right category resolves to "[null]".
        /// </summary>
        public PaymentRecordDisplayItem(AHP_AdHocPayment ahp, SDN_SocietyDistributionNotification sdnRecord)
        {
            GetBaseValues(ahp, ahp.InterestedPartyNumber, sdnRecord, null);
            TaxRate = TrimZeros(ahp.TaxRate);
            TaxAmount = Controller.Instance.ConvertStringToAmount(ahp.TaxAmount, ahp.LineNumber, null).ToString("#,##0.00");
            CommissionAmount = Controller.Instance.ConvertStringToAmount(ahp.CommissionAmount, ahp.LineNumber, null).ToString("#,##0.00");
            RemittedAmount = Controller.Instance.ConvertStringToAmount(ahp.RemittedRoyaltyAmount, ahp.LineNumber, null).ToString("#,##0.00");
            InterestedPartySociety = ahp.InterestedPartySociety.Equals("000") ? "-" : (CisacCodes.Instance.GetInformationByCode("Society Code", ahp.InterestedPartySociety, Controller.Instance.Log)?.Name ?? ahp.InterestedPartySociety);
            // The payment amount is converted with the payment sign and shown as the gross royalty
            // amount.
            GrossRoyaltyAmount = Controller.Instance.ConvertStringToAmount(ahp.PaymentAmount, ahp.LineNumber, ahp.PaymentSign).ToString("#,##0.00");
            // AHP rows show "[na]" rather than the empty default period.
            Period = "[na]";
        }

        /// <summary>
        /// Fills the fields that every record type shares. It must run before
        /// GetMWNTransactionValues, which adds to the dictionaries created here.
        /// </summary>
        private void GetBaseValues(CisacLib.EDI.Records.TransactionRecordBase record, string ipBeneficiary, SDN_SocietyDistributionNotification sdnRecord, IEnumerable<MDR_MusicalWorkDistributionStatusRight> mdrs)
        {
            RecordType = record.RecordType;

            TransactionSequence = TrimZeros(record.TransactionNumber);
            RecordSequence = TrimZeros(record.RecordNumber);
            // Fresh dictionaries are created for each row. Without them, reading TerritoryDisplay
            // or AuthorsDisplay would throw a NullReferenceException.
            Territories = new Dictionary<string, string>();
            Authors = new Dictionary<string, string>();
            InterestedPartyNumber = TrimZeros(ipBeneficiary);
            // The ?. operators on the next line cope with a beneficiary number that has no IPI
            // record.
            IPI_InterestedPartyInformation ipInfo = Controller.Instance.GetIPIfromId(ipBeneficiary);
            Beneficiary = (ipInfo?.IpFirstName + " " + ipInfo?.IpName).Trim();
            // A HashSet holds each MDR right category once, so three MDRs carrying two distinct
            // categories give two entries.
            HashSet<string> rightCategories = new HashSet<string>();
            // A row with no SDN record shows "[null]".
            if (sdnRecord == null)
                RightCategory = "[null]";
            else
            {
                // Any category other than "BOT" is used as it stands. For "BOT", the categories
                // come from the MDRs, and when no MDRs are given the row shows "[null]".
                if (!sdnRecord.TypeOfRightCategory.Equals("BOT"))
                    RightCategory = sdnRecord.TypeOfRightCategory;
                else if (mdrs != null)
                {
                    foreach (var mdr in mdrs)
                        rightCategories.Add(mdr.TypeOfRightCategory);

                    RightCategory = rightCategories.ToDisplay(",");
                }

                else
                    RightCategory = "[null]";
            }
        }

        /// <summary>
        /// Copies the work title and identifier, adds every MDT territory, and collects author
        /// names from the matching distribution status.
        /// </summary>
        private void GetMWNTransactionValues(Transaction_MWN mwnTransaction, IEnumerable<MDT_MusicalWorkDistributionStatusTerritory> mdts, MDS_MusicalWorkDistributionStatus mds)
        {
            WorkTitle = mwnTransaction.MWN_MusicalWorkNotification.OriginalWorkTitle;
            SocietyWorkIdentifier = mwnTransaction.MWN_MusicalWorkNotification.SocietyWorkIdentifier;
            // Every MDT is added through AddToDictionary, keyed by TIS number, with "Territories"
            // passed as the label.
            foreach (var mdt in mdts)
                Controller.Instance.AddToDictionary(Territories, mdt.InterestTerritoryTISNumber, mdt.InterestTerritoryTISAbbreviatedName, "Territories");
            // Only the distribution status whose MDS equals the one passed in contributes authors.
            // An interested party counts as an author when its role code has an entry in the
            // "Writer designation" table and is not "PA". That lookup writes to a new Log instance
            // rather than Controller.Instance.Log.
            foreach (var distributionStatus in mwnTransaction.MusicalWorkDistributionStati)
                if (distributionStatus.MDS_MusicalWorkDistributionStatus.Equals(mds))
                    foreach (var interestedParty in distributionStatus.MusicalWorkInterestedParties)
                        if (CisacCodes.Instance.GetInformationByCode("Writer designation", interestedParty.MIP_MusicalWorkInterestedParty.IPRole, new DevFsFunctions.Logging.Log()) != null)
                            if (!interestedParty.MIP_MusicalWorkInterestedParty.IPRole.Equals("PA"))
                            {
                                // An author IP with no IPI record is left out.
                                IPI_InterestedPartyInformation ipInfo = Controller.Instance.GetIPIfromId(interestedParty.MIP_MusicalWorkInterestedParty.InterestedPartyNumber);
                                if (ipInfo != null)
                                    Controller.Instance.AddToDictionary(Authors, ipInfo.InterestedPartyNumber, ipInfo.FullName, "Interested Party");
                            }

        }

        /// <summary>
        /// Parses the exploitation date and asks Controller.GetEndDate for the end of the
        /// aggregation period. A missing or equal end gives one date, otherwise a range. A date
        /// that doesn't parse is returned unchanged.
        /// </summary>
        private string GetPeriod(string exploitationDate, string aggregationPeriodType)
        {
            DateTime? parsed = CisacEDIParserManager.ParseDateString(exploitationDate);
            if (parsed != null)
            {
                var end = Controller.Instance.GetEndDate(parsed, aggregationPeriodType);
                // A start of 1 March 2021 with an end of 31 March 2021 gives "01.03.2021 -
                // 31.03.2021". An end equal to the start gives "01.03.2021".
                if ((end == null) || end.Equals(parsed))
                    return parsed.Value.ToString("dd.MM.yyyy");
                else
                    return parsed.Value.ToString("dd.MM.yyyy") + " - " + end.Value.ToString("dd.MM.yyyy");
            }
            else
                return exploitationDate;
        }

        /// <summary>
        /// An integer percentage field wins and is divided by Controller.DecimalPlacesDivisor.
        /// Otherwise numerator over denominator is used, so "1" and "2" give 0.5, shown as "0.50".
        /// When neither path parses, the result is "0.00". Output is formatted "#,##0.00" in the
        /// current culture.
        /// </summary>
        private string GetSharePercentage(string sharePercentage, string shareNumerator, string shareDenominator)
        {
            double sharePercent = 0;
            if (int.TryParse(sharePercentage, out int sharePercentageInt))
                sharePercent = Convert.ToDouble(sharePercentageInt) / Controller.Instance.DecimalPlacesDivisor;
            else
            {
                if (int.TryParse(shareNumerator, out int num) && int.TryParse(shareDenominator, out int den))
                    sharePercent = Convert.ToDouble(num) / Convert.ToDouble(den);
            }

            return sharePercent.ToString("#,##0.00");
        }

        /// <summary>
        /// Blank or null input gives "". Otherwise only leading zeros are removed, so "00120"
        /// becomes "120", and an all-zero string such as "000" becomes "0" rather than empty.
        /// </summary>
        private string TrimZeros(string source)
        {
            if (string.IsNullOrWhiteSpace(source))
                return "";
            else
            {
                string value = source.TrimStart("0".ToCharArray());
                if (value.Length > 0)
                    return value;
                else
                    return "0";
            }
        }
    }
}
