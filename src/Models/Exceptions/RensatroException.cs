using System;

namespace rensatro.Models.Exceptions
{
    /// <summary>
    /// Raised when the back-end answers a request with an error. Error carries the message meant
    /// for the user.
    /// </summary>
    public class RensatroException : Exception
    {
        #region Constructors

        public RensatroException(RensatroErrorType error) : base(error?.ErrorMessage)
        {
            Error = error;
        }

        #endregion

        #region Properties

        public RensatroErrorType Error { get; }

        #endregion
    }
}
