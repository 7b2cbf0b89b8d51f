/*
 * Adds a plugins-menu button whose handler reads the host's active products, lets the user pick
 * some in the export dialog, and writes one line per picked product to a CSV file in the
 * configured output folder. The button exists only after RegisterButton is called. Each press ends
 * in a popup on the view manager that the host passes to the callback. On success the popup shows
 * the file path; otherwise it shows the dialog's error, a cancel message or the exception's
 * message.
 */
using System;
using System.IO;
using System.Linq;
using Resto.Front.Api.HelmacWeightPlugin.Extension;
using Resto.Front.Api.HelmacWeightPlugin.Interfaces;
using Resto.Front.Api.HelmacWeightPlugin.Models;
using Resto.Front.Api.HelmacWeightPlugin.Resources;
using Resto.Front.Api.UI;

namespace Resto.Front.Api.HelmacWeightPlugin.Service.Project
{
    /// <summary>
    /// Кнопка выгрузки продуктов в файл для весов в меню плагинов
    /// </summary>
    internal sealed class ButtonToPluginsMenu : IButtonToPluginsMenu
    {
        #region Constants

        private const string _fileName = "HelmacWeightProducts.csv";

        #endregion

        #region Fields

        private readonly IPluginContextWrapper _contextWrapper;
        private readonly IProductExportDialogService _dialogService;
        private readonly ISettingsService _settings;

        #endregion

        #region Ctor

        public ButtonToPluginsMenu(IPluginContextWrapper contextWrapper, IProductExportDialogService dialogService, ISettingsService settings)
        {
            _contextWrapper = contextWrapper;
            _dialogService = dialogService;
            _settings = settings;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The host calls back with a tuple. Only its view manager is used; the printer part is
        /// ignored.
        /// </summary>
        public IDisposable RegisterButton() =>
            _contextWrapper.Operation.AddButtonToPluginsMenu(Language.ImportProductForHelmacWight,
                x => ExportProducts(x.viewManager));

        private void ExportProducts(IViewManager viewManager)
        {
            try
            {
                // One product list feeds both the dialog and the selected-Id filter below, so the
                // Ids the dialog returns match these products.
                var products = _contextWrapper.Operation.GetActiveProducts();
                var result = _dialogService.Show(ProductExportItem.Create(products));
                // An unconfirmed result covers both a cancel and a dialog failure. An empty
                // ErrorMessage is taken to mean the user cancelled.
                if (!result.Confirmed)
                {
                    viewManager.ShowErrorPopup(string.IsNullOrEmpty(result.ErrorMessage)
                        ? Language.ProductExportCanceledByUser
                        : result.ErrorMessage);
                    return;
                }

                // Пустые строки (продукт без быстрого кода) в файл не попадают.
                var lines = products
                    .Where(x => result.SelectedProductIds.Contains(x.Id))
                    .Select(x => x.ToStringHelmacWeight())
                    .Where(x => !string.IsNullOrEmpty(x))
                    .ToList();
                // GetFullPath resolves a relative OutputDirectory against the process's current
                // directory. WriteAllLines overwrites an existing file with this name.
                var path = Path.GetFullPath(Path.Combine(_settings.OutputDirectory, _fileName));
                File.WriteAllLines(path, lines);
                viewManager.ShowOkPopup(Language.ImportProductForHelmacWight, path);
            }
            catch (Exception e)
            {
                // Any failure, such as a missing output folder, is logged and shown as a popup
                // rather than thrown back to the host.
                _contextWrapper.Log.DebugError(e);
                viewManager.ShowErrorPopup(e.Message);
            }
        }

        #endregion
    }
}
