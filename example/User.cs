/*
 * A user for test sign-in whose Login succeeds only for one fixed password.
 */
using WELVOVIO.Framework.Core.Web;

namespace Example
{
    /// <summary>The user that test mode signs in (Web.config: AuthUserAssemblyName, AuthUserNamespace).</summary>
    public class User : IAuthenticationUser
    {
        public int ID { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Password { get; set; }
        public string Username { get; set; }

        /// <summary>
        /// Any other Password, null included, gives InvalidPassword.
        /// </summary>
        public AuthenticationStatus Login() =>
            Password == "secret" ? AuthenticationStatus.Success : AuthenticationStatus.InvalidPassword;
    }
}
