using System;

namespace Resto.Front.Api.HelmacWeightPlugin.Extension
{
    /// <summary>
    /// Расширения/ Преобразования
    /// </summary>
    internal static class ConvertExtensions
    {
        /// <summary>
        /// Конвертирует сумму в строку денег в копейках.
        /// </summary>
        internal static string ToCentsString(this decimal sum, string format = null)
        {
            // For example, 12.34 with "D6" gives "001234", and 12.345 gives "1235".
            return decimal.ToInt64(Math.Round(sum * 100, 0, MidpointRounding.AwayFromZero))
                .ToString(format);
        }

        /// <summary>
        /// Конвертирует строку вес из граммов в килограммы
        /// </summary>
        internal static decimal GramsToKilograms(this string weight)
        {
            if (string.IsNullOrEmpty(weight) || weight.Equals("0"))
            {
                return decimal.Zero;
            }

            // Input that does not parse gives zero rather than throwing; "001250" gives 1.25.
            if (!decimal.TryParse(weight, out decimal result)) return decimal.Zero;

            return result / 1000;
        }
        /// <summary>
        /// Конвертирует строку денег из копеек в рубли 10000 > 100.0
        /// </summary>
        internal static decimal CentsToMoneyDecimal(this string sum)
        {
            if (string.IsNullOrEmpty(sum) || sum.Equals("0"))
            {
                return decimal.Zero;
            }

            if (!decimal.TryParse(sum, out decimal result)) return decimal.Zero;
            // For example, "012345" gives 123.45.
            return result / 100;
        }

        /// <summary>
        ///  Конвертирует вес в граммах в кол-во
        /// </summary>
        internal static int GramsToAmount(this decimal value)
        {
            // For example, 1.25 gives 1250. The fraction is dropped, and results beyond the int
            // range throw OverflowException.
            return decimal.ToInt32(value * 1000);
        }
    }
}
