/*
 * The host creates this entry object. If LicenseValidator reports the trial expired, it logs a
 * failed start and builds nothing. Otherwise it builds the DI container and logs whether the
 * configuration passed validation. Exceptions are logged, not thrown to the host, and when no
 * container was built Dispose does nothing.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Resto.Front.Api.HelmacWeightPlugin.Extension;
using Resto.Front.Api.HelmacWeightPlugin.Interfaces;
using Resto.Front.Api.HelmacWeightPlugin.Resources;
using Resto.Front.Api.HelmacWeightPlugin.Service.Project.Infrastructure;
using Resto.Front.Api.HelmacWeightPlugin.Service.Project.Validators;

namespace Resto.Front.Api.HelmacWeightPlugin
{
    /// <summary>
    /// Точка входа плагина, которую создаёт хост
    /// </summary>
    public sealed class WeightPlugin : IDisposable
    {
        private readonly DIContainer _container;

        public WeightPlugin()
        {
            var log = PluginContext.Log;
            try
            {
                if (LicenseValidator.IsTrialVersionExpired())
                {
                    log.Error(Language.PluginFailedToStart);
                    return;
                }

                // DIContainer запускает Subscription: кнопки меню плагинов и обработку карт.
                _container = new DIContainer();
                // An invalid configuration is only logged; the container stays built and is still
                // disposed later. If this call throws, _container is already set, so Dispose still
                // releases it.
                if (_container.Services.GetRequiredService<IValidator>().IsValidConfig(out string error))
                {
                    log.Info(Language.PluginStartedSuccessfully);
                }
                else
                {
                    log.Error($"{Language.PluginFailedToStart}: {error}");
                }
            }
            catch (Exception e)
            {
                log.DebugError(Language.PluginFailedToStart, e);
            }
        }

        public void Dispose()
        {
            _container?.Dispose();
        }
    }
}
