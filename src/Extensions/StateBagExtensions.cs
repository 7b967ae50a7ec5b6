/*
 * Typed access to a page or control's StateBag, usually ViewState, following the same Get, Set and
 * Ensure pattern as the session helpers. Get casts the stored object or falls back to a default,
 * and Ensure creates and stores a new T when the key holds nothing.
 */
using System.Linq;
using System.Web.UI;

namespace WELVOVIO.Framework.Core.Extensions
{
    public static class StateBagExtensions
    {
        //*********************************************************************
        // Ensure
        //*********************************************************************
        /// <summary>
        /// Gets a value from a StateBag object based on the key name.  If the value is null
        /// and what is needed is a collection, a new collection for the specified type will
        /// be instantiated and returned.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="state"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static T Ensure<T>(this StateBag state, string key) where T : class, new()
        {
            // As with session state, a value of another type under this key makes Get's cast throw
            // before any new instance is created.
            var result = state.Get<T>(key);
            if (result == null)
            {
                result = new T();
                // The instance is stored in the bag before it is returned, so later Ensure or Get
                // calls for this key on the same bag get this object.
                state.Set(key, result);
            }
            return result;
        }

        //*********************************************************************
        // Get
        //*********************************************************************
        /// <summary>
        /// If the value is null from a StateBag object, and the value is
        /// needed, the default for the type will be returned.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="state"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static T Get<T>(this StateBag state, string key)
        {
            // A missing key yields default(T), which is null for classes and zero for numbers, so
            // Get<int>("PageIndex") starts at 0.
            return state.Get(key, default(T));
        }

        //*********************************************************************
        // Get
        //*********************************************************************
        /// <summary>
        /// Get/Retrieve a value from a StateBag with the ability to
        /// specify the default to use if the value returned is null.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="state"></param>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static T Get<T>(this StateBag state, string key, T defaultValue)
        {
            object result = state[key];
            // The stored object must cast or unbox to exactly T. A boxed int read as long throws
            // InvalidCastException, while a missing key with default 10 returns 10.
            return (T)(result ?? defaultValue);
        }

        //*********************************************************************
        // Set
        //*********************************************************************
        /// <summary>
        /// Sets a Session key or StateBag key value for a given key name.
        /// </summary>
        /// <param name="state"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void Set(this StateBag state, string key, object value)
        {
            // Values kept in ViewState are written into the page between requests, so the stored
            // types must be ones view state can serialize.
            state[key] = value;
        }
    }
}
