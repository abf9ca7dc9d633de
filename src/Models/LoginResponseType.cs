using System;

namespace rensatro.Models
{
    /// <summary>
    /// The answer to a sign-in (POST /v2/auth/session): the user with their name and the access
    /// token for the server API.
    /// </summary>
    [Serializable]
    public class LoginResponseType
    {
        public int UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public LoginAccessType Access { get; set; }
    }

    /// <summary>
    /// Expires is a Unix timestamp.
    /// </summary>
    [Serializable]
    public class LoginAccessType
    {
        public string Token { get; set; }
        public long Expires { get; set; }
    }
}
