/*
 * Reads OutputDirectory from the application-scoped Settings.Default on each access, and that
 * setting's default value is empty.
 */
using Resto.Front.Api.HelmacWeightPlugin.Attributes;
using Resto.Front.Api.HelmacWeightPlugin.Extension;
using Resto.Front.Api.HelmacWeightPlugin.Interfaces;
using Resto.Front.Api.HelmacWeightPlugin.Properties;

namespace Resto.Front.Api.HelmacWeightPlugin.Service.Project
{
    internal class SettingsService : ISettingsService
    {
        [Nullable("Not required for verification")]public string OutputDirectory => Settings.Default.OutputDirectory;
    }
}
