/*
 * Lists address kinds, each tagged with the short string it is written as.
 */
using WELVOVIO.Framework.Core.Attributes;

namespace WELVOVIO.Framework.Core.Card
{
    public enum VAddressType
    {
        [StringValue("DOM")]
        Domestic,

        [StringValue("INTL")]
        International,

        [StringValue("Parcel")]
        Parcel
    }
}
