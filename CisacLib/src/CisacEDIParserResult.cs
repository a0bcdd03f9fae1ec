using CisacLib.EDI.Hierarchy;
using CisacLib.EDI.Records;
using CisacLib.EDI.Validation;
using DevFsFunctions.Logging;
using System.Collections.Generic;
using System.IO;

namespace CisacLib.EDI
{
    /// <summary>
    /// What reading one file gave: its records, their hierarchy, the log and the validation
    /// messages.
    /// </summary>
    public class CisacEDIParserResult
    {
        public CisacEDIParserResult(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; private set; }

        /// <summary>
        /// The file's extension without the dot, e.g. "022" for CRD v2.2.
        /// </summary>
        public string Version => Path.GetExtension(FileName).TrimStart('.');

        public Log Log { get; } = new Log();

        public Transmission Hierarchy { get; set; }

        /// <summary>
        /// Every record read, in file order.
        /// </summary>
        public List<CisacEDIRecordBase> Records { get; } = new List<CisacEDIRecordBase>();

        public ValidationResult ValidationResult { get; } = new ValidationResult();
    }
}
