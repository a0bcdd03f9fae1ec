/*
 * Shapes for deserializing the lookup JSON resource; the validation manager copies each table's
 * Name, Code and Description items into its lookup tables.
 */
using CisacLib.Model;

namespace CrdParser.Model
{
    public class CrdLookupRoot
    {
        public CrdLookupTable[] data { get; set; }
    }
    
    public class CrdLookupTable
    {
        public string Name { get; set; }
        public CrdLookupTableItem[] Items { get; set; }
    }

    public class CrdLookupTableItem
    {
        public string Name { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
