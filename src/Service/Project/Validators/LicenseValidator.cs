/*
 * Reports the trial as never expired: IsTrialVersionExpired logs a debug message and returns false
 * on every call.
 */
using Resto.Front.Api.HelmacWeightPlugin.Extension;

namespace Resto.Front.Api.HelmacWeightPlugin.Service.Project.Validators
{
    internal static class LicenseValidator
    {
        internal static bool IsTrialVersionExpired()
        {
            PluginContext.Log.DebugInfo("Prod version. No check for trial");
            return false;
        }
    }
}
