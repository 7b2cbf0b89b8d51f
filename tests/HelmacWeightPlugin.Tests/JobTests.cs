/*
 * Drives the whole plugin through WeightPlugin the way the host would: card swipes that add order
 * items, the product refresh button, culture changes and the export button's presence. Each test
 * gets a new host, whose constructor fills PluginContext before WeightPlugin is created, so the
 * plugin works against that host. Dispose disposes the plugin after each test.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Resto.Front.Api.HelmacWeightPlugin.Resources;
using Resto.Front.Api.InMemory;
using Xunit;

namespace Resto.Front.Api.HelmacWeightPlugin.Tests
{
    /// <summary>
    /// Each job through the plugin's entry class, driven as the host drives it.
    /// </summary>
    public class JobTests : IDisposable
    {
        private readonly InMemoryHost _host = new InMemoryHost();
        private readonly Product _cheese = new Product { Name = "Сыр", FastCode = "12", Price = 450.50m, UseBalanceForSell = true };
        private readonly Product _bun = new Product { Name = "Булка", FastCode = "0007", Price = 35m };
        private readonly WeightPlugin _plugin;

        public JobTests()
        {
            // A product without a FastCode comes first in the catalogue, so swipes must still find
            // the cheese and the bun past it.
            _host.SetProducts(new[] { new Product { Name = "Без кода" }, _cheese, _bun });
            _plugin = new WeightPlugin();
        }

        public void Dispose() => _plugin.Dispose();

        /// <summary>
        /// Pads a code to a 40-character block; for example, "12345 Broken" gets 28 trailing
        /// spaces. The swipe test joins several such blocks into one track.
        /// </summary>
        private static string Block(string code) => code.PadRight(40);

        [Fact]
        public void SwipeAddsWeighedAndPieceItemsAndReportsTheOthersInOnePopup()
        {
            // According to the assertions, the first block should add the cheese at 1.25 and
            // 450.50, and the second should add the bun at 2 and 35. The third block should come
            // back as text in the popup, and the last one's 9999 should be reported as not found.
            _host.SwipeCard(Block("0012001250045050 Сыр") + Block("0007000002003500 Булка")
                + Block("12345 Broken") + "9999000100010000");

            // The good blocks are added even though others fail, and both failures go into a
            // single error popup.
            Assert.Equal(new[] { (_cheese, 1.25m, 450.50m), (_bun, 2m, 35m) },
                _host.Order.Guest.Items.Select(x => ((Product)x.Product, x.Amount, x.Price)));
            var popup = _host.ViewManager.Popups.Single();
            Assert.Equal(MemoryViewManager.ErrorTitle, popup.Title);
            Assert.Contains("12345 Broken", popup.Text);
            Assert.Contains(Language.ProductNotFound + ", 9999", popup.Text);
        }

        [Fact]
        public void RefreshButtonMakesNewProductsFoundBySwipe()
        {
            var apples = new Product { Name = "Яблоки", FastCode = "55", Price = 120m, UseBalanceForSell = true };
            _host.SetProducts(new[] { _cheese, _bun, apples });
            // Before the refresh, the swipe adds nothing: the plugin does not see the new
            // catalogue until the refresh button is pressed.
            _host.SwipeCard("0055000500060000");
            Assert.Empty(_host.Order.Guest.Items);

            // The refresh button is looked up by its caption, so the test does not depend on the
            // order in which the plugin adds its buttons.
            _host.PressButton(_host.Buttons.ToList().FindIndex(x => x.Caption == Language.UpdateProductMenu));
            Assert.Equal((Language.ProductsUpdated, Language.TheProductList), _host.ViewManager.Popups.Last());
            _host.SwipeCard("0055000500060000");

            Assert.Equal(apples, _host.Order.Guest.Items.Single().Product);
        }

        [Fact]
        public void CultureChangeTakesTheNewCultureOrWithoutItThoseOfTheTerminal()
        {
            // Saves the thread and default cultures, which the handler may change, so that the
            // finally block can restore them for other tests.
            var culture = Thread.CurrentThread.CurrentCulture;
            var uiCulture = Thread.CurrentThread.CurrentUICulture;
            var defaultCulture = CultureInfo.DefaultThreadCurrentCulture;
            var defaultUiCulture = CultureInfo.DefaultThreadCurrentUICulture;
            _host.TerminalSettings.Culture = new CultureInfo("ru-RU");
            _host.TerminalSettings.UICulture = new CultureInfo("de-DE");
            try
            {
                // With no new culture, the terminal's settings apply. Culture and UICulture are
                // set to different values so that the test can tell which setting reached which
                // property.
                _host.ChangeCulture(null, null);

                Assert.Equal("ru-RU", Thread.CurrentThread.CurrentCulture.Name);
                Assert.Equal("de-DE", Thread.CurrentThread.CurrentUICulture.Name);

                // With a new culture given, both the culture and the UI culture take it, and the
                // previous culture has no effect.
                _host.ChangeCulture(new CultureInfo("en-US"), new CultureInfo("fr-FR"));
                Assert.Equal("fr-FR", Thread.CurrentThread.CurrentCulture.Name);
                Assert.Equal("fr-FR", Thread.CurrentThread.CurrentUICulture.Name);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
                CultureInfo.DefaultThreadCurrentCulture = defaultCulture;
                CultureInfo.DefaultThreadCurrentUICulture = defaultUiCulture;
            }
        }

        [Fact]
        public void ExportButtonIsInThePluginsMenu()
        {
            // Only the caption is checked here; the export itself is tested in ExportTests.
            Assert.Contains(Language.ImportProductForHelmacWight, _host.Buttons.Select(x => x.Caption));
        }
    }
}
