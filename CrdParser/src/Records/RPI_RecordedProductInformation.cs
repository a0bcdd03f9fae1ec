/*
 * Maps "RPI" lines to a record type that declares no fields of its own.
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
  /// Recorded product that WER records refer to.
  /// </summary>
  [CisacEDIRecord( "RPI" )]
  public class RPI_RecordedProductInformation : TransactionRecordBase
  {
    public RPI_RecordedProductInformation() : base( "RPI" )
    {

    }

    /// <summary>
    /// Hands the raw line, its number, the parse result and the field cache to the base under the
    /// "RPI" code.
    /// </summary>
    public RPI_RecordedProductInformation( string line, int lineNumber,
    CisacLib.EDI.CisacEDIParserResult parserResultItem,
    CisacEDIRecordAttributeCache cache ) : base( "RPI", line, lineNumber,
    parserResultItem, cache ) { }

    /// <summary>
    /// Adds no checks; Validate runs the attribute checks before calling this.
    /// </summary>
    public override void FieldLevelValidation( ValidationManagerBase validationManager )
    {

    }
  }
}
