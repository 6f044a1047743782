/*
 * Repeats a data template once per item of a bound collection inside a StackLayout. Changes to
 * either bindable property and CollectionChanged events from an observable source all lead to
 * Populate. Populate clears every child and rebuilds the whole list, so adding one item to a
 * 50-item source recreates all 51 views. When ItemsSource is replaced, the change handler moves
 * from the old collection to the new one, so only the current source triggers rebuilds.
 */
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace TORMETO.View.Controls
{
    /// <summary>
    /// StackLayout with one child per item of ItemsSource, made from ItemTemplate and bound to that
    /// item. A template whose content is a ViewCell gives the cell's View. The children are rebuilt
    /// whenever the source, the template or the source's contents change.
    /// </summary>
    public class StackLayoutRepeater : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(StackLayoutRepeater), null, propertyChanged: ItemsSourcePropertyChanged);

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(StackLayoutRepeater), null, propertyChanged: (bindable, oldValue, newValue) => ((StackLayoutRepeater)bindable).Populate());

        /// <summary>
        /// The handler is removed from the old collection before it is added to the new one, so a
        /// replaced source cannot rebuild this layout later. A source that does not raise change
        /// events, such as an array, is shown but never followed.
        /// </summary>
        private static void ItemsSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var repeater = (StackLayoutRepeater)bindable;

            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= repeater.ItemsSource_CollectionChanged;

            if (newValue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += repeater.ItemsSource_CollectionChanged;

            repeater.Populate();
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        private void ItemsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Populate();

        private void Populate()
        {
            // Clearing comes before the null check, so a null source or template leaves the layout
            // empty instead of keeping stale children.
            Children.Clear();

            if (ItemsSource == null || ItemTemplate == null)
                return;

            foreach (var item in ItemsSource)
            {
                var content = ItemTemplate.CreateContent();
                // A template whose content is neither a ViewCell nor a View makes this cast throw
                // InvalidCastException.
                var view = content is ViewCell cell ? cell.View : (Xamarin.Forms.View)content;

                // Each view is bound to its own item, so bindings inside the template resolve
                // against that item.
                view.BindingContext = item;
                Children.Add(view);
            }
        }
    }
}
