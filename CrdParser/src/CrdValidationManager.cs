using CisacLib;
using CisacLib.EDI;
using CisacLib.EDI.Records;
using CisacLib.EDI.Validation;
using CisacLib.EDI.Validation.ValidationMessageTypes;
using CisacLib.Model;
using DevFsFunctions.CSV;
using DevFsFunctions.Logging;
using Newtonsoft.Json;
using System.Collections.Generic;
using System;

namespace CrdParser.Model
{
    /// <summary>
    /// Supplies the CRD-specific validation rules and code tables to the shared validation base.
    /// </summary>
    public class CrdValidationManager : ValidationManagerBase
    {
        public CrdValidationManager() : base() { }

        public CrdValidationManager(Log log) : base(log) { }

        /**************************************************************************
         * This is the override for the validation results
         * */

        protected override void ImplementationSpecificRules(CisacEDIParserResult resultItem)
        {
            
        }

        /**************************************************************************
        * During this initialisation we take the validation rules resource to a
        * collection of lines.
        *
        * We remove any empty lines as we don't need an empty line error.
        *
        * The lines are parsed into validation message types, which are passed to
        * the validation message type provider.  The lookup tables are then read
        * from the JSON resource and added to the code tables.
        * */

        /// <summary>
        /// This initialises the base validation messge types etc.  It is
        /// dependent on the implementation of the Validation Rules CSV file.
        /// </summary>
        /// <param name="resultItem">The current parser result</param>
        protected override void InitImplementationSpecific(
          CisacEDIParserResult resultItem)
        {
            // create the lines list from the string
            List<string> lines = new List<string>();
            // Splitting on both characters of the newline yields an empty entry between CR and LF,
            // which the blank-line check below discards.
            foreach( string line in Properties.Resources.CrdValidationRules.Split(Environment.NewLine.ToCharArray() ) )
              if( !string.IsNullOrWhiteSpace(line) )
                lines.Add( line );

            // populate the validationMessageTypes
            List<ValidationMessageTypeCsvItem> validationMessageTypes
              = CsvParser.Parse<ValidationMessageTypeCsvItem>(lines,
              ";".ToCharArray(), true, true, Log );


            // pass this in so that the validation message types get their
            // implementation specific test values set up.
            ValidationMessageTypeProvider.Instance.AddValidationMessageTypes(
              validationMessageTypes, Log );


            // A null or malformed lookup resource makes data null, and the loop below then throws.
            CrdLookupRoot crdLookupRoot = Newtonsoft.Json.JsonConvert.DeserializeObject<CrdLookupRoot>(
              CrdParser.Properties.Resources.CrdLookupTable );
            // The set is built fully before being handed over, so CisacCodes receives every table
            // in one call.
            HashSet<LookupTable> lookupTables = new HashSet<LookupTable>();
            foreach( CrdLookupTable crdLookupTable in crdLookupRoot.data )
            {
              LookupTable lookupTable = new LookupTable( crdLookupTable.Name );
              // A table with a null Items array throws here; an empty array adds an empty table.
              foreach( CrdLookupTableItem crdLookupTableItem in crdLookupTable.Items )
              {
                LookupTableItem lookupTableItem = new LookupTableItem(
                  crdLookupTableItem.Name, crdLookupTableItem.Code, crdLookupTableItem.Description );
                lookupTable.Add( lookupTableItem, Log );
              }
              lookupTables.Add( lookupTable );
            }

            // This runs after the validation message types are registered, so both sit in
            // process-wide singletons once initialisation completes.
            CisacCodes.Instance.AddLookupTables( lookupTables );
        }
    }
}
