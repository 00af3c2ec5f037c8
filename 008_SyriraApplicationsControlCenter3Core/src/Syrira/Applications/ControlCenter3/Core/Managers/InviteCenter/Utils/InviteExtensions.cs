using System.Linq;
using System.Text.RegularExpressions;

namespace Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter.Utils
{
    public static class InviteExtensions
    {
        private static readonly Regex EmailAddressPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s.]{2,}$");

        /// <summary>
        /// One address: a local part, an at sign and a domain with a dot, no spaces.
        /// </summary>
        public static bool IsValidEmailAddress(this string email)
        {
            return email != null && EmailAddressPattern.IsMatch(email.Trim());
        }

        /// <summary>
        /// A first and a last name, each with a letter.
        /// </summary>
        public static bool IsValidFullName(this string fullName)
        {
            var names = (fullName ?? string.Empty).Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            return names.Length >= 2 && names.All(e => e.Any(char.IsLetter));
        }

        /// <summary>
        /// Addresses are compared without case or surrounding blanks.
        /// </summary>
        public static string NormalizeEmail(this string email)
        {
            return (email ?? string.Empty).Trim().ToLowerInvariant();
        }
    }
}
