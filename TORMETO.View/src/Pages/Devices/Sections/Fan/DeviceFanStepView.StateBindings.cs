/*
 * Mirrors section state into a stepped slider and writes slider moves back to the state, snapped
 * to the nearest allowed level.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Fan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceFanStepView : BaseSectionView
    {
        public DeviceFanStepView()
        {
            InitializeComponent();

            // Runs after InitializeComponent so that Slider already exists when it is bound.
            BindState();
        }

        void BindState()
        {
            _ = BindToWithState(Slider, s => s.MinValue);
            _ = BindToWithState(Slider, s => s.MaxValue);
            _ = BindToWithState(Slider, s => s.Value);
            _ = BindToWithState(Slider, s => s.Levels);

            this.BindDataContextChanged(new CompositeDisposable(), view =>
            {
                BindStateVisibility(view, s => s.IsAvailable);

                // OrderBy is stable, so a tie keeps the first level in Levels order; for example,
                // levels 0, 50 and 100 with a value of 60 store 50.
                view.Slider.ValueChanged = sender
                    => view.State.Value = sender.Levels.OrderBy(p => Math.Abs(p - sender.Value)).First();
            });
        }
    }
}
