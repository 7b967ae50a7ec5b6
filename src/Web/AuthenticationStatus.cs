/*
 * Lists the outcomes of a login attempt: three failure reasons and Success.
 */
namespace WELVOVIO.Framework.Core.Web
{
    public enum AuthenticationStatus
    {
        AccountDisabled,

        InvalidUsername,

        InvalidPassword,

        Success
    }
}
