using CisacLib.EDI;
using CrdParser.Model;
using CrdParser.Model.Hierarchy;
using CrdParser.Model.Records;
using CrdParser.Model.TransactionHeaderRecord;
using DevFsFunctions.Events;
using DevFsFunctions.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace CrdParserPlugin
{
    /// <summary>
    /// The one state behind every plug-in instance: it loads the selected files and answers the
    /// views' questions about them. Its methods that the views call on loaded data use no WPF
    /// type; the UI is kept in a static field and created on first use.
    /// </summary>
    public class Controller
    {
        private static CrdImportUI _crdImportUI;

        private List<CisacEDIParserResult> _results = new List<CisacEDIParserResult>();
        private Dictionary<string, IPI_InterestedPartyInformation> _parties = new Dictionary<string, IPI_InterestedPartyInformation>();
        private Dictionary<string, ESI_ExploitationSourceInformation> _sources = new Dictionary<string, ESI_ExploitationSourceInformation>();
        private Configuration _configuration;

        private Controller()
        {
            Log = new Log();
        }

        public static Controller Instance { get; } = new Controller();

        public CrdImportUI CrdImportUI => _crdImportUI ??= new CrdImportUI();

        public bool NoMboTransformation { get; set; }

        public bool Async { get; set; }

        public Log Log { get; private set; }

        private Configuration Configuration => _configuration ??= Configuration.LoadConfiguration(Log, LogMsgType.Configuration);

        /// <summary>
        /// Called when the UI is loaded: reads the configuration and listens for selected files.
        /// </summary>
        public void Start()
        {
            _configuration = Configuration.LoadConfiguration(Log, LogMsgType.Configuration);
            CrdImportUI.FilesSelected -= FilesSelectedHandler;
            CrdImportUI.FilesSelected += FilesSelectedHandler;
        }

        public void End()
        {
            _configuration?.SaveConfiguration(Log, LogMsgType.Configuration);
        }

        private void FilesSelectedHandler(object sender, EventArgs<IEnumerable<string>> e)
        {
            var fileNames = e.theArgument.ToList();
            if (!Async)
            {
                LoadFiles(fileNames);
                DisplayResults();
                return;
            }

            var worker = new BackgroundWorker { WorkerReportsProgress = true };
            worker.DoWork += (s, args) => LoadFiles(fileNames, (percent, message) => worker.ReportProgress(percent, message));
            worker.ProgressChanged += (s, args) => CrdImportUI.ShowProgress((string)args.UserState, args.ProgressPercentage);
            worker.RunWorkerCompleted += (s, args) =>
            {
                if (args.Error != null)
                    ShowFeedbackWindow("Error loading files: " + args.Error.GetBaseException().Message, args.Error.StackTrace);
                DisplayResults();
            };
            CrdImportUI.ShowProgress("Reading files", 0);
            worker.RunWorkerAsync();
        }

        private void DisplayResults()
        {
            CrdImportUI.HideProgress();
            CrdImportUI.Init(_results, Log);
            CrdImportUI.DisplayCrdData();
        }

        /// <summary>
        /// Reads and validates the files; they replace the files loaded before.
        /// </summary>
        public List<CisacEDIParserResult> LoadFiles(IEnumerable<string> fileNames, Action<int, string> progress = null)
        {
            var parserManager = new CisacEDIParserManager(typeof(CrdValidationManager).Assembly);
            var validationManager = new CrdValidationManager(Log);
            var files = fileNames.ToList();
            var results = new List<CisacEDIParserResult>();
            for (int i = 0; i < files.Count; i++)
            {
                progress?.Invoke(i * 100 / files.Count, "Reading " + files[i]);
                results.Add(parserManager.Parse(files[i], validationManager));
            }
            _results = results;
            _parties = new Dictionary<string, IPI_InterestedPartyInformation>();
            _sources = new Dictionary<string, ESI_ExploitationSourceInformation>();
            foreach (var sdn in SdnTransactions)
            {
                foreach (var party in sdn.InterestedPartyInformations)
                    _parties.TryAdd(party.InterestedPartyNumber, party);
                foreach (var source in sdn.ExploitationSourceInformations)
                    _sources.TryAdd(source.ExploitationSourceIdentifier, source);
            }
            return results;
        }

        /// <summary>
        /// Stand-in for the host program's feedback service: a plain message box.
        /// </summary>
        public void ShowFeedbackWindow(string message = "", string details = "")
        {
            MessageBox.Show(string.IsNullOrEmpty(details) ? message : message + Environment.NewLine + Environment.NewLine + details, "Feedback");
        }

        #region Loaded data

        /// <summary>
        /// The SDN transaction of a file, or null when it has none.
        /// </summary>
        internal static Transaction_SDN SdnTransaction(CisacEDIParserResult result) => Transactions<Transaction_SDN>(result, "SDN").FirstOrDefault();

        private IEnumerable<Transaction_SDN> SdnTransactions => _results.Select(SdnTransaction).Where(t => t != null);

        /// <summary>
        /// The transactions of the groups of this transaction type in a file.
        /// </summary>
        private static IEnumerable<T> Transactions<T>(CisacEDIParserResult result, string transactionType) =>
            (result.Hierarchy?.Groups.Where(g => g.TransactionType.Equals(transactionType)).SelectMany(g => g.Transactions) ?? Enumerable.Empty<CisacLib.EDI.Hierarchy.TransactionBase>())
                    .OfType<T>();

        /// <summary>
        /// The transactions of the groups of this transaction type in all loaded files.
        /// </summary>
        private IEnumerable<T> Transactions<T>(string transactionType) => _results.SelectMany(r => Transactions<T>(r, transactionType));

        /// <summary>
        /// The SDN record of the first loaded file; its decimal places and currency apply to every
        /// amount shown.
        /// </summary>
        private SDN_SocietyDistributionNotification Sdn => SdnTransactions.FirstOrDefault()?.SDN_SocietyDistributionNotification;

        public string DefaultCurrency => Sdn?.RemittanceCurrency ?? string.Empty;

        /// <summary>
        /// 10 to the power of the SDN's percentage decimal places, e.g. 100 for "2".
        /// </summary>
        public double DecimalPlacesDivisor => Math.Pow(10, int.TryParse(Sdn?.PercentageDecimalPlaces, out int places) ? places : 0);

        /// <summary>
        /// An amount with the SDN's implied decimals, e.g. "000000012345" with 2 decimal places
        /// gives 123.45; the sign "-" makes it negative. A text that is no number is logged and
        /// gives 0.
        /// </summary>
        public decimal ConvertStringToAmount(string amount, int lineNumber, string sign)
        {
            return ConvertStringToAmount(amount, null, lineNumber, sign);
        }

        /// <summary>
        /// As ConvertStringToAmount(amount, lineNumber, sign); the currency names the amount in the
        /// log.
        /// </summary>
        public decimal ConvertStringToAmount(string amount, string currency, int lineNumber, string sign = null)
        {
            if (!decimal.TryParse(amount, NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out decimal value))
            {
                Log.Add("Line " + lineNumber + ": the amount [" + amount + "]" + (string.IsNullOrWhiteSpace(currency) ? "" : " " + currency) + " is not a number.", EnumLogLevel.Error, LogMsgType.DataError);
                return 0;
            }
            int places = int.TryParse(Sdn?.AmountDecimalPlaces, out int p) ? p : 0;
            value /= (decimal)Math.Pow(10, places);
            return "-".Equals(sign) ? -value : value;
        }

        /// <summary>
        /// The IPI record of this interested party number in the loaded files, or null.
        /// </summary>
        public IPI_InterestedPartyInformation GetIPIfromId(string interestedPartyNumber)
        {
            return _parties.TryGetValue(interestedPartyNumber ?? string.Empty, out var party) ? party : null;
        }

        /// <summary>
        /// The ESI record of this exploitation source in the loaded files. An unknown source is
        /// logged and gives an empty ESI record.
        /// </summary>
        public ESI_ExploitationSourceInformation GetExploitationSource(string exploitationSourceIdentifier)
        {
            if (!_sources.TryGetValue(exploitationSourceIdentifier ?? string.Empty, out var result))
            {
                Log.Add("Exploitation source [" + exploitationSourceIdentifier + "] has no ESI record.", EnumLogLevel.Warning, LogMsgType.DataInconsistency);
                result = new ESI_ExploitationSourceInformation();
            }
            return result;
        }

        /// <summary>
        /// The end of one aggregation period from start: I and D give the start itself, W a week,
        /// M a month, Q three months, H six months, Y a year later; null for an unknown period or
        /// no start.
        /// </summary>
        public DateTime? GetEndDate(DateTime? start, string aggregationPeriodType)
        {
            if (start == null)
                return null;
            switch (aggregationPeriodType)
            {
                case "I":
                case "D":
                    return start;
                case "W":
                    return start.Value.AddDays(7);
                case "M":
                    return start.Value.AddMonths(1);
                case "Q":
                    return start.Value.AddMonths(3);
                case "H":
                    return start.Value.AddMonths(6);
                case "Y":
                    return start.Value.AddYears(1);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Adds key and value; a blank key is skipped, and a key already there with another value
        /// is logged and keeps its first value.
        /// </summary>
        public void AddToDictionary(Dictionary<string, string> dictionary, string key, string value, string label)
        {
            if (string.IsNullOrWhiteSpace(key))
                return;
            if (dictionary.TryGetValue(key, out string existing))
            {
                if (!Equals(existing, value))
                    Log.Add(label + " [" + key + "] has two values: [" + existing + "] and [" + value + "].", EnumLogLevel.Warning, LogMsgType.DataInconsistency);
                return;
            }
            dictionary.Add(key, value);
        }

        public void AddToDictionary(Dictionary<string, string> dictionary, Dictionary<string, string> source, string label)
        {
            foreach (var item in source)
                AddToDictionary(dictionary, item.Key, item.Value, label);
        }

        /// <summary>
        /// True when the party receives money in the loaded files: an MIP of it carries payment
        /// records, or an AHP pays it.
        /// </summary>
        public bool HasMoneyRecords(string interestedPartyNumber)
        {
            bool paidByWork = Transactions<Transaction_MWN>("MWN").SelectMany(t => t.MusicalWorkDistributionStati).SelectMany(s => s.MusicalWorkInterestedParties)
                .Any(ip => ip.MIP_MusicalWorkInterestedParty.InterestedPartyNumber.Equals(interestedPartyNumber)
                           && (ip.WorkExploitationWorkPerformances.Any() || ip.WorkExploitationAudiovisualProgramPerformances.Any() || ip.WorkExploitationRecordingUseSales.Any()
                               || ip.WorkExploitationPerformanceBonusIndications.Any() || ip.InterestedPartyCategorizedContingencyPayments.Any() || ip.Adjustments.Any()));
            return paidByWork || Transactions<Transaction_AHP>("AHP").Any(t => t.AHP_AdHocPayment.InterestedPartyNumber.Equals(interestedPartyNumber));
        }

        /// <summary>
        /// The property names of the payment columns the user has hidden.
        /// </summary>
        public IEnumerable<string> FilteredColumns => Configuration.FilteredColumns;

        public void UpdateColumnFilter(HashSet<string> filteredColumns)
        {
            Configuration.FilteredColumns = new HashSet<string>(filteredColumns);
            Configuration.SaveConfiguration(Log, LogMsgType.Configuration);
        }

        /// <summary>
        /// The MWN transactions of this work in the loaded files, each with its file's SDN
        /// transaction (null when the file has none).
        /// </summary>
        public List<KeyValuePair<Transaction_MWN, Transaction_SDN>> GetWorkTransactions(string societyWorkIdentifier)
        {
            var result = new List<KeyValuePair<Transaction_MWN, Transaction_SDN>>();
            foreach (var parserResult in _results)
            {
                var sdn = SdnTransaction(parserResult);
                foreach (var work in Transactions<Transaction_MWN>(parserResult, "MWN"))
                    if (work.MWN_MusicalWorkNotification.SocietyWorkIdentifier.Equals(societyWorkIdentifier))
                        result.Add(new KeyValuePair<Transaction_MWN, Transaction_SDN>(work, sdn));
            }
            return result;
        }

        /// <summary>
        /// The right of a distribution status: the SDN's right category, or, when that is BOT or
        /// missing, the first PER or MEC among the MDR records.
        /// </summary>
        public string TypeOfRight(IEnumerable<MDR_MusicalWorkDistributionStatusRight> mdrs, Transaction_SDN sdn)
        {
            string sdnRight = sdn?.SDN_SocietyDistributionNotification.TypeOfRightCategory;
            if (!string.IsNullOrEmpty(sdnRight) && !sdnRight.Equals("BOT"))
                return sdnRight;
            return mdrs.Select(m => m.TypeOfRightCategory).FirstOrDefault(r => r.Equals("PER") || r.Equals("MEC")) ?? sdnRight;
        }

        /// <summary>
        /// A share as "0.00" percent: the percentage field divided by DecimalPlacesDivisor, or, when
        /// that is zero or no number, numerator over denominator; empty when neither gives a value.
        /// </summary>
        public string Percentage(string shareNumerator, string shareDenominator, string sharePercentage)
        {
            if (int.TryParse(sharePercentage, out int percentage) && percentage != 0)
                return (percentage / DecimalPlacesDivisor).ToString("0.00");
            if (int.TryParse(shareNumerator, out int numerator) && int.TryParse(shareDenominator, out int denominator) && denominator != 0)
                return (100.0 * numerator / denominator).ToString("0.00");
            return string.Empty;
        }

        #endregion
    }
}
