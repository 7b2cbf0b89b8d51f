// Ignore Spelling: Helmac

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Resto.Front.Api.Data.View;
using Resto.Front.Api.HelmacWeightPlugin.Attributes;
using Resto.Front.Api.HelmacWeightPlugin.Extension;
using Resto.Front.Api.HelmacWeightPlugin.Interfaces;
using Resto.Front.Api.HelmacWeightPlugin.Models;
using Resto.Front.Api.HelmacWeightPlugin.Resources;
using Resto.Front.Api.UI;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Data.Assortment;
using Resto.Front.Api.Editors;

namespace Resto.Front.Api.HelmacWeightPlugin.Service.Project
{
    /// <summary>
    /// Turns a card swipe into order items. The swiped Track2 text is cut into blocks, and each
    /// block is parsed as a weight code, matched to a cached product by fast code, and added to the
    /// order in its own edit session. Every failure is collected and shown in one error popup. The
    /// product cache is filled at construction and refreshed from a plugins-menu button.
    /// </summary>
    internal sealed class OrderEditCardSlided : IOrderEditCardSlided, IDisposable
    {
        #region Constants

        private readonly IPluginContextWrapper _contextWrapper;
        private readonly IDisposable _buttonDisposable;

        #endregion

        #region Fields

        private readonly ILog _log;
        /// <summary>
        /// Track2 is cut into blocks of this many characters, and only the first _qrCodeLength
        /// characters of each block are parsed.
        /// </summary>
        private const int _codeLengthWithName = 40;
        private IReadOnlyList<IProduct> _products;
        private const int _qrCodeLength = 16;

        #endregion

        #region Ctor

        public OrderEditCardSlided(IPluginContextWrapper contextWrapper)
        {
            // The button's callback replaces the product cache. The returned handle is kept so
            // that Dispose can remove the button.
            _buttonDisposable = contextWrapper.Operation.AddButtonToPluginsMenu(Language.UpdateProductMenu,
                x => { CallBackRefreshProducts(x.viewManager, x.printer); });
            // A null product list becomes empty, so lookups return null and report ProductNotFound
            // instead of throwing.
            _products = contextWrapper.Operation.GetActiveProducts() ?? Array.Empty<IProduct>();
            _contextWrapper = contextWrapper;
            _log = contextWrapper.Log;
        }

        #endregion
        #region methods

        public bool EditCardSlided(CardInputDialogResult card, IOrder order, IOperationService os, IViewManager viewManager)
        {
            _log.StartMethod(nameof(card), card);

            // For example, an 85-character Track2 gives blocks of 40, 40 and 5 characters, and
            // each block yields at most its first 16 characters, trimmed.
            var strings = GetSplitTrack2(card);
            var errors = new StringBuilder();
            foreach (string str in strings)
            {
                var qrCodeHelmacWeight = QrCodeHelmacWeight.Parse(str);
                _log.DebugInfo(nameof(qrCodeHelmacWeight), qrCodeHelmacWeight);
                if (!qrCodeHelmacWeight.IsValid)
                {
                    // An invalid code is recorded together with the string that produced it, and
                    // the loop moves on to the next block.
                    errors.AppendLine(string.Join(", ", qrCodeHelmacWeight.ErrorMessage, str));
                    continue;
                }

                var product = GetProduct(_products, qrCodeHelmacWeight.FastCode);
                if (product == null)
                {
                    errors.AppendLine(string.Join(", ", Language.ProductNotFound, qrCodeHelmacWeight.FastCode));
                    continue;
                }

                _log.DebugInfo($"product.FullName {product.FullName}");
                AddProductToOrder(order, os, qrCodeHelmacWeight, product, errors);
                // The order is read again by id after each item, so the next item is added to the
                // order as it stands after the previous submit.
                order = _contextWrapper.Operation.TryGetOrderById(order.Id);
            }

            if (errors.Length > 0)
            {
                _log.Error("Errors occurred while editing card sledded:\n" + errors.ToString());
                viewManager.ShowErrorPopup(string.Join("\n", Language.ErrorsOccurredWhileEditingCardSledded, errors.ToString()));
            }
            _log.FinishMethod("");
            // Returns true whether or not any item was added. Errors reach the user only through
            // the popup.
            return true;
        }

