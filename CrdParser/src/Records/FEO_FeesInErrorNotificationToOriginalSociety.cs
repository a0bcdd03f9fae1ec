/*
 * Maps "FEO" lines to a record type that declares no fields of its own.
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
  /// Fees in error notification to the original society.
  /// </summary>
  [CisacEDIRecord( "FEO" )]
  public class FEO_FeesInErrorNotificationToOriginalSociety : TransactionRecordBase
  {
    public FEO_FeesInErrorNotificationToOriginalSociety() : base( "FEO" )
    {

    }

    /// <summary>
    /// Hands the raw line, its number, the parse result and the field cache to the base under the
    /// "FEO" code.
    /// </summary>
    public FEO_FeesInErrorNotificationToOriginalSociety( string line, int lineNumber,
    CisacLib.EDI.CisacEDIParserResult parserResultItem,
    CisacEDIRecordAttributeCache cache ) : base( "FEO", line, lineNumber,
    parserResultItem, cache ) { }

    /// <summary>
    /// Adds no checks; the attribute checks in Validate have already run for this record.
    /// </summary>
    public override void FieldLevelValidation( ValidationManagerBase validationManager )
    {

    }
  }
}
