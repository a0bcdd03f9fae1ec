/*
 * Enumerates categories of log messages, numbered from zero to three.
 */
namespace CrdParserPlugin
{
    public enum LogMsgType
    {
        DataError = 0,
        Internal = 1,
        DataInconsistency = 2,
        Configuration = 3
    }
}
