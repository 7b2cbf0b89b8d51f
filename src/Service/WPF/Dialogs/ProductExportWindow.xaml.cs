/*
 * A modal window that lists the given export items in ProductList. Clicking OK sets DialogResult
 * to true, which closes the window and makes ShowDialog return true.
 */
using System.Collections.Generic;
using System.Windows;
using Resto.Front.Api.HelmacWeightPlugin.Models;

namespace Resto.Front.Api.HelmacWeightPlugin.Service.WPF.Dialogs
{
    /// <summary>
    /// Окно выбора позиций для выгрузки в весы
    /// </summary>
    internal partial class ProductExportWindow : Window
    {
        public ProductExportWindow(IReadOnlyList<ProductExportItem> products)
        {
            InitializeComponent();
            ProductList.ItemsSource = products;
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
