using System;
using WELVOVIO.Framework.Core.Extensions;

namespace WELVOVIO.Framework.Core.Logging
{
    public interface ILogger
    {
        /// <summary>
        /// Writes the specified exception to log.
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <param name="type">The type.</param>
        void Write(Exception ex, MessageType type);

        /// <summary>
        /// Writes the specified message to log.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="type">The type.</param>
        void Write(string message, MessageType type);

        /// <summary>
        /// Writes the specified message to log formatted.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="type">The type.</param>
        /// <param name="args">The args.</param>
        void WriteFormat(string message, MessageType type, params object[] args);
    }
}
