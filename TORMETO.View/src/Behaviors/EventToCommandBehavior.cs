using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace TORMETO.View.Behaviors
{
    /// <summary>
    /// Runs Command when the attached view raises the event named EventName, with the event args
    /// passed through EventArgsConverter (or the args themselves when there is no converter). The
    /// behavior takes the view's BindingContext so that Command can be bound.
    /// </summary>
    public class EventToCommandBehavior : Behavior<Xamarin.Forms.View>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        private Xamarin.Forms.View _associatedObject;
        private EventInfo _eventInfo;
        private Delegate _handler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public IValueConverter EventArgsConverter { get; set; }

        protected override void OnAttachedTo(Xamarin.Forms.View bindable)
        {
            base.OnAttachedTo(bindable);

            _associatedObject = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnBindingContextChanged;

            // An unknown event name is a fault in the page, so it throws here.
            _eventInfo = bindable.GetType().GetRuntimeEvent(EventName) ?? throw new ArgumentException($"EventToCommandBehavior: can't register the '{EventName}' event.");
            _handler = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(_eventInfo.EventHandlerType, this);
            _eventInfo.AddEventHandler(bindable, _handler);
        }

        protected override void OnDetachingFrom(Xamarin.Forms.View bindable)
        {
            _eventInfo.RemoveEventHandler(bindable, _handler);
            bindable.BindingContextChanged -= OnBindingContextChanged;
            _associatedObject = null;

            base.OnDetachingFrom(bindable);
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = _associatedObject.BindingContext;
        }

        private void OnEvent(object sender, object eventArgs)
        {
            var parameter = EventArgsConverter != null ? EventArgsConverter.Convert(eventArgs, typeof(object), null, null) : eventArgs;

            if (Command?.CanExecute(parameter) ?? false)
            {
                Command.Execute(parameter);
            }
        }
    }
}
