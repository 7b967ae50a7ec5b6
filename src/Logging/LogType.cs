/*
 * Lists two log kinds, Event and File, with explicit values starting at one.
 */
namespace WELVOVIO.Framework.Core.Logging
{
    public enum LogType
    {
        Event = 1,

        File = 2,
    }
}
