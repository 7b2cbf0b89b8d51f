/*
 * xUnit tests run the weight plugin against an in-memory host, covering how 16-character scale
 * codes are parsed, how a card track is cut into codes and matched to products by fast code, how a
 * product is written as a scale record, the number conversions and config validation. xUnit builds
 * a new class instance per test, so each test gets a fresh _host, while the static plugin context
 * is why parallel runs are disabled.
 */
using System;
using System.Linq;
using Resto.Front.Api.HelmacWeightPlugin.Extension;
using Resto.Front.Api.HelmacWeightPlugin.Models;
using Resto.Front.Api.HelmacWeightPlugin.Resources;
using Resto.Front.Api.HelmacWeightPlugin.Service.Project;
using Resto.Front.Api.HelmacWeightPlugin.Service.Project.Validators;
using Resto.Front.Api.InMemory;
using Xunit;

// PluginContext is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Resto.Front.Api.HelmacWeightPlugin.Tests
{
    public class RulesTests
    {
        private readonly InMemoryHost _host = new InMemoryHost();

        [Fact]
        public void ParseReadsFastCodeWeightAndPriceOfSixteenCharacters()
        {
            // Positions 0–3 are the fast code, 4–9 the weight in grams ("001250" is 1.25 kg) and
            // 10–15 the price in cents ("012345" is 123.45).
            var code = QrCodeHelmacWeight.Parse("0012001250012345");
            Assert.True(code.IsValid);
            Assert.Equal("0012", code.FastCode);
            Assert.Equal(1.25m, code.Weight);
            Assert.Equal(123.45m, code.Price);

            // Fifteen characters are one short, so parsing fails and the message starts with the
            // localized format error.
            var wrong = QrCodeHelmacWeight.Parse("001200125001234");
            Assert.False(wrong.IsValid);
            Assert.StartsWith(Language.InvalidQRCodeFormat, wrong.ErrorMessage);
        }

        [Fact]
        public void SplitTrackCutsBlocksAndEveryFailedCodeReachesThePopup()
        {
            var handler = new OrderEditCardSlided(new PluginContextWrapper());
            // Each block is padded to 40 characters; SplitTrack keeps only the leading code of
            // each block, and the last block may be shorter than 40.
            var track = "0012001250012345 Cheese".PadRight(40) + "0007000002005000 Bun".PadRight(40) + "0009000001000100";

            Assert.Equal(new[] { "0012001250012345", "0007000002005000", "0009000001000100" },
                handler.SplitTrack(track, 40));
            var shortTrack = track.Substring(0, 40) + "0001";
            // A short tail such as "0001" still comes back as its own block rather than being
            // dropped.
            Assert.Equal(new[] { "0012001250012345", "0001" }, handler.SplitTrack(shortTrack, 40));

            // Only fast code "12" exists, so the "0012" line adds one item and "0001" fails and is
            // named in the popup.
            _host.SetProducts(new[] { new Product { Name = "Cheese", FastCode = "12", UseBalanceForSell = true } });
            handler = new OrderEditCardSlided(new PluginContextWrapper());
            handler.EditCardSlided(new Data.View.CardInputDialogResult(shortTrack),
                _host.Order, _host, _host.ViewManager);
            Assert.Single(_host.Order.Guest.Items);
            Assert.Contains("0001", _host.ViewManager.Popups.Single().Text);

            // With no guest to receive it, nothing is added to the host order, and the popup names
            // the product instead.
            handler.EditCardSlided(new Data.View.CardInputDialogResult("0012001250012345"),
                new OrderWithoutGuests(), _host, _host.ViewManager);
            Assert.Single(_host.Order.Guest.Items);
            Assert.Contains("Cheese", _host.ViewManager.Popups.Last().Text);
        }

        /// <summary>
        /// Stub order whose guest list is empty.
        /// </summary>
        private sealed class OrderWithoutGuests : Data.Orders.IOrder
        {
            public Guid Id { get; } = Guid.NewGuid();
            public System.Collections.Generic.IReadOnlyList<Data.Orders.IOrderGuestItem> Guests { get; } = Array.Empty<Data.Orders.IOrderGuestItem>();
        }

        [Fact]
        public void LookupPrefersTheExactFastCodeThenIgnoresLeadingZeros()
        {
            var exact = new Product { Name = "Exact", FastCode = "0012", UseBalanceForSell = true };
            var trimmed = new Product { Name = "Trimmed", FastCode = "12", UseBalanceForSell = true };
            var other = new Product { Name = "Other", FastCode = "7", UseBalanceForSell = true };
            // "Trimmed" is listed before "Exact", yet the exact "0012" match wins; "0007" finds
            // "7" only once leading zeros are ignored.
            _host.SetProducts(new[] { trimmed, exact, other });
            var handler = new OrderEditCardSlided(new PluginContextWrapper());

            handler.EditCardSlided(new Data.View.CardInputDialogResult("0012001250012345".PadRight(40) + "0007000500002000"),
                _host.Order, _host, _host.ViewManager);

            Assert.Equal(new[] { exact, other }, _host.Order.Guest.Items.Select(x => x.Product));
        }

        [Fact]
        public void ToStringHelmacWeightWritesTheScaleRecord()
        {
            var weighed = new Product
            {
                Name = "Сыр Российский, 45%", FastCode = "12", Price = 450.50m, UseBalanceForSell = true,
                CanSetOpenPrice = true, Barcodes = { "4600000000012" }
            };
            // A product sold by weight gets "P" and its barcode, with 450.50 written as 045050
            // cents; a piece product gets "C" and a zero barcode field.
            Assert.Equal("0012,\"Сыр Российский, 45% \",                    ,P,045050,00,000,000,0000,000012,0000,0,B000,P1,00,"
                + "O0000000     000000000000000000000000,00,4600000000012,00", weighed.ToStringHelmacWeight());

            var piece = new Product { Name = "Пирожок с капустой и яйцом домашний", FastCode = "123456", Price = 35m };
            Assert.Equal("1234,Пирожок с капустой и,яйцом домашний      ,C,003500,00,000,000,0000,001234,0000,0,0000,P0,00,"
                + "O0000000     000000000000000000000000,00,0000000000000,00", piece.ToStringHelmacWeight());

            // A product without a fast code yields no record at all.
            Assert.Equal(string.Empty, new Product { Name = "Без кода", Price = 1m }.ToStringHelmacWeight());
        }

        [Fact]
        public void ConvertExtensionsRoundAndTurnBadInputIntoZero()
        {
            // 12.34 becomes 1234 cents, padded by "D6" to "001234"; 12.345 gives 1234.5 cents,
            // which comes out as 1235.
            Assert.Equal("001234", 12.34m.ToCentsString("D6"));
            Assert.Equal("1235", 12.345m.ToCentsString());
            Assert.Equal(1.25m, "001250".GramsToKilograms());
            Assert.Equal(123.45m, "012345".CentsToMoneyDecimal());
            Assert.Equal(decimal.Zero, "12a".GramsToKilograms());
            Assert.Equal(decimal.Zero, "x".CentsToMoneyDecimal());
            Assert.Equal(decimal.Zero, "".GramsToKilograms());
            Assert.Equal(1250, 1.25m.GramsToAmount());
            // 3,000,000 kg is 3,000,000,000 g, which is above int.MaxValue (2,147,483,647), so the
            // conversion overflows.
            Assert.Throws<OverflowException>(() => 3000000m.GramsToAmount());
        }

        [Fact]
        public void ValidatorAcceptsTheRealSettingsBecauseOutputDirectoryIsOptional()
        {
            // The validator must pass with the settings as loaded, reporting an empty error
            // string.
            var validator = new Validator(new PluginContextWrapper(), new SettingsService());

            Assert.True(validator.IsValidConfig(out string error));
            Assert.Equal(string.Empty, error);
        }
    }
}
