// Stands in for the POS host's plugin API: only the members that the plugin calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using Resto.Front.Api.Data.Assortment;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Data.View;
using Resto.Front.Api.Editors;
using Resto.Front.Api.UI;

namespace Resto.Front.Api
{
    /// <summary>
    /// Службы хоста, доступные плагину. Заполняет хост.
    /// </summary>
    public static class PluginContext
    {
        public static ILog Log { get; internal set; }
        public static IOperationService Operations { get; internal set; }
        public static IPluginIntegrationService Integration { get; internal set; }
        public static INotificationService Notifications { get; internal set; }
    }

    public interface ILog
    {
        void Info(string message);
        void Warn(string message);
        void Error(string message);
    }

    public interface IOperationService
    {
        /// <summary>
        /// Добавляет кнопку в меню плагинов; Dispose результата убирает её.
        /// </summary>
        IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager viewManager, IReceiptPrinter printer)> callback);
        IReadOnlyList<IProduct> GetActiveProducts();
        IOrder TryGetOrderById(Guid orderId);
        ICredentials GetDefaultCredentials();
        IEditSession CreateEditSession();
        void SubmitChanges(IEditSession editSession, ICredentials credentials);
        IHostTerminalSettings GetHostTerminalSettings();
    }

    public interface IPluginIntegrationService
    {
    }

    public interface INotificationService
    {
        IObservable<(CardInputDialogResult cardInput, IOrder order, IOperationService operationService, IViewManager viewManager)> OrderEditCardSlided { get; }
        IObservable<(CultureInfo previousCulture, CultureInfo currentCulture)> CurrentCultureChanged { get; }
    }
}

namespace Resto.Front.Api.UI
{
    public interface IViewManager
    {
        void ShowErrorPopup(string message);
        void ShowOkPopup(string title, string message);
    }

    public interface IReceiptPrinter
    {
    }
}

namespace Resto.Front.Api.Editors
{
    public interface IEditSession
    {
        void AddOrderProductItem(decimal amount, IProduct product, IOrder order, IOrderGuestItem guest,
            IProductSize size, OrderItemCourse course, decimal price);
    }
}
