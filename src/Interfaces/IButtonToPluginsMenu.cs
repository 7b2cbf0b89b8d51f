using System;

namespace Resto.Front.Api.HelmacWeightPlugin.Interfaces
{
    /// <summary>
    /// Сервис работы с кнопкой в меню плагинов
    /// </summary>
    internal interface IButtonToPluginsMenu
    {
        /// <summary>
        /// Зарегистрировать кнопку в меню плагинов на боковой панели
        /// </summary>
        IDisposable RegisterButton();
    }
}
