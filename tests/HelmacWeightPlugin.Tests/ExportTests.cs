/*
 * Tests the export button end to end over the in-memory host. The test class itself serves as the
 * settings, giving each test a fresh temp folder, and as the dialog, answering through _answer.
 * PressExport registers the button, presses it and returns the single file left in the folder, or
 * null when none was written. xUnit creates a new instance for each test, so each test has its own
 * host, products and folder; Dispose deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Resto.Front.Api.HelmacWeightPlugin.Extension;
using Resto.Front.Api.HelmacWeightPlugin.Interfaces;
using Resto.Front.Api.HelmacWeightPlugin.Models;
using Resto.Front.Api.HelmacWeightPlugin.Resources;
using Resto.Front.Api.HelmacWeightPlugin.Service.Project;
using Resto.Front.Api.InMemory;
using Xunit;

namespace Resto.Front.Api.HelmacWeightPlugin.Tests
{
    /// <summary>
    /// The export button with the test's own dialog in place of the WPF one, which can't run here.
    /// </summary>
    public class ExportTests : ISettingsService, IProductExportDialogService, IDisposable
    {
        private readonly InMemoryHost _host = new InMemoryHost();
        private readonly Product _cheese = new Product { Name = "Сыр", FastCode = "12", Price = 450m, UseBalanceForSell = true };
        private readonly Product _bun = new Product { Name = "Булка", FastCode = "7", Price = 20m };
        /// <summary>
        /// This product has no FastCode. The first test selects it together with the cheese, yet
        /// expects only the cheese's line in the file.
        /// </summary>
        private readonly Product _noCode = new Product { Name = "Без кода", Price = 5m };
        private Func<IReadOnlyList<ProductExportItem>, ProductExportResult> _answer;

        public string OutputDirectory { get; } = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public ProductExportResult Show(IReadOnlyList<ProductExportItem> products) => _answer(products);

        public void Dispose() => Directory.Delete(OutputDirectory, true);

        private string PressExport()
        {
            Directory.CreateDirectory(OutputDirectory);
            _host.SetProducts(new[] { _cheese, _bun, _noCode });
            new ButtonToPluginsMenu(new PluginContextWrapper(), this, this).RegisterButton();
            // The last button in the host's list is the one just registered.
            _host.PressButton(_host.Buttons.Count - 1);
            return Directory.GetFiles(OutputDirectory).SingleOrDefault();
        }

        [Fact]
        public void ConfirmedExportWritesTheSelectedProductsLines()
        {
            // Selects every item except the bun, which leaves the cheese and the code-less
            // product.
            _answer = items => ProductExportResult.Create(true,
                new HashSet<Guid>(items.Where(x => x.Id != _bun.Id).Select(x => x.Id)));

            var file = PressExport();

            Assert.Equal(new[] { _cheese.ToStringHelmacWeight() }, File.ReadAllLines(file));
            Assert.Equal((Language.ImportProductForHelmacWight, file), _host.ViewManager.Popups.Single());
        }

        [Fact]
        public void CancelledExportWritesNothing()
        {
            // Every item is selected, but the result is unconfirmed and has no error message. So
            // no file may be written, and the popup must carry the cancel text.
            _answer = items => ProductExportResult.Create(false, new HashSet<Guid>(items.Select(x => x.Id)));

            Assert.Null(PressExport());
            Assert.Equal((MemoryViewManager.ErrorTitle, Language.ProductExportCanceledByUser), _host.ViewManager.Popups.Single());
        }
    }
}
