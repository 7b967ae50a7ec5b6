/*
 * Typed access to ASP.NET session state. Get casts the stored object and falls back to a default,
 * Set stores the value under the key, and Ensure combines the two so a key always holds an
 * instance of T. All three read and write the session's key indexer, so values written by Set are
 * the ones Get and Ensure return.
 */
using System.Web.SessionState;

namespace WELVOVIO.Framework.Core.Extensions
{
    public static class SessionExtensions
    {
        //*********************************************************************
        // Ensure
        //*********************************************************************
        /// <summary>
        /// Takes an HTTP Session key name and returns the NEW or EXISTING collection for that key name.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="state"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static T Ensure<T>(this HttpSessionState state, string key) where T : class, new()
        {
            // A value stored under the key with a different type makes the cast inside Get throw,
            // so Ensure expects the key to hold T or nothing.
            var result = state.Get<T>(key);
            if (result == null)
            {
                result = new T();
                // The new instance is stored before it is returned, so later calls with the same
                // key get this same object, and changes made to it are part of the session value.
                state.Set(key, result);
            }
            return result;
        }

        //*********************************************************************
        // Get
        //*********************************************************************
        /// <summary>
        /// Gets the value of an Http session key by a given key name.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="state"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static T Get<T>(this HttpSessionState state, string key)
        {
            // With no value stored, this returns null for reference types and zero for numbers.
            // For example, Get<int>("count") gives 0.
            return state.Get(key, default(T));
        }

        //*********************************************************************
        // Get
        //*********************************************************************
        /// <summary>
        /// Gets an HTTP session key value by key name and if the value is null, returns
        /// the default for the type.  A default value can be passed as the third parameter
        /// which will be used if the value is null.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="state"></param>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static T Get<T>(this HttpSessionState state, string key, T defaultValue)
        {
            object result = state[key];
            // Null and a missing key are treated alike. Any other stored value must unbox or cast
            // to exactly T: a stored int read as long throws InvalidCastException, while
            // Get<int>("count", 5) with nothing stored returns 5.
            return (T)(result ?? defaultValue);
        }

        //*********************************************************************
        // Set
        //*********************************************************************
        /// <summary>
        /// Sets an HTTP Session key value based on a given key name and value.
        /// </summary>
        /// <param name="state"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void Set(this HttpSessionState state, string key, object value)
        {
            // Storing null makes later Get calls return their default, just as for a key that was
            // never set.
            state[key] = value;
        }
    }
}
