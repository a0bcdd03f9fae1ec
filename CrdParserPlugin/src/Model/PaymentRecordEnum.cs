/*
 * Numbers the seven payment record types, ICC through AHP, zero to six.
 */
namespace CrdParserPlugin.Model
{
    public enum PaymentRecordEnum
    {
        ICC = 0,
        ADJ = 1,
        WEP = 2,
        WEA = 3,
        WER = 4,
        WBI = 5,
        AHP = 6
    }
}
