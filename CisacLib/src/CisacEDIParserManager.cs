/*
 * Turns an EDI file into typed records and a transmission tree. The constructor scans assemblies
 * once. It maps each record class by its three-character tag and each transaction class by its
 * header record type. Parse reads the lines and creates one record for each known tag. It then
 * builds the hierarchy in a single pass, lets each transaction parse its records, and calls the
 * optional validation manager once before and once after that. File-read and structure errors go
 * to the result's Log instead of being thrown.
 */
using CisacLib.EDI.Hierarchy;
using CisacLib.EDI.Meta;
using CisacLib.EDI.Records;
using CisacLib.EDI.Validation;
using DevFsFunctions.Extensions;
using DevFsFunctions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace CisacLib.EDI
{
    /// <summary>
    /// Reads EDI files into records by their [CisacEDIRecord] tag, builds the transmission
    /// hierarchy, parses each transaction and validates the result.
    /// </summary>
    public class CisacEDIParserManager
    {
        /// <summary>
        /// Tag to record class, filled only by the constructor and afterwards only read.
        /// </summary>
        private readonly Dictionary<string, Type> _recordTypes = new Dictionary<string, Type>();
        private readonly Dictionary<string, Type> _transactionTypes = new Dictionary<string, Type>();
        /// <summary>
        /// Shared by every record this manager creates, so each record class's properties are
        /// reflected once per manager.
        /// </summary>
        private readonly CisacEDIRecordAttributeCache _cache = new CisacEDIRecordAttributeCache();

        /// <summary>
        /// Knows the records of CisacLib and of the given assemblies.
        /// </summary>
        public CisacEDIParserManager(params Assembly[] recordAssemblies)
        {
            // CisacLib's own assembly comes first and Distinct drops it if it is passed again. A
            // later class with the same tag overwrites the earlier one, so a given assembly can
            // replace a library record or transaction class.
            foreach (var type in recordAssemblies.Prepend(typeof(CisacEDIParserManager).Assembly).Distinct().SelectMany(a => a.GetTypes()))
            {
                // Activator cannot create abstract classes, so they are never registered.
                if (type.IsAbstract)
                    continue;
                var recordTag = type.GetCustomAttribute<CisacEDIRecordAttribute>()?.Tag;
                // The type check matters because Parse casts the created instance to
                // CisacEDIRecordBase.
                if (recordTag != null && typeof(CisacEDIRecordBase).IsAssignableFrom(type))
                    _recordTypes[recordTag] = type;
                var transactionTag = type.GetCustomAttribute<TransactionTypeAttribute>()?.Tag;
                if (transactionTag != null && typeof(TransactionBase).IsAssignableFrom(type))
                    _transactionTypes[transactionTag] = type;
            }
        }

        /// <summary>
        /// yyyyMMdd to a date, or null when the text is no such date.
        /// </summary>
        public static DateTime? ParseDateString(string value)
        {
            // Trimming lets a blank-padded fixed-width field parse. A null value stays null, and
            // TryParseExact then fails, so the result is null.
            if (DateTime.TryParseExact(value?.Trim(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
                return date;
            return null;
        }

        /// <summary>
        /// Reads the file and, when a validation manager is given, validates it.
        /// </summary>
        public CisacEDIParserResult Parse(string fileName, ValidationManagerBase validationManager)
        {
            var result = new CisacEDIParserResult(fileName);
            string[] lines;
            try
            {
                // On a read failure the result holds only the log entry: Records stays empty,
                // Hierarchy stays null and no validation runs.
                lines = File.ReadAllLines(fileName);
            }
            catch (Exception e)
            {
                result.Log.Add("Error reading file [" + fileName + "]: " + e.GetBaseException().Message, EnumLogLevel.Error, LogMsgType.Parser);
                return result;
            }

            for (int i = 0; i < lines.Length; i++)
            {
                if (string.IsNullOrWhiteSpace(lines[i]))
                    continue;

                string tag = lines[i].SaveSubString(0, 3);
                if (!_recordTypes.TryGetValue(tag, out Type recordType))
                {
                    // An unknown tag is logged and skipped, so the record never reaches Records or
                    // the hierarchy. Blank lines are skipped too but still counted, so line
                    // numbers match the file.
                    result.Log.Add("Line " + (i + 1) + ": unknown record type [" + tag + "].", EnumLogLevel.Error, LogMsgType.Parser);
                    continue;
                }
                // Activator looks for a constructor taking (string, int, CisacEDIParserResult,
                // CisacEDIRecordAttributeCache). Every record class needs one, and a failure here
                // is not caught.
                result.Records.Add((CisacEDIRecordBase)Activator.CreateInstance(recordType, lines[i], i + 1, result, _cache));
            }

            // Initialize runs before the hierarchy exists, so Hierarchy is still null at that
            // point.
            validationManager?.Initialize(result);
            result.Hierarchy = BuildHierarchy(result);
            // Transactions are parsed only after the whole tree is built, and Validate then sees
            // the parsed transactions.
            foreach (var transaction in result.Hierarchy.Groups.SelectMany(g => g.Transactions))
                transaction.Parse();

            validationManager?.Validate(result);
            return result;
        }

        /// <summary>
        /// A state machine over the records: group is the open group, null between a GRT and the
        /// next GRH; header and records hold the open transaction. A header is only accepted inside
        /// a group, so a non-null header always has a non-null group.
        /// </summary>
        private Transmission BuildHierarchy(CisacEDIParserResult result)
        {
            var transmission = new Transmission();
            Group group = null;
            TransactionHeaderRecordBase header = null;
            List<TransactionRecordBase> records = null;

            // Adds the open transaction to the current group and clears header, so later
            // transaction records count as misplaced until a new header is accepted.
            void EndTransaction()
            {
                if (header != null && _transactionTypes.TryGetValue(header.RecordType, out Type transactionType))
                    group.Transactions.Add((TransactionBase)Activator.CreateInstance(transactionType, header, records));
                header = null;
            }

            void Misplaced(CisacEDIRecordBase record, string reason) =>
                result.Log.Add("Line " + record.LineNumber + ": " + record.RecordType + " record " + reason + ".", EnumLogLevel.Error, LogMsgType.Parser);

            foreach (var record in result.Records)
            {
                switch (record)
                {
                    case HDR_TransmissionHeader hdr:
                        // The HDR is accepted only once and only before any group; any other HDR
                        // is logged and ignored.
                        if (transmission.Header != null || group != null || transmission.Groups.Count > 0)
                            Misplaced(record, "is not the first record of the file");
                        else
                            transmission.Header = hdr;
                        break;
                    case GRH_GroupHeader grh:
                        if (group != null)
                        {
                            // The old group's open transaction is kept, the old group gets no
                            // trailer, and the new group starts anyway.
                            Misplaced(record, "starts a group before the previous group's GRT");
                            EndTransaction();
                        }
                        group = new Group(grh);
                        transmission.Groups.Add(group);
                        break;
                    case GRT_GroupTrailer grt:
                        if (group == null)
                        {
                            // A GRT with no open group is logged and dropped.
                            Misplaced(record, "ends no group");
                            break;
                        }
                        EndTransaction();
                        group.Trailer = grt;
                        group = null;
                        break;
                    case TRL_TransmissionTrailer trl:
                        // A TRL is accepted only once and only with no group open.
                        if (group != null || transmission.Trailer != null)
                            Misplaced(record, "is not after the last group's GRT");
                        else
                            transmission.Trailer = trl;
                        break;
                    // This case must stay above the TransactionRecordBase case: headers derive
                    // from it and would otherwise be filed as detail records.
                    case TransactionHeaderRecordBase transactionHeader:
                        if (group == null)
                        {
                            Misplaced(record, "stands outside a group");
                            break;
                        }
                        // The open transaction ends even if this header is then rejected. Records
                        // after a rejected header are logged as outside a transaction.
                        EndTransaction();
                        // Only headers of the type named by the group's GRH may start transactions
                        // in that group.
                        if (!transactionHeader.RecordType.Equals(group.TransactionType))
                            Misplaced(record, "stands in a group of type [" + group.TransactionType + "]");
                        else if (!_transactionTypes.ContainsKey(transactionHeader.RecordType))
                            Misplaced(record, "starts no known transaction type");
                        else
                        {
                            header = transactionHeader;
                            records = new List<TransactionRecordBase>();
                        }
                        break;
                    case TransactionRecordBase transactionRecord:
                        if (header == null)
                            Misplaced(record, "stands outside a transaction");
                        else
                            records.Add(transactionRecord);
                        break;
                }
            }

            // At end of file an open group is logged, but its open transaction is still closed so
            // it is kept.
            if (group != null)
            {
                result.Log.Add("The last group has no GRT.", EnumLogLevel.Error, LogMsgType.Parser);
                EndTransaction();
            }
            // The returned transmission may lack a Header or Trailer when the file did not supply
            // valid ones.
            return transmission;
        }
    }
}
