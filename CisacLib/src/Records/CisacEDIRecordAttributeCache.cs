/*
 * Describes the fixed-width layout of record classes through reflection and caches it per type.
 * GetFields collects the public properties carrying StringPosition, wraps each with its mandatory,
 * data-type and default-format attributes, sorts them by start, and stores the list. Later calls
 * for the same type reuse that list.
 */
using CisacLib.EDI.Meta;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace CisacLib.EDI.Records
{
    /// <summary>
    /// A positioned field of a record class with the attributes that describe it.
    /// </summary>
    public class CisacEDIFieldDescription
    {
        public CisacEDIFieldDescription(PropertyInfo property)
        {
            Property = property;
            // Null for a property without StringPosition; the cache only builds descriptions for
            // properties that have it.
            Position = property.GetCustomAttribute<StringPositionAttribute>();
            IsMandatory = property.GetCustomAttribute<MandatoryAttribute>() != null;
            DataType = property.GetCustomAttribute<DataTypeAttribute>();
            DefaultFormat = property.GetCustomAttribute<DefaultFormatAttribute>();
        }

        public PropertyInfo Property { get; private set; }

        public StringPositionAttribute Position { get; private set; }

        public bool IsMandatory { get; private set; }

        public DataTypeAttribute DataType { get; private set; }

        public DefaultFormatAttribute DefaultFormat { get; private set; }
    }

    /// <summary>
    /// Reads each record class's [StringPosition] properties once, ordered by position.
    /// </summary>
    public class CisacEDIRecordAttributeCache
    {
        private readonly ConcurrentDictionary<Type, List<CisacEDIFieldDescription>> _fields = new ConcurrentDictionary<Type, List<CisacEDIFieldDescription>>();

        public IReadOnlyList<CisacEDIFieldDescription> GetFields(Type recordType)
        {
            // Under concurrent first calls for one type the factory may run more than once, but
            // only one list is stored. OrderBy is stable, so fields with equal starts keep
            // GetProperties order.
            return _fields.GetOrAdd(recordType, type => type.GetProperties()
                .Where(p => p.GetCustomAttribute<StringPositionAttribute>() != null)
                .Select(p => new CisacEDIFieldDescription(p))
                .OrderBy(f => f.Position.Start)
                .ToList());
        }
    }
}
