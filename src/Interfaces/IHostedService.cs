namespace Resto.Front.Api.HelmacWeightPlugin.Interfaces
{
    /// <summary>
    /// Интерфейс с входом и выходом для сервиса
    /// </summary>
    internal interface IHostedService
    {
        /// <summary>
        /// Старт
        /// </summary>
        void Start();

        /// <summary>
        /// Стоп
        /// </summary>
        void Stop();
    }
}
