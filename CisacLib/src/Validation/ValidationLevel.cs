namespace CisacLib.EDI.Validation
{
    public enum ValidationLevel
    {
        ERR = 0,
        DTT = 1,
        Field = 2,
        Warning = 3
    }

    public enum LogMsgType
    {
        Internal = 0,
        Parser = 1,
        Validation = 2
    }

    public static class ValidationLevelExtensions
    {
        /// <summary>
        /// The level as it stands in a rule id, e.g. "FLD" in "GRH-FLD-2".
        /// </summary>
        public static string Abbreviation(this ValidationLevel level)
        {
            switch (level)
            {
                case ValidationLevel.Field:
                    return "FLD";
                case ValidationLevel.Warning:
                    return "WRN";
                default:
                    return level.ToString();
            }
        }
    }
}
