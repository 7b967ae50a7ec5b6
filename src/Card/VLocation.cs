/*
 * Lists contact locations, each tagged with the uppercase string it is written as.
 */
using WELVOVIO.Framework.Core.Attributes;

namespace WELVOVIO.Framework.Core.Card
{
    public enum VLocation
    {
        [StringValue("CELL")]
        Cell,

        [StringValue("HOME")]
        Home,

        [StringValue("WORK")]
        Work
    }
}
