using Resto.Front.Api.Data.Assortment;
using System;
using System.Linq;

namespace Resto.Front.Api.HelmacWeightPlugin.Extension
{
    /// <summary>
    /// Extension для IProduct
    /// </summary>
    internal static class IProductExtension
    {
        /// <summary>
        /// Fixed widths and codes of the scale record fields; changing them shifts every following
        /// column.
        /// </summary>
        private const int _maxNameLength = 20;
        private const string _weightGoods = "P";
        private const string _pieceGoods = "C";
        private const int _maxLengthBarcode = 6;
        private const string _defaultPluId = "0000";
        private const int _maxLengthPluId = 4;
        private const int _maxLengthEANCODE = 13;

        /// <summary>
        /// Перевод в строку для создания CSV- файла
        /// </summary>
        internal static string ToStringHelmacWeight(this IProduct product)
        {
            try
            {
                // A null product or an empty fast code yields an empty string instead of a record,
                // so callers must skip empty lines.
                if (product == null) return string.Empty;
                var fastCode = product.FastCode;
                if (string.IsNullOrEmpty(fastCode))
                {
                    PluginLog.DebugWarn(PluginContext.Log, $"Product {product.Name}, {nameof(product.FastCode)} {product.FastCode}, {nameof(product.Number)} {product.Number}, has empty {nameof(product.FastCode)}.");
                    return string.Empty;
                }
                // Longer codes keep only their first 4 characters and shorter ones are
                // zero-padded: "7" gives "0007" and "123456" gives "1234". Codes that differ only
                // after the fourth character collide.
                var productNum = fastCode.Length > _maxLengthPluId ? fastCode.Substring(0, _maxLengthPluId) : fastCode.PadLeft(_maxLengthPluId, '0');
                product.Name.SplitWord(_maxNameLength, out string productName, out string descriptionOfProducts);
                // PadRight never truncates, so a field stays 20 wide only if SplitWord returns
                // parts no longer than 20.
                productName = productName.PadRight(_maxNameLength); //PadRight добавляет пробелы до 20 символов, чтобы позиции каждого элемента было точно 20 символов
                descriptionOfProducts = descriptionOfProducts.PadRight(_maxNameLength);
                var positionsTypeOfSale = product.UseBalanceForSell ? _weightGoods : _pieceGoods;
                // D6 pads to at least six digits but does not cap, so 10000.00 gives the seven
                // digits "1000000".
                var priceProduct = product.Price.ToCentsString(format: "D6");//цена
                var partialRemainingAmt = "00";//частичный остаток в сутках
                var percentOfRemainingAmt = "000";//процент от остатка
                var amtActualClosureInPackagingOfTheSameType = "000";//Количество фактического закрытия в упаковках того же типа(Закрытый остаток)
                var integrationCode = _defaultPluId;//Код для интеграции с 1С (не длиннее 6 символов)
                // The 4-character code is widened to 6, so "0007" gives "000007".
                var idSku = productNum.PadLeft(_maxLengthBarcode, '0');//идентификатор товара
                // код ПЛУ, по которому можно найти запись в «Конфигуратор.exe», не передавать (=0000)
                var amgTare = "0";//Тара (0 – нет)
                var typeProduct = product.UseBalanceForSell ? "B000" : "0000"; //тип продукта, если весовой=B000, если штучный=0000
                // This is "P" for every product; only positionsTypeOfSale changes with
                // UseBalanceForSell.
                var fromHelmacWeight = _weightGoods;//Вес от машины (P-вес, C-штуки)
                // Appended to "P" to form "P1" when open price is allowed, otherwise "P0".
                var dataForBarcode = product.CanSetOpenPrice ? "1" : "0";
                var caption = "00";//Заголовок (растровый номер)
                var barcodeType = "O";//тип штрих -кода О-вес
                // The embedded spaces belong to the fixed field and must be kept exactly.
                var controlFixedData = "0000000     000000000000000000000000";// Число Контрольные  фиксированные данные
                var sizeData = "00";//  Размерная информация (0 – не используется)
                var barcodeEan = product.BarcodeContainers.FirstOrDefault()?.Barcode ?? string.Empty;//основной штрихкод
                // A product without a barcode gives thirteen zeros. PadLeft does not cut, so
                // longer barcodes stay longer.
                barcodeEan = barcodeEan.PadLeft(_maxLengthEANCODE, '0');
                var idGoods = "00"; // Идентификатор товара (если 0, то track)
                // The argument order is the record layout. A name part with a comma is quoted, so
                // the columns stay aligned.
                var convertedProduct = string.Join(",",
                        productNum,
                        ToCsvField(productName),
                        ToCsvField(descriptionOfProducts),
                        positionsTypeOfSale,//Признак позиции 1
                        priceProduct,//цена
                        partialRemainingAmt,//частичный остаток в сутках
                        percentOfRemainingAmt,//процент от остатка
                        amtActualClosureInPackagingOfTheSameType,//Количество фактического закрытия в упаковках того же типа(Закрытый остаток)
                        integrationCode,
                        idSku,//идентификатор товара
                        _defaultPluId, //код ПЛУ именно ПЛУ (определяет тип весового товара для учета штрихкодов, для весовых товаров, длина кода не должна превышать 4 символов)
                        amgTare,
                        typeProduct, //B000 весовой тип продукции, штучный=0000
                        $"{fromHelmacWeight}{dataForBarcode}",
                        caption,//Заголовок (растровый номер)
                        $"{barcodeType}{controlFixedData}",// Число Контрольные  фиксированные данные
                        sizeData,
                        barcodeEan,//основной штрихкод
                        idGoods);// Идентификатор товара (если 0, то track)

                return convertedProduct;
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown, so one failing product stops the caller
                // unless it catches.
                PluginLog.DebugError(PluginContext.Log, ex);
                throw;
            }
        }

        /// <summary>
        /// Поле с запятой берётся в кавычки, кавычки внутри удваиваются
        /// </summary>
        private static string ToCsvField(string value) =>
            value.Contains(",") ? $"\"{value.Replace("\"", "\"\"")}\"" : value;
    }
}
