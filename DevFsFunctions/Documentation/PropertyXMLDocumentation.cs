using DevFsFunctions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace DevFsFunctions.Documentation
{
    public enum DocumentationLogMsgType
    {
        Documentation = 0
    }

    /// <summary>
    /// The property summaries of an assembly's XML documentation file (the file beside the
    /// assembly with the extension .xml).
    /// </summary>
    public class PropertyXMLDocumentation
    {
        private readonly Dictionary<string, string> _summaries = new Dictionary<string, string>();

        private PropertyXMLDocumentation() { }

        /// <summary>
        /// A missing assembly or documentation file is logged and gives a documentation without
        /// summaries.
        /// </summary>
        public static PropertyXMLDocumentation Create(Assembly assembly, Log log)
        {
            var result = new PropertyXMLDocumentation();
            string file = string.IsNullOrEmpty(assembly?.Location) ? null : Path.ChangeExtension(assembly.Location, ".xml");
            if (file == null || !File.Exists(file))
            {
                log.Add("No XML documentation found for assembly [" + assembly?.GetName().Name + "].", EnumLogLevel.Warning, DocumentationLogMsgType.Documentation);
                return result;
            }

            try
            {
                foreach (var member in XDocument.Load(file).Descendants("member"))
                {
                    string name = (string)member.Attribute("name");
                    if (name != null && name.StartsWith("P:"))
                        result._summaries[name.Substring(2)] = member.Element("summary")?.Value ?? string.Empty;
                }
            }
            catch (Exception e)
            {
                log.Add("Error reading XML documentation [" + file + "]: " + e.GetBaseException().Message, EnumLogLevel.Error, DocumentationLogMsgType.Documentation);
            }

            return result;
        }

        /// <summary>
        /// The summary of the property as its declaring type documents it, or null. With
        /// normalizeWhitespace the line breaks and indentation of the XML are folded into single
        /// spaces.
        /// </summary>
        public string GetSummary(PropertyInfo propertyInfo, bool normalizeWhitespace)
        {
            if (propertyInfo?.DeclaringType == null)
                return null;

            string key = propertyInfo.DeclaringType.FullName?.Replace('+', '.') + "." + propertyInfo.Name;
            if (!_summaries.TryGetValue(key, out string summary))
                return null;

            return normalizeWhitespace ? Regex.Replace(summary, @"\s+", " ").Trim() : summary;
        }
    }
}
