/*
 * Maps "SPW" lines to a record type that declares no fields of its own.
 */
using CisacLib.EDI;
using CisacLib.EDI.JSON;
using CisacLib.EDI.Meta;
using CisacLib.EDI.Records;
using CisacLib.EDI.Validation;
using CisacLib.Model;
using DevFsFunctions.Logging;

namespace CrdParser.Model.Records
{
  /// <summary>
  /// Work of the acknowledged file that was processed successfully.
  /// </summary>
  [CisacEDIRecord( "SPW" )]
  public class SPW_SuccessfulProcessWork : TransactionRecordBase
  {
    public SPW_SuccessfulProcessWork() : base( "SPW" )
    {

    }

    /// <summary>
    /// Hands the raw line, its number, the parse result and the field cache to the base under the
    /// "SPW" code.
    /// </summary>
    public SPW_SuccessfulProcessWork( string line, int lineNumber,
    CisacLib.EDI.CisacEDIParserResult parserResultItem,
    CisacEDIRecordAttributeCache cache ) : base( "SPW", line, lineNumber,
    parserResultItem, cache ) { }

    /// <summary>
    /// Adds no checks; Validate runs the attribute checks before calling this.
    /// </summary>
    public override void FieldLevelValidation( ValidationManagerBase validationManager )
    {

    }
  }
}
