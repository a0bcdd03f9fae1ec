using System;

namespace CisacLib.EDI.JSON
{
    /// <summary>
    /// The short name a class or property is given in JSON output.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class JsonShortAttribute : Attribute
    {
        public JsonShortAttribute(string name) { Name = name; }

        public string Name { get; private set; }
    }
}
