using Newtonsoft.Json;
using Resto.Front.Api.Data.Assortment;
using Resto.Front.Api.HelmacWeightPlugin.Service.WPF.ViewModels;
using System;
using System.Collections.Generic;

namespace Resto.Front.Api.HelmacWeightPlugin.Models
{
    /// <summary>
    /// Элемент для выгрузки в POS-терминал
    /// </summary>
    public sealed class ProductExportItem : ViewModelBase
    {
        /// <summary>
        /// Backing field for IsSelected, whose setter goes through SetField instead of assigning
        /// directly.
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// Id товара
        /// </summary>
        [JsonProperty("id")]
        public Guid Id { get; private set; }

        /// <summary>
        /// Название
        /// </summary>
        [JsonProperty("DishName")]
        public string DishName { get; private set; } = string.Empty;

        /// <summary>
        /// Артикул
        /// </summary>
        [JsonProperty("Sku")]
        public string Sku { get; private set; } = string.Empty;

        /// <summary>
        /// быстрый код
        /// </summary>
        [JsonProperty("FastCode")]
        public string FastCode { get; private set; } = string.Empty;

        /// <summary>
        /// Флаг выгружается ли Товар
        /// </summary>
        [JsonProperty("IsSelected")]
        public bool IsSelected
        {
            get => _isSelected;
            set => this.SetField(ref _isSelected, value);
        }

        /// <summary>
        /// Признак, что товар весовой, рассчитывается цена за килограмм
        /// </summary>
        [JsonProperty("UseBalanceForSell")]
        public Boolean UseBalanceForSell { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        [JsonConstructor]
        private ProductExportItem(Guid id, string dishName, string sku, string fastCode, bool isSelected, Boolean useBalanceForSell)
        {
            // Newtonsoft calls this private constructor and matches its parameters to the JSON
            // names without regard to case. Renaming a parameter away from its property name means
            // that value is no longer read.
            UseBalanceForSell = useBalanceForSell;
            IsSelected = isSelected;
            FastCode = fastCode;
            DishName = dishName;
            Sku = sku;
            Id = id;
        }

        /// <summary>
        /// Создать ProductExportItem из IProduct
        /// </summary>
        internal static ProductExportItem Create(IProduct product) =>
            new ProductExportItem(product.Id, product.Name, product.Number, product.FastCode ?? string.Empty, isSelected: true,
                 product.UseBalanceForSell);

        /// <summary>
        /// Массовое создание ProductExportItem из ienumerable IProduct
        /// </summary>
        internal static IReadOnlyList<ProductExportItem> Create(IEnumerable<IProduct> products)
        {
            var result = new List<ProductExportItem>();

            // Every item starts selected, and a null fast code becomes an empty string. Passing a
            // null sequence throws here, and an empty one gives an empty list.
            foreach (var item in products)
            {
                result.Add(Create(item));
            }

            return result;
        }
    }
}
