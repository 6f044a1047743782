using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace TORMETO.Shared
{
    /// <summary>
    /// Base of the models and view models. SetProperty stores the value and raises PropertyChanged
    /// only when the value differs; the optional action runs after the new value is stored.
    /// </summary>
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", Action onChanged = null)
        {
            return SetProperty(ref backingStore, value, propertyName, onChanged, false);
        }

        protected bool SetProperty<T>(ref T backingStore, T value, Action onChanged, [CallerMemberName] string propertyName = "")
        {
            return SetProperty(ref backingStore, value, propertyName, onChanged, false);
        }

        protected bool SetProperty<T>(ref T backingStore, T value, bool invokeExpensiveProperty, [CallerMemberName] string propertyName = "")
        {
            return SetProperty(ref backingStore, value, propertyName, null, invokeExpensiveProperty);
        }

        /// <summary>
        /// An expensive property also tells listeners that every property may have changed (an
        /// empty property name), so bindings re-read the whole object.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, string propertyName, Action onChanged, bool invokeExpensiveProperty)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
            {
                return false;
            }

            backingStore = value;
            onChanged?.Invoke();
            NotifyPropertyChanged(propertyName);
            if (invokeExpensiveProperty)
            {
                NotifyPropertyChanged(string.Empty);
            }
            return true;
        }

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void NotifyPropertyChanged<T>(Expression<Func<T>> property)
        {
            NotifyPropertyChanged(((MemberExpression)property.Body).Member.Name);
        }
    }
}
