/*
 * Maps UPA records onto TransactionRecordBase with no fields of its own; both constructors hand
 * the tag "UPA" to the base.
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
  /// Advice on a part of the acknowledged file that could not be processed.
  /// </summary>
  [CisacEDIRecord( "UPA" )]
  public class UPA_UnsuccessfulProcessAdvice : TransactionRecordBase
  {
    public UPA_UnsuccessfulProcessAdvice() : base( "UPA" )
    {

    }

    /// <summary>
    /// Builds the record from one read line, passing the line, its number, parser result and
    /// attribute cache to the base.
    /// </summary>
    public UPA_UnsuccessfulProcessAdvice( string line, int lineNumber,
    CisacLib.EDI.CisacEDIParserResult parserResultItem,
    CisacEDIRecordAttributeCache cache ) : base( "UPA", line, lineNumber,
    parserResultItem, cache ) { }

    /// <summary>
    /// Empty, so this record adds no field-level checks.
    /// </summary>
    public override void FieldLevelValidation( ValidationManagerBase validationManager )
    {

    }
  }
}
