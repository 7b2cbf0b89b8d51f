/*
 * Exposes the static PluginContext services through an injectable interface, reading the static
 * members on every access. The members are virtual so a subclass can replace them.
 */
using Resto.Front.Api.HelmacWeightPlugin.Interfaces;

namespace Resto.Front.Api.HelmacWeightPlugin.Service.Project
{
    internal class PluginContextWrapper : IPluginContextWrapper
    {
        public virtual ILog Log => PluginContext.Log;
        public virtual IOperationService Operation => PluginContext.Operations;
        public virtual IPluginIntegrationService Integration => PluginContext.Integration;
        public virtual INotificationService Notification => PluginContext.Notifications;
    }
}
