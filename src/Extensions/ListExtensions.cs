/*
 * Helpers for List<T> that shuffle items into a new list, turn the public instance properties of T
 * into DataTable columns and rows, and join strings into HTML list or line-break markup. Each
 * method builds its result in one pass over the input. Randomize consumes its source list, while
 * the HTML helpers return an empty string for an empty list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;

namespace WELVOVIO.Framework.Core.Extensions
{
    public static class ListExtensions
    {
        //*********************************************************************
        // Randomize
        //*********************************************************************
        /// <summary>
        /// Creates a new collection containing the same items as the original with
        /// the position of each item being randomized.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static List<T> Randomize<T>(this List<T> list)
        {
            // Items are moved into this list one at a time, so the result holds the same items,
            // including duplicates, exactly once each.
            var returnList = new List<T>();

            var random = new Random();

            // The loop runs until the input list is empty, so the caller's list is left with no
            // items after the call.
            while (list.Count > 0)
            {
                // The upper bound is exclusive, so with 3 items left the index is 0, 1 or 2 and
                // always valid for the list.
                var index = random.Next(0, list.Count);

                returnList.Add(list[index]);

                // Removing the chosen item shrinks the range for the next pick, so no item can be
                // taken twice.
                list.RemoveAt(index);
            }

            return returnList;
        }

        //*********************************************************************
        // ToDataTable
        //*********************************************************************
        /// <summary>
        /// Converts any collection of type T into a datatable.  If the property of
        /// T has a DescriptionAttribute applied then its value will be used as
        /// the column name, otherwise the property name will be used.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static DataTable ToDataTable<T>(this List<T> list)
        {
            // instantiate a data table
            DataTable dataTable = new DataTable(typeof(T).Name);

            // get the properties of the types in the collection
            PropertyInfo[] propInfos = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);

            #region Create Columns

            // loop through the properties
            foreach (PropertyInfo pi in propInfos)
            {
                // get the custom attributes of the property
                object[] attributes = pi.GetCustomAttributes(false);

                // get the description attribute from the custom attributes obj
                System.ComponentModel.DescriptionAttribute description = attributes.Where(c => (c is System.ComponentModel.DescriptionAttribute)).FirstOrDefault() as System.ComponentModel.DescriptionAttribute;

                // if the description attribute is not null set the column name with its value
                if (description.IsNotNull())
                    dataTable.Columns.Add(description.Description, Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType);

                // if the description attribute IS null set the column name to the property name
                else
                    dataTable.Columns.Add(pi.Name, Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType);
            }
            #endregion

            #region Create Rows
            // An empty list gives a table that has the columns but no rows.
            foreach (T item in list)
            {
                // add the values to the datatable to create the rows
                object[] values = new object[propInfos.Length];

                // The values are read from the same propInfos array that produced the columns, so
                // value i always lands in column i whether the column was named by a
                // DescriptionAttribute or by the property name.
                for (int i = 0; i < propInfos.Length; i++)
                {
                    // insert the value from the object property into the values obj
                    values[i] = propInfos[i].GetValue(item, null);
                }

                // add the row and its values to the datatable
                dataTable.Rows.Add(values);
            }
            #endregion

            // The table is named after T's simple type name, for example "Customer" for
            // List<Customer>.
            return dataTable;
        }

        //*********************************************************************
        // ToHTMLList
        //*********************************************************************
        /// <summary>
        /// Takes a collection of strings and builds an html list string (unordered unless
        /// isOrdered is set) to be output to the browser.  Can also take an optional class
        /// name to assign a class to the list tag.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="isOrdered"></param>
        /// <param name="className"></param>
        /// <returns></returns>
        public static string ToHTMLList(this List<string> list, bool isOrdered = false, string className = "")
        {
            var sb = new StringBuilder(string.Empty);

            // An empty list produces no tags at all, so the method returns an empty string rather
            // than an empty <ul></ul>.
            if (list.Count > 0)
            {
                var tag = "ul";
                var classStr = "";

                // The class attribute is added only for a non-empty className. With "menu", the
                // opening tag becomes <ul class="menu">.
                if (!string.IsNullOrEmpty(className))
                    classStr = " class=\"" + className + "\"";

                // The same tag variable writes both the opening and the closing tag, so the two
                // always match.
                if (isOrdered)
                    tag = "ol";

                sb.AppendFormat("<{0}{1}>", tag, classStr);

                // Each string goes into its own li element in list order. For example, ["a", "b"]
                // with isOrdered true gives <ol><li>a</li><li>b</li></ol>.
                list.ForEach(s => sb.AppendFormat("<li>{0}</li>", s));

                sb.AppendFormat("</{0}>", tag);
            }

            return sb.ToString();
        }

        //*********************************************************************
        // ToHTMLString
        //*********************************************************************
        /// <summary>
        /// Converts a collection of strings into a single string and adds a line break
        /// to the end of each string.
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static string ToHTMLString(this List<String> list)
        {
            var sb = new StringBuilder(string.Empty);

            // The break follows every string, including the last one. So ["a", "b"] gives "a<br
            // />b<br />", and an empty list gives "".
            list.ForEach(s => sb.Append(s).Append("<br />"));

            return sb.ToString();
        }
    }
}
