/*
 * Connects the plugin to front-end events and makes sure a WPF Application is available. Start
 * first registers the menu button and subscribes to card-slide and culture-change notifications,
 * adding each handle to one CompositeDisposable. It then creates an Application on a dedicated STA
 * thread if none exists yet. Card slides are forwarded to IOrderEditCardSlided, and culture
 * changes reset the default and current thread cultures. Stop disposes all the handles and, only
 * when this plugin created the Application, queues that Application's shutdown.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Resto.Front.Api.HelmacWeightPlugin.Interfaces;
using Resto.Front.Api.Data.View;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.UI;
using System.Reactive.Disposables;

namespace Resto.Front.Api.HelmacWeightPlugin.Service.Project.Infrastructure
{
    internal sealed class Subscription : IHostedService
    {
        #region Fields

        private IButtonToPluginsMenu _buttonToPluginsMenu;
        private IOrderEditCardSlided _editCardSlided;
        /// <summary>
        /// Holds every subscription handle. Once it is disposed in Stop, a CompositeDisposable
        /// disposes anything added later straight away, so calling Start again after Stop would not
        /// keep new subscriptions.
        /// </summary>
        private readonly CompositeDisposable _subscriptions;
        private readonly IPluginContextWrapper _pluginContext;
        /// <summary>
        /// Application создан плагином; только такой плагин и останавливает
        /// </summary>
        private static bool _applicationCreated;

        #endregion

        #region Constructor

        public Subscription(IPluginContextWrapper pluginContext, IButtonToPluginsMenu buttonToPluginsMenu, IOrderEditCardSlided editCardSlided)
        {
            _buttonToPluginsMenu = buttonToPluginsMenu;
            _editCardSlided = editCardSlided;
            _subscriptions = new CompositeDisposable();
            _pluginContext = pluginContext;
        }

        #endregion
        
        #region Methods

        public void Start()
        {
            Subscribe();
            InitializeUiDispatcher();
        }

        public void Stop()
        {
            Unsubscribe();
            ShutdownUiDispatcher();
        }

        private void Subscribe()
        {
            _subscriptions.Add(_buttonToPluginsMenu.RegisterButton());

            _subscriptions.Add(_pluginContext.Notification.OrderEditCardSlided.Subscribe(x =>
                _editCardSlided.EditCardSlided(x.cardInput, x.order, x.operationService, x.viewManager)));

            // Both arguments receive the notification's currentCulture, so the host-settings
            // fallback in InitLocalization runs only if that culture is null.
            _subscriptions.Add(_pluginContext.Notification.CurrentCultureChanged.Subscribe(xc => { InitLocalization(xc.currentCulture, xc.currentCulture); }));
        }

        private void Unsubscribe()
        {
            _subscriptions.Dispose();
        }

        private static void InitializeUiDispatcher()
        {
            // An Application that already exists in the process is left alone, and
            // _applicationCreated stays false so that Stop will not shut it down.
            if (Application.Current != null)
            {
                return;
            }

            // The signal blocks the calling thread until the new Application raises Startup, so
            // its dispatcher is running when Start returns.
            using var uiThreadStartedSignal = new ManualResetEvent(false);
            
            Thread uiThread = new Thread(() =>
            {
                // OnExplicitShutdown keeps the dispatcher alive with no windows open. It ends only
                // through the shutdown queued in ShutdownUiDispatcher.
                Application app = new Application
                {
                    ShutdownMode = ShutdownMode.OnExplicitShutdown
                };

                StartupEventHandler onStartup = null;
                onStartup = (s, e) =>
                {
                    uiThreadStartedSignal.Set();
                    // The handler removes itself, so the signal is set only once.
                    app.Startup -= onStartup;
                };
                app.Startup += onStartup;
                // Run blocks this thread in the dispatcher loop until shutdown.
                app.Run();
            });
            
            // WPF requires its Application to run on an STA thread.
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.Start();
            uiThreadStartedSignal.WaitOne();
            _applicationCreated = true;
        }

        private static void ShutdownUiDispatcher()
        {
            // Queues a shutdown without waiting for it. An Application that existed before Start
            // is not the plugin's and stays.
            if (_applicationCreated)
            {
                Application.Current?.Dispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
            }
           
        }

        private void InitLocalization(CultureInfo culture = null!,
            CultureInfo uiCulture = null!)
        {
            // Host terminal settings are read only when both arguments are null.
            if (culture == null && uiCulture == null)
            {
                IHostTerminalSettings host = _pluginContext.Operation.GetHostTerminalSettings();
                culture = host.Culture;
                uiCulture = host.UICulture;
            }

            // The default cultures apply to threads created afterwards, while the two lines below
            // change only the thread that raised the notification.
            CultureInfo.DefaultThreadCurrentUICulture = uiCulture;
            CultureInfo.DefaultThreadCurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = uiCulture;
            Thread.CurrentThread.CurrentCulture = culture; 
        }

        #endregion
    }
}
