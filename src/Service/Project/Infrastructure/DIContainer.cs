/*
 * Builds the plugin's dependency-injection container. The constructor registers the project
 * services as singletons and Subscription as a hosted service, builds the provider, and then
 * starts the host through AppHostExtension. Dispose stops the host and then disposes the provider.
 * Each of those two steps has its own try, so a failure in one is logged and does not skip the
 * other.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Resto.Front.Api.HelmacWeightPlugin.Extension;
using Resto.Front.Api.HelmacWeightPlugin.Interfaces;
using Resto.Front.Api.HelmacWeightPlugin.Service.Project.Validators;
using Resto.Front.Api.HelmacWeightPlugin.Service.WPF.Dialogs;

namespace Resto.Front.Api.HelmacWeightPlugin.Service.Project.Infrastructure
{
    internal class DIContainer : IDisposable
    {
        internal readonly ServiceProvider Services;
        private readonly ILog _log = PluginContext.Log;

        internal DIContainer()
        {
            ServiceCollection services = new ServiceCollection();
            RegisterServices(services);
            Services = services.BuildServiceProvider();
            // The host is started only after the provider is built, because StartHost receives the
            // finished provider.
            AppHostExtension.StartHost(Services);
        }

        private void RegisterServices(IServiceCollection services)
        {
            // Each registration is a singleton, so the provider hands out one shared instance per
            // interface for its whole lifetime.
            services.AddSingleton<IProductExportDialogService, ProductExportDialogService>();

            services.AddSingleton<IPluginContextWrapper, PluginContextWrapper>();
            services.AddSingleton<IButtonToPluginsMenu, ButtonToPluginsMenu>();
            services.AddSingleton<ISettingsService, SettingsService>();
            services.AddSingleton<IOrderEditCardSlided, OrderEditCardSlided>();
            services.AddSingleton<IValidator, Service.Project.Validators.Validator>();

            services.AddHostedService<Subscription>();
        }

        public void Dispose()
        {
            try
            {
                AppHostExtension.StopHost(Services);
            }
            catch (Exception e)
            {
                _log.DebugError(e);
            }

            try
            {
                // Disposing the provider also disposes the singletons it has created that
                // implement IDisposable, such as OrderEditCardSlided.
                Services.Dispose();
            }
            catch (Exception e)
            {
                _log.DebugError(e);
            }
        }
    }
}
