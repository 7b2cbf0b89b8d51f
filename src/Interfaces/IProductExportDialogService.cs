using Resto.Front.Api.HelmacWeightPlugin.Models;
using System.Collections.Generic;

namespace Resto.Front.Api.HelmacWeightPlugin.Interfaces
{
    /// <summary>
    /// Сервис окна выгрузки позиций
    /// </summary>
    internal interface IProductExportDialogService
    {
        /// <summary>
        /// Запрашивает у пользователя выбор позиций для выгрузки в POS-терминал
        /// </summary>
        /// <param name="products">Элементы, которые хочет выгрузить пользователь</param>
        /// <returns>Выбранные пользователем ID</returns>
        ProductExportResult Show(IReadOnlyList<ProductExportItem> products);
    }
}
