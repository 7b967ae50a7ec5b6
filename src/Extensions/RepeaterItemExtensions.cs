/*
 * Checks a Repeater item's type, usually inside ItemDataBound or ItemCreated handlers, so that
 * data-bound code runs only for real data rows.
 */
using System.Web.UI.WebControls;

namespace WELVOVIO.Framework.Core.Extensions
{
    public static class RepeaterItemExtensions
    {
        //*********************************************************************
        // IsItemOrAlternatingItem
        //*********************************************************************
        /// <summary>
        /// IsItemOrAlternatingItem is a helper extension method to simplify the check for
        /// whether a repeater item is an Item or AlternatingItem.  This method performs
        /// the check so that code doesn't have to be repeated for each use.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static bool IsItemOrAlternatingItem(this RepeaterItem item)
        {
            // True only for data rows. Header, Footer, Separator and Pager items all return false,
            // so code that reads DataItem can skip them.
            return IsOfType(item, ListItemType.Item) || IsOfType(item, ListItemType.AlternatingItem);
        }

        //*********************************************************************
        // IsOfType
        //*********************************************************************
        /// <summary>
        /// IsOfType is a helper extension method for determining whether or not a RepeaterItem object is
        /// of a certain type.  It takes a ListItemType enum as the second parameter and uses it to perform
        /// the check.  This simplifies the process of checking for types so that the code doesn't need to
        /// have the check expression repeated.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool IsOfType(this RepeaterItem item, ListItemType type)
        {
            // A plain equality check on the enum, so exactly one ListItemType matches any given
            // item.
            return item.ItemType == type;
        }
    }
}
