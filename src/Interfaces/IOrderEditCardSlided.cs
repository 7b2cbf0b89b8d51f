/*
 * Declares one operation that takes a card-input dialog result, an order, and the operation and
 * view services, and returns a bool.
 */
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.View;
using Resto.Front.Api.UI;

namespace Resto.Front.Api.HelmacWeightPlugin.Interfaces
{
    /// <summary>
    /// Интерфейс редактирования заказа
    /// </summary>
    internal interface IOrderEditCardSlided
    {
        bool EditCardSlided(CardInputDialogResult card, IOrder order, IOperationService operationService, IViewManager viewManager);
    }
}
