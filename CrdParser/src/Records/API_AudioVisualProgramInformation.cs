/*
 * Maps "API" lines to a record type that declares no fields of its own.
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
  /// Audiovisual program that WEA records refer to.
  /// </summary>
  [CisacEDIRecord( "API" )]
  public class API_AudioVisualProgramInformation : TransactionRecordBase
  {
    public API_AudioVisualProgramInformation() : base( "API" )
    {

    }

    /// <summary>
    /// Hands the raw line, its number, the parse result and the field cache to the base under the
    /// "API" code.
    /// </summary>
    public API_AudioVisualProgramInformation( string line, int lineNumber,
    CisacLib.EDI.CisacEDIParserResult parserResultItem,
    CisacEDIRecordAttributeCache cache ) : base( "API", line, lineNumber,
    parserResultItem, cache ) { }

    /// <summary>
    /// Adds no checks; Validate has already run the attribute checks for this record.
    /// </summary>
    public override void FieldLevelValidation( ValidationManagerBase validationManager )
    {

    }
  }
}
