/*
 * Search and visibility helpers for ASP.NET Web Forms control trees. The recursive searches walk
 * each Controls collection depth-first, testing a child before descending into it, and they never
 * test the starting control itself. FindControl with an id uses the built-in lookup instead. The
 * SetVisibility overloads that take IDs resolve each ID through FindControlRecursive.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;

namespace WELVOVIO.Framework.Core.Extensions
{
    public static class ControlExtensions
    {
        #region Methods

        public static IEnumerable<T> All<T>(this Control control) where T : Control
        {
            foreach (Control childControl in control.Controls)
            {
                // This is an exact type match: a control whose type derives from T is not
                // returned, although its children are still searched.
                if (childControl.GetType() == typeof(T))
                {
                    // Results come out parent first, then its descendants. The walk is lazy, so
                    // nothing runs until the result is enumerated.
                    yield return childControl as T;
                }
                if (childControl.HasControls())
                {
                    foreach (T childType in All<T>(childControl))
                    {
                        yield return childType;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the control.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="control">The control.</param>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public static T FindControl<T>(this Control control, string id) where T : class
        {
            // Uses the built-in lookup within the naming container. A control that is found but is
            // not of type T gives null.
            return control.FindControl(id) as T;
        }

        /// <summary>
        /// Finds the control.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="control">The control.</param>
        /// <param name="comparison">The comparison criteria func.</param>
        /// <returns>The found control if found; otherwise null.</returns>
        public static T FindControl<T>(this Control control, Func<T, bool> comparison) where T : class
        {
            foreach (Control ctrl in control.Controls)
            {
                T foundCtrl = ctrl as T;

                // The first match in depth-first order wins, so a matching child is returned
                // before its own descendants are checked.
                if (foundCtrl != null &&
                    comparison(foundCtrl))
                {
                    return foundCtrl;
                }

                foundCtrl = FindControl<T>(ctrl, comparison);
                if (foundCtrl != null)
                {
                    return foundCtrl;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the control recursive.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public static Control FindControlRecursive(this Control control, string id)
        {
            foreach (Control ctrl in control.Controls)
            {
                // IDs are compared case-insensitively, so "btnSave" matches "BTNSAVE". Controls
                // with a null ID are skipped.
                if (ctrl.ID != null &&
                    string.Equals(ctrl.ID, id, StringComparison.InvariantCultureIgnoreCase))
                {
                    return ctrl;
                }

                Control returnCtrl = FindControlRecursive(ctrl, id);
                if (returnCtrl != null)
                {
                    return returnCtrl;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the control recursive.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="control">The control.</param>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public static T FindControlRecursive<T>(this Control control, string id) where T : class
        {
            foreach (Control childControl in control.Controls)
            {
                // A control with the right ID but not of type T is passed over, and the search
                // continues into its children and later siblings.
                if (childControl.ID != null &&
                    string.Equals(childControl.ID, id, StringComparison.InvariantCultureIgnoreCase) &&
                    childControl is T)
                {
                    return childControl as T;
                }

                T returnControl = childControl.FindControlRecursive<T>(id);
                if (returnControl != null)
                {
                    return returnControl;
                }
            }

            return null;
        }

        public static void SetVisibility(this Control control, params Control[] controls)
        {
            control.SetVisibility(true, controls);
        }

        public static void SetVisibility(this Control control, bool visible, params Control[] controls)
        {
            Array.ForEach(controls, c => c.Visible = visible);
        }

        public static void SetVisibility(this Control control, params string[] controlIDs)
        {
            control.SetVisibility(true, controlIDs);
        }

        public static void SetVisibility(this Control control, bool visible, params string[] controlIDs)
        {
            foreach (var item in controlIDs)
            {
                // An ID with no matching control is ignored. Only the first control found for each
                // ID changes.
                var c = control.FindControlRecursive(item);
                if (c != null)
                {
                    c.Visible = visible;
                }
            }
        }

        public static void SetVisibility(this Control control, Predicate<Control> condition, params Control[] controls)
        {
            // Each control's visibility is set to whatever the predicate returns for that control.
            Array.ForEach(controls, c => c.Visible = condition(c));
        }

        public static void SetVisibility(this Control control, Predicate<Control> condition, params string[] controlIDs)
        {
            foreach (var item in controlIDs)
            {
                var c = control.FindControlRecursive(item);
                if (c != null)
                {
                    c.Visible = condition(c);
                }
            }
        }

        public static void SwitchVisibility(this Control control, Control visible, Control notVisible)
        {
            // The order matters when both arguments are the same control: that control ends up
            // hidden.
            visible.Visible = true;
            notVisible.Visible = false;
        }
        #endregion
    }
}
