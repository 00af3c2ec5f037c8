using System;
using System.Globalization;
using System.Linq;

namespace Syrira.Infra.CommonExtensions
{
    public static class LanguageExtensions
    {
        /// <summary>
        /// The English name of a language given by its three-letter code ("fra" gives "French"); an
        /// unknown code is given back as it is, so a label is never empty.
        /// </summary>
        public static string ConvertToFullNamedLanguage(this string lang3Iso)
        {
            if (string.IsNullOrWhiteSpace(lang3Iso))
                return lang3Iso;

            var culture = CultureInfo.GetCultures(CultureTypes.NeutralCultures)
                .FirstOrDefault(e => string.Equals(e.ThreeLetterISOLanguageName, lang3Iso.Trim(), StringComparison.OrdinalIgnoreCase));
            return culture != null ? culture.EnglishName : lang3Iso;
        }
    }
}
