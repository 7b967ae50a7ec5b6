/*
 * Numbers log message kinds explicitly, from General as 1 to Error as 4.
 */
namespace WELVOVIO.Framework.Core.Logging
{
    public enum MessageType
    {
        General = 1,

        Debug = 2,

        Warn = 3,

        Error = 4,
    }
}
