/*
 * Turns a comma-separated list of payment record codes, given as the attribute argument, into a
 * set of PaymentRecordEnum values.
 */
using System;
using System.Collections.Generic;

namespace CrdParserPlugin.Model
{
    public class RelatedRecordTypeAttribute : Attribute
    {
        public HashSet<PaymentRecordEnum> RecordTypes { get; private set; }

        public RelatedRecordTypeAttribute(string recordTypeList)
        {
            RecordTypes = new HashSet<PaymentRecordEnum>();
            // Each entry is trimmed, so "WEP, WEA" works, and duplicates collapse in the HashSet.
            // An empty or unknown entry, including one left by a trailing comma, throws when the
            // attribute is constructed, which happens when it is read through reflection.
            String[] types = recordTypeList.Split(",".ToCharArray());
            foreach(string type in types)
                switch (type.Trim())
                {
                    case "ICC":
                        RecordTypes.Add(PaymentRecordEnum.ICC);
                        break;
                    case "ADJ":
                        RecordTypes.Add(PaymentRecordEnum.ADJ);
                        break;
                    case "WEP":
                        RecordTypes.Add(PaymentRecordEnum.WEP);
                        break;
                    case "WEA":
                        RecordTypes.Add(PaymentRecordEnum.WEA);
                        break;
                    case "WER":
                        RecordTypes.Add(PaymentRecordEnum.WER);
                        break;
                    case "WBI":
                        RecordTypes.Add(PaymentRecordEnum.WBI);
                        break;
                    case "AHP":
                        RecordTypes.Add(PaymentRecordEnum.AHP);
                        break;
                    default:
                        throw new Exception("Unknown Payment Record Type [" + type.Trim() + "] in RelatedRecordTypeAttribute constructor.");
                }
        }
    }
}
