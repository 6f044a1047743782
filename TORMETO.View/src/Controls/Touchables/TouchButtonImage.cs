/*
 * Fades an image button's opacity on touch: press or enter fades to TouchedAlpha, and cancel or
 * exit fades back to Alpha, each over 100 ms. On release it fades back first and only then raises
 * the touched notification.
 */
using TORMETO.View.Controls.Touchables.Args;
using TORMETO.View.Effects.Touch;
using TORMETO.View.Extensions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TORMETO.View.Controls.Touchables
{
    public class TouchButtonImage : BaseButtonImage
    {
        protected override async Task OnTouchActionAsync(TouchActionTypeEnum touchAction)
        {
            switch (touchAction)
            {
                case TouchActionTypeEnum.Pressed:
                case TouchActionTypeEnum.Entered:
                    if (CanAnimate)
                        await this.FadeTo(TouchedAlpha, 100);

                    break;
                case TouchActionTypeEnum.Cancelled:
                case TouchActionTypeEnum.Exited:
                    if (CanAnimate)
                        await this.FadeTo(Alpha, 100);

                    break;
                case TouchActionTypeEnum.Released:
                    // The fade is awaited before the event is raised, so with animation on,
                    // handlers run about 100 ms after release.
                    if (CanAnimate)
                        await this.FadeTo(Alpha, 100);

                    InvokeTouchedEventCommand(new TouchedEventArgs());

                    break;
            }
        }
    }
}
