namespace MILATOR.Wordwall.Services
{
    /// <summary>
    /// News position in home screen grid
    /// </summary>
    public enum NewsPositionEnum
    {
        /// <summary>
        /// Item goes at top
        /// </summary>
        Top = 0,

        /// <summary>
        /// Item goes at left
        /// </summary>
        Left = 1,

        /// <summary>
        /// Item goes at bottom
        /// </summary>
        Bottom = 2,

        /// <summary>
        /// Item goes at right
        /// </summary>
        Right = 3,

        /// <summary>
        /// Item is the image alone
        /// </summary>
        ImageOnly = 4
    }

    /// <summary>
    /// Reasons login can fail
    /// </summary>
    public enum LoginResponseCodeEnum
    {
        /// <summary>
        /// Login passed, so OK
        /// </summary>
        Ok = 0,

        /// <summary>
        /// No user found matching login
        /// </summary>
        InvalidEmail = 1,

        /// <summary>
        /// User id known, but password incorrect
        /// </summary>
        BadLogin = 2,

        /// <summary>
        /// Their licence blocked
        /// </summary>
        Blocked = 3,

        /// <summary>
        /// Don't remember
        /// </summary>
        DontRememberMe = 4,

        /// <summary>
        /// User known, but the email address is not verified yet
        /// </summary>
        UnverifiedEmailAddress = 5
    }
}
