/*
 * Checks the EDI parser on small files written to the temp folder. A well-formed transmission of
 * two groups, each holding only a header and a trailer, must be read into header, groups and
 * trailers with no log entries. Unknown or misplaced record lines must be logged with their
 * 1-based line number, and the parse must not stop.
 */
using CisacLib.EDI;
using System.IO;
using System.Linq;
using Xunit;

namespace CrdViewer.Tests
{
    public class CisacLibTests
    {
        private static string WriteFile(params string[] lines)
        {
            // Every call gets a new random name, so tests never share a file.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".022");
            File.WriteAllLines(file, lines);
            return file;
        }

        [Fact]
        public void TransmissionIsReadIntoTheHierarchy()
        {
            string file = WriteFile(
                "HDRSO000000080" + "SUISA".PadRight(45) + "01.10" + "20240301" + "120000" + "20240302",
                "GRHSDN0000102.10",
                "GRT000010000000000000002",
                "GRHMWN0000202.10",
                "GRT000020000000000000002",
                "TRL000020000000000000006");

            var result = new CisacEDIParserManager().Parse(file, null);

            Assert.Equal("022", result.Version);
            Assert.Equal("000000080", result.Hierarchy.Header.SenderID);
            Assert.Equal("SUISA", result.Hierarchy.Header.SenderName);
            Assert.Equal(new[] { "SDN", "MWN" }, result.Hierarchy.Groups.Select(g => g.TransactionType));
            Assert.Equal("00002", result.Hierarchy.Groups[1].Trailer.GroupID);
            Assert.Equal("00000006", result.Hierarchy.Trailer.RecordCount);
            // Neither group holds a transaction between its header and trailer, so the total is
            // zero.
            Assert.Equal(0, result.Hierarchy.TotalTransactionCount);
            Assert.Empty(result.Log.Messages);
        }

        [Fact]
        public void UnknownAndMisplacedLinesAreLoggedWithTheirLineNumber()
        {
            string file = WriteFile(
                "HDRSO000000080",
                "GRT000010000000000000002",
                "XYZ0000000000000000",
                "GRHSDN0000102.10",
                "GRT000010000000000000002",
                "TRL000010000000000000004");

            var messages = new CisacEDIParserManager().Parse(file, null).Log.Messages.Select(m => m.Message).ToList();

            Assert.Equal(new[] { "Line 3: unknown record type [XYZ].", "Line 2: GRT record ends no group." }, messages);
        }
    }
}
