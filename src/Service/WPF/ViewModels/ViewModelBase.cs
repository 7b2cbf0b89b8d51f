using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Resto.Front.Api.HelmacWeightPlugin.Service.WPF.ViewModels
{
    /// <summary>
    /// База моделей представления: сообщает WPF об изменении свойств
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Присваивает значение полю и, если оно изменилось, вызывает PropertyChanged
        /// </summary>
        protected void SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }

            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