        private void AddProductToOrder(IOrder order, IOperationService os, QrCodeHelmacWeight qrCodeHelmacWeight,
            IProduct product, StringBuilder errors)
        {
            _log.StartMethod("");
            try
            {
                var credentials = os.GetDefaultCredentials();
                // The item goes to the last guest. An order with no guests makes Last throw, and
                // that code is then reported in the error popup.
                var guest = order.Guests.Last();
                var productScale = product.Scale?.DefaultSize;
                IEditSession editSession = os.CreateEditSession();
                // Products sold by balance take the weight as it is, while others take it through
                // GramsToAmount.
                var amount = product.UseBalanceForSell
                    ? qrCodeHelmacWeight.Weight
                    : qrCodeHelmacWeight.Weight.GramsToAmount();
                editSession
                    .AddOrderProductItem(amount, product, order, guest, productScale, OrderItemCourse.Unset, qrCodeHelmacWeight.Price);
                // Each code is submitted on its own, so items added earlier stay in the order when
                // a later one fails.
                os.SubmitChanges(editSession, credentials);
            }
            catch (Exception e)
            {
                _log.DebugError(e);
                errors.AppendLine(string.Join(", ", e.Message, product.FullName));
            }

            _log.FinishMethod("");
        }

        private List<string> GetSplitTrack2(CardInputDialogResult card)
        {
            _log.StartMethod("");
            List<string> strings = new List<string>();
            try
            {
                // A Track2 that cannot be split, such as a null one, is logged and gives an empty
                // list, so no items are added and no popup is shown.
                return strings = SplitTrack(card.Track2, _codeLengthWithName);
            }
            catch (Exception e)
            {
                _log.DebugError(e);
                return new List<string>();
            }
            finally
            {
                _log.FinishMethod(nameof(strings), strings);
            }
        }

        public List<string> SplitTrack(string track2, int length)
        {
            List<string> result = new List<string>();
            // The test is > rather than >=, so a Track2 of exactly 40 characters stays one block,
            // and an empty Track2 gives one empty block.
            while (track2.Length > length)
            {
                result.Add(track2.Substring(0, length) + "\n");
                track2 = track2.Remove(0, length);
            }

            result.Add(track2 + "\n");

            // A block shorter than 16 characters with its "\n" is taken whole, and Parse reports it.
            return result.Select(x => x.Substring(0, Math.Min(_qrCodeLength, x.Length)).Trim()).ToList();
        }

        private IProduct? GetProduct(IReadOnlyList<IProduct> products, string fastCode)
        {
            _log.StartMethod("");

            // An exact match is tried first. Leading zeros are ignored on both sides only when no
            // exact match exists.
            if (products.FirstOrDefault(x => x.FastCode == fastCode) is not null)
            {
                _log.FinishMethod("");
                return products.FirstOrDefault(x => x.FastCode == fastCode);
            }

            _log.FinishMethod(nameof(GetByFastCodeIgnoringLeadingZeros));
            return GetByFastCodeIgnoringLeadingZeros(fastCode, products);
        }

        private static IProduct? GetByFastCodeIgnoringLeadingZeros(
            string fastCode,
            IReadOnlyList<IProduct> products)
        {
            // For example, the code "00123" normalizes to "123" and matches a product whose fast
            // code is "0123".
            string normalizedCode = fastCode.TrimStart('0');

            return products
                .FirstOrDefault(x => x.FastCode?.TrimStart('0') == normalizedCode);
        }

        private void CallBackRefreshProducts(IViewManager vm, IReceiptPrinter printer)
        {
            // Replacing the reference swaps the cache in one step, and lookups already under way
            // keep the list they were passed.
            _products = _contextWrapper.Operation.GetActiveProducts() ?? Array.Empty<IProduct>();
            vm.ShowOkPopup(Language.ProductsUpdated, Language.TheProductList);
        }
        #endregion
        
        #region Dispose

        public void Dispose()
        {
            // Only the menu button is released here.
            _buttonDisposable?.Dispose();
        }

        #endregion
    }
}
