using System;
using Microsoft.Extensions.DependencyInjection;
using Resto.Front.Api.HelmacWeightPlugin.Interfaces;

namespace Resto.Front.Api.HelmacWeightPlugin.Extension
{
    /// <summary>
    /// Регистрация, запуск и остановка сервисов IHostedService плагина
    /// </summary>
    internal static class AppHostExtension
    {
        /// <summary>
        /// Регистрирует сервис, который запускает StartHost и останавливает StopHost
        /// </summary>
        internal static IServiceCollection AddHostedService<T>(this IServiceCollection services)
            where T : class, IHostedService =>
            services.AddSingleton<IHostedService, T>();

        /// <summary>
        /// Запускает все зарегистрированные сервисы
        /// </summary>
        internal static void StartHost(IServiceProvider services)
        {
            foreach (var hostedService in services.GetServices<IHostedService>())
            {
                hostedService.Start();
            }
        }

        /// <summary>
        /// Останавливает все зарегистрированные сервисы
        /// </summary>
        internal static void StopHost(IServiceProvider services)
        {
            foreach (var hostedService in services.GetServices<IHostedService>())
            {
                hostedService.Stop();
            }
        }
    }
}
