using System.Security;
using System.Windows.Controls;

namespace FenbeTor.Extensions
{
    /// <summary>
    /// Extension methods for PasswordBox.
    /// </summary>
    public static class PasswordBoxExtensions
    {
        /// <summary>
        /// Returns a copy of the entered password; the caller owns and disposes it.
        /// </summary>
        public static SecureString GetPassword(this PasswordBox passwordBox)
        {
            return passwordBox.SecurePassword;
        }
    }
}
