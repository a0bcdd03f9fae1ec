using CisacLib.EDI;
using CisacLib.EDI.Validation;
using CisacLib.Model;
using CisacLib.Properties;
using DevFsFunctions.Logging;
using System;
using System.Collections.Generic;

namespace CisacLib
{
    /// <summary>
    /// The code tables known to the process: the CISAC society codes and TIS territories that ship
    /// with this library, and the tables an implementation adds.
    /// </summary>
    public class CisacCodes
    {
        public const string SocietyCodeTable = "Society Code";

        private readonly Dictionary<string, LookupTable> _tables = new Dictionary<string, LookupTable>();

        private CisacCodes()
        {
            var log = new Log();
            var societies = new LookupTable(SocietyCodeTable);
            foreach (var columns in ReadTable(Resources.SocietyCodes))
                societies.Add(new LookupTableItem(columns[1], columns[0], columns[2]), log);
            _tables.Add(societies.Name, societies);

            TisCodes = new TisCodes();
            foreach (var columns in ReadTable(Resources.TisCodes))
                TisCodes.Add(new TisItem(int.Parse(columns[0]), columns[1], columns[2]));
        }

        public static CisacCodes Instance { get; } = new CisacCodes();

        public TisCodes TisCodes { get; private set; }

        /// <summary>
        /// A table replaces the known table of the same name.
        /// </summary>
        public void AddLookupTables(IEnumerable<LookupTable> lookupTables)
        {
            lock (_tables)
                foreach (var table in lookupTables)
                    _tables[table.Name] = table;
        }

        /// <summary>
        /// The item with this code in the named table, or null. An unknown table is logged.
        /// </summary>
        public LookupTableItem GetInformationByCode(string tableName, string code, Log log)
        {
            LookupTable table;
            lock (_tables)
                _tables.TryGetValue(tableName ?? string.Empty, out table);
            if (table == null)
            {
                log.Add("Lookup table [" + tableName + "] not found.", EnumLogLevel.Error, LogMsgType.Internal);
                return null;
            }
            return table.GetItem(code);
        }

        public DateTime? ConvertStringToDate(string value) => CisacEDIParserManager.ParseDateString(value);

        /// <summary>
        /// The rows of a semicolon table without its header line.
        /// </summary>
        private static IEnumerable<string[]> ReadTable(string text)
        {
            var lines = text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 1; i < lines.Length; i++)
                yield return lines[i].Split(';');
        }
    }
}
