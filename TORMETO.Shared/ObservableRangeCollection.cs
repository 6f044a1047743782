using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace TORMETO.Shared
{
    /// <summary>
    /// An ObservableCollection that adds or replaces many items with a single notification.
    /// </summary>
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public ObservableRangeCollection()
        {
        }

        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        /// <summary>
        /// Add raises one Add notification carrying all the new items; any other mode raises one
        /// Reset.
        /// </summary>
        public void AddRange(IEnumerable<T> collection, NotifyCollectionChangedAction notificationMode = NotifyCollectionChangedAction.Add)
        {
            var items = collection.ToList();
            if (items.Count == 0)
            {
                return;
            }

            int startIndex = Count;
            foreach (var item in items)
            {
                Items.Add(item);
            }

            RaiseCountAndIndexerChanged();
            OnCollectionChanged(notificationMode == NotifyCollectionChangedAction.Add
                ? new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, items, startIndex)
                : new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Replaces every item and raises one Reset notification.
        /// </summary>
        public void ResetCollectionWith(IEnumerable<T> collection)
        {
            var items = collection.ToList();
            Items.Clear();
            foreach (var item in items)
            {
                Items.Add(item);
            }

            RaiseCountAndIndexerChanged();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void RaiseCountAndIndexerChanged()
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        }
    }
}
