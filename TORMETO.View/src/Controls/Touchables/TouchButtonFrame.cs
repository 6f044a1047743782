/*
 * Turns touch actions into a background color animation on a button and raises its touched
 * notification on release. Press or enter animates from Color to TouchedColor, cancel or exit
 * animates back, and release animates back while raising the event. Actions not listed in the
 * switch do nothing.
 */
using TORMETO.View.Controls.Touchables.Args;
using TORMETO.View.Effects.Touch;
using TORMETO.View.Extensions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TORMETO.View.Controls.Touchables
{
    public class TouchButtonFrame : BaseButtonFrame
    {
        protected override async Task OnTouchActionAsync(TouchActionTypeEnum touchAction)
        {
            switch (touchAction)
            {
                case TouchActionTypeEnum.Pressed:
                case TouchActionTypeEnum.Entered:
                    if (CanAnimate)
                        await this.ColorTo(Color, TouchedColor, (c) => this.BackgroundColor = c);

                    break;
                case TouchActionTypeEnum.Cancelled:
                case TouchActionTypeEnum.Exited:
                    if (CanAnimate)
                        await this.ColorTo(TouchedColor, Color, (c) => this.BackgroundColor = c);

                    break;
                case TouchActionTypeEnum.Released:
                    // The animation is started but not awaited, so the touched event fires at once
                    // while the color returns; when animation is off, a completed Task.FromResult
                    // lets the later await run without a branch.
                    var t = CanAnimate ? this.ColorTo(TouchedColor, Color, (c) => this.BackgroundColor = c) : Task.FromResult(false);

                    InvokeTouchedEventCommand(new TouchedEventArgs());

                    await t;

                    break;
            }
        }
    }
}
