/*
 * Maps "CCR" lines to a record type that declares no fields of its own.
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
  /// Currency conversion rate used for the distribution.
  /// </summary>
  [CisacEDIRecord( "CCR" )]
  public class CCR_CurrencyConversionRate : TransactionRecordBase
  {
    public CCR_CurrencyConversionRate() : base( "CCR" )
    {

    }

    /// <summary>
    /// Hands the raw line, its number, the parse result and the field cache to the base under the
    /// "CCR" code.
    /// </summary>
    public CCR_CurrencyConversionRate( string line, int lineNumber,
    CisacLib.EDI.CisacEDIParserResult parserResultItem,
    CisacEDIRecordAttributeCache cache ) : base( "CCR", line, lineNumber,
    parserResultItem, cache ) { }

    /// <summary>
    /// Adds no checks; Validate runs the attribute checks before calling this.
    /// </summary>
    public override void FieldLevelValidation( ValidationManagerBase validationManager )
    {

    }
  }
}
