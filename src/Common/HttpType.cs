/*
 * Names two request methods, Get and Post, as plain enum values.
 */
namespace WELVOVIO.Framework.Core.Common
{
    public enum HttpType
    {
        Get,
        Post
    }
}
