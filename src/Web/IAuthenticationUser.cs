/*
 * Describes a user's identity and credentials, with a Login method that reports its outcome as an
 * AuthenticationStatus.
 */
namespace WELVOVIO.Framework.Core.Web
{
    public interface IAuthenticationUser
    {
        int ID { get; set; }

        string Email { get; set; }

        string FirstName { get; set; }

        string LastName { get; set; }

        string Password { get; set; }

        string Username { get; set; }

        AuthenticationStatus Login();
    }
}
