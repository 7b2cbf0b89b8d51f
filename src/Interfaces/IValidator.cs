/*
 * Reports whether the configuration is valid, passing any message out through error.
 */
namespace Resto.Front.Api.HelmacWeightPlugin.Interfaces
{
    internal interface IValidator
    {
        bool IsValidConfig(out string error);
    }
}
