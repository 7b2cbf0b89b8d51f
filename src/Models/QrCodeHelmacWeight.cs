/*
 * Turns a fixed-width 16-character scale code into a four-character fast code, a weight in
 * kilograms and a price, and reports problems through ErrorMessage instead of throwing. Parse
 * checks the length, slices the fields at fixed offsets and converts them with the string
 * extensions. The constructor then sets ErrorMessage from the text passed in, or, when none is
 * given, from whether a fast code was found.
 */
using Newtonsoft.Json;
using Resto.Front.Api.HelmacWeightPlugin.Extension;
using Resto.Front.Api.HelmacWeightPlugin.Resources;

namespace Resto.Front.Api.HelmacWeightPlugin.Models
{
    internal struct QrCodeHelmacWeight
    {
        // код'4'+вес'6'+цена' 6'+ контроль '0'

        private const int _qrHelmacWeightLength = 16;
        /// <summary>
        /// The field widths 4 + 6 + 6 add up to the total length of 16, so the three slices cover
        /// the whole code with no gap.
        /// </summary>
        private const int _fastCodeLength = 4;
        private const int _weightLength = 6;
        private const int _priceLength = 6;

        /// <summary>
        /// Информация о том, разобран ли весовой штрихкод
        /// </summary>
        [JsonProperty("IsValid")]
        internal bool IsValid => !string.IsNullOrEmpty(FastCode);

        /// <summary>
        /// Быстрый код
        /// </summary>
        [JsonProperty("FastCode")]
        internal string FastCode { get; private set; }

        /// <summary>
        /// Вес
        /// </summary>
        [JsonProperty("Weight")]
        internal decimal Weight { get; private set; }

        /// <summary>
        /// Цена
        /// </summary>
        [JsonProperty("Price")]
        internal decimal Price { get; private set; }

        /// <summary>
        /// Сообщение об ошибке
        /// </summary>
        [JsonProperty("ErrorMessage")]
        internal string ErrorMessage { get; private set; }

        private QrCodeHelmacWeight(string fastCode, decimal weight, decimal price, string errorMessage)
        {
            // Every auto-property must be assigned before the struct reads IsValid below, so
            // ErrorMessage starts as null.
            ErrorMessage = null;
            FastCode = fastCode;
            Weight = weight;
            Price = price;

            if (string.IsNullOrEmpty(errorMessage))
            {
                ErrorMessage = IsValid
                    ? string.Empty
                    : $"{Language.InvalidQRCodeFormat}. {nameof(FastCode)}: {FastCode}, {nameof(Weight)}: {Weight}, {nameof(Price)}: {Price}";
            }
            else
            {
                ErrorMessage = errorMessage;
            }
        }

        /// <summary>
        /// Преобразует данные QR- кода
        /// </summary>
        /// <param name="qrCode"></param>
        /// <returns></returns>
        internal static QrCodeHelmacWeight Parse(string qrCode)
        {
            // Only the length is checked, so any 16-character input gets a non-empty fast code and
            // counts as valid, and a slice that is not a number converts to zero.
            if (string.IsNullOrEmpty(qrCode) || qrCode.Length != _qrHelmacWeightLength)
            {
                return new QrCodeHelmacWeight(string.Empty, decimal.Zero, decimal.Zero,
                    $"{Language.InvalidQRCodeFormat}: {qrCode}");
            }

            var fastCode = qrCode.Substring(0, _fastCodeLength);
            var weight = qrCode.Substring(_fastCodeLength, _weightLength);
            // For 0123001500012345 the fast code is 0123, the weight slice 001500 becomes 1.5 kg,
            // and the price slice 012345 becomes 123.45.
            var price = qrCode.Substring(_fastCodeLength + _weightLength, _priceLength).CentsToMoneyDecimal();
            //конвентируем вес из граммов в килограммы для корректного расчета суммы
            var weightKg = weight.GramsToKilograms();

            return new QrCodeHelmacWeight(fastCode, weightKg, price, string.Empty);
        }
    }
}
