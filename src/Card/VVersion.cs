/*
 * Lists card format versions, each tagged with its version number written as a string.
 */
using WELVOVIO.Framework.Core.Attributes;

namespace WELVOVIO.Framework.Core.Card
{
    public enum VVersion
    {
        [StringValue("2.1")]
        TwoPointOne,

        [StringValue("3.0")]
        ThreePointZero,

        [StringValue("4.0")]
        FourPointZero
    }
}
