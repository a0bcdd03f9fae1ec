using CisacLib.EDI.Validation;
using DevFsFunctions.Logging;
using System.Collections.Generic;
using System.Linq;

namespace CisacLib.Model
{
    public class LookupTableItem
    {
        public LookupTableItem(string name, string code, string description)
        {
            Name = name;
            Code = code;
            Description = description;
        }

        public string Name { get; private set; }

        public string Code { get; private set; }

        public string Description { get; private set; }
    }

    /// <summary>
    /// A named table of codes.
    /// </summary>
    public class LookupTable
    {
        private readonly Dictionary<string, LookupTableItem> _items = new Dictionary<string, LookupTableItem>();

        public LookupTable(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>
        /// A code that is already in the table is logged and not added.
        /// </summary>
        public void Add(LookupTableItem item, Log log)
        {
            if (!_items.TryAdd(item.Code, item))
                log.Add("Lookup table [" + Name + "]: code [" + item.Code + "] is already in the table.", EnumLogLevel.Warning, LogMsgType.Internal);
        }

        /// <summary>
        /// The item of this code, or null. A numeric code also finds the item whose numeric code
        /// has the same value, so "000000080" and "080" find the same society.
        /// </summary>
        public LookupTableItem GetItem(string code)
        {
            code = code?.Trim() ?? string.Empty;
            if (_items.TryGetValue(code, out LookupTableItem item))
                return item;
            if (long.TryParse(code, out long number))
                return _items.Values.FirstOrDefault(x => long.TryParse(x.Code, out long itemNumber) && itemNumber == number);
            return null;
        }
    }
}
