/*
 * Helpers that invoke an optional delegate or event handler only when it is not null, passing the
 * given arguments through unchanged.
 */
#region Imports

using System;

#endregion

namespace WELVOVIO.Framework.Core.Common
{
    public static class EventHelper
    {
        #region Methods

        public static void Raise<T>(T eventArgs, Action<T> action)
            where T : class
        {
            if (action != null)
            { action(eventArgs); }
        }

        public static void Raise<T>(EventHandler<T> action, object sender, T eventArgs)
            where T : EventArgs
        {
            if (action != null)
            { action(sender, eventArgs); }
        }

        public static T2 Raise<T1, T2>(T1 eventArgs, Func<T1, T2> action)
            where T1 : class
        {
            if (action != null)
            { return action(eventArgs); }

            // With no callback the caller gets default(T2): null for reference types, zero or
            // false for value types.
            return default(T2);
        }

        #endregion
    }
}
