/*
 * Shows the product selection window modally on the WPF application's dispatcher thread and turns
 * how it closed into a ProductExportResult. The Ids are read from the items' IsSelected flags
 * after the window closes, so the window must set those flags on the very items passed in. Any
 * exception becomes an error result carrying its message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Resto.Front.Api.HelmacWeightPlugin.Interfaces;
using Resto.Front.Api.HelmacWeightPlugin.Models;
using Resto.Front.Api.HelmacWeightPlugin.Resources;

namespace Resto.Front.Api.HelmacWeightPlugin.Service.WPF.Dialogs
{
    /// <summary>
    /// Показывает окно выбора позиций в WPF Application, которое держит Subscription
    /// </summary>
    internal sealed class ProductExportDialogService : IProductExportDialogService
    {
        public ProductExportResult Show(IReadOnlyList<ProductExportItem> products)
        {
            try
            {
                return Application.Current.Dispatcher.Invoke(() =>
                {
                    var window = new ProductExportWindow(products) { Title = Language.ImportProductForHelmacWight };
                    // ShowDialog returns a nullable bool, and anything but true counts as not
                    // confirmed. The selected Ids are still collected in that case.
                    var confirmed = window.ShowDialog() == true;
                    return ProductExportResult.Create(confirmed,
                        new HashSet<Guid>(products.Where(x => x.IsSelected).Select(x => x.Id)));
                });
            }
            catch (Exception e)
            {
                return ProductExportResult.Error(e.Message);
            }
        }
    }
}
