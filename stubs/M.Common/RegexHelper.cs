// Replacement for RegexHelper of the maker's M.Common library, which is not to be had:
// Vietnamese text without its marks.
using System.Globalization;
using System.Linq;
using System.Text;

namespace M.Common.Extensions
{
    public static class RegexHelper
    {
        public static string TiengVietKDau(string text)
        {
            var chars = (text ?? "").Normalize(NormalizationForm.FormD)
                .Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray();
            return new string(chars).Replace('đ', 'd').Replace('Đ', 'D').Normalize(NormalizationForm.FormC);
        }
    }
}
