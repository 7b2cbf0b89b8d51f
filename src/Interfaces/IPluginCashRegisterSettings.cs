/*
 * Contract for cash-register device settings: typed entries for connection choice, baud rate, IP
 * address, IP port and COM port, plus the whole DeviceSettings and a device id, with methods to
 * get defaults and replace settings or id.
 */
using Resto.Front.Api.Data.Device.Settings;
using System;

namespace Resto.Front.Api.HelmacWeightPlugin.Interfaces
{
    /// <summary>
    /// Настройки кассового аппарата
    /// </summary>
    internal interface IPluginCashRegisterSettings
    {
        DeviceCustomEnumSetting DeviceConnectionChoiceSetting { get; }

        DeviceCustomEnumSetting ListBaudRateSetting { get; }

        DeviceStringSetting IpAddressSetting { get; }

        DeviceNumberSetting ComPortSetting { get; }

        DeviceNumberSetting IpPortSettings { get; }

        DeviceSettings DeviceSettings { get; }

        Guid DeviceId { get; }

        CashRegisterSettings GetDefaultDeviceSettings();

        void Update(DeviceSettings settings);

        void UpdateDeviceId(Guid newDeviceId);
    }
}
