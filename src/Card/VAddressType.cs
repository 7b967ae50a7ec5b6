using WELVOVIO.Framework.Core.Attributes;

namespace WELVOVIO.Framework.Core.Card
{
    public enum VAddressType
    {
        [StringValue("DOM")]
        Domestic,

        [StringValue("Int")]
        International,

        [StringValue("Parcel")]
        Parcel
    }
}
