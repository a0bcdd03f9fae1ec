using DevFsFunctions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace DevFsFunctions.CSV
{
    public enum CsvFieldType
    {
        String = 0,
        Int = 1
    }

    public enum CsvLogMsgType
    {
        Parse = 0,
        Write = 1
    }

    /// <summary>
    /// Base of every class whose properties are read from or written to a CSV row.
    /// </summary>
    public abstract class CsvItem
    {
    }

    /// <summary>
    /// Places a property in the column with this 0-based index.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CsvFieldDescriptionAttribute : Attribute
    {
        public CsvFieldDescriptionAttribute(int index, CsvFieldType fieldType = CsvFieldType.String, int length = 0)
        {
            Index = index;
            FieldType = fieldType;
            Length = length;
        }

        public int Index { get; private set; }

        public CsvFieldType FieldType { get; private set; }

        /// <summary>
        /// Width of the column; 0 leaves it free.
        /// </summary>
        public int Length { get; private set; }
    }

    /// <summary>
    /// The header text written for a property's column.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CsvColumnNameAttribute : Attribute
    {
        public CsvColumnNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public static class CsvParser
    {
        private static List<(PropertyInfo Property, CsvFieldDescriptionAttribute Description)> GetColumns(Type type)
        {
            return type.GetProperties()
                .Select(p => (Property: p, Description: p.GetCustomAttribute<CsvFieldDescriptionAttribute>()))
                .Where(x => x.Description != null)
                .OrderBy(x => x.Description.Index)
                .ToList();
        }

        /// <summary>
        /// Reads one T from each line. A line with too few fields or a value that does not fit its
        /// field type is logged as an error with its line number and left out.
        /// </summary>
        public static List<T> Parse<T>(IEnumerable<string> lines, char[] separators, bool hasHeaderLine, bool trimValues, Log log, CultureInfo culture = null)
            where T : CsvItem, new()
        {
            var result = new List<T>();
            var columns = GetColumns(typeof(T));
            int lineNumber = 0;

            foreach (string line in lines)
            {
                lineNumber++;
                if (hasHeaderLine && lineNumber == 1)
                    continue;

                string[] fields = line.Split(separators);
                T item = new T();
                bool valid = true;
                foreach (var column in columns)
                {
                    if (column.Description.Index >= fields.Length)
                    {
                        log.Add("CSV line " + lineNumber + " has no field " + column.Description.Index + " (" + column.Property.Name + ").", EnumLogLevel.Error, CsvLogMsgType.Parse);
                        valid = false;
                        break;
                    }

                    string value = trimValues ? fields[column.Description.Index].Trim() : fields[column.Description.Index];
                    if (column.Description.FieldType == CsvFieldType.Int)
                    {
                        if (!int.TryParse(value, NumberStyles.Integer, culture ?? CultureInfo.InvariantCulture, out int number))
                        {
                            log.Add("CSV line " + lineNumber + ": [" + value + "] is not a number (" + column.Property.Name + ").", EnumLogLevel.Error, CsvLogMsgType.Parse);
                            valid = false;
                            break;
                        }
                        column.Property.SetValue(item, number);
                    }
                    else
                        column.Property.SetValue(item, value);
                }

                if (valid)
                    result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Writes the items to file, one row each, columns in the order of their
        /// CsvFieldDescription index. The header row uses CsvColumnName, else the property name.
        /// A value holding the separator, a quote or a line break is quoted. Failures are logged.
        /// </summary>
        public static void Write<T>(IEnumerable<T> items, string file, string separator, bool writeHeader, Encoding encoding, Log log)
            where T : CsvItem
        {
            var columns = GetColumns(typeof(T));
            try
            {
                using (var writer = new StreamWriter(file, false, encoding))
                {
                    if (writeHeader)
                        writer.WriteLine(string.Join(separator, columns.Select(c => Quote(c.Property.GetCustomAttribute<CsvColumnNameAttribute>()?.Name ?? c.Property.Name, separator))));

                    foreach (T item in items)
                        writer.WriteLine(string.Join(separator, columns.Select(c => Quote(c.Property.GetValue(item)?.ToString() ?? string.Empty, separator))));
                }
            }
            catch (Exception e)
            {
                log.Add("Error writing CSV file [" + file + "]: " + e.GetBaseException().Message, EnumLogLevel.Error, CsvLogMsgType.Write);
            }
        }

        private static string Quote(string value, string separator)
        {
            if (value.Contains(separator) || value.Contains('"') || value.Contains('\n') || value.Contains('\r'))
                return "\"" + value.Replace("\"", "\"\"") + "\"";

            return value;
        }
    }
}
