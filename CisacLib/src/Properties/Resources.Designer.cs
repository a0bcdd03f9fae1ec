namespace CisacLib.Properties {
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("CisacLib.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   The CISAC EDI validation rules: Context;ValidationLevel;SequenceNumber;Description;RejectionLevel;SocietyCode.
        /// </summary>
        internal static string CisacEDIValidationRules => ResourceManager.GetString("CisacEDIValidationRules");
        
        /// <summary>
        ///   The CISAC society codes: Code;Name;Description.
        /// </summary>
        internal static string SocietyCodes => ResourceManager.GetString("SocietyCodes");
        
        /// <summary>
        ///   The TIS territories: TisNumber;CountryCode2;Name.
        /// </summary>
        internal static string TisCodes => ResourceManager.GetString("TisCodes");
    }
}
