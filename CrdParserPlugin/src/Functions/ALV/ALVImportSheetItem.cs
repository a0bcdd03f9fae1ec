/*
 * Defines one row of the ALV import sheet as fourteen string properties, each tied by attributes
 * to a CSV header name and a position number from 0 to 13.
 */
using DevFsFunctions.CSV;

namespace CrdParserPlugin.Functions.ALV
{
    /// <summary>
    /// Every column is a string, so amounts, shares, quantities and periods must already be
    /// formatted as text by the code that fills the row.
    /// </summary>
    public class ALVImportSheetItem : CsvItem
    {
        [CsvColumnName("ASSIGNEDTO")]
        [CsvFieldDescription(0)]
        public string AssignedTo { get; set; }

        [CsvColumnName("WORKTITLE")]
        [CsvFieldDescription(1)]
        public string Titel { get; set; }

        [CsvColumnName("COMPOSER")]
        [CsvFieldDescription(2)]
        public string Composer { get; set; }

        [CsvColumnName("WORKID")]
        [CsvFieldDescription(3)]
        public string Werk_ID { get; set; }

        [CsvColumnName("RIGHTS")]
        [CsvFieldDescription(4)]
        public string Rechteart { get; set; }

        [CsvColumnName("CATEGORY")]
        [CsvFieldDescription(5)]
        public string Sparte { get; set; }

        [CsvColumnName("LICENSEE")]
        [CsvFieldDescription(6)]
        public string Lizenznehmer { get; set; }

        [CsvColumnName("INFO")]
        [CsvFieldDescription(7)]
        public string Info { get; set; }

        [CsvColumnName("REGION")]
        [CsvFieldDescription(8)]
        public string Land { get; set; }

        [CsvColumnName("PERIOD")]
        [CsvFieldDescription(9)]
        public string Zeitraum { get; set; }

        [CsvColumnName("QTY")]
        [CsvFieldDescription(10)]
        public string Anzahl { get; set; }

        /// <summary>
        /// Holds a share as preformatted text, for example "50,00", not as a number.
        /// </summary>
        [CsvColumnName("COLLPERCENT")]
        [CsvFieldDescription(11)]
        public string Anteil_Proz { get; set; }

        [CsvColumnName("NET")]
        [CsvFieldDescription(12)]
        public string Betrag_Netto { get; set; }

        [CsvColumnName("SOCIETYID")]
        [CsvFieldDescription(13)]
        public string SocietyId { get; set; }
    }
}
