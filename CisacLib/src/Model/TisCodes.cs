using CisacLib.EDI.Validation;
using DevFsFunctions.Logging;
using System.Collections.Generic;

namespace CisacLib.Model
{
    /// <summary>
    /// A territory of the TIS: for a country its TIS number is the ISO 3166 numeric code.
    /// </summary>
    public class TisItem
    {
        public TisItem(int tisNumber, string countryCode2, string name)
        {
            TisNumber = tisNumber;
            CountryCode2 = countryCode2;
            Name = name;
        }

        public int TisNumber { get; private set; }

        public string CountryCode2 { get; private set; }

        public string Name { get; private set; }
    }

    public class TisCodes
    {
        private readonly Dictionary<int, TisItem> _items = new Dictionary<int, TisItem>();

        internal void Add(TisItem item) => _items[item.TisNumber] = item;

        /// <summary>
        /// The territory of this TIS number, or null, which is logged.
        /// </summary>
        public TisItem GetItemByTisNumber(int tisNumber, Log log)
        {
            if (_items.TryGetValue(tisNumber, out TisItem item))
                return item;
            log.Add("TIS number [" + tisNumber + "] not found.", EnumLogLevel.Warning, LogMsgType.Internal);
            return null;
        }
    }
}
