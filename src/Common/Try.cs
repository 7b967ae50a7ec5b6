#region Imports

using System;
using WELVOVIO.Framework.Core.Logging;

#endregion

namespace WELVOVIO.Framework.Core.Common
{
    public static class Try
    {
        /// <summary>
        /// Runs the action; an exception is written to the logger when one is given, else swallowed.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="logger"></param>
        public static void CatchAndLog(Action action, ILogger logger)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                if (logger != null)
                { logger.Write(ex, MessageType.Error); }
            }
        }
    }
}
