/*
 * Lets the user save the parsed files as a zipped, semicolon-separated CSV produced by
 * ExportALVImportSheet. Init stores the results and log and takes a sender id from the first
 * result's header. That id names the source society on screen and is passed to the exporter. The
 * export button writes the CSV next to the chosen zip, packs it, then deletes the loose CSV.
 */
using CisacLib.EDI;
using CisacLib.EDI.Records;
using CrdParserPlugin.Functions.ALV;
using DevFsFunctions.CSV;
using DevFsFunctions.Logging;
using Microsoft.Win32;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CrdParserPlugin.Views
{
    /// <summary>
    /// Interaction logic for ExportView.xaml
    /// </summary>
    public partial class ExportView : UserControl
    {
        private const string UNSPECIFIED = "unspecified";

        string _senderID = null;

        #region Members

        System.Collections.Generic.IEnumerable<CisacLib.EDI.CisacEDIParserResult> _cisacEDIParserResults = null;
        private Log _log;

        #endregion Members

        public ExportView()
        {
            InitializeComponent();
        }

        public void Init(IEnumerable<CisacLib.EDI.CisacEDIParserResult> cisacEDIParserResults, Log log)
        {
            _cisacEDIParserResults = cisacEDIParserResults;
            _log = log;
            // An empty or null result list, or a missing hierarchy or header, gives a null sender
            // id instead of an exception.
            _senderID = cisacEDIParserResults?.ElementAtOrDefault(0)?.Hierarchy?.Header?.SenderID;

            var society = CisacLib.CisacCodes.Instance.GetInformationByCode("Society Code", _senderID, new Log());
            TextBlock_Source.Text = society?.Name ?? "[empty]";
        }

        private void Button_ExportALV_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new SaveFileDialog
            {
                Filter = "Zip-File (*.zip)|*.zip",
                DefaultExt = "zip"
            };

            if (dlg.ShowDialog() == true)
            {
                // The CSV takes the zip's folder and base name, e.g. a chosen out\alv.zip gives
                // out\alv.csv.
                string csvFile = Path.GetDirectoryName(dlg.FileName) + @"\" + Path.GetFileNameWithoutExtension(dlg.FileName) + @".csv";
                var exportALVImportSheet = new ExportALVImportSheet(_senderID);
                var result = exportALVImportSheet.Do(_cisacEDIParserResults);

                CsvParser.Write(result, csvFile, ";", true, System.Text.Encoding.Default, _log);
                // ZipArchiveMode.Create fails if the target exists, so a file being overwritten is
                // removed first.
                File.Delete(dlg.FileName);

                using (ZipArchive archive = ZipFile.Open(dlg.FileName, ZipArchiveMode.Create))
                {
                    archive.CreateEntryFromFile(csvFile, Path.GetFileName(csvFile));
                }
                File.Delete(csvFile);
                MessageBox.Show(result.Count.ToString() + " lines written to file [" + dlg.FileName + "].", "ALV Import Sheet written.");
            }
        }
    }
}
