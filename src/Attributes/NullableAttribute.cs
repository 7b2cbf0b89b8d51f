using System;

namespace Resto.Front.Api.HelmacWeightPlugin.Attributes
{
    /// <summary>
    /// Помечает настройку как необязательную: Validator её не проверяет
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public NullableAttribute(string reason)
        {
            Reason = reason;
        }

        /// <summary>
        /// Почему настройка необязательна
        /// </summary>
        public string Reason { get; }
    }
}
