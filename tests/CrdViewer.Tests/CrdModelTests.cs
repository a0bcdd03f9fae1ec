/*
 * Checks the CRD model and its validation against a sample transmission copied beside the test
 * assembly. The sample must parse into typed transactions with no log entries and no validation
 * messages. Copies of it with one record line replaced or removed must each give a specific
 * validation message id. Parse passes the assembly that holds CrdValidationManager to the parser
 * manager, whereas the plain parser tests use the default constructor.
 */
using CisacLib;
using CisacLib.EDI;
using CrdParser.Model;
using CrdParser.Model.Hierarchy;
using DevFsFunctions.Logging;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace CrdViewer.Tests
{
    public class CrdModelTests
    {
        /// <summary>
        /// The Data folder of the test output must hold sample.022; every test here starts from it.
        /// </summary>
        private static readonly string SampleFile = Path.Combine(AppContext.BaseDirectory, "Data", "sample.022");

        private static CisacEDIParserResult Parse(string file, CrdValidationManager validationManager)
        {
            return new CisacEDIParserManager(typeof(CrdValidationManager).Assembly).Parse(file, validationManager);
        }

        private static string WriteFile(params string[] lines)
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".022");
            File.WriteAllLines(file, lines);
            return file;
        }

        private static string[] SampleLines() => File.ReadAllLines(SampleFile);

        /// <summary>
        /// Reduces the validation result to its message ids, so a test can compare them without the
        /// rest of each message.
        /// </summary>
        private static string[] MessageIds(CisacEDIParserResult result) =>
            result.ValidationResult.Items.Select(m => m.ValidationMessageType.Id).ToArray();

        [Fact]
        public void SampleIsReadIntoTheTransactionsWithoutMessages()
        {
            var validationManager = new CrdValidationManager();

            var result = Parse(SampleFile, validationManager);

            var groups = result.Hierarchy.Groups;
            // The sample has one group per transaction type, in this order; the later indexes into
            // groups rely on it.
            Assert.Equal(new[] { "SDN", "MWN", "AHP", "RGT", "SIN" }, groups.Select(g => g.TransactionType));

            // Assert.Single and Assert.IsType fail the test or return the element, so each step
            // checks count and type while drilling down.
            var sdn = Assert.IsType<Transaction_SDN>(Assert.Single(groups[0].Transactions));
            Assert.Equal("PER", sdn.SDN_SocietyDistributionNotification.TypeOfRightCategory);
            Assert.Equal(new[] { "SRF1RADIO", "SRF1TV", "MUSICSHOPDE" }, sdn.ExploitationSourceInformations.Select(x => x.ExploitationSourceIdentifier));
            Assert.Equal("0276", sdn.ExploitationSourceInformations[2].ExploitationTerritoryCode);
            Assert.Equal(new[] { "HANS MUSTER", "ANNA BEISPIEL", "PETER KOMPONIST", "MUSIKVERLAG ALPEN AG" }, sdn.InterestedPartyInformations.Select(x => x.FullName));
            Assert.Single(sdn.CurrencyConversionRates);
            Assert.Single(sdn.TerritorySpecificDistributionInformations);
            Assert.Single(sdn.RecordedProductInformations);

            var works = groups[1].Transactions.Cast<Transaction_MWN>().ToList();
            Assert.Equal(new[] { "ALPENGLUEHEN", "SONNENTANZ" }, works.Select(w => w.MWN_MusicalWorkNotification.OriginalWorkTitle));
            Assert.All(works, w => Assert.Single(w.OtherInterestedParties));
            var status1 = Assert.Single(works[0].MusicalWorkDistributionStati);
            Assert.Equal("PER", Assert.Single(status1.MusicalWorkDistributionStatusRights).TypeOfRightCategory);
            Assert.Equal("0756", Assert.Single(status1.MusicalWorkDistributionStatusTerritories).InterestTerritoryTISNumber);
            // The party with role C comes first and the one with role A second; the indexes 0 and
            // 1 below rely on that order.
            Assert.Equal(new[] { "C", "A" }, status1.MusicalWorkInterestedParties.Select(p => p.MIP_MusicalWorkInterestedParty.IPRole));

            var composer = status1.MusicalWorkInterestedParties[0];
            Assert.Equal("00012345678", composer.MIP_MusicalWorkInterestedParty.InterestedPartyNumber);
            Assert.Equal("000000011110", Assert.Single(composer.WorkExploitationWorkPerformances).RemittedRoyaltyAmount);
            Assert.Equal("SRF1TV", Assert.Single(composer.WorkExploitationAudiovisualProgramPerformances).ExploitationSourceIdentifier);
            Assert.Equal("GERMANY", Assert.Single(composer.WorkExploitationRecordingUseSales).CountryOfLicencingAbbreviatedName);
            var author = status1.MusicalWorkInterestedParties[1];
            Assert.Single(author.WorkExploitationWorkPerformances);
            Assert.Equal("WEP000000000002", Assert.Single(author.WorkExploitationPerformanceBonusIndications).WorkExploitationReferenceIdentifier);
            Assert.Equal("+", Assert.Single(author.InterestedPartyCategorizedContingencyPayments).RemittingSocietyContingencyAmountSign);

            var status2 = Assert.Single(works[1].MusicalWorkDistributionStati);
            Assert.Equal(new[] { 1, 1 }, status2.MusicalWorkInterestedParties.Select(p => p.WorkExploitationWorkPerformances.Count));
            Assert.Equal("000000001000", Assert.Single(status2.MusicalWorkInterestedParties[0].Adjustments).AdjustmentAmount);

            Assert.Equal("00055667788", Assert.IsType<Transaction_AHP>(Assert.Single(groups[2].Transactions)).AHP_AdHocPayment.InterestedPartyNumber);
            Assert.Single(Assert.IsType<Transaction_SIN>(Assert.Single(groups[4].Transactions)).SocietyspecificInformationDetails);

            Assert.Empty(result.Log.Messages);
            Assert.Empty(validationManager.Log.Messages);
            Assert.Empty(result.ValidationResult.Items);
        }

        [Theory]
        [InlineData("GRHMWN0000702.10", "GRH-FLD-2")]
        [InlineData("GRHMWN0000202.20", "GRH-FLD-4")]
        [InlineData("GRHSDN0000202.10", "GRH-FLD-5")]
        public void GroupHeaderCheckGivesItsMessage(string mwnGroupHeader, string expectedId)
        {
            var lines = SampleLines();
            // Only the first MWN group header is replaced. Each variant of the theory must give
            // exactly one message, reported at the replaced line: index + 1, because message line
            // numbers start at 1.
            int index = Array.FindIndex(lines, l => l.StartsWith("GRHMWN"));
            lines[index] = mwnGroupHeader;

            var message = Assert.Single(Parse(WriteFile(lines), new CrdValidationManager()).ValidationResult.Items);

            Assert.Equal(expectedId, message.ValidationMessageType.Id);
            Assert.Equal(index + 1, message.LineNumber);
        }

        [Theory]
        [InlineData("MDS", "MWN-ERR-1")]
        [InlineData("MDR", "MWN-ERR-2")]
        [InlineData("MDT", "MWN-ERR-3")]
        [InlineData("MIP", "MWN-ERR-4")]
        [InlineData("ESI", "SDN-DTT-1")]
        [InlineData("IPI", "SDN-DTT-2")]
        [InlineData("SID", "SIN-DTT-1")]
        public void MissingRecordGivesItsCrdRule(string removedRecordType, string expectedId)
        {
            // Every line starting with the record type is dropped, so a type that occurs several
            // times is gone everywhere. The test needs at least one message, and all of them must
            // carry the expected id.
            string file = WriteFile(SampleLines().Where(l => !l.StartsWith(removedRecordType)).ToArray());

            var ids = MessageIds(Parse(file, new CrdValidationManager()));

            Assert.NotEmpty(ids);
            Assert.All(ids, id => Assert.Equal(expectedId, id));
        }

        [Fact]
        public void CodeMissingFromItsTableGivesTheDataTypeMessage()
        {
            var lines = SampleLines();
            int index = Array.FindIndex(lines, l => l.StartsWith("WEP"));
            // The two characters at offsets 34 and 35 of the first WEP line become ZZ. The single
            // message must name DistributionCategory as its only validated field.
            lines[index] = lines[index].Substring(0, 34) + "ZZ" + lines[index].Substring(36);

            var message = Assert.Single(Parse(WriteFile(lines), new CrdValidationManager()).ValidationResult.Items);

            Assert.Equal("EDI-FLD-2", message.ValidationMessageType.Id);
            Assert.Equal("DistributionCategory", Assert.Single(message.ValidatedFields.Items).TargetProperty.Name);
        }

        [Fact]
        public void CrdTableNamesItsCode()
        {
            // The parse result is discarded; the lookup below goes through the shared
            // CisacCodes.Instance.
            Parse(SampleFile, new CrdValidationManager());
            var log = new Log();

            Assert.Equal("Performing right", CisacCodes.Instance.GetInformationByCode("Type of right category", "PER", log).Name);
            // A fresh Log handed to the lookup stays empty when the code is found.
            Assert.Empty(log.Messages);
        }
    }
}
