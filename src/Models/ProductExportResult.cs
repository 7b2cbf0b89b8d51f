using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Resto.Front.Api.HelmacWeightPlugin.Models
{
    /// <summary>
    /// Результат ProductExportDialogService
    /// </summary>
    public sealed class ProductExportResult
    {
        /// <summary>
        /// Выбранные ID
        /// </summary>
        [JsonProperty("SelectedProductIds")]
        public HashSet<Guid> SelectedProductIds { get; private set; } = new HashSet<Guid>();

        /// <summary>
        /// Подтвердил ли пользователь выбор позиций
        /// </summary>
        [JsonProperty("Confirmed")]
        public Boolean Confirmed { get; private set; }

        /// <summary>
        /// Открытое сообщение при ошибке
        /// </summary>
        public string ErrorMessage { get; private set; } = string.Empty;

        /// <summary>
        /// конструктор
        /// </summary>
        [JsonConstructor]
        private ProductExportResult(Boolean confirmed, HashSet<Guid> selectedProductIds, string errorMessage = "")
        {
            // The set is kept as passed, not copied, so a null passed to Create stays null. Error
            // always gives Confirmed false with an empty set, so callers can check Confirmed
            // alone.
            SelectedProductIds = selectedProductIds;
            ErrorMessage = errorMessage;
            Confirmed = confirmed;
        }

        /// <summary>
        /// Создать ProductExportResult
        /// </summary>
        internal static ProductExportResult Create(Boolean confirmed, HashSet<Guid> selectedProductIds) =>
            new ProductExportResult(confirmed, selectedProductIds);

        /// <summary>
        /// Создать ProductExportResult с сообщением об ошибке
        /// </summary>
        internal static ProductExportResult Error(string errorMessage = "") =>
            new ProductExportResult(confirmed: false, new HashSet<Guid>(), errorMessage);
    }
}
