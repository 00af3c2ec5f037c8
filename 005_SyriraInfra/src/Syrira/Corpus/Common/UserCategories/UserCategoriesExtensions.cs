using Syrira.Infra.CommonExtensions;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Syrira.Corpus.Common.UserCategories
{
    public static class UserCategoriesExtensions
    {
        /// <summary>
        /// The file types to import (the Tags of the import-settings toggles) with whether each is
        /// selected; a map never saved selects every type the import can read.
        /// </summary>
        public static Dictionary<string, bool> SafeSelectedFileTypeList(this string json)
        {
            return json.JsonDeserialize<Dictionary<string, bool>>()
                   ?? CustomCategoryDirectoryServices.ReadableFileTypes.ToDictionary(e => e, e => true);
        }

        /// <summary>
        /// The name with every character dropped but letters, digits, dashes and spaces, so it can
        /// name the category's file.
        /// </summary>
        public static string EnsureCategoryValidFilename(this string name)
        {
            return name == null ? null : Regex.Replace(name, @"[^\p{L}\p{Nd}\- ]", string.Empty);
        }
    }
}
