/*
 * Maps "SID" lines to a record type that declares no fields of its own.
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
  /// Detail line of a society-specific information notification.
  /// </summary>
  [CisacEDIRecord( "SID" )]
  public class SID_SocietyspecificInformationDetail : TransactionRecordBase
  {
    public SID_SocietyspecificInformationDetail() : base( "SID" )
    {

    }

    /// <summary>
    /// Hands the raw line, its number, the parse result and the field cache to the base under the
    /// "SID" code.
    /// </summary>
    public SID_SocietyspecificInformationDetail( string line, int lineNumber,
    CisacLib.EDI.CisacEDIParserResult parserResultItem,
    CisacEDIRecordAttributeCache cache ) : base( "SID", line, lineNumber,
    parserResultItem, cache ) { }

    /// <summary>
    /// Adds no checks; the attribute checks in Validate have already run for this record.
    /// </summary>
    public override void FieldLevelValidation( ValidationManagerBase validationManager )
    {

    }
  }
}
