using System.Collections.Generic;
using System.Linq;
using Android.Views;
using TORMETO.View.Effects.Touch;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using FormsTouchEffect = TORMETO.View.Effects.Touch.TouchEffect;

[assembly: ResolutionGroupName("TORMETO")]
[assembly: ExportEffect(typeof(TORMETO.Droid.Effects.TouchEffect), "TouchEffect")]

namespace TORMETO.Droid.Effects
{
    /// <summary>
    /// Android side of the Forms TouchEffect ("TORMETO.TouchEffect"): the view's touch events, per finger, become
    /// TouchAction events of the element's TouchEffect, located in device-independent units.
    /// </summary>
    public class TouchEffect : PlatformEffect
    {
        private readonly HashSet<int> _outsideIds = new HashSet<int>();
        private Android.Views.View _view;
        private FormsTouchEffect _touchEffect;
        private float _density;

        protected override void OnAttached()
        {
            _view = Control ?? Container;
            _touchEffect = Element.Effects.OfType<FormsTouchEffect>().FirstOrDefault();

            if (_view == null || _touchEffect == null)
                return;

            _density = _view.Context.Resources.DisplayMetrics.Density;
            _view.Touch += OnTouch;
        }

        protected override void OnDetached()
        {
            if (_view != null)
                _view.Touch -= OnTouch;
        }

        private void OnTouch(object sender, Android.Views.View.TouchEventArgs args)
        {
            // An element that is hidden or disabled does not take the touch, so the rest of that gesture goes elsewhere.
            args.Handled = _touchEffect.ShouldCapture;
            if (!args.Handled)
                return;

            var motionEvent = args.Event;
            var index = motionEvent.ActionIndex;
            var id = motionEvent.GetPointerId(index);
            var x = motionEvent.GetX(index);
            var y = motionEvent.GetY(index);

            switch (motionEvent.ActionMasked)
            {
                case MotionEventActions.Down:
                case MotionEventActions.PointerDown:
                    _outsideIds.Remove(id);
                    Raise(id, TouchActionTypeEnum.Pressed, x, y, true);
                    break;
                case MotionEventActions.Move:
                    // Android keeps sending a finger's moves to the view it went down on: leaving the view's bounds
                    // is Exited, coming back is Entered.
                    var inside = x >= 0 && y >= 0 && x < _view.Width && y < _view.Height;
                    if (!inside && _outsideIds.Add(id))
                        Raise(id, TouchActionTypeEnum.Exited, x, y, true);
                    else if (inside && _outsideIds.Remove(id))
                        Raise(id, TouchActionTypeEnum.Entered, x, y, true);
                    break;
                case MotionEventActions.Up:
                case MotionEventActions.PointerUp:
                    _outsideIds.Remove(id);
                    Raise(id, TouchActionTypeEnum.Released, x, y, false);
                    break;
                case MotionEventActions.Cancel:
                    _outsideIds.Remove(id);
                    Raise(id, TouchActionTypeEnum.Cancelled, x, y, false);
                    break;
            }
        }

        private void Raise(int id, TouchActionTypeEnum type, float x, float y, bool isInContact)
        {
            _touchEffect.OnTouchAction(Element, new TouchActionEventArgs(id, type, new Point(x / _density, y / _density), isInContact));
        }
    }
}
