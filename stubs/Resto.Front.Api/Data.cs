// Stands in for the POS host's plugin API: only the members that the plugin calls.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Resto.Front.Api.Data.Assortment
{
    public interface IProduct
    {
        Guid Id { get; }
        string Name { get; }
        string FullName { get; }
        string Number { get; }
        string FastCode { get; }
        bool UseBalanceForSell { get; }
        decimal Price { get; }
        bool CanSetOpenPrice { get; }
        IReadOnlyList<IBarcodeContainer> BarcodeContainers { get; }
        IProductScale Scale { get; }
    }

    public interface IBarcodeContainer
    {
        string Barcode { get; }
    }

    public interface IProductScale
    {
        IProductSize DefaultSize { get; }
    }

    public interface IProductSize
    {
    }
}

namespace Resto.Front.Api.Data.Orders
{
    public interface IOrder
    {
        Guid Id { get; }
        IReadOnlyList<IOrderGuestItem> Guests { get; }
    }

    public interface IOrderGuestItem
    {
    }

    public enum OrderItemCourse
    {
        Unset
    }
}

namespace Resto.Front.Api.Data.View
{
    public sealed class CardInputDialogResult
    {
        public CardInputDialogResult(string track2)
        {
            Track2 = track2;
        }

        public string Track2 { get; }
    }
}

namespace Resto.Front.Api.Data.Security
{
    public interface ICredentials
    {
    }
}

namespace Resto.Front.Api.Data.Organization
{
    public interface IHostTerminalSettings
    {
        CultureInfo Culture { get; }
        CultureInfo UICulture { get; }
    }
}

namespace Resto.Front.Api.Data.Device.Settings
{
    public class DeviceCustomEnumSetting { }
    public class DeviceStringSetting { }
    public class DeviceNumberSetting { }
    public class DeviceSettings { }
    public class CashRegisterSettings { }
}
