using System;

namespace Resto.Front.Api.HelmacWeightPlugin.Extension
{
    /// <summary>
    /// Расширения для строк
    /// </summary>
    internal static class StringExtensions
    {
        /// <summary>
        /// Делит строку по словам на две части не длиннее maxLength. В первую входят целые слова,
        /// которые помещаются (слишком длинное первое слово обрезается), во вторую остаток, обрезанный
        /// до maxLength.
        /// </summary>
        internal static void SplitWord(this string value, int maxLength, out string first, out string second)
        {
            var words = value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var taken = 0;
            while (taken < words.Length && string.Join(" ", words, 0, taken + 1).Length <= maxLength)
            {
                taken++;
            }

            first = string.Join(" ", words, 0, taken);
            var rest = string.Join(" ", words, taken, words.Length - taken);
            if (taken == 0)
            {
                first = rest.Substring(0, Math.Min(maxLength, rest.Length));
                rest = rest.Substring(first.Length);
            }

            second = rest.Length > maxLength ? rest.Substring(0, maxLength) : rest;
        }
    }
}
