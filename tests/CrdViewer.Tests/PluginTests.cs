/*
 * Drives the plug-in side through the process-wide Controller. The tests cover loading the sample,
 * building display rows for payment records, writing the ALV import sheet as CSV, saving and
 * reloading the configuration, and the controller's logging of bad amounts and duplicate keys.
 * Because Controller.Instance and the code tables are shared, parallel test runs are switched off
 * for the assembly. Each test calls LoadSample itself rather than relying on another test's state.
 */
using CisacLib.EDI;
using CrdParser.Model.Hierarchy;
using CrdParser.Model.TransactionHeaderRecord;
using CrdParserPlugin;
using CrdParserPlugin.Functions.ALV;
using CrdParserPlugin.Model;
using DevFsFunctions.CSV;
using DevFsFunctions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

// The controller, the rule table and the code tables are process-wide singletons.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CrdViewer.Tests
{
    public class PluginTests
    {
        private static readonly string SampleFile = Path.Combine(AppContext.BaseDirectory, "Data", "sample.022");

        private static List<CisacEDIParserResult> LoadSample()
        {
            // CurrentCulture belongs to the running thread, so it is set before every load instead
            // of once; formatting in these tests then does not follow the machine's settings.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // Gives one result per file passed; the sample yields a single one.
            return Controller.Instance.LoadFiles(new[] { SampleFile });
        }

        [Fact]
        public void SelectedFilesAreReadAndValidated()
        {
            var result = Assert.Single(LoadSample());

            Assert.Equal(5, result.Hierarchy.Groups.Count);
            // The model tests show one transaction each in SDN, AHP and SIN and two in MWN, which
            // makes five; a total of 6 leaves one for the RGT group.
            Assert.Equal(6, result.Hierarchy.TotalTransactionCount);
            // Info entries are allowed; only errors and warnings have to be zero.
            Assert.Equal(0, result.Log.CountByType(EnumLogLevel.Error) + result.Log.CountByType(EnumLogLevel.Warning));
            Assert.Equal("CHF", Controller.Instance.DefaultCurrency);
        }

        [Fact]
        public void PaymentRowsCarryAmountSignPeriodPartiesAndRight()
        {
            var groups = LoadSample()[0].Hierarchy.Groups;
            var sdn = ((Transaction_SDN)groups[0].Transactions[0]).SDN_SocietyDistributionNotification;
            var works = groups[1].Transactions.Cast<Transaction_MWN>().ToList();
            var status = works[0].MusicalWorkDistributionStati[0];
            var composer = status.MusicalWorkInterestedParties[0];
            var author = status.MusicalWorkInterestedParties[1];
            // Passing the record as object to Activator.CreateInstance picks the constructor from
            // the record's run-time type among the overloads. The arguments must keep the
            // constructor's order: record, work, MIP, MDS, territories, SDN record, rights.
            PaymentRecordDisplayItem Row<T>(T record, MusicalWorkInterestedParty party, MusicalWorkDistributionStatus distribution, Transaction_MWN work, SDN_SocietyDistributionNotification sdnRecord)
            {
                object[] args = { record, work, party.MIP_MusicalWorkInterestedParty, distribution.MDS_MusicalWorkDistributionStatus,
                                  distribution.MusicalWorkDistributionStatusTerritories, sdnRecord, distribution.MusicalWorkDistributionStatusRights };
                return (PaymentRecordDisplayItem)Activator.CreateInstance(typeof(PaymentRecordDisplayItem), args);
            }

            var wep = Row(composer.WorkExploitationWorkPerformances[0], composer, status, works[0], sdn);
            // 111.10 is the composer's WEP RemittedRoyaltyAmount 000000011110 from the model
            // tests, read with two implied decimals: 11110 / 100.
            Assert.Equal(("WEP", "111.10", "CHF", "15.01.2024"), (wep.RecordType, wep.RemittedAmount, wep.Currency, wep.Period));
            // The authors are both writers of the distribution status joined by a comma. The right
            // is the SDN record's category PER.
            Assert.Equal(("HANS MUSTER", "HANS MUSTER,ANNA BEISPIEL", "PER"), (wep.Beneficiary, wep.AuthorsDisplay, wep.RightCategory));
            Assert.Equal(("RADIO SRF 1", "SWITZERLAND"), (wep.ExploitationSourceName, wep.TerritoryDisplay));
            // A row for a span shows start and end date joined by " - ", while a WEP row shows one
            // date.
            Assert.Equal("20.01.2024 - 20.02.2024", Row(composer.WorkExploitationAudiovisualProgramPerformances[0], composer, status, works[0], sdn).Period);
            Assert.Equal("01.01.2024 - 31.03.2024", Row(composer.WorkExploitationRecordingUseSales[0], composer, status, works[0], sdn).Period);
            var icc = Row(author.InterestedPartyCategorizedContingencyPayments[0], author, status, works[0], sdn);
            // Rows without a date have an empty period, which the filter lists split.
            Assert.Equal(("ANNA BEISPIEL", "2.50", ""), (icc.Beneficiary, icc.RemittedAmount, icc.Period));

            var status2 = works[1].MusicalWorkDistributionStati[0];
            var adj = Row(status2.MusicalWorkInterestedParties[0].Adjustments[0], status2.MusicalWorkInterestedParties[0], status2, works[1], sdn);
            // The adjustment amount 000000001000 from the model tests shows as 10.00 with a minus
            // sign. Both share percentages come out with two decimals.
            Assert.Equal(("-10.00", "25.00", "50.00"), (adj.RemittedAmount, adj.IncorrectSharePercentage, adj.CorrectSharePercentage));

            // An ad hoc payment has no work or party, so it uses the two-argument constructor, and
            // its period shows [na].
            var ahp = new PaymentRecordDisplayItem(((Transaction_AHP)groups[2].Transactions[0]).AHP_AdHocPayment, sdn);
            Assert.Equal(("MUSIKVERLAG ALPEN AG", "500.00", "450.00", "[na]"), (ahp.Beneficiary, ahp.GrossRoyaltyAmount, ahp.RemittedAmount, ahp.Period));

            // A distribution of both rights takes each row's right from the work's MDR records.
            var both = new SDN_SocietyDistributionNotification { TypeOfRightCategory = "BOT" };
            Assert.Equal("PER", Row(composer.WorkExploitationWorkPerformances[0], composer, status, works[0], both).RightCategory);
            // With BOT and no MDR records to consult, an ad hoc row's right shows [null].
            Assert.Equal("[null]", new PaymentRecordDisplayItem(((Transaction_AHP)groups[2].Transactions[0]).AHP_AdHocPayment, both).RightCategory);

            // A writer whose IP number has no IPI record is left out of the authors.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".022");
            // Changes the IP number 00087654321 on the line starting MIP0000000000000009 to one
            // with no IPI record, then reloads the copy through the controller. The first party's
            // row then lists only its own name as author.
            File.WriteAllLines(file, File.ReadAllLines(SampleFile).Select(l => l.StartsWith("MIP0000000000000009") ? l.Replace("00087654321", "00099999999") : l));
            var work = (Transaction_MWN)Controller.Instance.LoadFiles(new[] { file })[0].Hierarchy.Groups[1].Transactions[0];
            var writers = work.MusicalWorkDistributionStati[0];
            Assert.Equal("HANS MUSTER", Row(writers.MusicalWorkInterestedParties[0].WorkExploitationWorkPerformances[0], writers.MusicalWorkInterestedParties[0], writers, work, sdn).AuthorsDisplay);
        }

        [Fact]
        public void AlvImportSheetHoldsOneRowPerPayment()
        {
            var results = LoadSample();
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");

            var items = new ExportALVImportSheet(results[0].Hierarchy.Header.SenderID).Do(results);
            CsvParser.Write(items, file, ";", true, Encoding.UTF8, new Log());

            var lines = File.ReadAllLines(file);
            // One header line and ten payment rows.
            Assert.Equal(11, lines.Length);
            Assert.Equal("ASSIGNEDTO;WORKTITLE;COMPOSER;WORKID;RIGHTS;CATEGORY;LICENSEE;INFO;REGION;PERIOD;QTY;COLLPERCENT;NET;SOCIETYID", lines[0]);
            Assert.Equal("HANS MUSTER;ALPENGLUEHEN;HANS MUSTER;00000012345678;AR;;RADIO SRF 1;;CH;15.01.2024;3;50,00;111.10;080", lines[1]);
            // The last row is the ad hoc payment. Its NET of 450.00 equals that row's remitted
            // amount, and the work columns stay empty.
            Assert.Equal("MUSIKVERLAG ALPEN AG;;;;ADHOC;;;ADVANCE PAYMENT 2024;;;;;450.00;080", lines[10]);
        }

        [Fact]
        public void ConfigurationIsSavedAndReadBackWithOptionalColumnsHiddenByDefault()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".config");
            var log = new Log();

            // A file that does not exist yet gives the defaults, in which three columns are
            // hidden. The log is checked empty at the end, so this path must not log.
            var defaults = Configuration.LoadConfiguration(file, LogMsgType.Configuration, log);
            Assert.Equal(new[] { "RecordSequence", "ReferenceIdentifier", "TransactionSequence" }, defaults.FilteredColumns.OrderBy(x => x));

            defaults.FilteredColumns = new HashSet<string> { "Quantity" };
            defaults.SaveConfiguration(file, LogMsgType.Configuration, log);

            Assert.Equal(new[] { "Quantity" }, Configuration.LoadConfiguration(file, LogMsgType.Configuration, log).FilteredColumns);
            Assert.Empty(log.Messages);
        }

        [Fact]
        public void ControllerLogsAmountsThatAreNoNumberAndKeysWithTwoValues()
        {
            LoadSample();
            var controller = Controller.Instance;

            // An amount with a non-digit gives 0 and a log entry that names the line number passed
            // in.
            Assert.Equal(0m, controller.ConvertStringToAmount("0000001X0000", 7, null));
            Assert.Equal("Line 7: the amount [0000001X0000] is not a number.", controller.Log.Messages.Last().Message);

            var dictionary = new Dictionary<string, string>();
            // A blank key is dropped. A second value for an existing key keeps the first one and
            // logs both values, so the dictionary ends with a single entry.
            controller.AddToDictionary(dictionary, " ", "blank", "Work");
            controller.AddToDictionary(dictionary, "W1", "First title", "Work");
            controller.AddToDictionary(dictionary, "W1", "Other title", "Work");
            Assert.Equal(new Dictionary<string, string> { { "W1", "First title" } }, dictionary);
            Assert.Equal("Work [W1] has two values: [First title] and [Other title].", controller.Log.Messages.Last().Message);
        }
    }
}
