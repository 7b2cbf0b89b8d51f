using Resto.Front.Api.HelmacWeightPlugin.Attributes;

namespace Resto.Front.Api.HelmacWeightPlugin.Interfaces
{
    /// <summary>
    /// Сервис работы с настройками
    /// </summary>
    internal interface ISettingsService
    {
        /// <summary>
        /// Установленная директория для выгрузге файлов
        /// </summary>
        [Nullable("Not required for verification")]
        string OutputDirectory { get; }
    }
}
