/*
 * Lists phone kinds, each tagged with the string code it is written as.
 */
using WELVOVIO.Framework.Core.Attributes;

namespace WELVOVIO.Framework.Core.Card
{
    public enum VPhoneType
    {
        [StringValue("FAX")]
        Fax,

        [StringValue("MSG")]
        Message,

        [StringValue("VOICE")]
        Voice
    }
}
