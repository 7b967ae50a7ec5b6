/*
 * Selects items in a Web Forms list control by matching the item text or value against a bool,
 * int, nullable int or string. Each method first clears the current selection and then sets every
 * item's Selected flag from the comparison.
 */
using System.Web.UI.WebControls;

namespace WELVOVIO.Framework.Core.Extensions
{
    public static class ListControlExtensions
    {
        //*********************************************************************
        // SelectByText
        //*********************************************************************
        public static void SelectByText(this ListControl listControl, string text)
        {
            // need to do this because sometimes a blank list item gets selected
            // unless a default value is being set
            listControl.ClearSelection();

            // Each item's flag is set on its own, so every item with matching text ends up
            // selected. If nothing matches, nothing is selected.
            foreach (ListItem item in listControl.Items)
                item.Selected = (item.Text == text);
        }

        //*********************************************************************
        // SelectByValue
        //*********************************************************************
        public static void SelectByValue(this ListControl listControl, bool value)
        {
            // need to do this because sometimes a blank list item gets selected
            // unless a default value is being set
            listControl.ClearSelection();

            // Each item's Value is passed through To<bool> with false as the fallback argument,
            // and the result is compared with value. Items whose converted value equals value are
            // selected, and all others are cleared.
            foreach (ListItem item in listControl.Items)
                item.Selected = (item.Value.To<bool>(false) == value);
        }

        public static void SelectByValue(this ListControl listControl, int value)
        {
            // need to do this because sometimes a blank list item gets selected
            // unless a default value is being set
            listControl.ClearSelection();
            // Sets the index to -1 as well as clearing item flags, so no earlier index survives
            // when no item matches.
            listControl.SelectedIndex = -1;

            foreach (ListItem item in listControl.Items)
                item.Selected = (item.Value == value.ToString());
        }

        /// <summary>
        /// For a DropDownList argument, C# overload rules pick this overload over the ListControl
        /// int version, because DropDownList is the closer type.
        /// </summary>
        public static void SelectByValue(this DropDownList dropDownList, int value)
        {
            // need to do this because sometimes a blank list item gets selected
            // unless a default value is being set
            dropDownList.ClearSelection();

            // If no item has that value, FindByValue returns null and IndexOf gives -1, so the
            // list is left with no selection. For 7, only the first item whose Value is "7" is
            // selected.
            dropDownList.SelectedIndex = dropDownList.Items.IndexOf(dropDownList.Items.FindByValue(value.ToString()));
        }

        public static void SelectByValue(this ListControl listControl, int? value)
        {
            // need to do this because sometimes a blank list item gets selected
            // unless a default value is being set
            listControl.ClearSelection();

            // A null int? turns into the empty string through ToString, so null selects items
            // whose Value is "". A value of 5 is compared as "5".
            foreach (ListItem item in listControl.Items)
                item.Selected = (item.Value == value.ToString());
        }

        public static void SelectByValue(this ListControl listControl, string value)
        {
            // need to do this because sometimes a blank list item gets selected
            // unless a default value is being set
            listControl.ClearSelection();

            // The string comparison is ordinal and case-sensitive, so "A" does not select an item
            // whose Value is "a".
            foreach (ListItem item in listControl.Items)
                item.Selected = (item.Value == value);
        }
    }
}
