/*
 * Exposes the log, operation, integration and notification services through one interface.
 */
namespace Resto.Front.Api.HelmacWeightPlugin.Interfaces
{
    internal interface IPluginContextWrapper
    {
        ILog Log { get; }

        IOperationService Operation { get; }

        IPluginIntegrationService Integration { get; }

        INotificationService Notification { get; }
    }
}
