/*
 * Adds a format-then-append-line helper to StringBuilder.
 */
using System;
using System.Text;

namespace WELVOVIO.Framework.Core.Extensions
{
    public static class StringBuilderExtensions
    {

        public static void AppendLineFormat(this StringBuilder builder, String value, params Object[] parameters)
        {
            // Formats with the current culture, then appends the result followed by a line
            // terminator.
            builder.AppendLine(string.Format(value, parameters));
        }

    }

}
