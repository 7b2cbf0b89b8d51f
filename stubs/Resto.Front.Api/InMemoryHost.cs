// Stands in for the POS host: a small in-memory host that plays the POS program for the plugin.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Resto.Front.Api.Data.Assortment;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Data.View;
using Resto.Front.Api.Editors;
using Resto.Front.Api.UI;

namespace Resto.Front.Api.InMemory
{
    /// <summary>
    /// Хост в памяти: каталог продуктов, один открытый заказ с одним гостем, меню плагинов и
    /// два уведомления. Конструктор заполняет PluginContext.
    /// </summary>
    public sealed class InMemoryHost : IOperationService, INotificationService, IPluginIntegrationService
    {
        private readonly Subject<(CardInputDialogResult cardInput, IOrder order, IOperationService operationService, IViewManager viewManager)> _orderEditCardSlided =
            new Subject<(CardInputDialogResult cardInput, IOrder order, IOperationService operationService, IViewManager viewManager)>();
        private readonly Subject<(CultureInfo previousCulture, CultureInfo currentCulture)> _currentCultureChanged =
            new Subject<(CultureInfo previousCulture, CultureInfo currentCulture)>();
        private readonly List<PluginButton> _buttons = new List<PluginButton>();
        private IReadOnlyList<IProduct> _products = Array.Empty<IProduct>();

        public InMemoryHost()
        {
            PluginContext.Log = Log;
            PluginContext.Operations = this;
            PluginContext.Integration = this;
            PluginContext.Notifications = this;
        }

        public MemoryLog Log { get; } = new MemoryLog();
        public MemoryViewManager ViewManager { get; } = new MemoryViewManager();
        public Order Order { get; } = new Order();
        public TerminalSettings TerminalSettings { get; } = new TerminalSettings();
        public IReadOnlyList<PluginButton> Buttons => _buttons;

        /// <summary>
        /// Заменяет каталог активных продуктов.
        /// </summary>
        public void SetProducts(IEnumerable<IProduct> products) => _products = products.ToList();

        /// <summary>
        /// Нажимает кнопку меню плагинов по её индексу (с нуля). Принтера у хоста нет.
        /// </summary>
        public void PressButton(int index) => _buttons[index].Callback((ViewManager, null));

        public void SwipeCard(string track2) =>
            _orderEditCardSlided.OnNext((new CardInputDialogResult(track2), Order, this, ViewManager));

        public void ChangeCulture(CultureInfo previousCulture, CultureInfo currentCulture) =>
            _currentCultureChanged.OnNext((previousCulture, currentCulture));

        #region IOperationService

        public IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager viewManager, IReceiptPrinter printer)> callback)
        {
            var button = new PluginButton(caption, callback);
            _buttons.Add(button);
            return Disposable.Create(() => _buttons.Remove(button));
        }

        public IReadOnlyList<IProduct> GetActiveProducts() => _products;

        public IOrder TryGetOrderById(Guid orderId) => orderId == Order.Id ? Order : null;

        public ICredentials GetDefaultCredentials() => new Credentials();

        public IEditSession CreateEditSession() => new EditSession();

        public void SubmitChanges(IEditSession editSession, ICredentials credentials)
        {
            foreach (var item in ((EditSession)editSession).Items)
            {
                ((Guest)item.Guest).Items.Add(item);
            }
        }

        public IHostTerminalSettings GetHostTerminalSettings() => TerminalSettings;

        #endregion

        #region INotificationService

        public IObservable<(CardInputDialogResult cardInput, IOrder order, IOperationService operationService, IViewManager viewManager)> OrderEditCardSlided => _orderEditCardSlided;

        public IObservable<(CultureInfo previousCulture, CultureInfo currentCulture)> CurrentCultureChanged => _currentCultureChanged;

        #endregion

        private sealed class Credentials : ICredentials
        {
        }

        private sealed class EditSession : IEditSession
        {
            internal List<OrderProductItem> Items { get; } = new List<OrderProductItem>();

            public void AddOrderProductItem(decimal amount, IProduct product, IOrder order, IOrderGuestItem guest,
                IProductSize size, OrderItemCourse course, decimal price) =>
                Items.Add(new OrderProductItem(product, amount, price, guest));
        }
    }

    public sealed class PluginButton
    {
        internal PluginButton(string caption, Action<(IViewManager viewManager, IReceiptPrinter printer)> callback)
        {
            Caption = caption;
            Callback = callback;
        }

        public string Caption { get; }
        internal Action<(IViewManager viewManager, IReceiptPrinter printer)> Callback { get; }
    }

    /// <summary>
    /// Лог хоста: запоминает строки и, если задано, передаёт их дальше.
    /// </summary>
    public sealed class MemoryLog : ILog
    {
        public List<string> Lines { get; } = new List<string>();
        public Action<string> Echo { get; set; }

        public void Info(string message) => Write("INFO", message);
        public void Warn(string message) => Write("WARN", message);
        public void Error(string message) => Write("ERROR", message);

        private void Write(string level, string message)
        {
            Lines.Add($"{level} {message}");
            Echo?.Invoke($"{level} {message}");
        }
    }

    /// <summary>
    /// Окна хоста: запоминает показанные сообщения (заголовок и текст).
    /// </summary>
    public sealed class MemoryViewManager : IViewManager
    {
        public const string ErrorTitle = "Error";

        public List<(string Title, string Text)> Popups { get; } = new List<(string Title, string Text)>();
        public Action<string, string> Echo { get; set; }

        public void ShowErrorPopup(string message) => ShowOkPopup(ErrorTitle, message);

        public void ShowOkPopup(string title, string message)
        {
            Popups.Add((title, message));
            Echo?.Invoke(title, message);
        }
    }

    public sealed class TerminalSettings : IHostTerminalSettings
    {
        public CultureInfo Culture { get; set; } = CultureInfo.InvariantCulture;
        public CultureInfo UICulture { get; set; } = CultureInfo.InvariantCulture;
    }

    /// <summary>
    /// Продукт каталога. Id создаётся для каждого нового продукта; весов у хоста нет.
    /// </summary>
    public sealed class Product : IProduct
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
        public string FullName => Name;
        public string Number { get; set; }
        public string FastCode { get; set; }
        public bool UseBalanceForSell { get; set; }
        public decimal Price { get; set; }
        public bool CanSetOpenPrice { get; set; }
        public List<string> Barcodes { get; set; } = new List<string>();
        public IReadOnlyList<IBarcodeContainer> BarcodeContainers => Barcodes.Select(b => new BarcodeContainer(b)).ToList();
        public IProductScale Scale => null;

        private sealed class BarcodeContainer : IBarcodeContainer
        {
            public BarcodeContainer(string barcode) => Barcode = barcode;
            public string Barcode { get; }
        }
    }

    public sealed class Order : IOrder
    {
        public Guid Id { get; } = Guid.NewGuid();
        public Guest Guest { get; } = new Guest();
        public IReadOnlyList<IOrderGuestItem> Guests => new[] { Guest };
    }

    public sealed class Guest : IOrderGuestItem
    {
        public List<OrderProductItem> Items { get; } = new List<OrderProductItem>();
    }

    public sealed class OrderProductItem
    {
        internal OrderProductItem(IProduct product, decimal amount, decimal price, IOrderGuestItem guest)
        {
            Product = product;
            Amount = amount;
            Price = price;
            Guest = guest;
        }

        public IProduct Product { get; }
        public decimal Amount { get; }
        public decimal Price { get; }
        public IOrderGuestItem Guest { get; }
    }
}
