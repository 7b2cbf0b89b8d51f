/*
 * Checks the plugin configuration by reflection over the ISettingsService interface. IsValidConfig
 * calls CheckStringSetting, which reads each public instance property of that interface from the
 * injected settings service. It skips the listed simple types and any property that carries an
 * attribute named NullableAttribute. It collects the names of properties whose value is not a
 * non-empty string. A non-empty collected message makes IsValidConfig return false and is handed
 * back through its out parameter.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Text;
using Resto.Front.Api.HelmacWeightPlugin.Extension;
using Resto.Front.Api.HelmacWeightPlugin.Interfaces;
using Resto.Front.Api.HelmacWeightPlugin.Resources;

namespace Resto.Front.Api.HelmacWeightPlugin.Service.Project.Validators
{
    internal sealed class Validator : IValidator
    {
        #region Constants

        /// <summary>
        /// The attribute is compared by type name only, so any attribute class named
        /// NullableAttribute, from any namespace, exempts a property.
        /// </summary>
        private const string _configAttribute = "NullableAttribute";
        private const string _logNullMessage = "is null or empty";
        
        #endregion

        #region Fields

        private readonly ISettingsService _settingsProvider;
        private readonly ILog _log;
        /// <summary>
        /// The match is on the exact type, so properties of other types, such as long or a nullable
        /// int, are still read and fail because they are not strings.
        /// </summary>
        private readonly List<Type> _skipTypes;

        #endregion
        
        #region Constructor

        public Validator(IPluginContextWrapper pluginContext, ISettingsService settings)
        {
            _settingsProvider = settings;
            _log = pluginContext.Log;
            _skipTypes = new List<Type>(7)
            {
                typeof(int), typeof(double), typeof(bool), typeof(IEnumerable<string>),
                typeof(TimeSpan), typeof(DateTime), typeof(StringCollection)
            };
        }

        #endregion

        #region Methods

        public bool IsValidConfig(out string error)
        {
            _log.StartMethod("");
            error = CheckStringSetting();
            bool result = true;
            _log.DebugInfo("_settingsProvider is :",_settingsProvider);
            // The error string is the only signal: an empty one means every checked property
            // passed.
            if (!string.IsNullOrEmpty(error))
            {
                _log.DebugError(error);
                result = false;
            }

            _log.FinishMethod("result is",result);
            return result;
        }

        /// <summary>
        /// проверяет каждое свойство (не содержащее атрибут Nullable) интерфейса ISettingsService
        /// содержащая нетривиальный тип
        /// на присваивание значения не NULL и не пустая строка
        /// </summary>
        /// <returns> возвращает строку где перечеслены имена свойств которые не 
        ///  прошли проверку</returns>
        private string CheckStringSetting()
        {
            _log.StartMethod("");
            var errorMessage = new StringBuilder();
            var prCollection = typeof(ISettingsService).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo propertyInf in prCollection)
            {
                string name = propertyInf.Name;
                if (_skipTypes.Contains(propertyInf.PropertyType))
                {
                    continue;
                }

                if (propertyInf.CustomAttributes.Any(a => a.AttributeType.Name == _configAttribute))
                {
                    // An exempt property is logged as a warning with the null-or-empty text,
                    // without its value being read.
                    _log.DebugWarn(name + " " + _logNullMessage);
                    continue;
                }

                // A value that is not a string becomes null through as, so it fails the check in
                // the same way as an empty one.
                string val = propertyInf.GetValue(_settingsProvider) as string;
                if (string.IsNullOrEmpty(val))
                {
                    _log.DebugError(name + " " + _logNullMessage);
                    // Entries are appended one after another, with no separator added between
                    // them.
                    errorMessage.Append(name + "  " + Language.IsNullOrEmpty);
                }
            }

            _log.FinishMethod("");
            return errorMessage.ToString();
        }

        #endregion
    }
}
