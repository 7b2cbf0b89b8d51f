/*
 * Assembly-level attribute that stores a build date as text and parses it into a DateTime on every
 * read of BuildDateTime.
 */
using System;
using System.Globalization;

namespace Resto.Front.Api.HelmacWeightPlugin.Attributes
{
    /// <summary>
    /// Атрибут времени сборки
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    internal sealed class BuildDateTimeAttribute : Attribute
    {
        private readonly string _date;

        public BuildDateTimeAttribute(string buildDateTime)
        {
            _date = buildDateTime;
        }

        /// <summary>
        /// ParseExact needs the exact dd.MM.yyyy pattern, so any other shape throws
        /// FormatException.
        /// </summary>
        public DateTime BuildDateTime => DateTime.ParseExact(_date, "dd.MM.yyyy",
            new CultureInfo("en-US"));
    }
}
