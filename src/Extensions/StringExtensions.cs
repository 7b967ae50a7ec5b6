using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;

namespace WELVOVIO.Framework.Core.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Loads the assembly file (a relative name resolves against the application's base
        /// directory) and creates the named type, or gives null when it is not a T.
        /// </summary>
        public static T CreateInstanceFromPath<T>(this string assemblyFileName, string typeName) where T : class
        {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, assemblyFileName);

            return Assembly.LoadFrom(path).CreateInstance(typeName) as T;
        }

        /// <summary>
        /// Formats the string with the arguments given.
        /// </summary>
        public static string FormatLine(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        public static bool IsNotEmptyOrWhiteSpace(this string value)
        {
            return !string.IsNullOrWhiteSpace(value);
        }

        public static bool IsNotNullOrEmpty(this string value)
        {
            return !string.IsNullOrEmpty(value);
        }

        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Splits the string on commas, trimming each part and dropping the empty ones.
        /// </summary>
        public static string[] SplitOnComma(this string value)
        {
            return value.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
        }

        /// <summary>
        /// Converts the string to T, or gives defaultValue when it is empty or not a T.
        /// </summary>
        public static T To<T>(this string value, T defaultValue)
        {
            if (string.IsNullOrEmpty(value))
                return defaultValue;

            try
            { return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value); }
            catch
            { return defaultValue; }
        }

        /// <summary>
        /// Sends the markup to the current response as an Excel download named fileName, and ends
        /// the response.
        /// </summary>
        public static void ToExcel(this string markup, string fileName)
        {
            var response = HttpContext.Current.Response;

            response.Clear();
            response.AddHeader("Content-Disposition", "attachment; filename=" + fileName);
            response.ContentType = "application/vnd.ms-excel";
            response.Write(markup);
            response.End();
        }

        /// <summary>
        /// Percent-encodes the string as RFC 3986 asks.
        /// </summary>
        public static string UrlEncode(this string value)
        {
            return Uri.EscapeDataString(value ?? string.Empty);
        }
    }
}
